using TELVORIX.PaveIR.PPM.SDK.Data;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    /// <summary>
    /// This user control renders a bar with paverstops information on it
    /// </summary>
    public class PaverStopsBar : UserControl
    {
        /// <summary>
        /// A failure while drawing is only logged here, so paint never throws to the form.
        /// </summary>
        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        private IList<ProfileSegment> segments;
        private IList<PaverStop> paverStops;
        private double profileStartDistance;
        /// <summary>
        /// Used only to scale the paver stops. The segment strip computes its own span in OnPaint.
        /// </summary>
        private double profileLength = 1;
        private UserPreferences userPreferences;
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaverStopsBar"/> class.
        /// </summary>
        public PaverStopsBar()
        {
            InitializeComponent();
        }

        /// <inheritdoc />
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            try
            {
                // The segment strip is drawn only for two or more segments, and it spans from the
                // first segment's start to the last one's end. With Width 150 and segments
                // covering 100..400, a segment 100..250 fills x 0..75.
                if (segments != null && segments.Count > 1)
                {
                    double xMin = segments.First().MinDistance;
                    double profileLength = segments.Last().MaxDistance - xMin;

                    foreach (var profileSegment in segments)
                    {
                        int x = (int)((profileSegment.MinDistance - xMin) * Width / profileLength);
                        int x2 = (int)((profileSegment.MaxDistance - xMin) * Width / profileLength);
                        // Segments lying wholly left or right of the bar are skipped.
                        if (x2 >= 0 && x <= Width)
                        {
                            // A 4-pixel strip centred vertically: with Height 21 it covers y
                            // 8..11.
                            e.Graphics.FillRectangle(new SolidBrush(profileSegment.Color),
                                x, Height / 2 - 2, x2 - x, 4);
                        }
                    }
                }


                if (paverStops == null || paverStops.Count <= 0)
                {
                    return;
                }

                // Without preferences the ignored lengths are zero, so only the black stop line
                // shows.
                double lengthBeforePaverStop = 0;
                double lengthAfterPaverStop = 0;
                if (userPreferences != null)
                {
                    lengthBeforePaverStop = userPreferences.LengthIgnoredBeforePaverStop;
                    lengthAfterPaverStop = userPreferences.LengthIgnoredAfterPaverStop;
                }

                foreach (var paverStop in paverStops)
                {
                    double min = paverStop.Distance - lengthBeforePaverStop;
                    double max = paverStop.Distance + lengthAfterPaverStop;
                    // Stops are scaled by the start and length given to UpdatePaverStops. With
                    // start 0, length 300, Width 150, a stop at 120 and 5/10 ignored gives minX
                    // 57, distanceX 60, maxX 65.
                    int minX = (int)((min - profileStartDistance) / profileLength * Width);
                    int distanceX = (int)((paverStop.Distance - profileStartDistance) / profileLength * Width);
                    int maxX = (int)((max - profileStartDistance) / profileLength * Width);

                    // The red band is drawn before the line, so the stop position stays visible on
                    // top.
                    e.Graphics.FillRectangle(Brushes.Red, minX, 1, maxX - minX, Height - 2);
                    e.Graphics.DrawLine(Pens.Black, distanceX, 1, distanceX, Height - 2);
                }
            }
            catch (Exception ex)
            {
                // The rest of the bar is skipped for this paint only.
                logger.Warn(ex, "Error while rendering paverstops bar");
            }
        }

        /// <summary>
        /// Updates the paver stops.
        /// </summary>
        /// <param name="paverStops">The paver stops.</param>
        /// <param name="userPreferences">The user preferences.</param>
        /// <param name="profileStartDistance">The profileStartDistance.</param>
        /// <param name="profileLength">The profileLength.</param>
        public void UpdatePaverStops(IList<PaverStop> paverStops, UserPreferences userPreferences, double profileStartDistance, double profileLength)
        {
            // Lists are kept by reference, so later changes to them appear on the next repaint.
            this.paverStops = paverStops;
            this.userPreferences = userPreferences;
            this.profileStartDistance = profileStartDistance;
            this.profileLength = profileLength;
            Invalidate();
        }

        private void PaverStopsBar_Resize(object sender, EventArgs e)
        {
            // All coordinates scale with Width, so any resize needs a full redraw.
            Invalidate();
        }

        internal void UpdatePaverMoves(IList<ProfileSegment> segments)
        {
            this.segments = segments;
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // PaverStopsBar
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Name = "PaverStopsBar";
            this.Size = new System.Drawing.Size(150, 21);
            this.Resize += new System.EventHandler(this.PaverStopsBar_Resize);
            this.ResumeLayout(false);

        }
    }
}
