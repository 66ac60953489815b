/*
 * Holds the thickness range of a thickness map, shown in the small distance unit that
 * Units.LowDistance names and stored in the unit that the conversions yield. The text setters
 * parse the input, convert it, check it against fixed bounds and the other end of the range, and
 * then store it and raise OnPropertiesChanged. Each failure shows a message box and leaves the
 * fields unchanged. The *Value properties write the fields directly with no checks and no event.
 * GetFormattedProperty produces display text for typed input.
 */
using TELVORIX.PaveIR.PPM.SDK.Modules;
using NLog;
using System;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;
using TELVORIX.PaveIR.PPM.Model.PropertyAttributes;

namespace TELVORIX.PaveIR.PPM.Model.Properties
{
    public class ThicknessMapProperties : IFormattedProperties
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        public event EventHandler OnPropertiesChanged;

        private double minThickness;
        private double maxThickness;
        
        private const string REGEX_THICKNESS = @"(\d+\.?\d*)";

        /// <summary>
        /// Set to 0 and 1 in the constructor, in the stored unit, since the setters compare after
        /// ConvertHighDistanceFromLowCurrent.
        /// </summary>
        private readonly double _MinThicknessValid;
        private readonly double _MaxThicknessValid;

        public ThicknessMapProperties()
        {
            _MinThicknessValid = 0;
            _MaxThicknessValid = 1;
            logger.Info("ThicknessMapProperties instantiated.");
        }

        /// <summary>
        /// Removes every copy of the LowDistance symbol, turns a comma into a dot, trims the text,
        /// and parses it as en-US with only a decimal point allowed. So "12,5" followed by the
        /// symbol becomes 12.5 before conversion, while "-2" fails because no sign is allowed. A
        /// failed parse becomes a FormatException, which both setters catch.
        /// </summary>
        private double ExtractThicknessInMFromInputString(string inputInLowDistance)
        {
            var units = Units.getInstance();

            double thicknessInHighDistance;
            bool parsingSuccess = double.TryParse(inputInLowDistance.Replace(units.LowDistance, "").Replace(',', '.').Trim(), 
                NumberStyles.AllowDecimalPoint, 
                CultureInfo.GetCultureInfo("en-us"), 
                out thicknessInHighDistance);
            if (parsingSuccess)
                return units.ConvertHighDistanceFromLowCurrent(thicknessInHighDistance);
            else
                throw new FormatException();
        }

        private void firePropertiesChanged()
        {
            OnPropertiesChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Properties

        [PropertyAttributes.Category("ThicknessRange")]
        [PropertyAttributes.Description("ColourMapMaxThickAttributeDescription")]
        [PropertyAttributes.DisplayName("ColourMapMaxThickAttributeDisplayName")]
        public string MaxThickness
        {
            get
            {
                // One decimal, a space and the unit symbol, formatted with the current culture.
                return Units.getInstance().ConvertHighDistanceToLowCurrent(maxThickness).ToString("0.0") + " " + Units.getInstance().LowDistance;
            }
            set
            {
                double maxThicknessToSet;
                try
                {
                    maxThicknessToSet = ExtractThicknessInMFromInputString(value);
                }
                catch (FormatException)
                {
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("ValueNumeric"), Strings.Strings.GetInstance().GetString("WrongFormat"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Units units = Units.getInstance();

                // The out-of-range message shows both bounds converted to the small unit with its
                // symbol.
                if (maxThicknessToSet < _MinThicknessValid || maxThicknessToSet > _MaxThicknessValid)
                {
                    MessageBox.Show(string.Format(Strings.Strings.GetInstance().GetString("ValueOutOfRangeDetails"), units.ConvertHighDistanceToLowCurrent(_MinThicknessValid) + units.LowDistance, units.ConvertHighDistanceToLowCurrent(_MaxThicknessValid) + units.LowDistance), Strings.Strings.GetInstance().GetString("ValueOutOfRange"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Unlike the temperature map, equal ends are refused, so the maximum must be
                // strictly above the minimum. Both fields start at 0, so a new object accepts a
                // maximum only above 0.
                if (maxThicknessToSet <= minThickness)
                {
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("MaxThicknessLessThanMinThickness"), Strings.Strings.GetInstance().GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Exact comparison, so entering the same thickness again raises no event.
                if (maxThickness != maxThicknessToSet)
                {
                    maxThickness = maxThicknessToSet;
                    firePropertiesChanged();
                }
            }
        }
        /// <summary>
        /// Hidden from the grid; writes the field with no range or order check and no event, so the
        /// caller keeps the minimum below the maximum.
        /// </summary>
        [Browsable(false)]
        public double MaxThicknessValue
        {
            get
            {
                return maxThickness;
            }
            set
            {
                maxThickness = value;
            }
        }

        [PropertyAttributes.Category("ThicknessRange")]
        [PropertyAttributes.Description("ColourMapMinThickAttributeDescription")]
        [PropertyAttributes.DisplayName("ColourMapMinThickAttributeDisplayName")]
        public string MinThickness
        {
            get
            {
                return Units.getInstance().ConvertHighDistanceToLowCurrent(minThickness).ToString("0.0") + " " + Units.getInstance().LowDistance;
            }
            set
            {
                double minThicknessToSet;
                try
                {
                    // Same parsing as MaxThickness.
                    minThicknessToSet = ExtractThicknessInMFromInputString(value);
                }
                catch (FormatException)
                {
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("ValueNumeric"), Strings.Strings.GetInstance().GetString("WrongFormat"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                Units units = Units.getInstance();

                if (minThicknessToSet < _MinThicknessValid || minThicknessToSet > _MaxThicknessValid)
                {
                    MessageBox.Show(string.Format(Strings.Strings.GetInstance().GetString("ValueOutOfRangeDetails"), units.ConvertHighDistanceToLowCurrent(_MinThicknessValid) + units.LowDistance, units.ConvertHighDistanceToLowCurrent(_MaxThicknessValid) + units.LowDistance), Strings.Strings.GetInstance().GetString("ValueOutOfRange"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Minimum must be strictly below the maximum. On a new object the maximum is 0, so
                // every valid minimum is refused until a maximum is set.
                if (minThicknessToSet >= maxThickness)
                {
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("MinThicknessGreaterThanMaxThickness"), Strings.Strings.GetInstance().GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (minThickness != minThicknessToSet)
                {
                    minThickness = minThicknessToSet;
                    firePropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Same field as MinThickness, hidden from the grid and raising no event.
        /// </summary>
        [Browsable(false)]
        public double MinThicknessValue
        {
            get
            {
                return minThickness;
            }
            set
            {
                minThickness = value;
            }
        }

        #endregion

        #region IFormattedProperties implementation

        public string GetFormattedProperty(string propertyName, object value, CultureInfo culture)
        {
            // Unlike the setters, this accepts a sign and a comma as the decimal point.
            Match match = Regex.Match(value.ToString(), @"(-?\d+[\.,]?\d*)");
            double stringToDoubleValue = -1000;
            // With no number in the text, -1000 is converted to the current unit without the
            // conversion from it.
            if (match.Success)
            {
                stringToDoubleValue = double.Parse(match.Groups[1].Value.Replace(',', '.'), CultureInfo.GetCultureInfo("en-us"));
                // Uses the LowDistance conversion pair, from the current unit here and back at the
                // return, rather than the HighDistance conversions the getters use.
                stringToDoubleValue = Units.getInstance().ConvertLowDistanceFromCurrent(stringToDoubleValue);
            }

            switch (propertyName)
            {
                case "MinThickness":
                    return string.Format("{0} {1}", Units.getInstance().ConvertLowDistanceToCurrent(stringToDoubleValue).ToString("0.0", culture), Units.getInstance().LowDistance);
                case "MaxThickness":
                    // Same output as MinThickness: one decimal in the given culture, a space and
                    // the unit symbol.
                    double tempMaxThicknessValue = Units.getInstance().ConvertLowDistanceToCurrent(stringToDoubleValue);
                    return string.Format("{0} {1}", tempMaxThicknessValue.ToString("0.0", culture), Units.getInstance().LowDistance);
                // Any other property name is returned unchanged.
                default:
                    return propertyName;
            }
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public object GetCastedValue(string propertyName, object value, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
