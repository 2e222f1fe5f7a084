using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Reflection;

namespace Dratalin.HMI
{
	/// <summary>
	/// AxisTypeConverter provides the infrastructure to support the serialization of the Axis
	/// class, and is the base of the alarmed and scrollable axis converters.
	/// </summary>
	public class AxisTypeConverter : TypeConverter
	{
		/// <summary>
		/// The axis appears as an expandable node in the property grid.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returns the axis's properties in the order its GetNames gives.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
			object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, attributes);

			return propertyDescriptorCollection.Sort(((Axis)value).GetNames());
		}

		/// <summary>
		/// InstanceDescriptor support lets the serializer emit a constructor call for the axis.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Builds the call of the axis's 11-argument constructor: range, tick counts, colours,
		/// font, precision, units and placement.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo cInfo,
			object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				Type type = value.GetType();

				//get all the fields
				double _min = (double)type.GetProperty("MinValue").GetValue(value, null);
				double _max = (double)type.GetProperty("MaxValue").GetValue(value, null);
				int _maintickcount = (int)type.GetProperty("MajorTickCount").GetValue(value, null);
				int _subtickcount = (int)type.GetProperty("MinorTickCount").GetValue(value, null);
				Color _maintickcolor = (Color)type.GetProperty("MajorTickColor").GetValue(value, null);
				Color _subtickcolor = (Color)type.GetProperty("MinorTickColor").GetValue(value, null);
				Color _ticklabelcolor = (Color)type.GetProperty("TickLabelColor").GetValue(value, null);
				Font _ticklabelfont = (Font)type.GetProperty("LabelFont").GetValue(value, null);
				int _ticklabelprecision = (int)type.GetProperty("LabelPrecision").GetValue(value, null);
				string _units = type.GetProperty("Units").GetValue(value, null).ToString();
				object _placement = type.GetProperty("Placement").GetValue(value, null);

				//now convert them into the arguments and argument types
				object[] arguments = new object[] {_min, _max, _maintickcount, _subtickcount,
													_maintickcolor, _subtickcolor, _ticklabelcolor,
													_ticklabelfont, _ticklabelprecision, _units,
													_placement};
				Type[] types = new Type[]{typeof(double), typeof(double), typeof(int), typeof(int),
											typeof(Color), typeof(Color), typeof(Color),
											typeof(Font), typeof(int), typeof(string),
											_placement.GetType()};

				//determine the constructor to call
				ConstructorInfo info = type.GetConstructor(types);

				//create the instance descriptor
				return new InstanceDescriptor(info, arguments);
			}

			return base.ConvertTo(context, cInfo, value, destinationType);
		}
	}
}
