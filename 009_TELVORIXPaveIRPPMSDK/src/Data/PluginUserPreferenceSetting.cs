/*
 * Defines the attribute that marks plugin properties for saving, and the named record
 * UserPreferences uses to store one value in the slot that matches the property's type.
 */
using System;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
	[AttributeUsage(AttributeTargets.Property)]
	public class PersistAsPluginUserSettingAttribute : Attribute
	{
	}

	public class PluginUserPreferenceSetting
	{
		public string Name { get; set; }
		public Int64 IntValue { get; set; }
		public Double DoubleValue { get; set; }
		public Boolean BoolValue { get; set; }
		public String StringValue { get; set; }
	}
}
