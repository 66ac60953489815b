using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.CharacteristicExtractors
{
    /// <summary>
    /// Finds the coldest edge spot below 70 degrees over all rows; if none is found, the value
    /// stays 70 and location stays unset.
    /// </summary>
    internal class GroundTemperatureExtractor : AbstractTemperatureExtractor
    {
        public GroundTemperatureExtractor()
        {
            _resultValue = 70;
        }

        protected override void OnRowStart(ProfileRow row, float relativeLocation, ProjectMetaInformation meta)
        {
            // Fewer than 8 spots would let the three left and three right indexes overlap.
            if (row.Spots.Length < 8)
            {
                return; // only continue if there are spots on the edges
            }
            if (row.Spots[0].Temperature > row.Spots[1].Temperature)
            {
                return; // only continue if that right temperature is lower than the next one
            }
            int lastIndex = row.Spots.Length - 1;
            if (row.Spots[lastIndex].Temperature > row.Spots[lastIndex - 1].Temperature)
            {
                return; // only continue if that left temperature is lower than the next one
            }
            // Indexes 1-3 and the mirrored three from the other end; the outermost spots are only
            // used in the tests above.
            int[] indexesToCheck = { 1 /* right side */, 2, 3, lastIndex - 3, lastIndex - 2, lastIndex - 1/* left side */};
            foreach (int i in indexesToCheck)
            {
                ThermalSpot spot = row.Spots[i];
                // Strictly below 70 and below the current best, so ties keep the first spot found.
                // Visibility and markers are not consulted.
                if (spot.Temperature < 70 && spot.Temperature < _resultValue)
                {
                    float deltaY = (float)i / (float)row.Spots.Length;
                    _resultLocation = spot.Location;
                    _resultRelativePosition = new System.Drawing.PointF(relativeLocation, deltaY);
                    _resultValue = spot.Temperature;
                }
            }
        }
    }
}
