/*
 * Turns HMI display objects into InstanceDescriptors so that the Windows Forms designer can write
 * code that rebuilds each object by calling one of its constructors. Every ConvertTo here follows
 * one pattern when asked for an InstanceDescriptor. It reads a fixed list of public properties
 * from the value by reflection and packs them into an argument array and a parallel Type array. It
 * then looks up the constructor of the value's own runtime type that takes those types and returns
 * a descriptor that pairs the two. Any other destination type falls through to the base converter.
 * The converters that derive directly from TypeConverter also report that the value's properties
 * can be expanded and that InstanceDescriptor is a supported target, and the Caption,
 * ReadOnlyDisplay, AlarmedCircularScale and AlarmedLinearScale converters inherit that while
 * overriding only ConvertTo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace Dratalin.HMI
{
	//=========================================================================
    // This file contains all the TypeConverters for the HMI components.  A
    // TypeConverter is used to create code for the Design time serialization
    // of any component property.  This is done through the use of two
    // InstanceDescriptors on the custom properties.  The ConvertTo()
    // function is used to convert into the InstanceDescriptor.  The
    // GetPropertiesSupported function is used to decompose the InstanceDescriptor
    // into the sub properties.  Lastly a CanConvertTo function is used to
    // denote what types can be called in the ConvertTo function.
	//=========================================================================

    #region AlarmedAxis Converter

    /// <summary>
    /// AlarmedAxisTypeConverter provides the infrastructure to support the serialization 
    /// of the AlarmedAxis class.
    /// </summary>
    /// <remarks>
    /// This provides the functionality to the convert the object instance into the necessary sub-parts 
    /// to produce the code at design time.  
    /// </remarks>
    public class AlarmedAxisTypeConverter : AxisTypeConverter
    {

        /// <summary>
        /// ConvertTo is used to convert an object from the one type to another.  
        /// </summary>
        /// <param name="context"></param>
        /// <param name="cInfo">Culture Info is used to parse values when serializing into a string</param>
        /// <param name="value">value to convert to string</param>
        /// <param name="destinationType">Type that value will be converted to</param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, 
                                          System.Globalization.CultureInfo cInfo, 
                                          object value, Type destinationType)
        {
            // Only the InstanceDescriptor request is handled here; the designer's code serializer
            // asks for it to learn which constructor call and argument values reproduce this axis
            // in generated code.
            if (destinationType == typeof(InstanceDescriptor)) 
            {
                // The runtime type is used rather than a fixed class, so any subclass exposing
                // these properties and a matching constructor works too. GetProperty looks up a
                // public property by exact name, and each unboxing cast below needs the property's
                // declared type to match exactly; a float MinValue, for example, would throw
                // InvalidCastException on the double cast.
                Type type = value.GetType();
                

                //get all the fields
                double _min = (double)type.GetProperty("MinValue").GetValue(value, null);
                // A name that the type lacks makes GetProperty return null, so the GetValue call
                // after it throws; every property named in this block must exist on the value's
                // type.
                double _max = (double)type.GetProperty("MaxValue").GetValue(value, null);
                int _maintickcount = (int)type.GetProperty("MajorTickCount").GetValue(value, null);
                int _subtickcount = (int)type.GetProperty("MinorTickCount").GetValue(value, null);
                Color _maintickcolor = (Color)type.GetProperty("MajorTickColor").GetValue(value, null);
                Color _subtickcolor = (Color)type.GetProperty("MinorTickColor").GetValue(value, null);
                Color _ticklabelcolor = (Color)type.GetProperty("TickLabelColor").GetValue(value, null);
                Font _ticklabelfont = (Font)type.GetProperty("LabelFont").GetValue(value, null);
                int _ticklabelprecision = (int)type.GetProperty("LabelPrecision").GetValue(value, null);
                // Units is read through ToString rather than a cast, so it must be non-null, and
                // the string overload of the constructor is then requested whatever object the
                // property holds.
                string _units = type.GetProperty("Units").GetValue(value, null).ToString();
                // Placement stays typed as object so that its own enum or class type can be taken
                // from the value below instead of being named in this file.
                object _placement = type.GetProperty("Placement").GetValue(value, null);
                bool _alarmloenable = (bool)type.GetProperty("LowAlarmEnable").GetValue(value, null);
                bool _alarmhienable = (bool)type.GetProperty("HighAlarmEnable").GetValue(value, null);
                double _alarmlolimit = (double)type.GetProperty("LowAlarmValue").GetValue(value, null);
                double _alarmhilimit = (double)type.GetProperty("HighAlarmValue").GetValue(value, null);
                Color _alarmlocolor = (Color)type.GetProperty("LowAlarmColor").GetValue(value, null);
                Color _alarmhicolor = (Color)type.GetProperty("HighAlarmColor").GetValue(value, null);

                //now convert them into the arguments and argument types
                object [] arguments = new object[] {_min, _max, _maintickcount, _subtickcount,
                                                       _maintickcolor, _subtickcolor, _ticklabelcolor,
                                                       _ticklabelfont, _ticklabelprecision, _units,
                                                       _placement, _alarmloenable, _alarmhienable,
                                                       _alarmlolimit, _alarmhilimit,_alarmlocolor, 
                                                       _alarmhicolor};
                // The Type array must line up one-for-one with the argument array, 17 entries
                // each, with the placement as the eleventh entry in both. GetConstructor matches
                // on these types, so reordering either array or changing a property's type needs a
                // constructor with the same new signature on the axis class.
                Type[] types = new Type[]{typeof(double), typeof(double), typeof(int), typeof(int),
                                          typeof(Color), typeof(Color), typeof(Color),
                                          typeof(Font), typeof(int), typeof(string),
                                          _placement.GetType(), typeof(bool), typeof(bool),
                                          typeof(double), typeof(double), typeof(Color), typeof(Color)};

                //determine the constructor to call
                ConstructorInfo info = type.GetConstructor(types);

                //create the instance descriptor
                return new InstanceDescriptor(info, arguments);
            }

			// Any other destination type, such as string, is handed on to AxisTypeConverter.
			return base.ConvertTo(context, cInfo, value, destinationType);
        }
    }

    #endregion

    #region ScrollableAxisTypeConverter class
	
    //==========================================================================
	//==========================================================================
	public class ScrollableAxisTypeConverter : AxisTypeConverter
	{
        #region ConvertTo
        /// <summary>
        /// Builds the descriptor for a scrollable axis the same way as the alarmed axis converter,
        /// but with no range or alarm values. Only the nine tick, label, units and placement
        /// properties are passed, so the target class needs a constructor taking int, int, Color,
        /// Color, Color, Font, int, string and the placement's runtime type, in that order.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
            System.Globalization.CultureInfo cInfo, 
            object value, Type destinationType)
        {
            // Requests for other destinations skip the reflection work and go straight to the base
            // class at the end.
            if (destinationType == typeof(InstanceDescriptor)) 
            {
                Type type = value.GetType();

                //get all the fields
                int _maintickcount = (int)type.GetProperty("MajorTickCount").GetValue(value, null);
                int _subtickcount = (int)type.GetProperty("MinorTickCount").GetValue(value, null);
                Color _maintickcolor = (Color)type.GetProperty("MajorTickColor").GetValue(value, null);
                Color _subtickcolor = (Color)type.GetProperty("MinorTickColor").GetValue(value, null);
                Color _ticklabelcolor = (Color)type.GetProperty("TickLabelColor").GetValue(value, null);
                Font _ticklabelfont = (Font)type.GetProperty("LabelFont").GetValue(value, null);
                int _ticklabelprecision = (int)type.GetProperty("LabelPrecision").GetValue(value, null);
                // Units must be non-null because ToString is called on whatever the property
                // returns.
                string _units = type.GetProperty("Units").GetValue(value, null).ToString();
                object _placement = type.GetProperty("Placement").GetValue(value, null);

                //now convert them into the arguments and argument types
                object [] arguments = new object[] {_maintickcount, _subtickcount,
                                                       _maintickcolor, _subtickcolor, 
                                                       _ticklabelcolor, _ticklabelfont, 
                                                       _ticklabelprecision, _units,
                                                       _placement};
                // Placement's runtime type is taken from the value itself, which requires
                // Placement to be non-null; for an enum this selects the constructor overload
                // declared with that enum.
                Type[] types = new Type[]{typeof(int), typeof(int),
                                          typeof(Color), typeof(Color), typeof(Color),
                                          typeof(Font), typeof(int), typeof(string),
                                          _placement.GetType()};

                //determine the constructor to call
                ConstructorInfo info = type.GetConstructor(types);

                //create the instance descriptor
                return new InstanceDescriptor(info, arguments);
            }
            // Other destinations go on to AxisTypeConverter.
            return base.ConvertTo(context, cInfo, value, destinationType);
        }
        #endregion
	}
	#endregion

    #region TextDisplayConverter

    //==========================================================================
    //==========================================================================
    /// <summary>
    /// TextDisplayConverter provides the infrastructure to support the serialization 
    /// of text display elements.  This plugs into the drawing frameworks serialization.
    /// </summary>
    /// <remarks>
    /// This provides the functionality to the convert the object instance into the necessary sub-parts 
    /// to produce the code at design time.  
    /// </remarks>
    public class TextDisplayConverter : TypeConverter 
    {

        /// <summary>
        /// Indicates that this component properties contain sub-properties that should
        /// be expanded by the designer.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the property grid show a text display as an expandable node
            // whose children come from GetProperties below; Caption and ReadOnlyDisplay converters
            // inherit this.
            return true;
        }

        /// <summary>
        /// Extracts the properties from the component and transforms them to a PropertyDescriptorCollection.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] attributes)
        {
            // TypeDescriptor returns the value's own properties filtered by the attributes the
            // caller passes in, so the child rows are the object's properties as they stand.
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, attributes);
            
            //no extra processing required since the properties do not need to be modified.

            return propertyDescriptorCollection;
        }

        /// <summary>
        /// Determines whether this converter can convert an object in a given source type to the native type of the converter.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Advertising InstanceDescriptor here is what lets the designer's code serializer call
            // ConvertTo with that destination; subclasses inherit this answer.
            if (destinationType == typeof(InstanceDescriptor)) {
                return true;
            }

            // Every other target is judged by the base TypeConverter, which accepts string.
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// ConvertTo is used to convert an object from the one type to another.  
        /// </summary>
        /// <param name="context"></param>
        /// <param name="cInfo">Culture Info is used to parse values when serializing into a string</param>
        /// <param name="value">value to convert to string</param>
        /// <param name="destinationType">Type that value will be converted to</param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, 
                                          System.Globalization.CultureInfo cInfo, 
                                          object value, Type destinationType)
        {

            // Reads Visible, Text, Color and Font from the value and returns a descriptor for its
            // (bool, string, Font, Color) constructor.
            if (destinationType == typeof(InstanceDescriptor)) 
            {
                Type type = value.GetType();
				
                //get all the fields
                bool _visible = (bool)type.GetProperty("Visible").GetValue(value, null);
                // Text is converted with ToString, so it must not be null.
                string _text = type.GetProperty("Text").GetValue(value, null).ToString();
                Color _color = (Color)type.GetProperty("Color").GetValue(value, null);
                Font _font = (Font)type.GetProperty("Font").GetValue(value, null);

                //now convert them into the arguments and argument types
                object [] arguments = new object[] {_visible, _text, _font, _color};

                // Color is read before Font but passed after it, because both arrays follow the
                // constructor's parameter order, not the read order; any change to one array's
                // order has to be made to the other as well.
                Type[] types = new Type[]{typeof(bool), typeof(string), typeof(Font), typeof(Color)};
                
                //determine the constructor to call
                ConstructorInfo info = type.GetConstructor(types);

                //create the instance descriptor
                return new InstanceDescriptor(info, arguments);
            }

			// The base TypeConverter handles string by calling ToString on the value and throws
			// NotSupportedException for any other destination.
			return base.ConvertTo(context, cInfo, value, destinationType);
        }

	}
    
    #endregion

    #region Caption Converter
    //=========================================================================
    // CaptionConverter provides the infrastructure to support the serialization 
    // of the Caption class.  This plugs into the drawing frameworks serialization.
    //=========================================================================
    #region CaptionConverter
    //==========================================================================
    //==========================================================================
    public class CaptionConverter : TextDisplayConverter 
    {
        /// <summary>
        /// Extends the text display pattern with the caption's placement; CanConvertTo,
        /// GetPropertiesSupported and GetProperties come from TextDisplayConverter, so only the
        /// constructor signature differs.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
            System.Globalization.CultureInfo cInfo, 
            object value, Type destinationType)
        {

            if (destinationType == typeof(InstanceDescriptor)) 
            {
                Type type = value.GetType();
				
                //get all the fields
                bool _visible = (bool)type.GetProperty("Visible").GetValue(value, null);
                string _text = type.GetProperty("Text").GetValue(value, null).ToString();
                Color _color = (Color)type.GetProperty("Color").GetValue(value, null);
                Font _font = (Font)type.GetProperty("Font").GetValue(value, null);
                // Placement is read last but goes second in the argument list, matching a (bool,
                // placement, string, Font, Color) constructor.
                object _placement = type.GetProperty("Placement").GetValue(value, null);            

                //now convert them into the arguments and argument types
                object [] arguments = new object[] {_visible, _placement, _text, _font, _color};

                // The second type is the placement value's runtime type, so Placement must be
                // non-null and the caption class needs a constructor whose second parameter has
                // exactly that type.
                Type[] types = new Type[]{typeof(bool), _placement.GetType(), typeof(string), typeof(Font), typeof(Color)};
                
                //determine the constructor to call
                ConstructorInfo info = type.GetConstructor(types);

                //create the instance descriptor
                return new InstanceDescriptor(info, arguments);
            }

			// Because the base is TextDisplayConverter, other targets reach its ConvertTo, which
			// passes them on again to TypeConverter.
			return base.ConvertTo(context, cInfo, value, destinationType);
        }

	}
    #endregion
    #endregion

    #region ReadOnlyDisplay
    //=========================================================================
    // ReadOnlyDisplayConverter provides the infrastructure to support the serialization 
    // of the ReadOnlyDisplay class.  This plugs into the drawing frameworks serialization.
    //=========================================================================
    #region ReadOnlyDisplayConverter
    //==========================================================================
    //==========================================================================
    public class ReadOnlyDisplayConverter : TextDisplayConverter 
    {
        /// <summary>
        /// Serializes a read-only display from four properties: Visible, Color, Font and Precision.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
            System.Globalization.CultureInfo cInfo, 
            object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor)) 
            {
                Type type = value.GetType();

                //get all the fields
                bool _visible = (bool)type.GetProperty("Visible").GetValue(value, null);
                Color _color = (Color)type.GetProperty("Color").GetValue(value, null);
                Font _font = (Font)type.GetProperty("Font").GetValue(value, null);
                // Precision must be declared as int for this unboxing cast to succeed.
                int _precision = (int)type.GetProperty("Precision").GetValue(value, null);

                //now convert them into the arguments and argument types
                object [] arguments = new object[] {_visible, _font, _color, _precision};

                // The constructor sought is (bool, Font, Color, int), in the same order as the
                // argument array above, not the order the properties were read.
                Type[] types = new Type[]{typeof(bool), typeof(Font), typeof(Color), typeof(int)};

                //determine the constructor to call
                ConstructorInfo info = type.GetConstructor(types);

                //create the instance descriptor
                return new InstanceDescriptor(info, arguments);
            }

            // Other targets fall back through TextDisplayConverter to TypeConverter.
            return base.ConvertTo(context, cInfo, value, destinationType);
        }

	}
    
    #endregion
    #endregion

    #region CircularScale

    //==========================================================================
    //==========================================================================
    public class CircularScaleTypeConverter : TypeConverter 
    {
        /// <summary>
        /// Lets the property grid expand a circular scale into its child properties;
        /// AlarmedCircularScaleTypeConverter inherits this.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] attributes)
        {
            // The child properties are exactly those TypeDescriptor reports for the value under
            // the given attribute filter; nothing is added or hidden here.
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, attributes);
            
            return propertyDescriptorCollection;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Declares InstanceDescriptor support so that the designer will request one from
            // ConvertTo.
            if (destinationType == typeof(InstanceDescriptor)) {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Reads the scale range and label settings and returns a descriptor for a (decimal,
        /// decimal, int, Font, int) constructor on the value's runtime type.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
                                          System.Globalization.CultureInfo cInfo, 
                                          object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor)) 
            {
                // MinValue and MaxValue are unboxed as decimal here, unlike the double range on
                // the alarmed axis, so the scale's range properties must be declared decimal.
                Type type = value.GetType();
				
                //get all the fields
                decimal _start = (decimal)type.GetProperty("MinValue").GetValue(value, null);
                decimal _stop = (decimal)type.GetProperty("MaxValue").GetValue(value, null);
                int _major = (int)type.GetProperty("MajorTickCount").GetValue(value, null);
                Font _font = (Font)type.GetProperty("LabelFont").GetValue(value, null);
                int _prec = (int)type.GetProperty("LabelPrecision").GetValue(value, null);
                //now convert them into the arguments and argument types
                object [] arguments = new object[] {_start, _stop, _major, _font, _prec};


                // There are five types in the same order as the five arguments. A scale from 0 to
                // 100 with 5 major ticks and precision 1, for example, yields a constructor call
                // passing 0, 100, 5, the label font and 1.
                Type[] types = new Type[]{typeof(decimal), typeof(decimal), typeof(int), typeof(Font), typeof(int)};
                
                //determine the constructor to call
                ConstructorInfo info = type.GetConstructor(types);

                //create the instance descriptor
                return new InstanceDescriptor(info, arguments);
            }

			// Other targets go to TypeConverter.
			return base.ConvertTo(context, cInfo, value, destinationType);
        }
    }
    
    //==========================================================================
    //==========================================================================
    public class AlarmedCircularScaleTypeConverter : CircularScaleTypeConverter
    {
        /// <summary>
        /// Adds minor ticks, start and stop positions, tick colors and the low and high alarm
        /// settings to the circular scale values, giving 16 constructor arguments; property
        /// expansion and CanConvertTo still come from CircularScaleTypeConverter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
                                          System.Globalization.CultureInfo cInfo, 
                                          object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor)) 
            {
                Type type = value.GetType();

                //get all the fields
                decimal _start = (decimal)type.GetProperty("MinValue").GetValue(value, null);
                decimal _stop = (decimal)type.GetProperty("MaxValue").GetValue(value, null);
                int _major = (int)type.GetProperty("MajorTickCount").GetValue(value, null);
                // MinorTickCount is serialized only by this alarmed variant, not by the plain
                // circular scale converter.
                int _minor = (int)type.GetProperty("MinorTickCount").GetValue(value, null);
                Font _font = (Font)type.GetProperty("LabelFont").GetValue(value, null);
                int _prec = (int)type.GetProperty("LabelPrecision").GetValue(value, null);
                // StartPosition and StopPosition are unboxed as int, so those properties have to
                // be int or an enum over int, such as Position.
                int _startpos = (int)type.GetProperty("StartPosition").GetValue(value, null);
                int _stoppos = (int)type.GetProperty("StopPosition").GetValue(value, null);
                Color _majorcolor = (Color)type.GetProperty("MajorTickColor").GetValue(value, null);
                Color _minorcolor = (Color)type.GetProperty("MinorTickColor").GetValue(value, null);
                bool _loenable = (bool)type.GetProperty("LowAlarmEnable").GetValue(value, null);
                bool _hienable = (bool)type.GetProperty("HighAlarmEnable").GetValue(value, null);
                // The alarm limits are unboxed as double while the range is decimal, so each
                // property must keep its declared type to match both these casts and the
                // constructor.
                double _lowlimit = (double)type.GetProperty("LowAlarmValue").GetValue(value, null);
                double _highlimit = (double)type.GetProperty("HighAlarmValue").GetValue(value, null);
                Color _lowalarmcolor = (Color)type.GetProperty("LowAlarmColor").GetValue(value, null);
                Color _highalarmcolor = (Color)type.GetProperty("HighAlarmColor").GetValue(value, null);
                
                
                //now convert them into the arguments and argument types
                object [] arguments = new object[] {_start, _stop, _major, _minor,
                                                       _font, _prec, _startpos,
                                                       _stoppos, _majorcolor, _minorcolor,
                                                       _loenable, _hienable, _lowlimit,
                                                       _highlimit, _lowalarmcolor, 
                                                       _highalarmcolor};
                // Because the positions were unboxed to int, they are boxed again as plain int in
                // the argument array. Their seventh and eighth slots are typed int, so the
                // constructor must declare int there and the generated call passes numbers rather
                // than enum members.
                Type[] types = new Type[]{typeof(decimal), typeof(decimal), typeof(int), typeof(int),
                                            typeof(Font), typeof(int), typeof(int),
                                            typeof(int), typeof(Color), typeof(Color),
                                            typeof(bool), typeof(bool), typeof(double),
                                            typeof(double), typeof(Color), typeof(Color)};

                //determine the constructor to call
                ConstructorInfo info = type.GetConstructor(types);

                //create the instance descriptor
                return new InstanceDescriptor(info, arguments);
            }

			// Other targets go on to CircularScaleTypeConverter, whose ConvertTo defers them to
			// TypeConverter.
			return base.ConvertTo(context, cInfo, value, destinationType);
        }

    }

    #endregion

    #region Grid

    //==========================================================================
    //==========================================================================
    public class GridTypeConverter : TypeConverter 
    {
        /// <summary>
        /// Lets the grid's settings be expanded in the property grid.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] attributes)
        {
            // The value's own properties are returned unchanged.
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, attributes);
            
            return propertyDescriptorCollection;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Declares InstanceDescriptor support so that ConvertTo below is asked for one.
            if (destinationType == typeof(InstanceDescriptor)) {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// A grid is rebuilt from just its visibility and color through a (bool, Color)
        /// constructor.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
                                          System.Globalization.CultureInfo cInfo, 
                                          object value, Type destinationType)
        {

            if (destinationType == typeof(InstanceDescriptor)) 
            {
                Type type = value.GetType();

                //get all the fields
                System.Boolean _visible = (bool)type.GetProperty("Visible").GetValue(value, null);
                Color _color = (Color)type.GetProperty("Color").GetValue(value, null);

                //now convert them into the arguments and argument types
                object [] arguments = new object[] {_visible, _color};

                // For a visible grid drawn in gray, for example, the descriptor pairs that
                // constructor with the arguments true and Color.Gray.
                Type[] types = new Type[]{typeof(bool), typeof(Color)};
                
                //determine the constructor to call
                ConstructorInfo info = type.GetConstructor(types);

                //create the instance descriptor
                return new InstanceDescriptor(info, arguments);
            }

			// Other targets go to TypeConverter.
			return base.ConvertTo(context, cInfo, value, destinationType);
        }

		

    }

    #endregion

    #region DisplayButtonTypeConverter

    //=========================================================================
    // KeypadButtonTypeConverter provides the infrastructure to support the serialization 
    // of keypad buttons.  This plugs into the drawing frameworks serialization.
    //=========================================================================
    #region DisplayButtonTypeConverter
    //==========================================================================
    //==========================================================================
    public class KeypadButtonTypeConverter : TypeConverter 
    {
        /// <summary>
        /// Returns true so that the button's properties appear as expandable children in the
        /// property grid.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] attributes)
        {
            // The value's own properties are returned unchanged.
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, attributes);
            
            return propertyDescriptorCollection;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Declares InstanceDescriptor support so that ConvertTo below is asked for one.
            if (destinationType == typeof(InstanceDescriptor)) {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Builds a descriptor for a 16-parameter button constructor from the button's state,
        /// switch colors, images, transparency, text, border, enabled flag, font and fore color.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
                                          System.Globalization.CultureInfo cInfo, 
                                          object value, Type destinationType)
        {

            // Every read, cast and lookup sits inside the try. If any of them throws, such as on a
            // missing property or a failed cast, the exception is discarded and execution
            // continues to base.ConvertTo at the end. The caller then gets the base converter's
            // result or its NotSupportedException instead of the original error.
            try
            {
                if (destinationType == typeof(InstanceDescriptor)) 
                {
                    Type type = value.GetType();

                    bool _value  = (bool)type.GetProperty("Value").GetValue(value, null);
                    Color _switchoffcolor  = (Color)type.GetProperty("SwitchOffColor").GetValue(value, null);
                    Color _switchoncolor  = (Color)type.GetProperty("SwitchOnColor").GetValue(value, null);
                    // ImageAlignment is kept as object so that its runtime type can be used for
                    // the fourth constructor parameter; it must be non-null for GetType to work.
                    object _imagealign = type.GetProperty("ImageAlignment").GetValue(value, null);
                    // Each image is cast to Bitmap, so it must hold a Bitmap or null, since a null
                    // reference passes the cast. Any other Image subclass makes the cast throw,
                    // which the catch turns into the base fallback.
                    Image _buttonup = (Bitmap)type.GetProperty("ImageButtonUp").GetValue(value, null);
                    Image _buttondown = (Bitmap)type.GetProperty("ImageButtonDown").GetValue(value, null);
                    Image _buttondisabled = (Bitmap)type.GetProperty("ImageButtonDisabled").GetValue(value, null);
                    bool _transparent  = (bool)type.GetProperty("Transparent").GetValue(value, null);
                    Color _transparentcolor = (Color)type.GetProperty("TransparentColor").GetValue(value, null);
                    // Text must be non-null because ToString is called on it.
                    string _text  = type.GetProperty("Text").GetValue(value, null).ToString();
                    Color _bordercolor  = (Color)type.GetProperty("BorderColor").GetValue(value, null);
                    Color _bordershadowcolor  = (Color)type.GetProperty("BorderShadowColor").GetValue(value, null);
                    // BorderSize must be declared short; an int property would fail this unboxing
                    // cast.
                    System.Int16 _bordersize  = (short)type.GetProperty("BorderSize").GetValue(value, null);
                    bool _enabled  = (bool)type.GetProperty("Enabled").GetValue(value, null);
                    Font _font  = (Font)type.GetProperty("Font").GetValue(value, null);
                    Color _forecolor = (Color)type.GetProperty("ForeColor").GetValue(value, null);

                    //now convert them into the arguments and argument types
                    object [] arguments = new object[] {_value, _switchoffcolor, _switchoncolor, _imagealign, _buttonup,
                                                           _buttondown, _buttondisabled, _transparent, _transparentcolor, _text,
                                                           _bordercolor, _bordershadowcolor, _bordersize, _enabled, _font, _forecolor};

                    // The three image slots are typed object rather than Image or Bitmap, so the
                    // constructor found must declare those three parameters as object. The
                    // alignment slot uses the value's runtime type, and BorderSize is matched as
                    // Int16.
                    Type[] types = new Type[]{typeof(bool), typeof(Color), typeof(Color), _imagealign.GetType(), typeof(object), typeof(object),
                                                 typeof(object), typeof(bool), typeof(Color), typeof(string), typeof(Color), typeof(Color),
                                                 typeof(System.Int16), typeof(bool), typeof(Font), typeof(Color)};

                    //determine the constructor to call
                    ConstructorInfo info = type.GetConstructor(types);

                    //create the instance descriptor
                    return new InstanceDescriptor(info, arguments);
                }
            }
            catch {}

            // Reached for targets other than InstanceDescriptor and after any exception inside the
            // try block.
            return base.ConvertTo (context, cInfo, value, destinationType);
        }



    }
    #endregion
    #endregion

    #region LinearScaleTypeConverter
    //=========================================================================
    // LinearScaleTypeConverter provides the infrastructure to support the serialization 
    // of the linear scale classes.
    //=========================================================================
    #region LinearScaleTypeConverter
    //==========================================================================
    //==========================================================================
    public class LinearScaleTypeConverter : TypeConverter 
    {
        /// <summary>
        /// Lets the property grid expand a linear scale; AlarmedLinearScaleTypeConverter inherits
        /// this.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] attributes)
        {
            // The value's own properties are returned unchanged.
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, attributes);
            
            return propertyDescriptorCollection;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Declares InstanceDescriptor support so that ConvertTo below is asked for one.
            if (destinationType == typeof(InstanceDescriptor)) {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Reads the decimal range, tick counts, tick and label colors, label font and precision,
        /// and looks up a nine-parameter constructor; unlike the axis converters, no units or
        /// placement are passed.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
                                          System.Globalization.CultureInfo cInfo, 
                                          object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor)) 
            {
                Type type = value.GetType();

                //get all the fields
                decimal _min = (decimal)type.GetProperty("MinValue").GetValue(value, null);
                decimal _max = (decimal)type.GetProperty("MaxValue").GetValue(value, null);
                int _maintickcount = (int)type.GetProperty("MajorTickCount").GetValue(value, null);
                int _subtickcount = (int)type.GetProperty("MinorTickCount").GetValue(value, null);
                Color _maintickcolor = (Color)type.GetProperty("MajorTickColor").GetValue(value, null);
                Color _subtickcolor = (Color)type.GetProperty("MinorTickColor").GetValue(value, null);
                Color _ticklabelcolor = (Color)type.GetProperty("TickLabelColor").GetValue(value, null);
                Font _ticklabelfont = (Font)type.GetProperty("LabelFont").GetValue(value, null);
                int _ticklabelprecision = (int)type.GetProperty("LabelPrecision").GetValue(value, null);

                //now convert them into the arguments and argument types
                object [] arguments = new object[] {_min, _max, _maintickcount, _subtickcount,
                                                       _maintickcolor, _subtickcolor, _ticklabelcolor,
                                                       _ticklabelfont, _ticklabelprecision};
                // For example, a 0 to 50 scale with 5 major ticks, 4 minor ticks and precision 0
                // gives the arguments 0, 50, 5, 4, the three colors, the font and 0, matched
                // against decimal, decimal, int, int, Color, Color, Color, Font, int.
                Type[] types = new Type[]{typeof(decimal), typeof(decimal), typeof(int), typeof(int),
                                                typeof(Color), typeof(Color), typeof(Color),
                                                typeof(Font), typeof(int)};

                //determine the constructor to call
                ConstructorInfo info = type.GetConstructor(types);

                //create the instance descriptor
                return new InstanceDescriptor(info, arguments);
            }

			// Other targets go to TypeConverter.
			return base.ConvertTo(context, cInfo, value, destinationType);
        }
    }
    //==========================================================================
    //==========================================================================
    public class AlarmedLinearScaleTypeConverter : LinearScaleTypeConverter
    {

        /// <summary>
        /// Appends the six alarm values to the nine linear scale values, giving a 15-parameter
        /// constructor.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
                                          System.Globalization.CultureInfo cInfo, 
                                          object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor)) 
            {
                Type type = value.GetType();

                //get all the fields
                decimal _min = (decimal)type.GetProperty("MinValue").GetValue(value, null);
                decimal _max = (decimal)type.GetProperty("MaxValue").GetValue(value, null);
                int _maintickcount = (int)type.GetProperty("MajorTickCount").GetValue(value, null);
                int _subtickcount = (int)type.GetProperty("MinorTickCount").GetValue(value, null);
                Color _maintickcolor = (Color)type.GetProperty("MajorTickColor").GetValue(value, null);
                Color _subtickcolor = (Color)type.GetProperty("MinorTickColor").GetValue(value, null);
                Color _ticklabelcolor = (Color)type.GetProperty("TickLabelColor").GetValue(value, null);
                Font _ticklabelfont = (Font)type.GetProperty("LabelFont").GetValue(value, null);
                int _ticklabelprecision = (int)type.GetProperty("LabelPrecision").GetValue(value, null);
                // Each alarm setting comes as a low-then-high pair: enable flags, then limits,
                // then colors, and the constructor must keep this order.
                bool _alarmloenable = (bool)type.GetProperty("LowAlarmEnable").GetValue(value, null);
                bool _alarmhienable = (bool)type.GetProperty("HighAlarmEnable").GetValue(value, null);
                double _alarmlolimit = (double)type.GetProperty("LowAlarmValue").GetValue(value, null);
                double _alarmhilimit = (double)type.GetProperty("HighAlarmValue").GetValue(value, null);
                Color _alarmlocolor = (Color)type.GetProperty("LowAlarmColor").GetValue(value, null);
                Color _alarmhicolor = (Color)type.GetProperty("HighAlarmColor").GetValue(value, null);
                
                
                //now convert them into the arguments and argument types
                object [] arguments = new object[] {_min, _max, _maintickcount, _subtickcount,
                                                       _maintickcolor, _subtickcolor, _ticklabelcolor,
                                                       _ticklabelfont, _ticklabelprecision, _alarmloenable, _alarmhienable,
                                                       _alarmlolimit, _alarmhilimit,_alarmlocolor, 
                                                       _alarmhicolor};
                // There are fifteen types for fifteen arguments. The alarm limits are double while
                // the range is decimal, so a 0 to 100 scale with a high alarm at 90, for example,
                // passes decimal 0 and 100 but double 90.
                Type[] types = new Type[]{typeof(decimal), typeof(decimal), typeof(int), typeof(int),
                                             typeof(Color), typeof(Color), typeof(Color),
                                             typeof(Font), typeof(int), typeof(bool), typeof(bool),
                                             typeof(double), typeof(double), typeof(Color), typeof(Color)};

                //determine the constructor to call
                ConstructorInfo info = type.GetConstructor(types);

                //create the instance descriptor
                return new InstanceDescriptor(info, arguments);
            }

            // Other targets go to LinearScaleTypeConverter, which passes them on to TypeConverter.
            return base.ConvertTo(context, cInfo, value, destinationType);
        }

    }

    #endregion
    #endregion
}
