/*
 * Finds a temperature result, with its geographic location and relative position, by scanning
 * profile rows spot by spot. ExtractCharacteristic drives each row in a fixed order: OnRowStart
 * once, then processSpot for every spot in index order with a visibility flag, then OnRowFinished.
 * Subclasses override these hooks and write the protected result fields. Those fields persist
 * across calls, so one instance accumulates its result over a whole profile.
 */
using System.Device.Location;
using System.Drawing;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.CharacteristicExtractors
{
    internal abstract class AbstractTemperatureExtractor : IProfileCharacteristicExtractor
    {
        protected double _resultValue;
        protected GeoCoordinate _resultLocation;
        protected PointF _resultRelativePosition;

        /// <summary>
        /// Lower bound read by MinTemperatureExtractor. It is static and not readonly, so a change
        /// made anywhere applies to every subclass.
        /// </summary>
        public static double MIN_VALID_TEMPERATURE_THRESHOLD = 80;

        public double ExtractedValue
        {
            get { return _resultValue; }
        }

        public GeoCoordinate Location
        {
            get { return _resultLocation; }
        }

        public PointF RelativePosition
        {
            get { return _resultRelativePosition; }
        }

        public void ExtractCharacteristic(ProfileRow row, ProjectMetaInformation meta)
        {
            // Fraction of the project length already covered at this row, used as the X of each
            // spot's relative position. For example, Distance 150, StartDistance 100 and
            // TotalDistance 500 give 0.1.
            float relativeStartOffset = (float)((row.Distance - meta.StartDistance) / meta.TotalDistance);
            OnRowStart(row, relativeStartOffset, meta);

            for (int i = 0; i < row.Spots.Length; ++i)
            {
                // Y position is the index over the spot count. With 10 spots, index 5 gives 0.5,
                // and the last spot stays below 1.
                float relativeLocation = (float)i / (float)row.Spots.Length;
                bool isVisible = IsSpotVisible(meta, row, i);
                processSpot(row.Spots[i], i, isVisible, new PointF(relativeStartOffset, relativeLocation));
            }
            OnRowFinished();
        }

        private bool IsSpotVisible(ProjectMetaInformation meta, ProfileRow row, int spotIndex)
        {
            // When a row has more spots than display flags, the extra spots reuse the last flag.
            // The marker ranges below are compared against this clamped index.
            if (spotIndex >= meta.DisplayedSensors.Length)
            {
                spotIndex = meta.DisplayedSensors.Length - 1;
            }
            if (!meta.DisplayedSensors[spotIndex])
            {
                return false;
            }


            foreach (ProfileMarker profileMarker in meta.Markers)
            {
                if (profileMarker.MarkerType == ProfileMarkerType.Ignore)
                {
                    // Marker bounds are inclusive at both ends, both in distance and in sensor
                    // index.
                    if (row.Distance < profileMarker.StartDistance || profileMarker.EndDistance < row.Distance)
                    {
                        continue; // no match, row is outside of marker range
                    }
                    if (profileMarker.FirstSensorIndex <= spotIndex && spotIndex <= profileMarker.LastSensorIndex)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        protected virtual void OnRowStart(ProfileRow row, float relativeLocation, ProjectMetaInformation meta)
        {
            // do nothing by default
        }

        protected virtual void processSpot(ThermalSpot spot, int spotIndex, bool isVisible, PointF relativePosition)
        {
            // do nothing by default
        }

        protected virtual void OnRowFinished()
        {
            // do nothing by default
        }
    }
}
