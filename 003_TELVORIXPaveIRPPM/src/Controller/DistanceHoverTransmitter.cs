/*
 * Converts between stored metres and each chart's axis unit while sharing a hovered distance. A
 * chart hover first clears every chart's marker, then is raised in base units as
 * OnDistanceHoveredInChart. A profile hover is converted into each chart's unit and set on every
 * chart before OnDistanceHoveredInProfile is raised. Both paths do nothing while hovering is
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Views.Controls;

namespace TELVORIX.PaveIR.PPM.Controller
{
    /// <summary>
    /// The DistanceHoverTransmitter is a helper class to allow synchronous distance hover
    /// highlighting for an arbitrary number of DefaultChartControls and a ProfileDisplayControl.
    /// A change to one of the controls will result in the change of all the other controls.
    /// Profile, map and events carry stored metres; a chart's X axis is in the current high
    /// distance unit (m/ft) unless it was registered with the converter of its own axis unit.
    /// </summary>
    public class DistanceHoverTransmitter
    {
        public static readonly        Color HOVER_LINE_COLOR = Color.Blue;
        /// <summary>
        /// Registered charts in registration order; a chart registered twice appears twice.
        /// </summary>
        private readonly List<DefaultChartControl> _managedCharts = new List<DefaultChartControl>();
        /// <summary>
        /// Holds only charts registered with a converter; the others fall back to the global
        /// current-unit conversion.
        /// </summary>
        private readonly Dictionary<DefaultChartControl, IUnitConverter> _distanceConverters = new Dictionary<DefaultChartControl, IUnitConverter>();
        /// <summary>
        /// Starts false, so nothing is propagated until a caller enables hovering.
        /// </summary>
        private bool _isDistanceHoveringEnabled = false;

        public event EventHandler<DistanceHoverEventArgs> OnDistanceHoveredInChart;
        public event EventHandler<DistanceHoverEventArgs> OnDistanceHoveredInProfile;
        public event EventHandler                         OnTransmissionDisabled;

        public bool IsDistanceHoveringEnabled
        {
            get
            {
                return _isDistanceHoveringEnabled;
            }
            set
            {
                _isDistanceHoveringEnabled = value;
                // Setting false raises OnTransmissionDisabled and clears the charts every time,
                // even if hovering was already off. Setting true does nothing else.
                if (!_isDistanceHoveringEnabled)
                {
                    if (OnTransmissionDisabled != null)
                        OnTransmissionDisabled(this, EventArgs.Empty);
                    // double.MinValue is the value written to clear a chart's hover marker here
                    // and in NotifyDistanceHoverInChart.
                    foreach (DefaultChartControl chart in _managedCharts)
                        chart.HoveredDistance = double.MinValue;
                }
            }
        }

        public void RegisterDefaultDistanceChart(DefaultChartControl chart, IUnitConverter distanceConverter = null)
        {
            // Each call adds another handler, so registering the same chart twice makes it report
            // each hover twice.
            chart.OnDistanceHovered += chart_OnDistanceHovered;
            _managedCharts.Add(chart);
            if (distanceConverter != null)
                _distanceConverters[chart] = distanceConverter;
        }

        void chart_OnDistanceHovered(object sender, EventArgs e)
        {
            DefaultChartControl chart = sender as DefaultChartControl;
            if (chart == null)
                return;
            // The chart's own converter takes precedence over the global high distance conversion.
            // Either way the distance passed on is in base units.
            NotifyDistanceHoverInChart(sender, _distanceConverters.TryGetValue(chart, out var converter)
                ? converter.ToBase(chart.HoveredDistance) : Model.Units.getInstance().ConvertHighDistanceFromCurrent(chart.HoveredDistance));
        }

        public void NotifyDistanceHoverInChart(object sender, double distance)
        {
            if (!_isDistanceHoveringEnabled)
                return;
            // Every chart, including the sender, is cleared, so the hovered value reaches other
            // views only through the event.
            foreach (DefaultChartControl chart in _managedCharts)
                chart.HoveredDistance = double.MinValue;
            if (OnDistanceHoveredInChart != null)
                OnDistanceHoveredInChart(sender, new DistanceHoverEventArgs(distance));
        }

        public void NotifyDistanceHoverInProfile(double distance)
        {
            if (!_isDistanceHoveringEnabled)
                return;
            // Each chart gets the distance in its own axis unit, so charts with different units
            // show the same position.
            foreach (DefaultChartControl chart in _managedCharts)
                chart.HoveredDistance = _distanceConverters.TryGetValue(chart, out var converter)
                    ? converter.ToCurrent(distance) : Model.Units.getInstance().ConvertHighDistanceToCurrent(distance);
            if (OnDistanceHoveredInProfile != null)
                OnDistanceHoveredInProfile(this, new DistanceHoverEventArgs(distance));
        }
    }

    /// <summary>
    /// Immutable carrier of one hovered distance, in whatever unit the transmitter received or
    /// converted it to.
    /// </summary>
    public class DistanceHoverEventArgs : EventArgs
    {
        private readonly double _hoveredDistance;

        public double HoveredDistance { get { return _hoveredDistance; } }

        public DistanceHoverEventArgs(double distance)
        {
            _hoveredDistance = distance;
        }
    }
}
