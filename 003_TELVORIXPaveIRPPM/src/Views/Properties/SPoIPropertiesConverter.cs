using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using TELVORIX.PaveIR.PPM.Strings;

namespace TELVORIX.PaveIR.PPM.Views.Properties
{
    /// <summary>
    /// Converter for the SPoI Properties
    /// </summary>
    public class SPoIPropertiesConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Test if the given destination type can be converted
        /// </summary>
        /// <param name="context">not used</param>
        /// <param name="destinationType">type to convert</param>
        /// <returns>true if the conversion is possible</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // This lets the grid ask for conversion to the properties type itself. All other
            // targets go to the expandable base converter.
            if (destinationType == typeof(SPoIProperties))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value to a value of type destinationType
        /// </summary>
        /// <param name="context">not used</param>
        /// <param name="culture">not used</param>
        /// <param name="value">value to convert</param>
        /// <param name="destinationType">type to convert to</param>
        /// <returns>the converted value</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            // The collapsed row shows only Enabled or Disabled. The other settings appear when the
            // row is expanded.
            if (destinationType == typeof(string) && value is SPoIProperties)
            {
                if (((SPoIProperties)value).Enabled == false)
                    return Strings.Strings.GetInstance().GetString("Disabled");

                return Strings.Strings.GetInstance().GetString("Enabled");
            }

            // Any other value or target type, including null, is left to the expandable base
            // behaviour.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
