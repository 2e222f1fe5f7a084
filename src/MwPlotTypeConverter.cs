/*
 * Designer converters for plot, graph, pointer and rotary scale objects let a property grid expand
 * each object into its own properties and let designer code serialization recreate the object
 * through a constructor call. Each ConvertTo reads named properties from the value by reflection,
 * packs them into an argument array, and looks up a public constructor whose parameter types match
 * that array position by position. The resulting InstanceDescriptor pairs that constructor with
 * the values, and any other destination type goes to the base TypeConverter. Renaming a property
 * or changing a constructor signature on the converted types needs the matching change here, since
 * the lookups use literal names and exact type lists.
 */
using System;
using System.Reflection;
using System.Drawing.Design;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Data;
using System.Globalization;

namespace Dratalin.HMI
{
    public class PlotTypeConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Returning the value's own descriptors, filtered by the attributes, is what makes the
        /// object expandable in the property grid; GetPropertiesSupported returning true enables
        /// that.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
            return pdc;
        }


        public override bool CanConvertTo(ITypeDescriptorContext context,
                                           Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {

                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        /// <summary>
        /// Plot objects are recreated as new T(Color, bool) with the current Color and Visible
        /// values, where T is the runtime type of the value.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
                                          CultureInfo cInfo,
                                          object value,
                                          Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                Type itemType = value.GetType();
                // Both casts unbox the reflected values, so Color must be a Color and Visible a
                // bool on the converted type, or the cast throws InvalidCastException.
                Color color = (Color) itemType.GetProperty("Color").GetValue(value, null);
                bool visible = (bool)itemType.GetProperty("Visible").GetValue(value, null);
                object[] arguments = new object[] { color, visible};
                Type[] paramTypes = new Type[] { typeof(Color), typeof(bool) };
                ConstructorInfo ci = itemType.GetConstructor(paramTypes);
                return new InstanceDescriptor(ci, arguments);
            }
            return base.ConvertTo(context, cInfo, value, destinationType);
        }
    }


    /// <summary>
    /// Inherits the property listing from PlotTypeConverter and replaces ConvertTo with the same
    /// Color and Visible constructor lookup, applied to the graph's own runtime type.
    /// </summary>
    public class GraphTypeConverter : PlotTypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context,
                                          CultureInfo cInfo,
                                          object value,
                                          Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                Type itemType = value.GetType();
                Color color = (Color)itemType.GetProperty("Color").GetValue(value, null);
                bool visible = (bool)itemType.GetProperty("Visible").GetValue(value, null);
                object[] arguments = new object[] { color, visible};
                Type[] paramTypes = new Type[] { typeof(Color), typeof(bool)};
                ConstructorInfo ci = itemType.GetConstructor(paramTypes);
                return new InstanceDescriptor(ci, arguments);
            }
            return base.ConvertTo(context, cInfo, value, destinationType);
        }
    }


    public class PointerConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
            return pdc;
        }


        public override bool CanConvertTo(ITypeDescriptorContext context,
                                           Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {

                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        public override object ConvertTo(ITypeDescriptorContext context,
                                          CultureInfo cInfo,
                                          object value,
                                          Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                Type itemType = value.GetType();
                // PointerStyle is kept as object and its runtime type is used as the first
                // constructor parameter type, so the property's declared type does not have to be
                // named here.
                object pointerStyle = itemType.GetProperty("PointerStyle").GetValue(value, null);
                bool visible = (bool)itemType.GetProperty("Visible").GetValue(value, null);
                // Size and LineWidth are unboxed as int, so their property types must be exactly
                // int.
                int size = (int)itemType.GetProperty("Size").GetValue(value, null);
                Color color = (Color)itemType.GetProperty("Color").GetValue(value, null);
                int lineWidth = (int)itemType.GetProperty("LineWidth").GetValue(value, null);
                Color lineColor = (Color)itemType.GetProperty("LineColor").GetValue(value, null);
                // The six arguments follow the order style, visibility, size, color, line width,
                // line color, which must be the parameter order of the pointer's constructor.
                object[] arguments = new object[] { pointerStyle, visible, size, color, lineWidth, lineColor };
                Type[] paramTypes = new Type[] { pointerStyle.GetType(), typeof(bool), typeof(int), typeof(Color), typeof(int), typeof(Color) };
                ConstructorInfo ci = itemType.GetConstructor(paramTypes);
                return new InstanceDescriptor(ci, arguments);
            }
            return base.ConvertTo(context, cInfo, value, destinationType);
        }
    }


    /// <summary>
    /// Describes a scale through a ten-parameter constructor covering the background, major and
    /// minor ticks, tick labels and label precision.
    /// </summary>
    public class RotaryScaleConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
            return pdc;
        }


        public override bool CanConvertTo(ITypeDescriptorContext context,
                                           Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {

                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        public override object ConvertTo(ITypeDescriptorContext context,
                                          CultureInfo cInfo,
                                          object value,
                                          Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                Type itemType = value.GetType();

                Color backColor = (Color)itemType.GetProperty("BackColor").GetValue(value,null );
                // MajorTickIncrement is unboxed as double while the tick counts are unboxed as
                // int; a property of any other numeric type would make the cast throw.
                double majorTickIncrement = (double)itemType.GetProperty("MajorTickIncrement").GetValue(value, null);
                int majorTickCount = (int)itemType.GetProperty("MajorTickCount").GetValue(value, null);
                Color majorTickColor = (Color)itemType.GetProperty("MajorTickColor").GetValue(value, null);
                int minorTickCount = (int)itemType.GetProperty("MinorTickCount").GetValue(value, null);
                Color minorTickColor = (Color)itemType.GetProperty("MinorTickColor").GetValue(value, null);
                Color tickLabelColor = (Color)itemType.GetProperty("TickLabelColor").GetValue(value, null);
                bool tickLabelsVisible = (bool)itemType.GetProperty("TickLabelsVisible").GetValue(value, null);
                Font tickLabelFont = (Font)itemType.GetProperty("TickLabelFont").GetValue(value, null);
                int precision = (int)itemType.GetProperty("LabelPrecision").GetValue(value, null);
                
                object[] arguments = new object[] { backColor,
                                                    majorTickIncrement,
                                                    majorTickCount, 
                                                    majorTickColor, 
                                                    minorTickCount, 
                                                    minorTickColor, 
                                                    tickLabelColor,
                                                    tickLabelsVisible,
                                                    tickLabelFont,
                                                    precision
                                                };
                // The type list mirrors the argument array one to one: Color, double, int, Color,
                // int, Color, Color, bool, Font, int. For instance, the third entry is
                // MajorTickCount, the fifth is MinorTickCount and the tenth is LabelPrecision.
                Type[] paramTypes = new Type[] { typeof(Color), typeof(double), typeof(int), typeof(Color), typeof(int), typeof(Color), typeof(Color), typeof(bool), typeof(Font), typeof(int) };
                ConstructorInfo ci = itemType.GetConstructor(paramTypes);
                return new InstanceDescriptor(ci, arguments);
            }
            // Destinations other than InstanceDescriptor, such as string, are handled by the base
            // converter.
            return base.ConvertTo(context, cInfo, value, destinationType);
        }
    }
}
