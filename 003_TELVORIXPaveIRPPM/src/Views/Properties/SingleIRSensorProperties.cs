/*
 * Describes one infrared sensor for a property grid: Status, Address and MountingLocation are
 * plain auto-properties, each marked ReadOnly so the grid shows them without letting the user edit
 * them, while code can still set them. The class-level TypeConverter makes the grid show the
 * object as an expandable entry summarized by its Status.
 */
using System.ComponentModel;

namespace TELVORIX.PaveIR.PPM.Views.Properties
{
	[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("System")]
	[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("logV8_SingleIRSensorInfoAttributeDescription")]
	[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("logV8_SingleIRSensorInfo")]
	[TypeConverter(typeof(global::TELVORIX.PaveIR.PPM.Views.Properties.SingleIRSensorInfoConverter))]
	public class SingleIRSensorProperties
	{
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("System")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("logV8_SingleIRSensorStatusAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("logV8_SingleIRSensorStatus")]
		[ReadOnly(true)]
		public string Status { get; set; }

		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("System")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("logV8_SingleIRSensorAddressInfoAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("logV8_SingleIRSensorAddressInfo")]
		[ReadOnly(true)]
		public uint Address { get; set; }

		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("System")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("logV8_SingleIRSensorMountingLocationAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("logV8_SingleIRSensorMountingLocation")]
		[ReadOnly(true)]
		public string MountingLocation { get; set; }
	}
}
