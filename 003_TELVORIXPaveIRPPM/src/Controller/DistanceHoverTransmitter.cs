using System;
using System.Collections.Generic;
using System.Drawing;

using TELVORIX.PaveIR.PPM.Views.Controls;

namespace TELVORIX.PaveIR.PPM.Controller
{
    /// <summary>
    /// The DistanceHoverTransmitter is a helper class to allow synchronous distance hover
    /// highlighting for an arbitrary number of DefaultChartControls and a ProfileDisplayControl.
    /// A change to one of the controls will result in the change of all the other controls.
    /// </summary>
    public class DistanceHoverTransmitter
    {
        public static readonly        Color HOVER_LINE_COLOR = Color.Blue;
        private readonly List<DefaultChartControl> _managedCharts = new List<DefaultChartControl>();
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
                // Disabling clears the hover line on every registered chart and tells listeners
                // that transmission stopped.
                _isDistanceHoveringEnabled = value;
                if (!_isDistanceHoveringEnabled)
                {
                    if (OnTransmissionDisabled != null)
                        OnTransmissionDisabled(this, EventArgs.Empty);
                    foreach (DefaultChartControl chart in _managedCharts)
                        chart.HoveredDistance = double.MinValue;
                }
            }
        }

        /// <summary>
        /// Registering the same chart twice subscribes it twice; there is no way to unregister.
        /// </summary>
        public void RegisterDefaultDistanceChart(DefaultChartControl chart)
        {
            chart.OnDistanceHovered += chart_OnDistanceHovered;
            _managedCharts.Add(chart);
        }

        void chart_OnDistanceHovered(object sender, EventArgs e)
        {
            DefaultChartControl chart = sender as DefaultChartControl;
            if (chart == null)
                return;
            NotifyDistanceHoverInChart(sender, chart.HoveredDistance);
        }

        /// <summary>
        /// A hover in a chart clears the hover line on all charts, including the chart that raised
        /// it; the listeners of the chart event take the distance from there.
        /// </summary>
        public void NotifyDistanceHoverInChart(object sender, double distance)
        {
            if (!_isDistanceHoveringEnabled)
                return;
            foreach (DefaultChartControl chart in _managedCharts)
                chart.HoveredDistance = double.MinValue;
            if (OnDistanceHoveredInChart != null)
                OnDistanceHoveredInChart(sender, new DistanceHoverEventArgs(distance));
        }

        /// <summary>
        /// A hover in the profile view draws the line at this distance on every registered chart.
        /// </summary>
        public void NotifyDistanceHoverInProfile(double distance)
        {
            if (!_isDistanceHoveringEnabled)
                return;
            foreach (DefaultChartControl chart in _managedCharts)
                chart.HoveredDistance = distance;
            if (OnDistanceHoveredInProfile != null)
                OnDistanceHoveredInProfile(this, new DistanceHoverEventArgs(distance));
        }
    }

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
