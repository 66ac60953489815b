/*
 * Holds three screed widths as doubles and exposes each one twice. The browsable string property
 * formats and parses through a distance converter built from the injected factory, and the hidden
 * double property gives the raw value. Only the string setters raise OnPropertiesChanged, so code
 * that writes the double properties directly sends no notification. GetFormattedProperty gives a
 * separate three-decimal rendering based on the global Units model.
 */
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Units;
using System;
using System.ComponentModel;
using System.Globalization;

namespace TELVORIX.PaveIR.PPM.Modules.Properties
{
    public class ScreedWidthProperties : IFormattedProperties
    {
        private double baseScreedWidth;
        private double fixScreedWidthLeft;
        private double fixScreedWidthRight;

        private readonly IUnitConverter distanceConverter;

        public event EventHandler OnPropertiesChanged;

        [Model.PropertyAttributes.DisplayName("SWD_BaseScreedWidth")]
        [Model.PropertyAttributes.Description("SWD_BaseScreedWidthDescription")]
        public string BaseScreedWidthFormatted
        {
            get { return distanceConverter.Format(baseScreedWidth); }
            set
            {
                // If Parse throws, the exception is swallowed, the stored width keeps its previous
                // value and no change event fires, so an unparsable entry reverts on the next
                // read.
                try
                {
                    baseScreedWidth = distanceConverter.Parse(value);
                    firePropertiesChanged();
                }
                catch(Exception)
                { }
            }
        }

        [Browsable(false)]
        public double BaseScreedWidth
        {
            get { return baseScreedWidth; }
            set { baseScreedWidth = value; }
        }

        [Model.PropertyAttributes.DisplayName("SWD_FixScreedWidthLeft")]
        [Model.PropertyAttributes.Description("SWD_FixScreedWidthLeftDescription")]
        public string FixScreedWidthLeftFormatted
        {
            get { return distanceConverter.Format(fixScreedWidthLeft); }
            set
            {
                try
                {
                    fixScreedWidthLeft = distanceConverter.Parse(value);
                    firePropertiesChanged();
                }
                catch (Exception)
                { }
            }
        }

        [Browsable(false)]
        public double FixScreedWidthLeft
        {
            get { return fixScreedWidthLeft; }
            set { fixScreedWidthLeft = value; }
        }

        [Model.PropertyAttributes.DisplayName("SWD_FixScreedWidthRight")]
        [Model.PropertyAttributes.Description("SWD_FixScreedWidthRightDescription")]
        public string FixScreedWidthRightFormatted
        {
            get { return distanceConverter.Format(fixScreedWidthRight); }
            set
            {
                try
                {
                    fixScreedWidthRight = distanceConverter.Parse(value);
                    firePropertiesChanged();
                }
                catch (Exception)
                { }
            }
        }

        [Browsable(false)]
        public double FixScreedWidthRight
        {
            get { return fixScreedWidthRight; }
            set { fixScreedWidthRight = value; }
        }

        public ScreedWidthProperties(IUnitConverterFactory factory)
        {
            // The converter pairs meters on the metric side with feet on the imperial side. It is
            // created once and shared by all three Formatted properties.
            distanceConverter = factory.CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet, 3);
        }

        private void firePropertiesChanged()
        {
            // With no subscribers, the null-conditional invoke does nothing.
            OnPropertiesChanged?.Invoke(this, EventArgs.Empty);
        }

        public string GetFormattedProperty(string propertyName, object value, CultureInfo culture)
        {
            // Only the three raw width names are formatted. The value is cast to double, converted
            // from the high distance unit to the current one, printed with exactly three decimals
            // and followed by the current HighDistance unit text. For example, 3.5 in a unit the
            // conversion leaves unchanged gives "3.500" plus that unit. Any other name is returned
            // as the name itself.
            if (propertyName == "BaseScreedWidth" || propertyName == "FixScreedWidthLeft" || propertyName == "FixScreedWidthRight")
            {
                return String.Format("{0:0.000}{1}", Model.Units.getInstance().ConvertHighDistanceToCurrent((double)value), Model.Units.getInstance().HighDistance);
            }
            return propertyName;
        }

        public object GetCastedValue(string propertyName, object value, CultureInfo culture)
        {
            // Always returns null, whatever the name or value.
            return null;
        }
    }
}
