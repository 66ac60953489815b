using System;
using System.Drawing;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
	/// <summary>
	/// Event arguments for events raised because of an edit made to / on
	/// the profile view.
	/// </summary>
	public abstract class ProfileEditedEventArgs : EventArgs
	{
		/// <summary>
		/// Abstract with a protected constructor, so only the derived argument types can be raised
		/// as profile edits.
		/// </summary>
		protected ProfileEditedEventArgs()
		{
		}
	}

	/// <summary>
	/// Event arguments for events raised because of a click made
	/// on the profile view.
	/// </summary>
	public class ProfileClickedEventArgs : ProfileEditedEventArgs
	{
		/// <summary>
		/// Position of the mouse cursor on the profile.
		/// X and Y coordinates are relative values in range [0.0f, 1.0f]; [0.0f, 0.0f] is the top-left
		/// corner, [1.0f, 1.0f] the bottom-right corner.
		/// </summary>
		private PointF relativeLocation;

		/// <summary>Position of the mouse cursor on the profile.</summary>
		public PointF RelativeLocation { get { return relativeLocation; } }

		/// <summary>Initializes a new instance of the ProfileClickedEventArgs with the given location.</summary>
		public ProfileClickedEventArgs(PointF location)
		{
			// Kept as given, in the same 0.0 to 1.0 relative range as a point of interest, not in
			// pixels.
			this.relativeLocation = location;
		}
	}

	/// <summary>
	/// Event arguments for events raised because of a zoom event
	/// made on the profile view.
	/// </summary>
	public class ProfileZoomedEventArgs : ProfileEditedEventArgs
	{
		/// <summary>
		/// Location to be used for zooming (center point).
		/// Location relative to the profile's area, in range [0.0, 1.0], where
		/// 0.0 is the left/top and 1.0 the right/bottom border.
		/// </summary>
		private readonly double zoomCenterRatio;
		/// <summary>
		/// When true, handlers zoom around the profile centre and the center ratio is not the zoom
		/// point.
		/// </summary>
		private readonly bool zoomedOut;

		/// <summary>
		/// Location to be used for zooming (center point).
		/// Location relative to the profile's area, in range [0.0, 1.0], where
		/// 0.0 is the left/top and 1.0 the right/bottom border.
		/// </summary>
		public double ZoomCenterRatio { get { return zoomCenterRatio; } }
		/// <summary>If True, the center of the profile should also be the zooming center.</summary>
		public bool ZoomedOut { get { return zoomedOut; } }

		/// <summary>
		/// Initializes a new instance of the ProfileZoomedEventArgs class with the given center position
		/// for zooming, where 0.0 is the left profile border and 1.0 the right border.
		/// </summary>
		/// <param name="center">Location to be used for zooming (center point).</param>
		public ProfileZoomedEventArgs(double center, bool zoomOut)
		{
			this.zoomCenterRatio = center;
			this.zoomedOut = zoomOut;
		}
	}

	/// <summary>
	/// Event arguments for profile marker area events like clicked, changed or measured.
	/// </summary>
	public class ProfileAreaEventArgs : ProfileEditedEventArgs
	{
		private readonly ProfileMarkerViewArea area;
		public ProfileMarkerViewArea Area { get { return area; } }

		/// <summary>
		/// The area built here always gets index 0, since a fresh area has no position in a list of
		/// markers.
		/// </summary>
		public ProfileAreaEventArgs(RectangleF bounds, ProfileMarkerType type)
		{
			this.area = new ProfileMarkerViewArea(0, type, bounds);
		}

		public ProfileAreaEventArgs(ProfileMarkerViewArea area)
		{
			this.area = area;
		}
	}

	/// <summary>
	/// Derives from EventArgs directly, not from ProfileEditedEventArgs, so it is not treated as a
	/// profile edit.
	/// </summary>
	public class PointOfInterestEventArgs : EventArgs
	{
		private readonly POIViewData poi;
		public POIViewData POI { get { return poi; } }

		public PointOfInterestEventArgs(POIViewData poi)
		{
			this.poi = poi;
		}
	}

	public class ProfileMeasureEventArgs : EventArgs
	{
		/// <summary>
		/// Relative values are fixed at construction; the absolute strings stay settable so a
		/// handler can fill in formatted units.
		/// </summary>
		public float RelativeDistance { get; private set; }
		public float RelativeWidth { get; private set; }
		public string AbsoluteDistance { get; set; }
		public string AbsoluteWidth { get; set; }

		public ProfileMeasureEventArgs(float distance, float width)
		{
			this.RelativeDistance = distance;
			this.RelativeWidth = width;
		}
	}

	/// <summary>
	/// Inherits the relative cursor location, so a hovered pattern marker can be positioned like a
	/// click.
	/// </summary>
	public class PatternMarkerHoveredEventArgs : ProfileClickedEventArgs
	{
		public RecognizedPatternViewData PatternData { get; private set; }

		public PatternMarkerHoveredEventArgs(RecognizedPatternViewData patternData, PointF location)
			: base(location)
		{
			PatternData = patternData;
		}
	}
}
