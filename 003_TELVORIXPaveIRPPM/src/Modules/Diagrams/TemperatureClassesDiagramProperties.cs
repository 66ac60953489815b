/*
 * Holds the settings of the temperature classes diagram: a target temperature, a percent flag and
 * a class range width. Temperatures are stored in one unit and converted through the Units
 * singleton on every get and set, so the grid shows them in the current unit. Each setter raises
 * FirePropertiesChanged. IsPercent is shown as a localized Yes or No.
 */
using System;
using System.Globalization;
using System.Text;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Modules.Properties;
using TELVORIX.PaveIR.PPM.SDK.Modules;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    public class TemperatureClassesDiagramProperties : DiagramPropertiesBase, IFormattedProperties
    {
        /// <summary>
        /// The temperature backing fields hold values in the stored unit, not the display unit.
        /// </summary>
        private double _TemperatureRange;
        private double _TargetTemperature;
        private bool _IsPercent;

        [Category("TCD_CategoryGeneral")]
        [Description("TCD_TargetTemperatureAttributeDescription")]
        [DisplayName("TCD_TargetTemperatureAttributeName")]
        public double TargetTemperature
        {
            get { return Units.getInstance().ConvertDegreesToCurrent(_TargetTemperature); }
            set
            {
                // Converts as an absolute temperature, while TemperatureRange uses the relative
                // conversion for a width.
                _TargetTemperature =
                    Units.getInstance().ConvertDegreesFromCurrent(value);
                FirePropertiesChanged();
            }
        }

        [Category("TCD_CategoryGeneral")]
        [Description("TCD_IsPercentAttributeDescription")]
        [DisplayName("TCD_IsPercentAttributeName")]
        [System.ComponentModel.TypeConverter(typeof(FormattedBoolConverter))]
        public bool IsPercent
        {
            get { return _IsPercent; }
            set
            {
                // Raises the change notification even if the flag keeps its value.
                _IsPercent = value;
                FirePropertiesChanged();
            }
        }

        [Category("TCD_CategoryGeneral")]
        [Description("TCD_TempRangeAttributeDescription")]
        [DisplayName("TCD_TempRangeAttributeName")]
        public double TemperatureRange
        {
            get { return Units.getInstance().ConvertRelativeDegreesToCurrent(_TemperatureRange); }
            set
            {
                // The value is clamped after conversion, so the bounds 1 and 999 apply in the
                // stored unit. An input converting to 0.2 stores 1, and one converting to 1200
                // stores 999.
                _TemperatureRange =
                    Math.Max(1, Math.Min(999, Units.getInstance().ConvertRelativeDegreesFromCurrent(value)));
                FirePropertiesChanged();
            }
        }

        internal TemperatureClassesDiagramProperties()
        {
            // The target defaults to 130 and percent mode to on. The range width is taken from
            // DefaultParameters without passing through the setter's clamp.
            _TargetTemperature = 130;
            _IsPercent = true;
            _TemperatureRange = DefaultParameters.GetInstance().TemperatureClassWidth;
        }

        #region IFormattedProperties Members

        /// <summary>
        /// Only IsPercent is formatted, as localized Yes or No. Other names return the property
        /// name itself.
        /// </summary>
        public string GetFormattedProperty(string propertyName, object value, CultureInfo culture)
        {
            switch (propertyName)
            {
                case "IsPercent":
                    return ((bool)value)
                               ? Strings.Strings.GetInstance().GetString("Yes")
                               : Strings.Strings.GetInstance().GetString("No");
                default:
                    return propertyName;
            }
        }

        public object GetCastedValue(string propertyName, object value, CultureInfo culture)
        {
            // The reverse of GetFormattedProperty: localized Yes or No becomes a bool, and
            // anything else is returned unchanged. A null value throws on ToString.
            string stValue = value.ToString();
            switch (propertyName)
            {
                case "IsPercent":
                    if (stValue == Strings.Strings.GetInstance().GetString("Yes"))
                    {
                        return true;
                    }
                    else if (stValue == Strings.Strings.GetInstance().GetString("No"))
                    {
                        return false;
                    }
                    return value;
                default:
                    return value;
            }
        }

        #endregion
    }
}
