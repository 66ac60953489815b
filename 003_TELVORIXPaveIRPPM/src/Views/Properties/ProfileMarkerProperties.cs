/*
 * Holds one marked stretch of a profile, given by StartDistance and EndDistance, and turns its raw
 * values into display strings for a property grid. Distances pass through a per-instance distance
 * converter, and temperatures stored by setTemperatures are converted to the current degree unit
 * on each read. Only the Comment setter raises OnDataUpdated, which the profile properties turn
 * into a MarkerPropertyChangedEventArgs carrying Tag and Comment. getComparer orders markers by
 * start, and MarkerArrayConverter reduces a marker array to one localized line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Model.PropertyAttributes;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Strings;

namespace TELVORIX.PaveIR.PPM.Views.Properties
{
	[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("System")]
	[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("logV8_SingleIRSensorInfoAttributeDescription")]
	[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("logV8_SingleIRSensorInfo")]
	[TypeConverter(typeof(MarkerConverter))]
	public class ProfileMarkerProperties : IFormattedProperties
	{
		/// <summary>
		/// Built once in the constructor and shared by every formatted distance getter, so width,
		/// length and start all use the same unit pair.
		/// </summary>
		private readonly SDK.Units.IUnitConverter distanceConverter;
		/// <summary>
		/// Raw temperatures exactly as passed to setTemperatures; they are converted and formatted
		/// only when a temperature getter is read.
		/// </summary>
		private double tMin;
		private double tMax;
		private double tAvg;
		private string comment;

		private readonly ProfileMarkerType markerType;
		public static IComparer<ProfileMarkerProperties> getComparer() { return new OrderComparer(); }

		[Browsable(false)]
		public double StartDistance {get;set;}
		[Browsable(false)]
		public double EndDistance {get;set;}
		[Browsable(false)]
		public string ReferenceIndex {get;set;}
		[Browsable(false)]
		public ProfileMarkerType MarkerType { get { return markerType; } }
		[Browsable(false)]
		public double Width {get;set;}
		[Browsable(false)]
		public System.Device.Location.GeoCoordinate Coordinate { get;set;}

		[Browsable(false)]
		public object Tag { get; set; }

		[Browsable(false)]
		[Obsolete("Maybe not bind this to the marker properties")]
		public double DistanceFromEdge {get;set;}

		public ProfileMarkerProperties(IUnitConverterFactory factory,ProfileMarkerType type)
		{
			this.markerType = type;
			this.distanceConverter = factory.CreateDistanceConverter(MetricDistanceUnit.Meter,ImperialDistanceUnit.Feet, 1);
		}

		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("Markers_Longitude")]
		public string Longitude
		{
			get { return Coordinate.FormatLongitude(); }
		}

		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("Markers_Latitude")]
		public string Latitude
		{
			get { return Coordinate.FormatLatitude(); }
		}

		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("Markers_Width")]
		public string WidthFormatted
		{
			get{ return distanceConverter.Format(Width); }
		}

		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("Markers_Length")]
		public string Length
		{
			// Computed on each read, not stored: StartDistance 120 and EndDistance 150 give
			// Format(30), and an EndDistance below StartDistance gives a negative length.
			get{ return distanceConverter.Format(EndDistance-StartDistance); }
		}

		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("Markers_Distance")]
		public string StartLocation
		{
			get{ return distanceConverter.Format(StartDistance); }
		}

		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("Markers_Temp_Max")]
		public string MaxTemperature
		{ 
			// Converts to the current unit, rounds to one decimal using the current culture, then
			// appends the degree text; for example 21.46 with no conversion becomes "21.5"
			// followed by Degree.
			get{ return Units.getInstance().ConvertDegreesToCurrent(tMax).ToString("0.0") + Units.getInstance().Degree;}
		}
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("Markers_Temp_Min")]
		public string MinTemperature
		{
			get{ return Units.getInstance().ConvertDegreesToCurrent(tMin).ToString("0.0") + Units.getInstance().Degree;}
		}

		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("Markers_Temp_Avg")]
		public string AvgTemperature
		{
			get{ return Units.getInstance().ConvertDegreesToCurrent(tAvg).ToString("0.0") + Units.getInstance().Degree;}
		}

		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("Markers_Comment")]
        public string Comment
        {
            get => comment;
            set
            {
                comment = value;
                // Raised after the field is set, so handlers reading Comment see the new text;
                // assigning the same text again still raises it.
                fireDataUpdated();
            }
        }

		public event EventHandler OnDataUpdated;

		private void fireDataUpdated(){
			if(this.OnDataUpdated!=null){
				OnDataUpdated(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Stores without raising OnDataUpdated, so temperature changes show only when the getters
		/// are read again; note the parameter order is min, max, avg.
		/// </summary>
		public void setTemperatures(double min, double max, double avg)
		{
			tMax = max;
			tMin = min;
			tAvg = avg;
		}

		/// <summary>
		/// Returns the name unchanged, so no property of this class gets a custom display text.
		/// </summary>
		public string GetFormattedProperty(string propertyName, object value, System.Globalization.CultureInfo culture)
		{
			return propertyName;
		}

		public object GetCastedValue(string propertyName, object value, System.Globalization.CultureInfo culture)
		{
			// Hands back the value's text form; a null value throws NullReferenceException.
			return value.ToString();
		}

		private class OrderComparer : IComparer<ProfileMarkerProperties>
		{
			public int Compare(ProfileMarkerProperties x, ProfileMarkerProperties y)
			{
				// Only StartDistance decides the order; markers with equal starts compare as 0,
				// and a null marker throws.
				return x.StartDistance.CompareTo(y.StartDistance);
			}
		}
	}

	public class MarkerArrayConverter: ArrayConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(object[]))
				return true;
			else
				return base.CanConvertTo (context, destinationType);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, 
		                                 System.Globalization.CultureInfo culture, 
		                                 object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// An array is summarized by whether any element is a marker; an empty array, or a
				// null value below, gives the no-markers text, and other values go to the base
				// converter.
				if (value is object[])
				{
					bool containsMarkers = false;
					foreach (object o in value as object[])
					{
						if (o is ProfileMarkerProperties)
							containsMarkers = true;
					}
					if (containsMarkers)
						return Strings.Strings.GetInstance().GetString("ProfileContainsMarkers");
					else
						return Strings.Strings.GetInstance().GetString("ProfileContainsNoMarkers");
				}
				else if (value == null)
					return Strings.Strings.GetInstance().GetString("ProfileContainsNoMarkers");
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		
	}
	
	public class MarkerPropertyChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Set only in the constructor with no setters, so handlers get a fixed snapshot of the
		/// marker's tag and comment at the moment it changed.
		/// </summary>
		private object _tag;
		private string _comment;
		
		public object Tag {
			get { return _tag; }
		}
		
		public string Comment {
			get { return _comment; }
		}
		
		public MarkerPropertyChangedEventArgs(object tag, string comment)
		{
			this._tag = tag;
			this._comment = comment;
		}
	}
}
