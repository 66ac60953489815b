/*
 * Supplies two sort orders for ThermalSpot values. One sorts ascending by temperature. The other
 * sorts ascending by the distance of each spot's parent row and breaks ties by sensor index, so
 * the spots of one row come out in sensor order.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Modules.Forms;
using M = MathNet.Numerics.LinearAlgebra;

namespace TELVORIX.PaveIR.PPM.Modules
{
    /// <summary>
    /// Vergleicht Messpunkte nach ihrer Temperatur.
    /// </summary>
    public class SampleSpotTemperatureComparer : IComparer<ThermalSpot>
    {
        #region IComparer<SampleSpot> Members

        /// <summary>
        /// Returns -1, 0 or 1 so that cooler spots sort first; spots with equal temperatures
        /// compare as equal, so their relative order is not fixed.
        /// </summary>
        public int Compare(ThermalSpot x, ThermalSpot y)
        {
            if (x.Temperature < y.Temperature)
            {
                return -1;
            }
            else if (x.Temperature == y.Temperature)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        #endregion
    }

    /// <summary>
    /// Vergleicht Messpunkte nach ihrer Distanz und danach nach dem Sensorindex.
    /// </summary>
    public class SampleSpotDistanceComparer : IComparer<ThermalSpot>
    {
        #region IComparer<SampleSpot> Members

        /// <summary>
        /// Example: two spots at distance 5 with sensor indices 3 and 1 compare as 1, so the
        /// index-1 spot sorts first. Zero comes back only when both distance and index match.
        /// </summary>
        public int Compare(ThermalSpot x, ThermalSpot y)
        {
            // Both spots must have a ParentRow, because it is read without a null check.
            if (x.ParentRow.Distance < y.ParentRow.Distance)
            {
                return -1;
            }
            else if (x.ParentRow.Distance > y.ParentRow.Distance)
            {
                return 1;
            }
            else
            {
                if (x.SensorIndex < y.SensorIndex)
                {
                    return -1;
                }
                else if (x.SensorIndex == y.SensorIndex)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
        }

        #endregion
    }
}
