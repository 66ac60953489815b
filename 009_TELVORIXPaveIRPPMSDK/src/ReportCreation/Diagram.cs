using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Pen = System.Drawing.Pen;

namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation
{
    public class Diagram
    {
        private readonly List<DiagramSeries> _axis1Series = new List<DiagramSeries>();
        private readonly List<DiagramSeries> _axis2Series = new List<DiagramSeries>();

        private Font _titleFont = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.World);

        private Font _axisTitleFont = new Font("Arial", 9, FontStyle.Bold, GraphicsUnit.World);

        private Font _axisTickFont = new Font("Arial", 7, FontStyle.Regular, GraphicsUnit.World);

        public string Title { get; set; }

        public Font TitleFont
        {
            get => _titleFont;
            set => _titleFont = value;
        }

        public Font AxisTitleFont
        {
            get => _axisTitleFont;
            set => _axisTitleFont = value;
        }

        public Font AxisTickFont
        {
            get => _axisTickFont;
            set => _axisTickFont = value;
        }



        public bool IsLegendVisible { get; set; }


        /// <summary>
        /// An axis counts as undefined only when both limits are exactly zero; any other pair, even
        /// an inverted one, counts as defined.
        /// </summary>
        public bool IsAxis1Defined => !(Axis1Max == 0 && Axis1Min == 0);
        public string Axis1Title { get; set; }
        public float Axis1Min { get; set; }
        public float Axis1Max { get; set; }
        public float Axis1Width { get; set; }

        public List<DiagramSeries> Axis1Series => _axis1Series;

        public string Axis2Title { get; set; }
        public float Axis2Min { get; set; }
        public float Axis2Max { get; set; }
        public float Axis2Width { get; set; }

        public List<DiagramSeries> Axis2Series => _axis2Series;

        public string XAxisTitle { get; set; }
        public float XAxisMin { get; set; }
        public float XAxisMax { get; set; }
        public float XAxisHeight { get; set; }
    }

    public class DiagramSeries
    {
        private readonly List<PointF> points = new List<PointF>();
        private Color color = Color.Black;
        private SeriesType type;
        public string Name { get; set; }

        /// <summary>
        /// Keep it at 0 if not necessary
        /// </summary>
        public int SmoothingLevel { get; set; }

        public List<PointF> DataPoints => points;

        public Color Color
        {
            get => color;
            set => color = value;
        }

        public SeriesType Type
        {
            get => type;
            set => type = value;
        }


        /// <summary>
        ///     Get the minimum and maximum dependent values
        /// </summary>
        /// <returns>item1 = min, item2 = max</returns>
        public Tuple<float, float> GetMinAndMaxValues()
        {
            // Throws on an empty series; the renderer checks the point count before calling this.
            if (DataPoints.Count == 0) throw new Exception("No DataPoints in series");
            float min = float.MaxValue;
            float max = float.MinValue;
            foreach (PointF pointF in DataPoints)
            {
                min = Math.Min(pointF.Y, min);
                max = Math.Max(pointF.Y, max);
            }

            return new Tuple<float, float>(min, max);
        }
    }

    internal class DiagramRenderer
    {
        private const float MAX_VERTICAL_TICKS_PER_AXIS_UNIT = 50;
        private const float MAX_HORIZONTAL_TICKS_PER_AXIS_UNIT = 20;
        private const float LEGEND_MARKER_LENGTH = .02f;
        private const float LEGEND_DISTANCE_AFTER_MARKER = .007f;
        private const float LEGEND_DISTANCE_AFTER_TEXT = .02f;

        // all measured with a gap, e.g. LEGEND_HEIGHT + TITLE_HEIGHT + correct next offset
        private const float TITLE_HEIGHT = .025f;
        private const float LEGEND_HEIGHT = .025f;
        private float _legendCurrentXOffset;
        private readonly PageRenderer _page;
        private float _legendLineOffset;

        public DiagramRenderer(PageRenderer page)
        {
            _page = page;
        }

        public void Render(Diagram diagram, RectangleF bounds)
        {
            // The plot area is the bounds minus the X axis band below, the axis label columns at
            // the sides, and the title and optional legend band above.
            float bottom = bounds.Bottom - diagram.XAxisHeight;
            float left = bounds.Left + diagram.Axis1Width;
            float right = bounds.Right - diagram.Axis2Width;

            float top = bounds.Top + TITLE_HEIGHT;
            float offsetForLegends = diagram.IsLegendVisible ? LEGEND_HEIGHT : 0;

            float topOfAxisWithLegends = top + offsetForLegends;
            var width = right - left;
            var height = bottom - topOfAxisWithLegends;
            // The legend line sits in the middle of the legend band, just under the title.
            _legendLineOffset = top + offsetForLegends / 2;
            _legendCurrentXOffset = left;
            var axisBounds = new RectangleF(left, topOfAxisWithLegends, width, height);
            _page.DrawLine(Pens.Black, new PointF(left, bottom), new PointF(right, bottom));
            _page.DrawLine(Pens.Black, new PointF(left, bottom), new PointF(left, topOfAxisWithLegends));

            // The X axis title is placed two thirds of the way from the axis line towards the
            // bottom of the bounds.
            _page.DrawString(diagram.XAxisTitle, diagram.AxisTitleFont, new PointF((right + left) / 2, 2f / 3f * bounds.Bottom + 1f / 3f * bottom), Anchor.Center);

            // Ticks
            foreach (float tick in GetAxisSteps(diagram.XAxisMin, diagram.XAxisMax, width, diagram.AxisTickFont))
            {
                double amnt = tick;
                var x = (float)((amnt - diagram.XAxisMin) / (diagram.XAxisMax - diagram.XAxisMin)) * width + left;
                string tickText = amnt.ToString("0.#");
                _page.DrawString(tickText, diagram.AxisTickFont, new PointF(x, bottom), Anchor.TopCenter);
            }

            if (diagram.Axis1Series.Count > 0)
            {
                // When no valid range is set, the range is computed from the data, starting from
                // the opposite float extremes so the first point replaces both. The computed range
                // is written back into the diagram.
                if (diagram.Axis1Max <= diagram.Axis1Min)
                {
                    diagram.Axis1Max = float.MinValue;
                    diagram.Axis1Min = float.MaxValue;
                    foreach (var series in diagram.Axis1Series)
                    {
                        if (series.DataPoints.Count > 0)
                        {
                            var minAndMax = series.GetMinAndMaxValues();
                            diagram.Axis1Max = Math.Max(diagram.Axis1Max, minAndMax.Item2);
                            diagram.Axis1Min = Math.Min(diagram.Axis1Min, minAndMax.Item1);
                        }
                    }
                }

                // The axis title is placed one fifth of the way from the bounds edge to the axis
                // and rotated 270 degrees to read bottom to top.
                _page.DrawString(diagram.Axis1Title, diagram.AxisTitleFont, new PointF(bounds.Left * 4f / 5f + left * 1f / 5f, (topOfAxisWithLegends + bottom) / 2), Anchor.Center, 270);

                // Ticks
                foreach (float tick in GetAxisSteps(diagram.Axis1Min, diagram.Axis1Max, height, diagram.AxisTickFont, true))
                {
                    double amnt = tick;
                    // Y grows downwards on the page, so values are measured up from the bottom
                    // axis line.
                    var y = bottom - (float)((amnt - diagram.Axis1Min) / (diagram.Axis1Max - diagram.Axis1Min)) * height;
                    string tickText = amnt.ToString("0.#");
                    _page.DrawString(tickText, diagram.AxisTickFont, new PointF(left - .005f, y), Anchor.CenterRight);
                }

                foreach (DiagramSeries series in diagram.Axis1Series)
                {
                    try
                    {
                        DrawDiagramSeries(series, diagram.XAxisMin, diagram.XAxisMax, diagram.Axis1Min, diagram.Axis1Max, axisBounds);
                    }
                    catch (Exception e)
                    {
                        throw new Exception($"Could not draw Series '{series.Name}'", e);
                    }

                    // Legend entries are only drawn for axis 1 series, in series order, one after
                    // another on one line.
                    if (diagram.IsLegendVisible) DrawLegendEntry(series, diagram.AxisTitleFont);
                }
            }

            if (diagram.Axis2Series.Count > 0)
            {
                if (diagram.Axis2Max <= diagram.Axis2Min)
                {
                    diagram.Axis2Max = float.MinValue;
                    diagram.Axis2Min = float.MaxValue;
                    foreach (DiagramSeries dSeries in diagram.Axis2Series)
                    {
                        if (dSeries.DataPoints.Count > 0)
                        {
                            var minAndMax = dSeries.GetMinAndMaxValues();
                            diagram.Axis2Max = Math.Max(diagram.Axis2Max, minAndMax.Item2);
                            diagram.Axis2Min = Math.Min(diagram.Axis2Min, minAndMax.Item1);
                        }
                    }
                }

                // Axis 2 series are drawn after the title and ticks of the right axis.
                _page.DrawString(diagram.Axis2Title, diagram.AxisTitleFont, new PointF(bounds.Right, (topOfAxisWithLegends + bottom) / 2), Anchor.CenterRight, 90);

                // Ticks
                foreach (float tick in GetAxisSteps(diagram.Axis2Min, diagram.Axis2Max, height, diagram.AxisTickFont, true))
                {
                    double amnt = tick;
                    var y = bottom - (float)((amnt - diagram.Axis2Min) / (diagram.Axis2Max - diagram.Axis2Min)) * height;
                    string tickText = amnt.ToString("0.#");
                    _page.DrawString(tickText, diagram.AxisTickFont, new PointF(right, y), Anchor.CenterLeft);
                }

                foreach (DiagramSeries series in diagram.Axis2Series)
                {
                    try
                    {
                        DrawDiagramSeries(series, diagram.XAxisMin, diagram.XAxisMax, diagram.Axis2Min, diagram.Axis2Max, axisBounds);
                    }
                    catch (Exception e)
                    {
                        throw new Exception($"Could not draw Series '{series.Name}'", e);
                    }
                }
            }

            // Draw the title
            _page.DrawString(diagram.Title, diagram.TitleFont, new PointF((right + left) / 2, bounds.Top), Anchor.TopCenter);
        }

        private void DrawLegendEntry(DiagramSeries series, Font font)
        {
            if (series.Name == null) return;
            // Moves the shared X offset after each entry, so every later entry starts after the
            // previous text plus a fixed gap.
            _page.DrawLine(new Pen(series.Color), new PointF(_legendCurrentXOffset, _legendLineOffset), new PointF(_legendCurrentXOffset + LEGEND_MARKER_LENGTH, _legendLineOffset));
            _legendCurrentXOffset += LEGEND_MARKER_LENGTH + LEGEND_DISTANCE_AFTER_MARKER;
            var legendText = series.Name;
            _page.DrawString(legendText, font, new PointF(_legendCurrentXOffset, _legendLineOffset), Anchor.CenterLeft);
            _legendCurrentXOffset += _page.MeasureStringRelative(legendText, font).Width + LEGEND_DISTANCE_AFTER_TEXT;
        }

        private void DrawDiagramSeries(DiagramSeries series, float xMin, float xMax, float valMin, float valMax, RectangleF bounds)
        {
            float xDif = xMax - xMin;
            float valDif = valMax - valMin;
            float barWidth = 0;
            var points = CreateSmoothedDataPoints(series);
            if (points.Count > 0)
                barWidth = bounds.Width / (2 * points.Count);
            PointF prevPoint = new PointF();
            for (int i = 0; i < points.Count; i++)
            {
                float x = (points[i].X - xMin) / xDif * bounds.Width + bounds.Left;
                // Points outside the value range map outside the bounds; Graph and VLine lines are
                // clipped to the bounds, but bars are not.
                float y = bounds.Bottom - (points[i].Y - valMin) / valDif * bounds.Height;
                PointF normalized = new PointF(x, y);
                try
                {
                    switch (series.Type)
                    {
                        case SeriesType.Graph:
                            if (i > 0)
                                _page.DrawLine(new Pen(series.Color, .5f), prevPoint, normalized, bounds);
                            break;
                        case SeriesType.Bar:
                            float x0 = x - barWidth / 2;
                            _page.FillRect(series.Color, new RectangleF(x0, y, barWidth, bounds.Bottom - y));
                            break;
                        case SeriesType.VLine:
                            _page.DrawLine(new Pen(series.Color), new PointF(x, bounds.Bottom), normalized, bounds);
                            break;
                    }
                }
                catch (Exception e)
                {
                    throw new Exception($"Could not draw '{series.Type.ToString()}' diagram element [{i}/{points.Count}]", e);
                }

                prevPoint = normalized;
            }
        }

        private List<PointF> CreateSmoothedDataPoints(DiagramSeries series)
        {
            // A level of 0 returns the series' own list, not a copy.
            if (series.SmoothingLevel == 0)
                return series.DataPoints;
            var resultingList = new List<PointF>();
            var smoothedYValues = Utils.SmoothValues(series.DataPoints.Select(p => (double)p.Y).ToArray(), series.SmoothingLevel);
            for (var i = 0; i < series.DataPoints.Count; i++)
            {
                resultingList.Add(new PointF(series.DataPoints[i].X, (float)smoothedYValues[i]));
            }

            return resultingList;
        }

        private float[] GetAxisSteps(float min, float max, float availableSpace, Font font, bool vertical = false)
        {
            var dif = max - min;
            // The tick limit scales with the available relative space; a vertical height of 0.5
            // allows 25 ticks.
            var maxStepAmount = (vertical ? MAX_VERTICAL_TICKS_PER_AXIS_UNIT : MAX_HORIZONTAL_TICKS_PER_AXIS_UNIT) * availableSpace;
            var mininumStep = dif / maxStepAmount;
            var exponent = Math.Floor(Math.Log10(mininumStep));
            var mininumStepExact = (float)Math.Pow(10, exponent);
            // Rounds the minimum step up to 2, 5 or 10 times a power of ten. For example, a range
            // of 0 to 100 over a space of 0.5 gives a minimum step of 100 / 10 = 10. Its relative
            // value is 1, which rounds up to 2, so the step is 20.
            var mininumStepRelative = mininumStep / mininumStepExact;

            if (mininumStepRelative < 2)
                mininumStepRelative = 2;
            else if (mininumStepRelative < 5)
                mininumStepRelative = 5;
            else
                mininumStepRelative = 10;
            var step = mininumStepRelative * mininumStepExact;

            // Ticks start at the first multiple of the step at or above min and stop before max,
            // so max itself is never labelled.
            var start = (float)Math.Ceiling(min / step) * step;
            var ticks = new List<float>();
            for (var i = start; i < max; i += step) ticks.Add(i);

            return ticks.ToArray();
        }
    }
}
