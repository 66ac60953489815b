/*
 * Keeps per-project report and diagram preferences: which channels are left out of the report,
 * whether the average channel is printed, and named axis ranges. Mutating calls raise
 * OnUserSettingsChanged, so subscribers can react or save after a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELVORIX.PaveIR.PPM.SDK.Modules;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class ProjectUserSettings
    {
        readonly List<string> _channelsToBeIgnoredInReport = new List<string>();
        bool _isAverageChannelPrintedInReport;
        readonly Dictionary<string, DiagramRangeSetting> _diagramRangeSettings =
            new Dictionary<string, DiagramRangeSetting>();

        public event EventHandler OnUserSettingsChanged;

        public bool IsAverageChannelPrintedInReport
        {
            get { return _isAverageChannelPrintedInReport; }
            set
            {
                // The event fires on every assignment, even when the value is unchanged.
                _isAverageChannelPrintedInReport = value;
                FireSettingsChanged();
            }
        }

        public bool IsChannelPrintedInReport(string channelName)
        {
            // Channels are printed by default; only names in the ignore list are left out.
            return !_channelsToBeIgnoredInReport.Contains(channelName);
        }

        public void SetChannelIsPrintedInReport(string channelName, bool isPrinted)
        {
            // The Contains checks keep each name in the list at most once and make repeated calls
            // harmless. The event is still raised even when nothing changed.
            if (!isPrinted && !_channelsToBeIgnoredInReport.Contains(channelName))
            {
                _channelsToBeIgnoredInReport.Add(channelName);
            }
            if (isPrinted && _channelsToBeIgnoredInReport.Contains(channelName))
            {
                _channelsToBeIgnoredInReport.Remove(channelName);
            }

            FireSettingsChanged();
        }

        public string[] ChannelsIgnoredInReport
        {
            // Returns a new array on each read, so callers cannot change the list through it.
            get { return _channelsToBeIgnoredInReport.ToArray(); }
        }

        private void FireSettingsChanged()
        {
            // The null check skips raising the event when there are no subscribers. Handlers run
            // synchronously on the calling thread.
            if (OnUserSettingsChanged != null)
                OnUserSettingsChanged(this, EventArgs.Empty);
        }

        public void ClearDiagramRange(string name)
        {
            // Clearing a name that has no range raises no event.
            if (_diagramRangeSettings.ContainsKey(name))
            {
                _diagramRangeSettings.Remove(name);
                FireSettingsChanged();
            }
        }

        public void ClearDiagramRange(DefaultModules module)
        {
            // The enum overloads key by the enum member's name, so the module and string overloads
            // share one set of keys.
            ClearDiagramRange(module.ToString());
        }

        public void SetDiagramRange(string name, double min, double max)
        {
            // The indexer adds or replaces, so there is at most one range per name.
            _diagramRangeSettings[name] = new DiagramRangeSetting(name, min, max);
            FireSettingsChanged();
        }

        public void SetDiagramRange(DefaultModules module, double min, double max)
        {
            SetDiagramRange(module.ToString(), min, max);
        }

        public DiagramRangeSetting GetDiagramRangeSetting(string name)
        {
            if (!_diagramRangeSettings.ContainsKey(name))
                return null;
            return _diagramRangeSettings[name];
        }

        public DiagramRangeSetting GetDiagramRangeSetting(DefaultModules module)
        {
            return GetDiagramRangeSetting(module.ToString());
        }

        public DiagramRangeSetting[] DiagramRangeSettings
        {
            get { return _diagramRangeSettings.Values.ToArray(); }
        }
    }
}
