/*
 * Lets a designer show a list item's own properties as expandable entries and write the item into
 * generated code as a constructor call. GetProperties returns the value's own property
 * descriptors, filtered by the given attributes. ConvertTo builds an InstanceDescriptor from the
 * item's Name and Value properties, read by reflection, so the item's type has to provide those
 * two properties and a public (string, object) constructor.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Data;
using System.Globalization;

#endregion

namespace Dratalin.HMI
{
    public class MwListItemTypeConverter : TypeConverter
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
            // Name is passed as its ToString text and Value as it is. The argument array order
            // matches the (string, object) signature that GetConstructor looks up, so reordering
            // either array breaks the match.
            if (destinationType == typeof(InstanceDescriptor))
            {
                //ListItem format is rather specialized.
                Type itemType = value.GetType();
                string name = itemType.GetProperty("Name").GetValue(value,null).ToString();
                object itemValue =  itemType.GetProperty("Value").GetValue(value,null);
                object[] arguments = new object[] { name,itemValue};
                Type[] paramTypes = new Type[] { typeof(string), typeof(object) };
                ConstructorInfo ci = itemType.GetConstructor(paramTypes);
                return new InstanceDescriptor(ci, arguments);
            }
            return base.ConvertTo(context, cInfo, value, destinationType);
        }

        
    }
}
