/*
 * A ZedGraph chart control that adds three user features: curves whose Y values are re-smoothed
 * whenever the smoothing level changes, a vertical marker line at a hovered X position, and
 * in-place editing of the Y-axis maximum and minimum. Smoothable curves keep their raw points in a
 * nested wrapper and rebuild the plotted points from them through Utils.SmoothValues, so the level
 * can be changed any number of times without compounding. Axis editing runs as a small state
 * machine: mouse moves set hover states, clicks or keys enter editing or reset states, and OnPaint
 * draws the matching highlight and performs the reset, which needs a Graphics object. Hit
 * rectangles for the axis limits and the auto-scale icon are recomputed from the chart rectangle
 * on every resize and paint. Context menu items carry their smoothing level in Tag, and the level
 * setter both re-smooths every registered curve and updates the menu check marks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.Strings;
using ZedGraph;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    public class DefaultChartControl : ZedGraphControl
    {

        /// <summary>
        /// Pairs a plotted LineItem with the unsmoothed points it came from. The raw list is only
        /// read; each smoothing pass assigns a freshly built PointPairList to the line, so repeated
        /// passes always start from the original values.
        /// </summary>
        public class SmoothableLineItem
        {
            private readonly LineItem lineItem;
            /// <summary>
            /// Supplies the current smoothing level and the pane to rescale and repaint after each
            /// pass.
            /// </summary>
            private readonly DefaultChartControl parent;
            private IPointList rawLineData;

            public IPointList RawData
            {
                get
                {
                    return rawLineData;
                }
                // Setting this immediately re-smooths at the owning chart's current level;
                // assigning null empties the plotted line.
                set
                {
                    rawLineData = value;
                    SmoothChartLine();
                }
            }

            public float LineWidth
            {
                get
                {
                    return lineItem.Line.Width;
                }
                set
                {
                    lineItem.Line.Width = value;
                }
            }

            public LineItem ChartLine
            {
                get
                {
                    return lineItem;
                }
            }

            public SmoothableLineItem(DefaultChartControl parent, LineItem line)
            {
                lineItem = line;
                this.parent = parent;
            }

            /// <summary>
            /// Copies X unchanged and smooths only Y. For raw points (0,1),(1,5),(2,3) the X array
            /// is {0,1,2}, the Y array {1,5,3} goes to Utils.SmoothValues with the chart's level,
            /// and the line is rebuilt from X and the returned values.
            /// </summary>
            public void SmoothChartLine()
            {
                if (rawLineData == null)
                {
                    lineItem.Points = new PointPairList();
                }
                else
                {
                    var x = new double[rawLineData.Count];
                    var y = new double[rawLineData.Count];

                    for(int i = 0; i < rawLineData.Count; i++)
                    {
                        x[i] = rawLineData[i].X;
                        y[i] = rawLineData[i].Y;
                    }

                    var smoothedY = Utils.SmoothValues(y, parent.SmoothingFilterLevel);

                    lineItem.Points = new PointPairList(x, smoothedY);
                }

                // AxisChange lets auto-scaled axes fit the new values before the repaint.
                parent.GraphPane.AxisChange();
                parent.Invalidate();
            }
        }

        #region Events

        /// <summary>
        /// Raised only after the user picks a smoothing level from the context menu; assigning
        /// SmoothingFilterLevel in code does not raise it.
        /// </summary>
        public event EventHandler OnSmoothingLevelChanged;
        #endregion

        #region Member Fields

        /// <summary>
        /// Starts at 0, the Tag value of the Off menu item.
        /// </summary>
        private int smoothingFilterLevel;
        /// <summary>
        /// Hit areas over the Y-axis maximum and minimum labels and over the auto-scale icon; all
        /// three are rebuilt by CreateAxisMinMaxRectangles.
        /// </summary>
        private Rectangle upperAxisLimitBounds;
        private Rectangle lowerAxisLimitBounds;
        private Rectangle autoScaleBounds;
        private bool isSmoothingEnabled;
        private bool isAxisRangeEditable;
        /// <summary>
        /// True once the Y range has been set by code or by the user; it gates drawing and clicking
        /// of the auto-scale icon and is cleared by the reset in OnPaint.
        /// </summary>
        private bool isScaleModified;
        private bool isAutoScaleHovered;
        /// <summary>
        /// X value under the cursor, in axis units.
        /// </summary>
        private double hoveredDistance;
        private bool isHoveredDistanceVisible;
        /// <summary>
        /// Current step of the axis-limit interaction; it is changed only through
        /// SetAxisEditingState, so the text box position and the repaint follow each change.
        /// </summary>
        private AxisEditingState _axisEditingState;

        /// <summary>
        /// Holds only curves added through AddSmoothableCurve; curves added straight to GraphPane
        /// are never smoothed.
        /// </summary>
        private readonly List<SmoothableLineItem> smoothedCurves = new List<SmoothableLineItem>();
        private readonly Image modifyImage = ControlResources.Modify;
        private readonly Image autoScaleImage = ControlResources.AutoScale;
        private readonly Image autoScaleImageHovered = ControlResources.AutoScale_Inverted;
        /// <summary>
        /// Set at the end of the constructor; CreateAxisMinMaxRectangles returns early until then,
        /// so resize events raised while InitializeComponent sets the size do not compute bounds
        /// before construction finishes.
        /// </summary>
        private readonly bool isCreated;
        /// <summary>
        /// Font of the text box as designed; each bounds rebuild derives a new size from its
        /// family.
        /// </summary>
        private readonly Font baseFont;

        private IContainer components;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem smoothingMenuItem;
        private ToolStripMenuItem smoothingOffToolStripMenuItem;
        private ToolStripMenuItem smoothing1xToolStripMenuItem;
        private ToolStripMenuItem smoothing2xToolStripMenuItem;
        private ToolStripMenuItem smoothing3xToolStripMenuItem;
        /// <summary>
        /// One text box serves both limits; it is moved over whichever rectangle is being edited
        /// and parked off-screen otherwise.
        /// </summary>
        private TextBox textBoxAxisLimits;
        
        #endregion

        /// <summary>
        /// Gets/Sets whether the user can apply smoothing on the curves.
        /// </summary>
        public bool IsSmoothingEnabled
        {
            get
            {
                return isSmoothingEnabled;
            }
            set
            {
                // Turning this off hides the menu entry only; curves stay smoothed at the current
                // level.
                isSmoothingEnabled = value;
                smoothingMenuItem.Visible = value;
            }
        }

        public bool IsAxisRangeEditable
        {
            get
            {
                return isAxisRangeEditable;
            }
            // When false, OnPaint draws no axis highlights or icon and left clicks do not start
            // editing, though OnMouseMove still tracks hover states.
            set
            {
                isAxisRangeEditable = value;
            }
        }
        
        /// <summary>
        /// Gets/Sets the title of the chart.
        /// </summary>
        public string ChartTitle
        {
            get
            {
                return GraphPane.Title.Text;
            }
            set
            {
                GraphPane.Title.Text = value;
            }
        }

        /// <summary>
        /// Gets/Sets the title of the X axis.
        /// </summary>
        public string XAxisTitle
        {
            get
            {
                return GraphPane.XAxis.Title.Text;
            }
            set
            {
                GraphPane.XAxis.Title.Text = value;
            }
        }

        /// <summary>
        /// Gets/Sets the title of the Y axis.
        /// </summary>
        public string YAxisTitle
        {
            get
            {
                return GraphPane.YAxis.Title.Text;
            }
            set
            {
                GraphPane.YAxis.Title.Text = value;
            }
        }

        /// <summary>
        /// Gets/Sets the smoothing level for all the smoothable curves.
        /// </summary>
        public int SmoothingFilterLevel
        {
            get
            {
                return smoothingFilterLevel;
            }

            set
            {
                // Any int is stored; only 0, 10, 20 and 50 match a menu item, so other values
                // leave every item unchecked.
                smoothingFilterLevel = value;
                applySmoothing();
            }
        }

        /// <summary>
        /// Gets the context menu for the chart.
        /// </summary>
        public ContextMenuStrip ChartContextMenu
        {
            get
            {
                return contextMenu;
            }
        }

        public bool IsScaleModified
        {
            get
            {
                return isScaleModified;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double AxisMaxValue
        {
            get
            {
                return GraphPane.YAxis.Scale.Max;
            }
            set
            {
                // Reassigning Min to its own value also pins the minimum, since a ZedGraph Scale
                // stops auto-scaling an end once it is assigned; both ends then stay fixed until
                // the auto-scale reset. OnAxisRangeChangedByUser is not raised here.
                GraphPane.YAxis.Scale.Max = value;
                GraphPane.YAxis.Scale.Min = GraphPane.YAxis.Scale.Min;
                isScaleModified = true;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double AxisMinValue
        {
            get
            {
                return GraphPane.YAxis.Scale.Min;
            }
            set
            {
                // Max is reassigned to itself for the same reason as in AxisMaxValue, pinning both
                // ends.
                GraphPane.YAxis.Scale.Min = value;
                GraphPane.YAxis.Scale.Max = GraphPane.YAxis.Scale.Max;
                isScaleModified = true;
            }
        }

        public double HoveredDistance
        {
            get
            {
                return hoveredDistance;
            }
            set
            {
                // Setting double.MinValue hides the marker; any other value shows it at that X on
                // the next paint.
                hoveredDistance = value;
                isHoveredDistanceVisible = value != double.MinValue;
                Invalidate();
            }
        }

        /// <summary>
        /// Raised after a limit is accepted with Enter and after an auto-scale reset, not by the
        /// AxisMaxValue and AxisMinValue setters.
        /// </summary>
        public event EventHandler OnAxisRangeChangedByUser;
        /// <summary>
        /// Raised from OnMouseMove while the cursor is strictly inside the X range; listeners read
        /// HoveredDistance for the value.
        /// </summary>
        public event EventHandler OnDistanceHovered;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DefaultChartControl()
        {
            // InitializeComponent must run first because the menu items and text box configured
            // below are created there.
            InitializeComponent();
            // Zero grace makes the X axis end exactly at the data range with no padding.
            GraphPane.XAxis.Scale.MinGrace = 0;
            GraphPane.XAxis.Scale.MaxGrace = 0;

            GraphPane.YAxis.MajorGrid.PenWidth = 2;
            GraphPane.YAxis.MajorGrid.DashOn = 5;
            GraphPane.YAxis.MajorGrid.DashOff = 5;
            GraphPane.YAxis.MajorGrid.IsVisible = true;
            GraphPane.YAxis.MajorGrid.Color = Color.LightGray;
            
            smoothingMenuItem.Text = Strings.Strings.GetInstance().GetString("Smoothing");
            smoothingOffToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("Off");
            smoothing1xToolStripMenuItem.Text = "1x";
            smoothing2xToolStripMenuItem.Text = "2x";
            smoothing3xToolStripMenuItem.Text = "3x";

            // ZedGraph's built-in menu is turned off; right clicks show contextMenu from
            // OnMouseClick instead.
            IsShowContextMenu = false;
            smoothingMenuItem.Visible = isSmoothingEnabled;
            this.IsEnableZoom = false;
            // Parks the text box above the visible area, the same hidden position the None state
            // uses.
            this.textBoxAxisLimits.Location = new Point(0, -50);
            baseFont = textBoxAxisLimits.Font;
            // isCreated must be set before this call, or CreateAxisMinMaxRectangles would return
            // without building the hit areas.
            isCreated = true;
            CreateAxisMinMaxRectangles();
        }

        /// <summary>
        /// Adds a curve to the graph chart.
        /// </summary>
        /// <param name="label">The label of the line.</param>
        /// <param name="points">The line points.</param>
        /// <param name="color">The color of the line.</param>
        /// <returns>The smoothable line item.</returns>
        public SmoothableLineItem AddSmoothableCurve(string label, IPointList points, Color color)
        {
            // The curve is first added with the given points, then RawData replaces its points
            // with a smoothed copy at the current level.
            var line = GraphPane.AddCurve(label, points, color, SymbolType.None);
            line.Line.Width = 2;
            var smoothableLine = new SmoothableLineItem(this, line) { RawData = points };
            
            smoothedCurves.Add(smoothableLine);
            return smoothableLine;
        }

        /// <summary>
        /// Clears all curves from the GraphPane.
        /// </summary>
        public void ClearAllCurves()
        {
            // Both lists are cleared so no stale wrapper can later re-smooth a curve that is no
            // longer in the pane.
            smoothedCurves.Clear();
            GraphPane.CurveList.Clear();
            Invalidate();
        }
        

        /// <summary>
        /// Entering an editing state loads the current limit into the box and moves it over that
        /// limit's rectangle; hover states leave the box where it is. The repaint is requested only
        /// on a real change because OnMouseMove calls this on every move.
        /// </summary>
        private void SetAxisEditingState(AxisEditingState state)
        {
            var stateChanged = _axisEditingState != state;
            _axisEditingState = state;
            switch (_axisEditingState)
            {
                case AxisEditingState.None:

                    textBoxAxisLimits.Location = new Point(0, -50);
                    break;
                case AxisEditingState.UpperEditing:

                    textBoxAxisLimits.Text = GraphPane.YAxis.Scale.Max.ToString();
                    textBoxAxisLimits.Bounds = upperAxisLimitBounds;
                    break;
                case AxisEditingState.LowerEditing:

                    textBoxAxisLimits.Text = GraphPane.YAxis.Scale.Min.ToString();
                    textBoxAxisLimits.Bounds = lowerAxisLimitBounds;
                    break;
            }
            if (stateChanged)
            {
                Invalidate();
            }
        }

        #region Control Events
        /// <summary>
        /// Smooths all the curves on the chart.
        /// </summary>
        private void applySmoothing()
        {
            foreach (var curve in smoothedCurves)
            {
                curve.SmoothChartLine();
            }

            foreach (var menuItem in new [] {smoothingOffToolStripMenuItem,
                                             smoothing1xToolStripMenuItem,
                                             smoothing2xToolStripMenuItem,
                                             smoothing3xToolStripMenuItem})
            {
                // Each item's Tag holds its level as a boxed int set in InitializeComponent; the
                // item whose Tag equals the level is checked and the rest are unchecked.
                menuItem.Checked = (int)menuItem.Tag == smoothingFilterLevel;
            }
        }

        /// <summary>
        /// Event raised when the user clicks an item in the smoothing tree under the right click menu.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The arguments.</param>
        private void smoothingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;

            if (menuItem != null && menuItem.Tag != null)
            {
                var level = (int)menuItem.Tag;

                // The property assignment re-smooths and updates the check marks before listeners
                // are told.
                SmoothingFilterLevel = level;

                OnSmoothingLevelChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first, so the marker, highlights and icon are drawn on top of
            // the chart.
            base.OnPaint(e);

            if (isHoveredDistanceVisible)
            {
                var diff = GraphPane.XAxis.Scale.Max - GraphPane.XAxis.Scale.Min;
                // A zero or negative X span would divide by zero or invert the map, so no line is
                // drawn then.
                if (diff > 0)
                {
                    // Linear map from axis units to pixels: with an X scale of 0 to 200, a hovered
                    // value of 50 and a chart rectangle starting at 100 and 400 wide, the fraction
                    // is 0.25 and the line is drawn at 200.
                    float fraction = (float)((hoveredDistance - GraphPane.XAxis.Scale.Min) / diff);
                    var lineX = GraphPane.Chart.Rect.Left + GraphPane.Chart.Rect.Width * fraction;
                    e.Graphics.DrawLine(Pens.Blue,
                        new PointF(lineX, GraphPane.Chart.Rect.Top),
                        new PointF(lineX, GraphPane.Chart.Rect.Bottom));
                }
            }

            if (isAxisRangeEditable)
            {
                // Bounds are rebuilt here so they track the chart rectangle as last laid out by
                // the base paint.
                CreateAxisMinMaxRectangles();                
                
                if (isScaleModified)
                {
                    e.Graphics.DrawImage(isAutoScaleHovered ? autoScaleImageHovered : autoScaleImage, autoScaleBounds);
                }

                switch (_axisEditingState)
                {
                    case AxisEditingState.ResetAutoScale:

                        // The reset is done while painting because ResetAutoScale needs a
                        // Graphics; the click or key that chose this state only requested a
                        // repaint. Returning to None requests one more repaint, which draws the
                        // rescaled axis without the icon.
                        GraphPane.YAxis.ResetAutoScale(this.GraphPane, e.Graphics);
                        isScaleModified = false;
                        FireUserChangedAxisRange();
                        SetAxisEditingState(AxisEditingState.None);
                        break;
                    case AxisEditingState.UpperHovering:
                        e.Graphics.DrawRectangle(Pens.Red, upperAxisLimitBounds);
                        // The modify image sits just left of the rectangle, with its bottom edge
                        // at the rectangle's vertical centre.
                        e.Graphics.DrawImage(modifyImage, new Point(upperAxisLimitBounds.Left - modifyImage.Width,
                            (upperAxisLimitBounds.Top + upperAxisLimitBounds.Bottom) / 2 - modifyImage.Height));

                        break;
                    case AxisEditingState.LowerHovering:
                        e.Graphics.DrawRectangle(Pens.Red, lowerAxisLimitBounds);
                        e.Graphics.DrawImage(modifyImage, new Point(lowerAxisLimitBounds.Left - modifyImage.Width,
                            (lowerAxisLimitBounds.Top + lowerAxisLimitBounds.Bottom) / 2 - modifyImage.Height));
                        break;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            double x, y;
                // The cursor position is converted to axis units before any state checks.
                GraphPane.ReverseTransform(new PointF(e.X, e.Y), out x, out y);
            // Any mouse movement hides the marker line; hoveredDistance is then set through the
            // field, not the property, so the line stays hidden until a listener assigns
            // HoveredDistance.
            if (isHoveredDistanceVisible)
            {
                isHoveredDistanceVisible = false;
                Invalidate();
            }
            
             // Strict bounds: positions on the axis ends or outside the X range raise no event and
             // keep the previous value.
             if (GraphPane.XAxis.Scale.Min < x && x < GraphPane.XAxis.Scale.Max)
            {
                hoveredDistance = x;
                OnDistanceHovered?.Invoke(this, EventArgs.Empty);
            }

            // Icon hover is tracked even while the icon is not drawn; a repaint is requested only
            // when it flips.
            var hover = autoScaleBounds.Contains(e.Location);
            if (isAutoScaleHovered != hover)
            {
                isAutoScaleHovered = hover;
                Invalidate();
            }

            // While a limit is being edited or a reset is pending, hovering must not change the
            // state, or the text box would be parked and the edit lost.
            if (_axisEditingState == AxisEditingState.LowerEditing
                || _axisEditingState == AxisEditingState.UpperEditing
                || _axisEditingState == AxisEditingState.ResetAutoScale)
            {
                return;
            }

            if (upperAxisLimitBounds.Contains(e.Location))
            {
                SetAxisEditingState(AxisEditingState.UpperHovering);
            }
            else if (lowerAxisLimitBounds.Contains(e.Location))
            {
                SetAxisEditingState(AxisEditingState.LowerHovering);
            }
            else
            {
                SetAxisEditingState(AxisEditingState.None);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (isAxisRangeEditable)
                    {
                        // The auto-scale icon is tested first and only when the scale is modified,
                        // matching when OnPaint draws it. A click on none of the areas cancels an
                        // edit in progress without applying the typed text.
                        if (isScaleModified && autoScaleBounds.Contains(e.Location))
                        {
                            SetAxisEditingState(AxisEditingState.ResetAutoScale);
                        }
                        else if (upperAxisLimitBounds.Contains(e.Location))
                        {
                            SetAxisEditingState(AxisEditingState.UpperEditing);
                        }
                        else if (lowerAxisLimitBounds.Contains(e.Location))
                        {
                            SetAxisEditingState(AxisEditingState.LowerEditing);
                        }
                        else
                        {
                            
                            SetAxisEditingState(AxisEditingState.None);
                        }
                    }
                    break;
                case MouseButtons.Right:
                    // Shown explicitly because IsShowContextMenu is false.
                    contextMenu.Show(this, e.Location);
                    break;
            }

            base.OnMouseClick(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            CreateAxisMinMaxRectangles();

            // An open text box is moved with its rectangle so it stays over the label being
            // edited.
            switch (_axisEditingState)
            {
                case AxisEditingState.UpperEditing:
                    textBoxAxisLimits.Bounds = upperAxisLimitBounds;
                    break;
                case AxisEditingState.LowerEditing:
                    textBoxAxisLimits.Bounds = lowerAxisLimitBounds;
                    break;
            }
        }

        /// <summary>
        /// Hit areas sit in the strip left of the chart rectangle, where the Y labels are. Example:
        /// Chart.Rect.Left 80, AxisGap 5, Top 40, Height 300 give left 32, width 43 and height 20;
        /// the upper box spans y 30 to 50, centred on the chart top, and the lower box is centred
        /// on the chart bottom at 340.
        /// </summary>
        private void CreateAxisMinMaxRectangles()
        {
            if (!isCreated)
            {
                return;
            }

            var width = GraphPane.Chart.Rect.Left;
            var left = width * 0.4f;
            var widthRatio = width - left - GraphPane.YAxis.AxisGap;

            var top = GraphPane.Chart.Rect.Top;
            var heightRatio = GraphPane.Chart.Rect.Height / 15.0f;

            var topMargin = top - heightRatio / 2;
            var bottomMargin = GraphPane.Chart.Rect.Bottom - heightRatio / 2;
            upperAxisLimitBounds = new Rectangle((int)left, (int)topMargin, (int)widthRatio, (int)heightRatio);
            lowerAxisLimitBounds = new Rectangle((int)left, (int)bottomMargin, (int)widthRatio, (int)heightRatio);

            // The icon is scaled down to fit within the first 40 percent of the strip, keeping its
            // aspect ratio, and centred vertically in the space above the chart at x 2.
            var imageWidth = Math.Min((float)autoScaleImage.Width, left);
            var imageRatio = imageWidth / autoScaleImage.Width;
            var imageHeight = imageRatio * autoScaleImage.Height;
            autoScaleBounds = new Rectangle(2, (int)(top / 2 - imageHeight / 2), (int)imageWidth, (int)imageHeight);

            // Text size is 60 percent of the box height, 12 in the example above; a non-positive
            // height leaves the font unchanged.
            if (baseFont != null && heightRatio > 0)
            {
                var newFont = new Font(baseFont.FontFamily, heightRatio * 0.6f);
                this.textBoxAxisLimits.Font = newFont;
            }
        }

        private void FireUserChangedAxisRange()
        {
            OnAxisRangeChangedByUser?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hover states only draw highlights, editing states show the text box, and ResetAutoScale
        /// is a one-shot request consumed by the next paint.
        /// </summary>
        private enum AxisEditingState
        {
            None,
            UpperHovering,
            UpperEditing,
            LowerHovering,
            LowerEditing,
            ResetAutoScale
        }

        /// <summary>
        /// Filters keys and commits values for the limit text box using raw key values. Enter
        /// parses with the current culture and applies the value only if it keeps Max above Min:
        /// with a range of 0 to 100, typing 150 for the upper limit is accepted but -5 is not, and
        /// an unparsable or rejected value leaves the box open.
        /// </summary>
        private void textBoxAxisLimits_KeyDown(object sender, KeyEventArgs e)
        {
            const int key_enter = 13;
            const int key_esc = 27;
            const int key_a = 65;
            const int key_backspace = 8;
            const int key_left = 37;
            const int key_right = 39;
            const int key_delete = 46;
            const int key_copy = 35;
            const int key_paste = 36;
            const int key_minus1 = 189;
            const int key_minus2 = 188;
            const int key_numpad0 = 96;
            const int key_numpad1 = 97;
            const int key_numpad2 = 98;
            const int key_numpad3 = 99;
            const int key_numpad4 = 100;
            const int key_numpad5 = 101;
            const int key_numpad6 = 102;
            const int key_numpad7 = 103;
            const int key_numpad8 = 104;
            const int key_numpad9 = 105;
            const int key_0 = 48;
            const int key_1 = 49;
            const int key_2 = 50;
            const int key_3 = 51;
            const int key_4 = 52;
            const int key_5 = 53;
            const int key_6 = 54;
            const int key_7 = 55;
            const int key_8 = 56;
            const int key_9 = 57;
            const int key_dot = 190;

            switch (e.KeyValue)
            {
                case key_enter:
                    double enterValue;
                    if (double.TryParse(textBoxAxisLimits.Text, out enterValue))
                    {
                        switch (_axisEditingState)
                        {
                            case AxisEditingState.UpperEditing:

                                if (enterValue > GraphPane.YAxis.Scale.Min)
                                {
                                    // Min is reassigned to itself so both ends stay pinned, as in
                                    // the AxisMaxValue setter.
                                    GraphPane.YAxis.Scale.Max = enterValue;
                                    GraphPane.YAxis.Scale.Min = GraphPane.YAxis.Scale.Min;
                                    isScaleModified = true;
                                    FireUserChangedAxisRange();
                                    SetAxisEditingState(AxisEditingState.None);
                                }

                                break;
                            case AxisEditingState.LowerEditing:

                                if (enterValue < GraphPane.YAxis.Scale.Max)
                                {
                                    GraphPane.YAxis.Scale.Min = enterValue;
                                    GraphPane.YAxis.Scale.Max = GraphPane.YAxis.Scale.Max;
                                    FireUserChangedAxisRange();
                                    isScaleModified = true;
                                    SetAxisEditingState(AxisEditingState.None);
                                }

                                break;
                        }
                    }
                    break;
                case key_esc:

                    SetAxisEditingState(AxisEditingState.None);
                    break;
                case key_a:

                    // The A key resets to auto-scale instead of typing a letter.
                    SetAxisEditingState(AxisEditingState.ResetAutoScale);
                    break;
                case key_backspace:
                case key_left:
                case key_right:
                case key_delete:
                case key_copy:
                case key_paste:
                case key_minus1:
                case key_minus2:
                case key_numpad0:
                case key_numpad1:
                case key_numpad2:
                case key_numpad3:
                case key_numpad4:
                case key_numpad5:
                case key_numpad6:
                case key_numpad7:
                case key_numpad8:
                case key_numpad9:
                case key_0:
                case key_1:
                case key_2:
                case key_3:
                case key_4:
                case key_5:
                case key_6:
                case key_7:
                case key_8:
                case key_9:
                case key_dot:
                    // allow those keys
                    break;
                default:
                    // suppress all other keys
                    e.SuppressKeyPress = true;
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the context menu and its items, so disposing it releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Each smoothing item's Tag holds the level that becomes
        /// SmoothingFilterLevel (0, 10, 20, 50), and its placeholder Text is replaced in the
        /// constructor. SetChildIndex 0 puts the text box in front of the chart surface.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.smoothingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smoothingOffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smoothing1xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smoothing2xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smoothing3xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textBoxAxisLimits = new System.Windows.Forms.TextBox();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.smoothingMenuItem});
            this.contextMenu.Name = "contextMenuStrip1";
            this.contextMenu.Size = new System.Drawing.Size(133, 26);
            // 
            // smoothingMenuItem
            // 
            this.smoothingMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.smoothingOffToolStripMenuItem,
            this.smoothing1xToolStripMenuItem,
            this.smoothing2xToolStripMenuItem,
            this.smoothing3xToolStripMenuItem});
            this.smoothingMenuItem.Name = "smoothingMenuItem";
            this.smoothingMenuItem.Size = new System.Drawing.Size(132, 22);
            this.smoothingMenuItem.Text = "smoothing";
            // 
            // smoothingOffToolStripMenuItem
            // 
            this.smoothingOffToolStripMenuItem.Name = "smoothingOffToolStripMenuItem";
            this.smoothingOffToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.smoothingOffToolStripMenuItem.Tag = 0;
            this.smoothingOffToolStripMenuItem.Text = "smoothingOff";
            this.smoothingOffToolStripMenuItem.Click += new System.EventHandler(smoothingToolStripMenuItem_Click);
            // 
            // smoothing1xToolStripMenuItem
            // 
            this.smoothing1xToolStripMenuItem.Name = "smoothing1xToolStripMenuItem";
            this.smoothing1xToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.smoothing1xToolStripMenuItem.Tag = 10;
            this.smoothing1xToolStripMenuItem.Text = "smoothing1x";
            this.smoothing1xToolStripMenuItem.Click += new System.EventHandler(smoothingToolStripMenuItem_Click);
            // 
            // smoothing2xToolStripMenuItem
            // 
            this.smoothing2xToolStripMenuItem.Name = "smoothing2xToolStripMenuItem";
            this.smoothing2xToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.smoothing2xToolStripMenuItem.Tag = 20;
            this.smoothing2xToolStripMenuItem.Text = "smoothing2x";
            this.smoothing2xToolStripMenuItem.Click += new System.EventHandler(smoothingToolStripMenuItem_Click);
            // 
            // smoothing3xToolStripMenuItem
            // 
            this.smoothing3xToolStripMenuItem.Name = "smoothing3xToolStripMenuItem";
            this.smoothing3xToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.smoothing3xToolStripMenuItem.Tag = 50;
            this.smoothing3xToolStripMenuItem.Text = "smoothing3x";
            this.smoothing3xToolStripMenuItem.Click += new System.EventHandler(smoothingToolStripMenuItem_Click);
            // 
            // textBoxAxisLimits
            // 
            this.textBoxAxisLimits.Location = new System.Drawing.Point(15, 3);
            this.textBoxAxisLimits.Name = "textBoxAxisLimits";
            this.textBoxAxisLimits.Size = new System.Drawing.Size(100, 20);
            this.textBoxAxisLimits.TabIndex = 3;
            this.textBoxAxisLimits.Text = "Enter min/max";
            this.textBoxAxisLimits.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxAxisLimits.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxAxisLimits_KeyDown);
            // 
            // DefaultChartControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenu;
            this.Controls.Add(this.textBoxAxisLimits);
            this.Name = "DefaultChartControl";
            this.Size = new System.Drawing.Size(955, 401);
            this.Controls.SetChildIndex(this.textBoxAxisLimits, 0);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
