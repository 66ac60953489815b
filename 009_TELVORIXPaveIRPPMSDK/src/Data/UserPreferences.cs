/*
 * Holds application preferences plus a flat list of plugin settings, and moves values between that
 * list and plugin objects by reflection. PersistPluginProperties writes each marked property of an
 * object as a setting named by its type and property. LoadPluginProperties reads the settings for
 * an object's type back into the properties of the same name. Values travel in the typed slots of
 * PluginUserPreferenceSetting, with float widened to double and every integer type widened to
 * Int64.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
	public class UserPreferences
	{
		private List<PluginUserPreferenceSetting> _pluginSettings = new List<PluginUserPreferenceSetting>();

		public List<PluginUserPreferenceSetting> PluginSettings
		{
			get { return _pluginSettings; }
			set { _pluginSettings = value; }
		}

        public double LengthIgnoredBeforePaverStop { get; set; }
        public double LengthIgnoredAfterPaverStop { get; set; }
        public Int32 PaverStopThreshold { get; set; }
        public bool StartWindowMaximzed { get; set; }
        public bool IsGsiJapanProviderEnabled { get; set; }

        public void LoadPluginProperties(object pluginDataObject)
		{
			var type = pluginDataObject.GetType();
			var typeName = type.FullName;
			// Settings are selected by name prefix, so the full type name must match the one used
			// when saving. Only the part after the last dot is used as the property name, so
			// "Ns.Plugin.Threshold" sets Threshold.
			var settingsList = _pluginSettings.Where(entry => entry.Name.StartsWith(typeName)).ToList();
			foreach (var setting in settingsList)
			{
				var sv = setting.Name.Split('.').Last();
				var property = type.GetProperty(sv);
				// Settings whose property no longer exists are skipped without notice, and so are
				// properties of types not handled below.
				if (property != null)
				{
					if (property.PropertyType == typeof(Boolean)) {
						property.SetValue(pluginDataObject, setting.BoolValue, new object[0]);
					} else if (property.PropertyType == typeof(String)) {
						property.SetValue(pluginDataObject, setting.StringValue, new object[0]);
					} else if (property.PropertyType == typeof(Single)) {
						property.SetValue(pluginDataObject, (Single)setting.DoubleValue, new object[0]);
					} else if (property.PropertyType == typeof(Double)) {
						property.SetValue(pluginDataObject, setting.DoubleValue, new object[0]);
					} else if (IsIntType(property.PropertyType)) {
						// ChangeType narrows the stored Int64 back to the property's type and
						// throws OverflowException when the value does not fit, such as 300 into a
						// Byte.
						property.SetValue(pluginDataObject, Convert.ChangeType(setting.IntValue, property.PropertyType), new object[0]);
					}
				}
			}
		}

		public T LoadPluginProperties<T>()
		{
			// T needs a public parameterless constructor for Activator.CreateInstance. The new
			// object keeps its default values for any property that has no stored setting.
			var ret = (T)Activator.CreateInstance(typeof(T));
			this.LoadPluginProperties(ret);
			return ret;
		}

		public void PersistPluginProperties(object pluginDataObject)
		{
			var type = pluginDataObject.GetType();
			foreach (var propertyInfo in type.GetProperties())
			{
				// Only primitive types and String pass this check.
				if (propertyInfo.PropertyType.IsPrimitive || propertyInfo.PropertyType == typeof(String)) {
					// The attribute lookup includes inherited attributes, and properties without
					// the attribute are never stored.
					var attrs = propertyInfo.GetCustomAttributes(typeof(PersistAsPluginUserSettingAttribute), true);
					if (attrs.Length > 0) {
						var setting = new PluginUserPreferenceSetting();
						setting.Name = type.FullName + "." + propertyInfo.Name;
						if (propertyInfo.PropertyType == typeof(String)) {
							setting.StringValue = (string)propertyInfo.GetValue(pluginDataObject, new object[0]);
						} else if (propertyInfo.PropertyType == typeof(Boolean)) {
							setting.BoolValue = (bool)propertyInfo.GetValue(pluginDataObject, new object[0]);
						} else if (propertyInfo.PropertyType == typeof(Single)) {
							setting.DoubleValue = (Single)propertyInfo.GetValue(pluginDataObject, new object[0]);
						} else if (propertyInfo.PropertyType == typeof(Double)) {
							setting.DoubleValue = (double)propertyInfo.GetValue(pluginDataObject, new object[0]);
						} else if (IsIntType(propertyInfo.PropertyType)) {
							// Convert.ToInt64 throws OverflowException for a UInt64 value above
							// Int64.MaxValue.
							setting.IntValue = Convert.ToInt64(propertyInfo.GetValue(pluginDataObject, new object[0]));
						} else {
							// Primitive types not handled above, such as Char or IntPtr, end up
							// here, so marking a property of such a type makes saving throw.
							throw new Exception("Unknown data Type for Plugin Property persistence: " + setting.Name);
						}
						AddSettingToList(setting);
					}
				}
			}
		}

		private bool IsIntType(Type propertyType)
		{
			if (propertyType == typeof(SByte))
				return true;
			if (propertyType == typeof(Byte))
				return true;
			if (propertyType == typeof(Int16))
				return true;
			if (propertyType == typeof(UInt16))
				return true;
			if (propertyType == typeof(Int32))
				return true;
			if (propertyType == typeof(UInt32))
				return true;
			if (propertyType == typeof(Int64))
				return true;
			if (propertyType == typeof(UInt64))
				return true;
			return false;
		}

		private void AddSettingToList(PluginUserPreferenceSetting setting)
		{
			// An existing entry is updated by copying all four slots, so a setting keeps only the
			// values of its latest write. A name is never listed twice.
			foreach (var s in _pluginSettings) {
				if (s.Name == setting.Name) {
					s.BoolValue = setting.BoolValue;
					s.StringValue = setting.StringValue;
					s.IntValue = setting.IntValue;
					s.DoubleValue = setting.DoubleValue;
					return;
				}
			}
			_pluginSettings.Add(setting);
		}
	}
}
