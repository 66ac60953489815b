/*
 * Converts stored values in metres, metres per second, square metres and °C into display units and
 * back, and formats and parses them as text. The distance, speed and area factory methods look up
 * a symbol and a size in base units, then pass the reciprocal of that size to a converter as its
 * multiplication factor. Distance, speed and area converters read the locale on every call, so one
 * instance switches between metric and imperial. Temperature converters keep the single unit
 * chosen when they are created.
 */
using System;
using System.Globalization;
using TELVORIX.PaveIR.PPM.SDK.Units;

namespace TELVORIX.PaveIR.PPM.UnitConversion
{
    /// <summary>
    /// Creates the converters between stored values (m, m/s, m²) and the unit shown: the metric unit
    /// or, when the locale is imperial, the imperial unit. Temperatures are stored in °C.
    /// </summary>
    internal class UnitConverterFactory : IUnitConverterFactory
    {
        private readonly IUnitLocaleProvider _locale;

        public UnitConverterFactory(IUnitLocaleProvider locale)
        {
            _locale = locale;
        }

        public IUnitConverter CreateDistanceConverter(MetricDistanceUnit metricDistance, ImperialDistanceUnit imperialDistance, int precision = 1)
        {
            var metric = Metric(metricDistance);
            var imperial = Imperial(imperialDistance);
            // The factor is 1 / size because shown = stored * factor; Kilometer has size 1000, so
            // its factor is 0.001 and 2500 m shows as 2.5 km, while Inch gives a factor of about
            // 39.37.
            return new LocaleConverter(_locale, precision, metric.Item1, imperial.Item1, 1.0 / metric.Item2, 1.0 / imperial.Item2);
        }

        public IUnitConverter CreateSpeedConverter(MetricSpeedUnit metricSpeed, ImperialSpeedUnit imperialSpeed, int precision)
        {
            var metric = Metric(metricSpeed);
            var imperial = Imperial(imperialSpeed);
            // KilometerPerHour has size 1/3.6, so its factor is 3.6 and a stored 10 m/s shows as
            // 36 km/h.
            return new LocaleConverter(_locale, precision, metric.Item1, imperial.Item1, 1.0 / metric.Item2, 1.0 / imperial.Item2);
        }

        public IUnitConverter CreateAreaConverter(MetricAreaUnit metricArea, ImperialAreaUnit imperialArea, int precision)
        {
            // One square yard is 0.83612736 m², so a stored 10 m² shows as about 11.96 yd².
            var imperial = imperialArea == ImperialAreaUnit.SquareYard ? Tuple.Create("yd²", 0.83612736) : Tuple.Create("ft²", 0.09290304);
            // The metric side is always square metres with factor 1, whatever metric unit is
            // passed in.
            return new LocaleConverter(_locale, precision, "m²", imperial.Item1, 1.0, 1.0 / imperial.Item2);
        }

        public IUnitConverter CreateTemperatureConverter(TemperatureUnit unit, int precision = 1)
        {
            // Fahrenheit uses shown = °C * 1.8 + 32, so 20 °C shows as 68 °F, and ToBase turns 68
            // back into (68 - 32) / 1.8 = 20.
            return new UnitConverter(precision, unit == TemperatureUnit.Celsius ? "°C" : "°F", unit == TemperatureUnit.Celsius ? 1.0 : 1.8, unit == TemperatureUnit.Celsius ? 0.0 : 32.0);
        }

        /// <summary>
        /// Temperature differences: only the scale changes, no offset.
        /// </summary>
        public IUnitConverter CreateTemperatureRangeConverter(TemperatureUnit unit, int precision = 1)
        {
            // A spread of 10 °C shows as 18 °F here, where the absolute converter would show 50.
            return new UnitConverter(precision, unit == TemperatureUnit.Celsius ? "°C" : "°F", unit == TemperatureUnit.Celsius ? 1.0 : 1.8, 0.0);
        }

        // Unit symbol and size in metres (per second, squared).
        private static Tuple<string, double> Metric(MetricDistanceUnit unit)
        {
            switch (unit)
            {
                case MetricDistanceUnit.Millimeter: return Tuple.Create("mm", 0.001);
                case MetricDistanceUnit.CM: return Tuple.Create("cm", 0.01);
                case MetricDistanceUnit.Kilometer: return Tuple.Create("km", 1000.0);
                // Meter and any other value not listed fall back to metres with size 1.
                default: return Tuple.Create("m", 1.0);
            }
        }

        private static Tuple<string, double> Imperial(ImperialDistanceUnit unit)
        {
            switch (unit)
            {
                case ImperialDistanceUnit.Inch: return Tuple.Create("in", 0.0254);
                case ImperialDistanceUnit.ThousandthOfAnInch: return Tuple.Create("mil", 0.0000254);
                case ImperialDistanceUnit.Yard: return Tuple.Create("yd", 0.9144);
                case ImperialDistanceUnit.Miles: return Tuple.Create("mi", 1609.344);
                // Feet is the fallback for every imperial distance not listed.
                default: return Tuple.Create("ft", 0.3048);
            }
        }

        private static Tuple<string, double> Metric(MetricSpeedUnit unit)
        {
            switch (unit)
            {
                case MetricSpeedUnit.METER_PER_MINUTE: return Tuple.Create("m/min", 1.0 / 60.0);
                // Centimetres per minute have size 0.01 / 60 m/s, so 1 m/s shows as 6000 cm/min.
                case MetricSpeedUnit.CM_PER_MINUTE: return Tuple.Create("cm/min", 0.01 / 60.0);
                case MetricSpeedUnit.KilometerPerHour: return Tuple.Create("km/h", 1.0 / 3.6);
                default: return Tuple.Create("m/s", 1.0);
            }
        }

        private static Tuple<string, double> Imperial(ImperialSpeedUnit unit)
        {
            switch (unit)
            {
                case ImperialSpeedUnit.FEET_PER_MINUTE: return Tuple.Create("ft/min", 0.3048 / 60.0);
                case ImperialSpeedUnit.INCH_PER_MINUTE: return Tuple.Create("in/min", 0.0254 / 60.0);
                case ImperialSpeedUnit.MilesPerHour: return Tuple.Create("mph", 0.44704);
                default: return Tuple.Create("ft/s", 0.3048);
            }
        }

        /// <summary>
        /// Linear conversion shown = stored * factor + offset, formatted in the current culture.
        /// </summary>
        private class UnitConverter : IUnitConverter
        {
            private readonly int _precision;
            /// <summary>
            /// Protected so that LocaleConverter can pick between this unit and factor and its own
            /// metric ones.
            /// </summary>
            protected string _unit;
            protected double _factor;
            private readonly double _offset;

            public UnitConverter(int precision, string unit, double factor, double offset)
            {
                _precision = precision;
                _unit = unit;
                _factor = factor;
                _offset = offset;
            }

            public virtual string Unit => _unit;
            /// <summary>
            /// Virtual so that ToBase and ToCurrent use the factor of the subclass, which depends
            /// on the locale.
            /// </summary>
            protected virtual double Factor => _factor;

            public string Format(double value)
            {
                // With precision 1, a stored 2500 in a km converter gives "2.5 km", or "2,5 km" in
                // a culture that uses a comma as the decimal separator.
                return ToCurrent(value).ToString("F" + _precision, CultureInfo.CurrentCulture) + " " + Unit;
            }

            /// <summary>
            /// The number may be followed by the unit; text that is no number throws FormatException.
            /// </summary>
            public double Parse(string value)
            {
                var text = value.Trim();
                // Unit is read at call time, so a LocaleConverter strips the suffix of the locale
                // that is active when Parse runs.
                if (text.EndsWith(Unit))
                    text = text.Substring(0, text.Length - Unit.Length);
                // NumberStyles.Float allows whitespace, a sign, a decimal point and an exponent,
                // but no group separators, so "1,234.5" throws under an en-US culture.
                return ToBase(double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture));
            }

            /// <summary>
            /// Reverses ToCurrent exactly: first the offset is removed, then the value is divided
            /// by the same factor.
            /// </summary>
            public double ToBase(double convertedValue) => (convertedValue - _offset) / Factor;

            public double ToCurrent(double standardValue) => standardValue * Factor + _offset;
        }

        /// <summary>
        /// Shows the metric unit or the imperial unit, as the locale is at the time of the call.
        /// </summary>
        private class LocaleConverter : UnitConverter
        {
            private readonly IUnitLocaleProvider _locale;
            private readonly string _imperialUnit;
            private readonly double _metricFactor;

            /// <summary>
            /// The base class receives the metric unit together with the imperial factor; this
            /// class keeps the imperial unit and the metric factor, and the overrides below put
            /// together the pair that matches the locale.
            /// </summary>
            public LocaleConverter(IUnitLocaleProvider locale, int precision, string metricUnit, string imperialUnit, double metricFactor, double imperialFactor)
                : base(precision, metricUnit, imperialFactor, 0.0)
            {
                _locale = locale;
                _imperialUnit = imperialUnit;
                _metricFactor = metricFactor;
            }

            /// <summary>
            /// Unit and Factor both test IsMetric on each access, so the symbol shown and the
            /// number always belong to the same system.
            /// </summary>
            public override string Unit => _locale.IsMetric ? _unit : _imperialUnit;
            protected override double Factor => _locale.IsMetric ? _metricFactor : _factor;
        }
    }
}
