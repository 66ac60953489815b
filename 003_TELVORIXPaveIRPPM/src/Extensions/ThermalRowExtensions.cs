/*
 * Converts a serialized thermal row into spots whose sensor index is the array position and which
 * carry no location; a null Spots array yields an empty array.
 */
using TELVORIX.PaveIR.PPM.SDK.Data;
using System.Collections.Generic;
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.Extensions
{
    static class ThermalRowExtensions
    {
        static public ThermalSpot[] ToThermalSpotArray(this SerTypes.ThermalRow row)
        {
            var spots = new List<ThermalSpot>();
            if (row.Spots != null)
            {
                for (var i = 0; i < row.Spots.Length; i++)
                {
                    // Raw values are divided by ten, so 1453 becomes 145.3.
                    spots.Add(new ThermalSpot(i, row.Spots[i] / 10.0, (GeoCoordinate)null));
                }
            }

            return spots.ToArray();
        }
    }
}
