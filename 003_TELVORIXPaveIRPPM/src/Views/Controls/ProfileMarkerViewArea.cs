using System.Drawing;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
	/// <summary>
	/// Bounds are relative to the whole control, not to the drawing area; the index is the marker's
	/// position in its list.
	/// </summary>
	public class ProfileMarkerViewArea
	{
		private RectangleF visibleBounds;

		public object Tag { get; set; }
		/// <summary>
		/// View coordinates for the area, relative to the whole control (not drawing area!
		/// aka: one point is located left-top inside the control, the other one is
		/// exactly 1.0f to the right and at the bottom).
		/// </summary>
		public RectangleF VisibleBounds { get { return visibleBounds; } }

		private readonly ProfileMarkerType type;
		public ProfileMarkerType MarkerType { get { return type; } }
		private readonly int index;
		public int Index { get { return index; } }

		public ProfileMarkerViewArea(int index, ProfileMarkerType type, RectangleF bounds)
		{
			this.index = index;
			this.visibleBounds = bounds;
			this.type = type;
		}
	}
}
