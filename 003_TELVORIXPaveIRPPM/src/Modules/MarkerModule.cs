/*
 * Builds the marker section of a report from the current filtered project. Each marker that
 * overlaps the view's distance range gets one table row and, where possible, one cropped profile
 * image. For each marker it scans the profile rows strictly inside the marker's span to find the
 * first known location and the minimum, maximum and mean temperature over the marker's sensor
 * columns. The image is rendered from a copy of the meta information narrowed to the marker's
 * distance range, then cropped to the marker's sensor band. The module has no views and no
 * background processing; all work happens when report data is requested.
 */
using System;

using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.SDK.Units;
using System.Collections.Generic;
using System.Device.Location;
using System.Drawing;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.SDK.Rendering;
using TELVORIX.PaveIR.PPM.Views;

namespace TELVORIX.PaveIR.PPM.Modules
{
    internal class MarkerModule : IProjectAnalyserModule
    {
        private IProjectManager projectManager;

        public event EventHandler OnNoDataAvailable;

        public void Init(IProjectManager projectManager)
        {
            this.projectManager = projectManager;
        }

        public IModuleView[] Views
        {
            get { return new IModuleView[] { }; }
        }

        public ModuleElement CreateReportData()
        {
            ProjectMetaInformation metaInfo = this.projectManager.CurrentProjectFilterView.MetaInformation;
            IUnitConverter distanceConverter = this.projectManager.UnitConverterFactory
                .CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet, 1);
            IUnitConverter temperatureConverter = this.projectManager.UnitConverterFactory.CreateTemperatureConverter(TemperatureUnit.Celsius);

            // create color mapper
            ApplicationSettings settings = this.projectManager.ApplicationSettings;
            ColorMapping colorMapping = new ColorMapping(settings.ColorScheme, settings.ProfileMinTemperature, settings.ProfileMaxTemperature, 100);
            
            // The list table is added before the image table, which fixes their order in the
            // report element.
            ModuleElement markerModule = new ModuleElement() { key="Markers" };

            // create image parent ------------------------------------

            ImageTableElement images = new ImageTableElement() { key="Images" };

            // create table parent -----------------------------------

            TableElement tableParent = new TableElement() { key="List" };
            
            // add parent
            markerModule.Items.Add(tableParent);
            markerModule.Items.Add(images);
            // fill tables-----------------------------------------------------

            foreach (var marker in metaInfo.Markers)
            {
                // Skips markers that lie entirely outside the view. For example, with
                // StartDistance 100 and TotalDistance 500 the view covers 100 to 600, so a marker
                // spanning 50 to 90 is dropped while one spanning 580 to 700 is kept.
                if (marker.EndDistance < metaInfo.StartDistance || marker.StartDistance > metaInfo.StartDistance + metaInfo.TotalDistance)
                {
                    continue;
                }

                // add row with values
                TableRow row = new TableRow();
                tableParent.row.Add(row);

                double width = Utils.GetProfileWidth(metaInfo, marker.FirstSensorIndex, marker.LastSensorIndex);
                double edgeWidth = Utils.GetProfileWidth(metaInfo, 0, marker.FirstSensorIndex - 1);
                // These start values make the first temperature replace both bounds. If no row
                // falls inside the marker, N stays 0 and these extremes, along with an average of
                // 0, are formatted as they are.
                double minTemp = double.MaxValue;
                double maxTemp = double.MinValue;
                double avgTemp = 0;
                double N = 0;
                bool positionFound = false;
                GeoCoordinate position = GeoCoordinate.Unknown;
                foreach (var row2 in this.projectManager.CurrentProjectFilterView.ProfileRows)
                {
                    // The strict comparisons exclude rows lying exactly on the marker's start or
                    // end distance.
                    if (marker.StartDistance < row2.Distance && row2.Distance < marker.EndDistance)
                    {
                        // search the first location that is not 'unknown'
                        if (!positionFound && row2.Location != null && row2.Location != GeoCoordinate.Unknown)
                        {
                            position = row2.Location;
                            positionFound = true;
                        }
                        // Sensor indices are inclusive, so every row's Spots must have at least
                        // LastSensorIndex + 1 entries.
                        for (int i = marker.FirstSensorIndex; i <= marker.LastSensorIndex; i++)
                        {
                            double temp = row2.Spots[i].Temperature;
                            minTemp = Math.Min(temp, minTemp);
                            maxTemp = Math.Max(temp, maxTemp);
                            avgTemp += temp;
                            N++;
                        }
                    }
                }
                if (N > 0)
                {
                    // N counts temperature samples (rows times sensors), not rows, so this is the
                    // mean over every spot in the marker's band.
                    avgTemp /= N;
                }

                // table stuff 
                row.entry.Add(ReportBuilder.CreateTextElement("Index", marker.Index.ToString()));
                row.entry.Add(ReportBuilder.CreateTextElement("Type", marker.MarkerType.ToString()));
                row.entry.Add(ReportBuilder.CreateTextElement("Longitude", position.FormatLongitude()));
                row.entry.Add(ReportBuilder.CreateTextElement("Latitude", position.FormatLatitude()));
                row.entry.Add(ReportBuilder.CreateTextElement("Start", distanceConverter.Format(marker.StartDistance)));
                row.entry.Add(ReportBuilder.CreateTextElement("Length", distanceConverter.Format(marker.EndDistance - marker.StartDistance)));
                row.entry.Add(ReportBuilder.CreateTextElement("Width", distanceConverter.Format(width)));
                row.entry.Add(ReportBuilder.CreateTextElement("Edge", distanceConverter.Format(edgeWidth)));
                row.entry.Add(ReportBuilder.CreateTextElement("TempMin", temperatureConverter.Format(minTemp)));
                row.entry.Add(ReportBuilder.CreateTextElement("TempMax", temperatureConverter.Format(maxTemp)));
                row.entry.Add(ReportBuilder.CreateTextElement("TempAvg", temperatureConverter.Format(avgTemp)));
                row.entry.Add(ReportBuilder.CreateTextElement("Comment", marker.Comment));

                // now lets create the image --------------------------------------
                int fullLength = 300;
                // The final image is 600 by 300 pixels, the 2:1 shape noted at the crop below.
                int fullWidth = fullLength * 2;

                int sensorCount = (marker.LastSensorIndex - marker.FirstSensorIndex + 1);
                int fullSensorCount = metaInfo.DisplayedSensors.Length;

                // temp images
                if(sensorCount == 0 || fullSensorCount == 0)
                {
                    // Skipping here also keeps the divisions below from dividing by zero. The
                    // table row has already been added, so the image table can end up with fewer
                    // rows than the list.
                    continue; // no sensors -> no image
                }
                // Scales the full profile height so that the marker's sensors fill 300 pixels. For
                // example, 20 displayed sensors and a marker on sensors 5 to 9 give sensorCount 5,
                // subLength 300*20/5 = 1200 and scaledStart 1200*5/20 = 300. Integer division
                // truncates both values.
                int subLength = fullLength * fullSensorCount / sensorCount;
                int scaledStart = subLength * marker.FirstSensorIndex / fullSensorCount;

                var markerMetaInfo = new ProjectMetaInformationBuilder(metaInfo)
                    .SetRange(marker.StartDistance, marker.EndDistance).Create();
                // profile holds all displayed sensors at the enlarged height; sub receives only
                // the 300-pixel band starting at scaledStart.
                Bitmap profile = new Bitmap(fullWidth, subLength);
                Bitmap sub = new Bitmap(fullWidth, fullLength);

                ProfileRenderingOptions renderOpts = ProfileRenderingOptions.Default;

                // The narrowed meta information limits rendering to the marker's distance range,
                // while the row data still come from the current filter view.
                GraphicUtils.RenderProfile(profile, colorMapping, markerMetaInfo, this.projectManager.CurrentProjectFilterView, renderOpts);

                using (Graphics subGraphics = Graphics.FromImage(sub))
                {
                    // Copies the source rectangle from profile to the top left of sub, so the band
                    // starting at scaledStart becomes the whole image.
                    subGraphics.DrawImage(
                        profile,
                        0, 0, // top left
                        new Rectangle(0, scaledStart, fullWidth, fullLength), // 2:1 image
                        GraphicsUnit.Pixel);
                }

                ImageTableRow imageRow = new ImageTableRow();
                imageRow.image.Add(ReportBuilder.CreateImageElement("Image", sub));
                images.row.Add(imageRow);
            }

            // return module
            return markerModule;
        }

        public string Name
        {
            get { return "Markers"; }
        }

        public void ShutDown()
        { }
    }
}
