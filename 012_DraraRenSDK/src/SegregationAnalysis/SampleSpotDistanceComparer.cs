/*
 * Orders thermal spots by their row's distance, then by sensor index, which gives an order along
 * the road first and across the mat second.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DraraRen.SDK.SegregationAnalysis
{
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
                // Equal distance and index answer 0, as a spot compared with itself does.
                return 0; // no way
              }    }
}
