/*
 * Two designer type converters turn text typed into a property grid into typed values. Both accept
 * strings as a source and pass other source types to the base TypeConverter. Their ConvertFrom
 * methods try numeric types first and fall back to the original text, so text that does not parse
 * is kept as a string rather than rejected.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Globalization;

#endregion

namespace Dratalin.HMI
{
    public class SimpleObjectConverter : TypeConverter
    {
        public SimpleObjectConverter() { }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (Type.GetTypeCode(sourceType) == TypeCode.String)
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }
        /// <summary>
        /// Tries int, then double, then the words true or false in any letter case, and otherwise
        /// returns the text itself; each step runs only when the one before it throws. For example
        /// "12" gives int 12, "1.5" fails as int and gives double 1.5, "TRUE" gives bool true, and
        /// "abc" gives the string "abc". The culture argument is not used.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object obj)
        {
            object val = new object();
            try
            {
                val = (int)Convert.ChangeType(obj, TypeCode.Int32, null);
            }
            catch (Exception)
            {
                try
                {
                    val = (double)Convert.ChangeType(obj, TypeCode.Double, null);
                }
                catch
                {
                    string strObj = (string)Convert.ChangeType(obj, TypeCode.String, null);
                    if (strObj.ToLower() == "true")
                    {
                        val = true;
                    }
                    else if (strObj.ToLower() == "false")
                    {
                        val = false;
                    }
                    else
                    {
                        val = strObj;
                    }
                }
            }
            
            return val;
        }
    }


    public class NumericInputConverter : TypeConverter
    {
        public NumericInputConverter() { }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (Type.GetTypeCode(sourceType) == TypeCode.String)
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }
        /// <summary>
        /// Returns a double when the input parses as one, so "3" becomes 3.0, and otherwise the
        /// input's ToString text, such as "abc".
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object obj)
        {
            object val = new object();
            try
            {
                val = (double)Convert.ChangeType(obj, TypeCode.Double);                
            }
            catch (Exception)
            {
                val = obj.ToString();
            }

            return val;
        }
    }
}
