/*
 * Gives SingleIRSensorProperties an expandable grid entry whose summary line joins two localized
 * labels with the sensor's Status, shaped as label (status label: 'status'); all other conversions
 * use the base converter.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace TELVORIX.PaveIR.PPM.Views.Properties
{
	public class SingleIRSensorInfoConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(SingleIRSensorProperties))
				return true;
			else
				return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if ((destinationType == typeof(string)) && (value is SingleIRSensorProperties))
			{
				// A null Status leaves the quotes empty, because string.Format writes null
				// arguments as empty text.
				return string.Format("{0} ({1}: '{2}')",
					Strings.Strings.GetInstance().GetString("logV8_SingleIRSensorInfo"),
					Strings.Strings.GetInstance().GetString("logV8_SingleIRSensorStatus"),
					(value as SingleIRSensorProperties).Status
				);
			}
			else
				return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
