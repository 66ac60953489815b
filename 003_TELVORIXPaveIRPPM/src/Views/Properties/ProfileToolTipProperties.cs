/*
 * Holds the display switches for the profile tool tip as five boolean properties shown in a
 * properties grid, each stored in its own private field. Each setter compares against the stored
 * value and, only on a real change, calls firePropertiesChanged, which raises OnPropertiesChanged
 * with this object as sender. GetFormattedProperty and GetCastedValue form a pair that turns these
 * flags into the localized Yes/No texts and back again, so both must use the same resource keys
 * for a value typed into the grid to round-trip.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Model.PropertyAttributes;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Strings;
using CategoryAttribute = TELVORIX.PaveIR.PPM.Model.PropertyAttributes.CategoryAttribute;
using DescriptionAttribute = TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DescriptionAttribute;
using DisplayNameAttribute = TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayNameAttribute;

namespace TELVORIX.PaveIR.PPM.Views.Properties
{
    /// <summary>
    /// Module for properties of the ProfileToolTip Control
    /// </summary>
    [Category("View"),
    Description("ProfileToolTipAttributeDescription"),
    DisplayName("ProfileToolTipDisplayName"),
    TypeConverter(typeof(ProfileToolTipPropertiesConverter))]
    public class ProfileToolTipProperties : IFormattedProperties
    {
        /// <summary>
        /// Backing fields start as false, so a new instance reports every switch off, Visible
        /// included, until a setter is called.
        /// </summary>
        private bool visible;
        private bool showDistance;
        private bool showGps;
        private bool showStation;
        private bool showTime;
        /// <summary>
        /// Raised once for each effective change to any of the five flags; the empty arguments do
        /// not tell handlers which flag changed.
        /// </summary>
        public event EventHandler OnPropertiesChanged;

        /// <summary>
        /// if the setting is set to visible
        /// </summary>
        [Category("Actions"),
        Description("ProfileToolTipVisibleAttributeDescription"),
        DisplayName("ProfileToolTipVisibleDisplayName"),
        TypeConverter(typeof(FormattedBoolConverter))]
        public bool Visible
        {
            get { return visible; }
            set
            {
                // The equality guard means setting the current value again raises no event, e.g.
                // assigning true twice fires only once.
                if (value != visible)
                {
                    visible = value;
                    firePropertiesChanged();
                }
            }
        }

        /// <summary>
        /// if the distance should be shown
        /// </summary>
        [Category("Actions"),
        Description("ProfileToolTipShowDistanceAttributeDescription"),
        DisplayName("ProfileToolTipShowDistanceDisplayName"),
        TypeConverter(typeof(FormattedBoolConverter))]
        public bool ShowDistance
        {
            get { return showDistance; }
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
        /// if the GPS position should be shown
        /// </summary>
        [Category("Actions"),
        Description("ProfileToolTipShowGPSAttributeDescription"),
        DisplayName("ProfileToolTipShowGPSDisplayName"),
        TypeConverter(typeof(FormattedBoolConverter))]
        public bool ShowGPS
        {
            get { return showGps; }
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
        /// if the station should be shown
        /// </summary>
        [Category("Actions"),
        Description("ProfileToolTipShowStationAttributeDescription"),
        DisplayName("ProfileToolTipShowStationDisplayName"),
        TypeConverter(typeof(FormattedBoolConverter))]
        public bool ShowFractionalStation
        {
            // ShowFractionalStation is backed by the showStation field, and its resource keys use
            // ShowStation.
            get { return showStation; }
            set
            {
                if (showStation != value)
                {
                    showStation = value;
                    firePropertiesChanged();
                }
            }
        }

        /// <summary>
        /// if the timestamp should be shown
        /// </summary>
        [Category("Actions"),
        Description("ProfileToolTipShowTimeStampAttributeDescription"),
        DisplayName("ProfileToolTipShowTimeStampDisplayName"),
        TypeConverter(typeof(FormattedBoolConverter))]
        public bool ShowTimeStamp
        {
            get { return showTime; }
            set
            {
                if (showTime != value)
                {
                    showTime = value;
                    firePropertiesChanged();
                }
            }
        }

        /// <summary>
        /// The null check skips the call when no handler is subscribed; invoking a null delegate
        /// would throw NullReferenceException.
        /// </summary>
        private void firePropertiesChanged()
        {
            if (OnPropertiesChanged != null)
            {
                OnPropertiesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a string representation of an propertie
        /// </summary>
        /// <param name="propertyName">propertie name</param>
        /// <param name="value">value of the propertie</param>
        /// <param name="culture">culture informations to format</param>
        /// <returns>string representation of an propertie</returns>
        public string GetFormattedProperty(string propertyName, object value, CultureInfo culture)
        {
            // A non-bool value for any listed name throws InvalidCastException when it is unboxed;
            // culture is not used, and the texts come from the Strings singleton.
            switch (propertyName)
            {
                case nameof(ShowFractionalStation):
                case nameof(ShowGPS):
                case nameof(Visible):
                case nameof(ShowDistance):
                case nameof(ShowTimeStamp):
                    if ((bool)value == false)
                        return Strings.Strings.GetInstance().GetString("No");
                    else return Strings.Strings.GetInstance().GetString("Yes");
                // Unlisted names return the property name itself instead of a formatted value.
                default:
                    return propertyName;
            }
        }

        /// <summary>
        /// Gets the casted value of an propertie from a string representation
        /// </summary>
        /// <param name="propertyName">propertie name</param>
        /// <param name="value">value of the propertie</param>
        /// <param name="culture">culture informations to format</param>
        /// <returns>the casted value of the propertie</returns>
        public object GetCastedValue(string propertyName, object value, CultureInfo culture)
        {
            // ToString is called before the switch, so a null value throws NullReferenceException
            // for every property name, unlisted ones included.
            string valueString = value.ToString();

            switch (propertyName)
            {
                case nameof(ShowFractionalStation):
                case nameof(ShowGPS):
                case nameof(Visible):
                case nameof(ShowDistance):
                case nameof(ShowTimeStamp):
                    // The comparison is exact and case-sensitive against the same localized
                    // strings GetFormattedProperty produces; any other text, e.g. 'yes' when the
                    // resource is 'Yes', is returned unchanged as the original object, not as a
                    // bool.
                    if (valueString == Strings.Strings.GetInstance().GetString("Yes"))
                        return true;
                    else if (valueString == Strings.Strings.GetInstance().GetString("No"))
                        return false;
                    else
                        return value;
                default:
                    return value;
            }
        }
    }
}
