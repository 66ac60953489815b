/*
 * Extends the WinForms ToolTip with display flags for the profile hover tip, all on by default.
 * The Show* flags are only stored here. Setting Visible to false also removes every tip this
 * instance holds.
 */
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
	/// <summary>
	/// A tooltip, which can be displayed  when hovering over the profile.
	/// </summary>
	public class ProfileTooltip : ToolTip
	{
		private bool _ShowDistance = true;
		private bool _ShowGPS = true;
		private bool _ShowFractionalStation = true;
		private bool _Visible = true;
		private bool _ShowTimeStamp = true;


		#region public properties
		public bool ShowTimeStamp
		{
			get { return _ShowTimeStamp; }
			set { _ShowTimeStamp = value; }
		}
		public bool Visible
		{
			get { return _Visible; }
			set
			{
				// Setting Visible back to true does not restore the removed tips.
				_Visible = value;
				if (!value) RemoveAll();
			}
		}

		public bool ShowFractionalStation
		{
			get { return _ShowFractionalStation; }
			set { 
				_ShowFractionalStation = value; 
			}
		}

		public bool ShowGPS
		{
			get { return _ShowGPS; }
			set { _ShowGPS = value; }
		}

		public bool ShowDistance
		{
			get { return _ShowDistance; }
			set { _ShowDistance = value; }
		}
		#endregion
	}
}
