using System.Drawing;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
	/// <summary>
	/// View data for a single point of interest, containing
	/// its location and displayed text.
	/// </summary>
	public class POIViewData
	{
		/// <summary>
		/// Relative location on the profile, in the range [0.0f, 1.0f] for both X and Y coordinates.
		/// Where 0.0f is the left/top and 1.0f the right/bottom.
		/// </summary>
		private PointF relativeLocation;
		/// <summary>The location relative to the actual profile's border, where 0.0 and 1.0 specify the left and right border respectively.</summary>
		public PointF RelativeLocation
		{
			// Read-only after construction, so a moved point of interest needs a new instance.
			get { return relativeLocation; }
		}

		/// <summary>The text that is shown at the location to describe this element.</summary>
		private readonly string text;
		/// <summary>The text that is shown at the location to describe this element.</summary>
		public string Text
		{
			// May be null if the constructor was given null; callers that draw it should allow for
			// that.
			get { return text; }
		}

		/// <summary>Arbitrary tag object.</summary>
		public object Tag { get; set; }
		/// <summary>Drawing rectangle of the POI's triangle on the profile (in profile coordinates).</summary>
		public RectangleF DrawingBoundary { get; set; }

		/// <summary>
		/// Initialises a new instance of the POIViewData class with the given
		/// location and text.
		/// </summary>
		public POIViewData(PointF location, string text)
		{
			// The location is stored as given; nothing here checks or clamps it to the range 0.0
			// to 1.0.
			this.relativeLocation = location;
			this.text = text;
		}

	}
}
