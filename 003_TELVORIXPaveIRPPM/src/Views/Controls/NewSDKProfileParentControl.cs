/*
 * Shows a distance profile with a horizontal scroll bar and a bottom axis strip below it. The axis
 * strip holds start and end distance labels over a paver-stops bar. Callers push the zoom and
 * offset through SetScrollBarPosition and the distance range through SetDistanceRange; both
 * re-invoke themselves on the UI thread when called from elsewhere. User scrolling is passed on
 * through OnScroll as ExtendedScrollEventArgs.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Views.Events;
using NLog;
using Units = TELVORIX.PaveIR.PPM.Model.Units;

#endregion

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
	public class NewSDKProfileParentControl : UserControl
	{
		#region Private Fields

		private readonly Logger logger = LogManager.GetCurrentClassLogger();

		#endregion

		public NewSDKProfileParentControl()
		{
			InitializeComponent();

			hScrollBar.Enabled = false;
		}

		#region Properties

		private PaverStopsBar paverStopsBar;
		public PaverStopsBar PaverStopsBar
		{
			get { return paverStopsBar; }
		}

		#endregion

		#region Public Methods

		public void SetScrollBarPosition(double zoomFactor, double offset)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(() => SetScrollBarPosition(zoomFactor, offset)));
				return;
			}

			// A zoom of 1 shows the whole profile, so there is nothing to scroll.
			hScrollBar.Enabled = zoomFactor != 1;

			// With Maximum 10000 and zoom 4, the thumb spans 2500 and SmallChange is 625. An
			// offset of 0.5 then gives Value (10000-2500)*0.5 = 3750.
			hScrollBar.LargeChange = (int)(hScrollBar.Maximum / zoomFactor);
			hScrollBar.SmallChange = hScrollBar.LargeChange / 4;
			hScrollBar.Value = (int)((hScrollBar.Maximum - hScrollBar.LargeChange) * offset);
		}

		public void SetDistanceRange(double start, double end, bool gpsPostProcessed)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(() => SetDistanceRange(start, end, gpsPostProcessed)));
				return;
			}

			// Red labels mark a GPS post-processed range.
			if (gpsPostProcessed)
			{
				label_ProfileStart.ForeColor = Color.Red;
				label_ProfileEnd.ForeColor = Color.Red;
			}
			else
			{
				label_ProfileStart.ForeColor = Color.Black;
				label_ProfileEnd.ForeColor = Color.Black;
			}

			label_ProfileStart.Text = string.Format("{0}{1}", Units.getInstance().ConvertHighDistanceToCurrent(start).ToString("0.00"), Units.getInstance().HighDistance);
			label_ProfileEnd.Text = string.Format("{0}{1}", Units.getInstance().ConvertHighDistanceToCurrent(end).ToString("0.00"), Units.getInstance().HighDistance);
			// The labels auto-size, so the end label is re-aligned to the right edge after its
			// text changes.
			label_ProfileEnd.Left = Width - label_ProfileEnd.Width;
		}
		#endregion

		private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			logger.Trace("User scrolled on ProfileParentControl horizontal scrollbar.");
			// Passes the scrollable span, the same scale SetScrollBarPosition multiplies the
			// offset by, so receivers can turn Value back into an offset.
			var hScrollBarPosition = hScrollBar.Maximum - hScrollBar.LargeChange;
			OnScroll(new ExtendedScrollEventArgs(e, hScrollBarPosition));
		}

		private void ProfileParentControl_Resize(object sender, EventArgs e)
		{
			// Keeps the axis strip at the scroll bar's height and the end label right-aligned when
			// the control is resized.
			panel1.Height = 17;
			label_ProfileEnd.Left = Width - label_ProfileEnd.Width;
		}

		#region Dispose Method
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Code aus dem Designer

		internal NewSDKProfileControl Profile;
		private HScrollBar hScrollBar;
		private IContainer components;
		private Panel panel1;
		private Panel panel_ProfileAxis;
		private Label label_ProfileEnd;
		private Label label_ProfileStart;

		private void InitializeComponent()
		{
			hScrollBar = new HScrollBar();
			panel1 = new Panel();
			panel_ProfileAxis = new Panel();
			label_ProfileEnd = new Label();
			label_ProfileStart = new Label();
			paverStopsBar = new PaverStopsBar();
			Profile = new NewSDKProfileControl();
			panel1.SuspendLayout();
			panel_ProfileAxis.SuspendLayout();
			SuspendLayout();
			// 
			// hScrollBar
			// 
			hScrollBar.Dock = DockStyle.Bottom;
			hScrollBar.Location = new Point(0, 157);
			hScrollBar.Maximum = 10000;
			hScrollBar.Name = "hScrollBar";
			hScrollBar.Size = new Size(564, 17);
			hScrollBar.TabIndex = 1;
			hScrollBar.Scroll += hScrollBar_Scroll;
			// 
			// panel1
			// 
			panel1.Controls.Add(panel_ProfileAxis);
			panel1.Dock = DockStyle.Bottom;
			panel1.Location = new Point(0, 140);
			panel1.Name = "panel1";
			panel1.Size = new Size(564, 17);
			panel1.TabIndex = 3;
			// 
			// panel_ProfileAxis
			// 
			panel_ProfileAxis.Controls.Add(label_ProfileEnd);
			panel_ProfileAxis.Controls.Add(label_ProfileStart);
			panel_ProfileAxis.Controls.Add(paverStopsBar);
			panel_ProfileAxis.Dock = DockStyle.Fill;
			panel_ProfileAxis.Location = new Point(0, 0);
			panel_ProfileAxis.Name = "panel_ProfileAxis";
			panel_ProfileAxis.Size = new Size(564, 17);
			panel_ProfileAxis.TabIndex = 3;
			// 
			// label_ProfileEnd
			// 
			label_ProfileEnd.AutoSize = true;
			label_ProfileEnd.Location = new Point(500, 4);
			label_ProfileEnd.Name = "label_ProfileEnd";
			label_ProfileEnd.Size = new Size(25, 13);
			label_ProfileEnd.TabIndex = 1;
			label_ProfileEnd.Text = "100";
			label_ProfileEnd.TextAlign = ContentAlignment.TopRight;
			// 
			// label_ProfileStart
			// 
			label_ProfileStart.Anchor = AnchorStyles.Left;
			label_ProfileStart.AutoSize = true;
			label_ProfileStart.BackColor = Color.Transparent;
			label_ProfileStart.Location = new Point(0, 4);
			label_ProfileStart.Name = "label_ProfileStart";
			label_ProfileStart.Size = new Size(13, 13);
			label_ProfileStart.TabIndex = 0;
			label_ProfileStart.Text = "0";
			// 
			// paverStopsBar
			// 
			paverStopsBar.BackColor = SystemColors.ActiveCaption;
			paverStopsBar.Dock = DockStyle.Fill;
			paverStopsBar.Location = new Point(0, 0);
			paverStopsBar.Name = "paverStopsBar";
			paverStopsBar.Size = new Size(564, 17);
			paverStopsBar.TabIndex = 2;
			// 
			// Profile
			// 
			Profile.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Profile.Dock = DockStyle.Fill;
			Profile.IgnoreSensorsInUI = true;
			Profile.Location = new Point(0, 0);
			Profile.Name = "Profile";
			Profile.ProfileDataImage = null;
			Profile.Size = new Size(564, 140);
			Profile.TabIndex = 0;
			// 
			// NewSDKProfileParentControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(Profile);
			Controls.Add(panel1);
			Controls.Add(hScrollBar);
			Name = "NewSDKProfileParentControl";
			Size = new Size(564, 174);
			Resize += ProfileParentControl_Resize;
			panel1.ResumeLayout(false);
			panel_ProfileAxis.ResumeLayout(false);
			panel_ProfileAxis.PerformLayout();
			ResumeLayout(false);
		}

		#endregion
	}
}
