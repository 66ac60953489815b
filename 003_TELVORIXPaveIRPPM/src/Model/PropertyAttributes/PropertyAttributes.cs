using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using TELVORIX.PaveIR.PPM.Model.Properties;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Views;

namespace TELVORIX.PaveIR.PPM.Model.PropertyAttributes
{
    // The string-table attributes and the bool converter are the ones of Modules.Properties.

    /// <summary>
    /// Category whose argument is a key of the string table.
    /// </summary>
    public class CategoryAttribute : Modules.Properties.Category
    {
        public CategoryAttribute(string placeHolder) : base(placeHolder) { }
    }

    /// <summary>
    /// Description whose argument is a key of the string table.
    /// </summary>
    public class DescriptionAttribute : Modules.Properties.Description
    {
        public DescriptionAttribute(string placeHolder) : base(placeHolder) { }
    }

    /// <summary>
    /// Display name whose argument is a key of the string table.
    /// </summary>
    public class DisplayNameAttribute : Modules.Properties.DisplayName
    {
        public DisplayNameAttribute(string placeHolder) : base(placeHolder) { }
    }

    public class FormattedBoolConverter : Modules.Properties.FormattedBoolConverter
    {
    }

    /// <summary>
    /// For objects implementing IFormattedProperties, the display text is delegated to the object;
    /// input is parsed as a number in the unit shown, which the property's setter converts back.
    /// </summary>
    public class FormattedDoubleConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && context?.Instance is IFormattedProperties p)
                return p.GetFormattedProperty(context.PropertyDescriptor.Name, value, culture);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Input typed with its unit (e.g. "12.5m") is reduced to the number before parsing.
            if (value is string text)
            {
                var number = new string(text.Trim().TakeWhile(c => char.IsDigit(c) || c == '-' || c == '+' || c == '.' || c == ',').ToArray());
                return base.ConvertFrom(context, culture, number.Length > 0 ? number : text);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Temperature texts of the colour map, formatted by their owner; the temperature range of the
    /// loaded project is offered as standard values.
    /// </summary>
    public class ColorMapTemperatureConverter : StringConverter
    {
        public static double ProjectMinimumTemperature { get; set; }
        public static double ProjectMaximumTemperature { get; set; }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && context?.Instance is IFormattedProperties p)
                return p.GetFormattedProperty(context.PropertyDescriptor.Name, value, culture);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return ProjectMaximumTemperature > ProjectMinimumTemperature;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var units = Units.getInstance();
            return new StandardValuesCollection(new[] { ProjectMinimumTemperature, ProjectMaximumTemperature }
                .Select(t => units.ConvertDegreesToCurrent(t).ToString("0", CultureInfo.GetCultureInfo("en-us"))).ToArray());
        }
    }

    /// <summary>
    /// Shows a colour scheme by its name and offers the predefined schemes.
    /// </summary>
    public class ColorSchemeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string name ? ColorScheme.Parse(name) : base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ColorScheme scheme)
                return scheme.Name;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { ColorScheme.Iron, ColorScheme.Rainbow });
        }
    }

    /// <summary>
    /// Edits the ignored-sensors text in a DisplayedSensorsForm over all sensors of the project.
    /// </summary>
    public class IgnoredSensorsConverter : UITypeEditor
    {
        /// <summary>
        /// Number of sensors of the current project.
        /// </summary>
        public static int TotalSensorCount { get; set; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = (IWindowsFormsEditorService)provider?.GetService(typeof(IWindowsFormsEditorService));
            var sensors = DisplayedSensorsForm.ConvertToDisplayedSensorArrayBool(value as string ?? "", TotalSensorCount);
            using (var form = new DisplayedSensorsForm(sensors))
            {
                var result = service != null ? service.ShowDialog(form) : form.ShowDialog();
                return result == DialogResult.OK ? DisplayedSensorsForm.ConvertToString(form.Result) : value;
            }
        }
    }

    /// <summary>
    /// Shows a marker as one line: its distance range and temperatures.
    /// </summary>
    public class MarkerConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Views.Properties.ProfileMarkerProperties marker)
                return $"{marker.StartLocation} ({marker.Length}) {marker.MinTemperature} - {marker.MaxTemperature}";
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Shows the station settings as one line: start station and station distance.
    /// </summary>
    public class LogfileV4StationConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is LogfileV4Station station)
                return $"{station.StartStation} / {station.StationDistance}{Units.getInstance().HighDistance}";
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Summarises the additional sensor infos of a V7 project as one line.
    /// </summary>
    public class LogfileV7AdditionalSensorInfoConverter : ArrayConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return $"{Strings.Strings.GetInstance().GetString("logV7_AdditionalSensorInfo")} ({(value as object[])?.Length ?? 0})";
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
