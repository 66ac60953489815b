/*
 * Static helpers shared across the SDK: moving-average smoothing, a buffer-based floating average,
 * project file naming, sensor visibility and row temperature averaging, and profile width from the
 * displayed sensors. It also holds two pieces of process-wide static state. The first is a cyclic
 * colour palette reset by InitSegmentColors and read through NextSegmentColor. The second is a
 * stopwatch log that needs InitStopWatch first, then RecordActivity calls, then EvaluateActivities
 * to print the time spent between records.
 */
using TELVORIX.PaveIR.PPM.SDK.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.SDK
{
    public static class Utils
    {
        /// <summary>
        /// Each output is the mean of the inputs from i-width to i+width, clamped to the array, so
        /// values near the ends average fewer inputs. Width 0 returns the input array itself, not a
        /// copy.
        /// </summary>
        public static double[] SmoothValues(double[] rawValues, int smoothingFilterWidth)
        {	// apply smoothing filter
            if (smoothingFilterWidth == 0)
            {
                return rawValues;
            }
            double[] result = new double[rawValues.Length];
            for (int i = 0; i < rawValues.Length; i++)
            {
                int minIndex = Math.Max(0, i - smoothingFilterWidth);
                int maxIndex = Math.Min(rawValues.Length - 1, i + smoothingFilterWidth);
                int count = 0;
                double sum = 0;
                for (int j = minIndex; j <= maxIndex; j++)
                {
                    sum += rawValues[j];
                    count++;
                }
                double avgTemp = sum / count;
                result[i] = avgTemp;
            }
            return result;
        }

        [Obsolete("Check if this does the same as smooth values")]
        public class FloatingAverageFilter
        {
            /// <summary>
            /// Window length; negative sentinel values mark buffer slots that hold no sample.
            /// </summary>
            private readonly int sampleCount;
            private double[] buffer;
            private int bufferIndex;

            public FloatingAverageFilter(int sampleCount)
            {
                this.sampleCount = sampleCount;
            }

            public double[] calculateFloatingAverage(double[] averages)
            {

                buffer = new double[sampleCount];
                bufferIndex = 0;
                double[] smoothed = new double[averages.Length];

                // Starting at -sampleCount fills every buffer slot before the first output, so the
                // zeros of the new array never enter an average. For sampleCount 3, output i
                // averages inputs i-1 to i+1, and the -1 sentinels beyond the ends are skipped.
                for (int i = -sampleCount; i < averages.Length; i++)
                {
                    int sampleIndex = i + sampleCount / 2;

                    if (sampleIndex < 0)
                    {
                        addValueToBuffer(-1);
                    }
                    else if (sampleIndex >= averages.Length)
                    {
                        addValueToBuffer(-1);
                    }
                    else
                    {
                        addValueToBuffer(averages[sampleIndex]);
                    }

                    if (i >= 0)
                    {
                        double result = calculateBufferAverage();

                        smoothed[i] = result;
                    }
                }

                return smoothed;
            }

            /// <summary>
            /// Ring-buffer write: the oldest slot is overwritten and the index wraps to 0 after
            /// sampleCount writes.
            /// </summary>
            private void addValueToBuffer(double value)
            {
                buffer[bufferIndex] = value;
                bufferIndex++;
                if (bufferIndex >= sampleCount)
                {
                    bufferIndex = 0;
                }
            }

            /// <summary>
            /// Only values of 0 or more count, so the -1 sentinels and any negative real sample are
            /// both left out. A buffer with no such value averages to 0.
            /// </summary>
            private double calculateBufferAverage()
            {
                double sum = 0;
                int count = 0;
                foreach (double value in buffer)
                {
                    if (value >= 0)
                    {
                        sum += value;
                        count++;
                    }
                }

                if (count == 0) return 0;

                return sum / count;
            }
        }

        /// <summary>
        /// The name is paverId, "_", the unpadded year, two-digit month, day, 24-hour hour, minute
        /// and second, then ".paveproj".
        /// </summary>
        public static string CreateDownloadFileName(string paverId, DateTime creationDate)
        {
            StringBuilder fileName = new StringBuilder(paverId);
            fileName.Append("_");
            fileName.Append(creationDate.Year);
            fileName.Append(creationDate.Month.ToString("00"));
            fileName.Append(creationDate.Day.ToString("00"));
            fileName.Append(creationDate.Hour.ToString("00"));
            fileName.Append(creationDate.Minute.ToString("00"));
            fileName.Append(creationDate.Second.ToString("00"));

            fileName.Append(".paveproj");
            return fileName.ToString();
        }

        /// <summary>
        /// A spot is hidden when its sensor is not displayed, or when any Ignore marker covers both
        /// the row's distance and the sensor index; both ranges include their ends.
        /// </summary>
        public static bool IsSpotVisible(ProjectMetaInformation meta, ProfileRow row, int spotIndex)
        {
            if (!meta.DisplayedSensors[spotIndex])
            {
                return false;
            }
            foreach (ProfileMarker marker in meta.Markers)
            {
                if (marker.MarkerType == ProfileMarkerType.Ignore)
                {
                    if (row.Distance >= marker.StartDistance && row.Distance <= marker.EndDistance)
                    {
                        if (marker.FirstSensorIndex <= spotIndex && spotIndex <= marker.LastSensorIndex)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public static DateTime RemoveTime(DateTime time)
        {
            // Keeps only the date; the new value's Kind is Unspecified whatever the input's Kind
            // was.
            return new DateTime(time.Year, time.Month, time.Day);
        }

        /// <summary>
        /// Without displayedSensors every spot counts; with it, only sensors whose index is inside
        /// the array and flagged true. A null row or one with no spots returns 0; if spots exist
        /// but none qualify, the division is 0.0/0 and gives NaN.
        /// </summary>
        public static double CalculateAverageRowTemperature(ProfileRow row, bool[] displayedSensors = null)
        {
            if (row == null || row.Spots.Length == 0)
            {
                return 0;
            }
            double sum = 0;
            int count = 0;
            foreach (ThermalSpot spot in row.Spots)
            {
                if (displayedSensors == null || spot.SensorIndex < displayedSensors.Length && displayedSensors[spot.SensorIndex])
                {
                    if (spot.Temperature >= 0) // ignore error values
                    {
                        sum += spot.Temperature;
                        count++;
                    }
                }
            }
            return sum / count;
        }

        /// <summary>
        /// Palette state shared by every caller in the process; the index walks the palette and
        /// wraps around.
        /// </summary>
        static private int segmentColorIndex = 0;
        static private Color[] segmentColors =
        {
            Color.Red
        };

        /// <summary>
        /// Null or empty palettes are ignored. Otherwise the caller's array is kept as given and
        /// the cycle restarts at its first colour.
        /// </summary>
        public static void InitSegmentColors(Color[] colors)
        {
            if (colors == null || colors.Length < 1)
            {
                return;
            }

            segmentColors = colors;
            segmentColorIndex = 0;
        }

        public static Color NextSegmentColor
        {
            // Each read returns the current colour and advances the index, so a palette of three
            // colours repeats every three reads.
            get
            {
                Color color = segmentColors[segmentColorIndex];
                segmentColorIndex = (segmentColorIndex + 1) % segmentColors.Length;
                return color;
            }
        }

        static private readonly Stopwatch stopWatch = new Stopwatch();
        static private readonly List<Tuple<string, long>> activityDurations = new List<Tuple<string, long>>();

        public static void InitStopWatch()
        {
            activityDurations.Clear();
            stopWatch.Restart();
        }
        
        /// <summary>
        /// Stores the total elapsed time at this call; the duration of each activity is worked out
        /// later from the previous entry.
        /// </summary>
        public static void RecordActivity(string activity)
        {
            activityDurations.Add(new Tuple<string, long>(activity, stopWatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Stops the clock and prints each activity's share of the total with integer percentages;
        /// 33 ms of 200 ms prints 16%. The first activity is measured from the restart.
        /// </summary>
        public static void EvaluateActivities()
        {
            stopWatch.Stop();
            long totalMilliseconds = stopWatch.ElapsedMilliseconds;
            long lastMilliseconds = 0;
            Console.WriteLine("+---------------------------------------------------");
            Console.WriteLine("|         Stopwatch");
            Console.WriteLine("+---------------------------------------------------");
            Console.WriteLine("|");
            Console.WriteLine("|    Total: " + totalMilliseconds + "ms");            
            foreach (Tuple<string, long> t in activityDurations)
            {
                long milliseconds = t.Item2 - lastMilliseconds;
                long percent100 = totalMilliseconds > 0 ? milliseconds * 100 / totalMilliseconds : 0;
                Console.WriteLine("|    " + t.Item1 + ": " + milliseconds + "ms  (" + percent100 + "%)");
                lastMilliseconds = t.Item2;
            }
            Console.WriteLine("|");
            Console.WriteLine("+---------------------------------------------------");
        }

        public static string GetAppDataPath(string fileName)
        {
            // Combines the user app-data folder with "..\", so the file sits one folder above it.
            return Path.Combine(Application.UserAppDataPath, @"..\", fileName);
        }

        /// <summary>
        /// Finds the first and last displayed sensors; with none displayed, both stay -1 and the
        /// width is 0.
        /// </summary>
        public static double GetProfileWidth(ProjectMetaInformation meta)
        {
            int firstSensorIndex = -1;
            int lastSensorIndex = -1;
            for (int i = 0; i < meta.DisplayedSensors.Length; i++)
            {
                if (meta.DisplayedSensors[i])
                {
                    if (firstSensorIndex < 0)
                    {
                        firstSensorIndex = i;
                    }
                    lastSensorIndex = i;
                }
            }
            return GetProfileWidth(meta, firstSensorIndex, lastSensorIndex);
        }

        public static double GetProfileWidth(ProjectMetaInformation meta, int firstSensorIndex, int lastSensorIndex)
        {
            if (firstSensorIndex == -1 || lastSensorIndex == -1)
            {
                return 0;
            }
            // Counts the whole span, hidden sensors in between included. Example: flags [false,
            // true, false, true] give indices 1 to 3, which is 3 spots times SpotDistance.
            int numVisibles = lastSensorIndex - firstSensorIndex + 1;
            return meta.SpotDistance * numVisibles;
        }
    }

}
