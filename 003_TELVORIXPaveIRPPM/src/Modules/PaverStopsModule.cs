/*
 * Builds the report section for paver stops from the currently filtered project view. It first
 * sums the duration of every stop. It then adds text items for the stop count, total stop time,
 * stop threshold and the lengths ignored before and after a stop, followed by a table with one row
 * per stop. All values are read when CreateReportData is called, and nothing is cached between
 * calls.
 */
using System;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Modules.Data;
using TELVORIX.PaveIR.PPM.SDK.Report;
using NLog;

namespace TELVORIX.PaveIR.PPM.Modules
{
	/// <summary>
	///     Represents a Module that reports the paver stops of a project.
	/// </summary>
	internal class PaverStopsModule : DefaultProjectAnalyserModule
	{
        /// <summary>
        /// Initialize the paver stops module
        /// </summary>
        public PaverStopsModule() : base("PaverStops")
        {

        }


        /// <summary>
        /// Creates Report data
        /// </summary>
        /// <returns></returns>
        public override ModuleElement CreateReportData()
        {
            var module = new ModuleElement() { key = Name };

            var project = ProjectManager.CurrentProjectFilterView;

            var settings = ProjectManager.UserPreferences;

            // Starts at zero, so a project without paver stops reports a total time of zero, a
            // count of 0 and an empty table.
            var totalLength = new TimeSpan();
            foreach (var item in project.PaverStops)
            {
                totalLength = totalLength + item.Duration;
            }


            {
                var x = new TextElement() { key = "totalCount" };
                x.Value = project.PaverStops.Length.ToString();
                module.Items.Add(x);
            }
            {
                var x = new TextElement() { key = "totalTime" };
                // Above 24 hours the day count is put in front, e.g. 1 day 2 h 3 min 4 s prints as
                // 1d 02:03:04; otherwise only hh:mm:ss is shown.
                if (totalLength > new TimeSpan(24, 0, 0))
                {
                    x.Value = totalLength.ToString(@"d\d\ hh\:mm\:ss");
                }
                else
                {

                    x.Value = totalLength.ToString(@"hh\:mm\:ss");
                }
                module.Items.Add(x);
            }
            {
                // The threshold is taken as whole seconds and printed in the default TimeSpan
                // form, e.g. 90 becomes 00:01:30.
                var x = new TextElement() { key = "thresholdTime", Value = new TimeSpan(0, 0, settings.PaverStopThreshold).ToString() };
                module.Items.Add(x);
            }
            {
                // Stored lengths are converted to the current high-distance unit, rounded to one
                // decimal and followed by that unit's label.
                var x = new TextElement() { key = "ignoredBefore", Value = Math.Round(Units.getInstance().ConvertHighDistanceToCurrent(settings.LengthIgnoredBeforePaverStop), 1) + " " + Units.getInstance().HighDistance };
                module.Items.Add(x);
            }
            {
                var x = new TextElement() { key = "ignoredAfter", Value = Math.Round(Units.getInstance().ConvertHighDistanceToCurrent(settings.LengthIgnoredAfterPaverStop), 1) + " " + Units.getInstance().HighDistance };
                module.Items.Add(x);
            }

            {
                // The table is added to the module before its rows are filled, and rows follow the
                // order of project.PaverStops.
                var table = new TableElement() { key = "table" };
                module.Items.Add(table);
                foreach (var item in project.PaverStops)
                {
                    var row = new TableRow();
                    {
                        var entry = new TextElement() { key = "location", Value = item.Distance.ToString("0.0") };
                        row.entry.Add(entry);
                    }
                    {
                        var entry = new TextElement() { key = "duration", Value = item.Duration.ToString("hh\\:mm\\:ss") };
                        row.entry.Add(entry);
                    }
                    table.row.Add(row);
                }
            }

          return module;
        }
    }
}
