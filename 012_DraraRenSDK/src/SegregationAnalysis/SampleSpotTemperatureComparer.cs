/*
 * Orders thermal spots by ascending temperature, which lets AnalyseProfile put the coldest spots
 * first and the hottest last before trimming.
 */
using System.Collections;
using System.Collections.Generic;

namespace DraraRen.SDK.SegregationAnalysis
{
    public class SampleSpotTemperatureComparer : IComparer<ThermalSpot>
    {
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
            else  // (x.temperature > y.temperature)
            {
                return 1;
            }
        }
    }
}
