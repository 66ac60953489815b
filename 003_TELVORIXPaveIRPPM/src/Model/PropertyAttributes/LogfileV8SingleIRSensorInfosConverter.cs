/*
 * Gives a property grid a one-line text for an array of logfile sensor entries, based on whether
 * it holds any SingleIRSensorProperties item. A null value gets its own text; every other
 * conversion goes to ArrayConverter.
 */
using TELVORIX.PaveIR.PPM.Model.Properties;
using TELVORIX.PaveIR.PPM.Strings;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace TELVORIX.PaveIR.PPM.Model.PropertyAttributes
{
    public class LogfileV8SingleIRSensorInfosConverter : ArrayConverter
    {
        /// <summary>
        /// Conversion to object[] is always reported as possible; other target types defer to
        /// ArrayConverter.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(object[]))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // An array yields the "contains" text plus ";" only if at least one element is
            // SingleIRSensorProperties; otherwise, including an empty array, it yields an
            // empty string.
            if (destinationType == typeof(string) && value is object[])
            {
                var containsSingleIRSensorInfos = false;
                foreach (object current in (value as object[]))
                {
                    if (current is Views.Properties.SingleIRSensorProperties)
                    {
                        containsSingleIRSensorInfos = true;
                    }
                }
                var singleIRSensorsText = new StringBuilder();
                if (containsSingleIRSensorInfos)
                {
                    singleIRSensorsText.Append(Strings.Strings.GetInstance().GetString("logV8_ContainsSingleIRSensorInfos"));
                    singleIRSensorsText.Append(";");
                }
                return singleIRSensorsText.ToString();
            }
            else if (destinationType == typeof(string) && value == null)
            {
                return Strings.Strings.GetInstance().GetString("logV8_ContainsNoSingleIRSensorInfos");
            }
            // Non-string targets and values that are neither arrays nor null go to ArrayConverter.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
