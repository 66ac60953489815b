/*
 * Holds a colour map's temperature range and colour scheme for editing in a property grid, with
 * checked text properties and unchecked double properties over the same fields. The text setters
 * turn user input in the current temperature unit into the stored unit through the Units
 * singleton, test it against configured bounds and the other end of the range, and report each
 * failure in a message box while leaving the fields as they are. OnPropertiesChanged is raised
 * only when a checked setter really changes a stored value. GetFormattedProperty turns typed text
 * into the display form with the degree sign.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;

using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Model.PropertyAttributes;
using NLog;
using System.Globalization;

namespace TELVORIX.PaveIR.PPM.Model.Properties
{
    public class ColourMapProperties : IFormattedProperties
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Raised with EventArgs.Empty after the MinTemperature, MaxTemperature or ColorScheme
        /// setter changes a field; the *Value setters never raise it.
        /// </summary>
        public event EventHandler OnPropertiesChanged;

        private double minTemperature;
        private double maxTemperature;
        private ColorScheme colorScheme;
        /// <summary>
        /// Both bounds are in the stored unit, because the setters compare them only after
        /// converting the input from the current unit.
        /// </summary>
        private readonly double _MinTemperatureValid;
        private readonly double _MaxTemperatureValid;

        public ColourMapProperties()
        {
            // Parsed with the machine's current culture; a missing key hands null to double.Parse,
            // which throws, so both settings must exist before an instance is built.
            _MinTemperatureValid = double.Parse(System.Configuration.ConfigurationManager.AppSettings["MinTempValid"]);
            _MaxTemperatureValid = double.Parse(System.Configuration.ConfigurationManager.AppSettings["MaxTempValid"]);
            logger.Info("ColourMapProperties instantiated.");
        }

        private void firePropertiesChanged()
        {
            OnPropertiesChanged?.Invoke(this, EventArgs.Empty);
        }
        #region Properties

        [PropertyAttributes.Category("TemperatureRange")]
        [PropertyAttributes.Description("ColourMapMaxTempAttributeDescription")]
        [PropertyAttributes.DisplayName("ColourMapMaxTempAttributeDisplayName")]
        [TypeConverter(typeof(ColorMapTemperatureConverter))]
        public string MaxTemperature
        {
            get
            {
                // Rounds to a whole number of the current unit with no unit sign, so a stored
                // value shown as 23.6 in the current unit reads "24".
                return Units.getInstance().ConvertDegreesToCurrent(maxTemperature).ToString("0");
            }
            set
            {
                // Takes the first number anywhere in the text, so "30°" or "max 30" both give 30;
                // only a dot counts as a decimal point, so "12,5" matches just "12".
                Match match = Regex.Match(value, @"(-?\d+\.?\d*)");
                if (!match.Success)
                {
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("ValueNumeric"), Strings.Strings.GetInstance().GetString("WrongFormat"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                Units units = Units.getInstance();
                // The en-US culture makes the dot parse as a decimal point whatever the machine
                // culture is.
                var maxTemperatureToSet = (double.Parse(match.Groups[1].Value, CultureInfo.GetCultureInfo("en-us")));
                maxTemperatureToSet = units.ConvertDegreesFromCurrent(maxTemperatureToSet);

                // The bounds are checked in the stored unit, and the message converts them back to
                // the current unit and appends the degree sign.
                if (maxTemperatureToSet < _MinTemperatureValid || maxTemperatureToSet > _MaxTemperatureValid)
                {
                    MessageBox.Show(string.Format(Strings.Strings.GetInstance().GetString("ValueOutOfRangeDetails"), units.ConvertDegreesToCurrent(_MinTemperatureValid) + units.Degree, units.ConvertDegreesToCurrent(_MaxTemperatureValid) + units.Degree), Strings.Strings.GetInstance().GetString("ValueOutOfRange"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Equal ends are allowed. Both fields start at 0, so on a new object any maximum
                // below 0 is refused until MinTemperatureValue is set.
                if (maxTemperatureToSet < minTemperature)
                {
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("MaxTemperatureLessThanMinTemperature"), Strings.Strings.GetInstance().GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Exact comparison, so typing the same value again raises no event.
                if (maxTemperature != maxTemperatureToSet)
                {
                    maxTemperature = maxTemperatureToSet;
                    firePropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Hidden from the grid; writes the field with no range or order check and no event, so the
        /// caller must keep the minimum no greater than the maximum.
        /// </summary>
        [Browsable(false)]
        public double MaxTemperatureValue
        {
            get
            {
                return maxTemperature;
            }
            set
            {
                maxTemperature = value;
            }
        }

        [PropertyAttributes.Category("TemperatureRange")]
        [PropertyAttributes.Description("ColourMapMinTempAttributeDescription")]
        [PropertyAttributes.DisplayName("ColourMapMinTempAttributeDisplayName")]
        [TypeConverter(typeof(ColorMapTemperatureConverter))]
        public string MinTemperature
        {
            get
            {
                return Units.getInstance().ConvertDegreesToCurrent(minTemperature).ToString("0");
            }
            set
            {
                // Same first-number rule as MaxTemperature: "-5°" gives -5, and a comma ends the
                // number.
                Match match = Regex.Match(value, @"(-?\d+\.?\d*)");
                if (!match.Success)
                {
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("ValueNumeric"), Strings.Strings.GetInstance().GetString("WrongFormat"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                var minTemperatureToSet = double.Parse(match.Groups[1].Value, CultureInfo.GetCultureInfo("en-us"));
                minTemperatureToSet = Units.getInstance().ConvertDegreesFromCurrent(minTemperatureToSet);

                if (minTemperatureToSet < _MinTemperatureValid || minTemperatureToSet > _MaxTemperatureValid)
                {
                    Units units = Units.getInstance();
                    MessageBox.Show(string.Format(Strings.Strings.GetInstance().GetString("ValueOutOfRangeDetails"), units.ConvertDegreesToCurrent(_MinTemperatureValid) + units.Degree, units.ConvertDegreesToCurrent(_MaxTemperatureValid) + units.Degree), Strings.Strings.GetInstance().GetString("ValueOutOfRange"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Mirrors the maximum check: a minimum equal to the maximum is accepted, one above
                // it is refused.
                if (minTemperatureToSet > maxTemperature)
                {
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("MinTemperatureGreaterThanMaxTemperature"), Strings.Strings.GetInstance().GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (minTemperature != minTemperatureToSet)
                {
                    minTemperature = minTemperatureToSet;
                    firePropertiesChanged();
                }
            }
        }

        [Browsable(false)]
        public double MinTemperatureValue
        {
            get
            {
                return minTemperature;
            }
            set
            {
                minTemperature = value;
            }
        }

        [PropertyAttributes.Category("ColorSchemeCategory")]
        [PropertyAttributes.Description("ColorSchemeAttributeDescription")]
        [PropertyAttributes.DisplayName("ColorSchemeAttributeDisplayName")]
        [TypeConverter(typeof(ColorSchemeConverter))]
        public ColorScheme ColorScheme
        {
            get
            {
                return colorScheme;
            }
            set
            {
                // Uses != on ColorScheme, so the event fires only when that comparison reports a
                // different scheme.
                if(colorScheme != value)
                {
                    colorScheme = value;
                    firePropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Same field as ColorScheme, but hidden from the grid and raising no event.
        /// </summary>
        [Browsable(false)]
        public ColorScheme ColorSchemeValue { get => colorScheme; set => colorScheme = value; }
        #endregion

        #region IFormattedProperties implementation
        public string GetFormattedProperty(string propertyName, object value, CultureInfo culture)
        {
            // Unlike the setters, a comma is also taken as the decimal point, so "12,4" is read as
            // 12.4.
            Match match = Regex.Match(value.ToString(), @"(-?\d+[\.,]?\d*)");
            // If no number is found, -1000 is passed straight to ConvertDegreesToCurrent, skipping
            // the conversion from the current unit.
            double stringToDoubleValue = -1000;
            if (match.Success)
            {
                stringToDoubleValue = double.Parse(match.Groups[1].Value.Replace(',', '.'), CultureInfo.GetCultureInfo("en-us"));
                // Converted from the current unit here and back at the return, so "12,4" comes out
                // as "12" plus the degree sign, written in the given culture.
                stringToDoubleValue = Units.getInstance().ConvertDegreesFromCurrent(stringToDoubleValue);
            }

            switch (propertyName)
            {
                case "MinTemperature":
                    return string.Format("{0}{1}", Units.getInstance().ConvertDegreesToCurrent(stringToDoubleValue).ToString("0", culture), Units.getInstance().Degree);
                case "MaxTemperature":
                    return string.Format("{0}{1}", Units.getInstance().ConvertDegreesToCurrent(stringToDoubleValue).ToString("0", culture), Units.getInstance().Degree);
                // Any other property name is returned unchanged as the text.
                default:
                    return propertyName;
            }
        }

        /// <summary>
        /// Always returns null for every property.
        /// </summary>
        public object GetCastedValue(string propertyName, object value, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
