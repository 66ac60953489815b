using System;
using System.Collections;
using System.Collections.Generic;

namespace DraraRen.SDK.SegregationAnalysis
{
    /// <summary>
    /// Orders by row distance, then by sensor index.
    /// </summary>
    public class SampleSpotDistanceComparer : IComparer<ThermalSpot>
    {
          public int Compare(ThermalSpot x, ThermalSpot y)
           {
                if (x.ThermalRow.Distance < y.ThermalRow.Distance)
                  {
                        return -1;
                    }
                else if (x.ThermalRow.Distance > y.ThermalRow.Distance)
                    {
                        return 1;
                    }
                else if (x.Index < y.Index)
                    {
                        return -1;
                }
                else if (x.Index > y.Index)
                {
                    return 1;
                }
                // Equal distance and index both answer 1, so comparing a spot with itself is not
                // 0.
                return 1; // no way
              }    }
}
