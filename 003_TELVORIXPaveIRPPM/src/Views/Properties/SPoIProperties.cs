/*
 * Holds four boolean options for the SPoI profile and raises OnPropertiesChanged whenever a setter
 * stores a different value. GetFormattedProperty and GetCastedValue convert between those booleans
 * and the Yes/No texts looked up through Strings.Strings, in opposite directions. For any other
 * property name, the formatter returns the name itself and the caster returns the value untouched.
 */
using System;
using TELVORIX.PaveIR.PPM.Model.PropertyAttributes;
using TypeConverterAttribute = System.ComponentModel.TypeConverterAttribute;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Strings;
using System.Globalization;

namespace TELVORIX.PaveIR.PPM.Views.Properties
{
  /// <summary>
  /// Contains the attributes for the SPoI profile
  /// </summary>
  [TypeConverter(typeof(SPoIPropertiesConverter))]
  [Category("View")]
  [DisplayName("ProfileSPoIDisplayName")]
  [Description("ProfileSPoIAttributeDescription")]
  public class SPoIProperties : IFormattedProperties
  {
    /// <summary>
    /// Raised with EventArgs.Empty after any of the four setters stores a new value; assigning the
    /// value already held raises nothing.
    /// </summary>
    public event EventHandler OnPropertiesChanged;

    #region Enabled

    /// <summary>
    /// Enabled
    /// </summary>
    private bool enabled;

    /// <summary>
    /// Enabled
    /// </summary>
    [TypeConverter(typeof(FormattedBoolConverter))]
    [Category("Actions")]
    [DisplayName("ProfileSPoIEnabledDisplayName")]
    [Description("ProfileSPoIEnabledAttributeDescription")]
    public bool Enabled
    {
      get
      {
        return enabled;
      }

      set
      {
        // Compare first so that reassigning the current value stays silent; for example, setting
        // Enabled to false while it is already false fires no event. The other three setters
        // follow the same pattern.
        if (enabled != value)
        {
          enabled = value;
          firePropertiesChanged();
        }
      }
    }

    #endregion

    /// <summary>
    /// ShowDistance
    /// </summary>
    private bool showDistance;

    /// <summary>
    /// ShowDistance
    /// </summary>
    [TypeConverter(typeof(FormattedBoolConverter))]
    [Category("Actions")]
    [DisplayName("ProfileSPoIShowDistanceDisplayName")]
    [Description("ProfileSPoIShowDistanceAttributeDescription")]
    public bool ShowDistance
    {
      get
      {
        return showDistance;
      }

      set
      {
        if (showDistance != value)
        {
          showDistance = value;
          firePropertiesChanged();
        }
      }
    }

    /// <summary>
    /// ShowGps
    /// </summary>
    private bool showGps;

    /// <summary>
    /// ShowGps
    /// </summary>
    [TypeConverter(typeof(FormattedBoolConverter))]
    [Category("Actions")]
    [DisplayName("ProfileSPoIShowGPSDisplayName")]
    [Description("ProfileSPoIShowGPSAttributeDescription")]
    public bool ShowGPS
    {
      get
      {
        return showGps;
      }

      set
      {
        if (showGps != value)
        {
          showGps = value;
          firePropertiesChanged();
        }
      }
    }

    /// <summary>
    /// ShowStation
    /// </summary>
    private bool showStation;

    /// <summary>
    /// ShowStation
    /// </summary>
    [TypeConverter(typeof(FormattedBoolConverter))]
    [Category("Actions")]
    [DisplayName("ProfileSPoIShowStationDisplayName")]
    [Description("ProfileSPoIShowStationAttributeDescription")]
    public bool ShowFractionalStation
    {
      get
      {
        return showStation;
      }

      set
      {
        if (showStation != value)
        {
          showStation = value;
          firePropertiesChanged();
        }
      }
    }

    private void firePropertiesChanged()
    {
      // Invoking an event field with no subscribers would throw a NullReferenceException, so the
      // call is skipped when no handler is attached.
      if (OnPropertiesChanged != null)
      {
        OnPropertiesChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// For the four boolean names, value must be a bool or the cast throws; for example, ShowGPS
    /// with true returns the text looked up under "Yes".
    /// </summary>
    public string GetFormattedProperty(string propertyName, object value, CultureInfo culture)
    {
      if (propertyName == "ShowFractionalStation" ||
        propertyName == "ShowGPS" ||
        propertyName == "Enabled" ||
        propertyName == "ShowDistance")
      {
        if (((bool)value) == false)
        {
          return Strings.Strings.GetInstance().GetString("No");
        }
        else
        {
          return Strings.Strings.GetInstance().GetString("Yes");
        }
      }
      // Unrecognized names come back as the property name itself, not as a formatted value.
      return propertyName;
    }

    public object GetCastedValue(string propertyName, object value, CultureInfo culture)
    {
      // value must be non-null, because ToString runs before the property name is checked.
      string s = value.ToString();
      if (propertyName == "ShowFractionalStation" ||
        propertyName == "ShowGPS" ||
        propertyName == "Enabled" ||
        propertyName == "ShowDistance")
      {
        // The match against the looked-up Yes and No texts is an exact string comparison; text
        // matching neither falls through to the final return.
        if (s == Strings.Strings.GetInstance().GetString("Yes"))
        {
          return true;
        }
        else if (s == Strings.Strings.GetInstance().GetString("No"))
        {
          return false;
        }
      }
      // Reached for unknown names and unmatched text, returning the original object rather than a
      // bool.
      return value;
    }
  }
}
