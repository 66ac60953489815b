/*
 * Collects the thermal spots of one segregated area, flagged hot or not when it is built. Callers
 * add spots through SpotList and then call CalculateBoundary to find the extreme spots along the
 * road and across the sensors. The four boundary properties stay null until that call and are not
 * refreshed when the list changes later. The min and max temperature lookups scan the whole list
 * on each call.
 */
using System;
using System.Collections.Generic;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class NewSDKSegregatedLocation
    {
        /// <summary>
        /// This is one foot in metres, the same value as NewSDKHotLocation.MinWidth.
        /// </summary>
        public static readonly double MaxSampleSpotDistance = 0.3048;

        public static readonly double MaxWidth = 5;

        private readonly bool _IsHotLocation;

        private readonly List<ThermalSpot> _SpotList;

        private ThermalSpot _OuterLeft;
        private ThermalSpot _OuterRight;
        private ThermalSpot _NearProjectStart;
        private ThermalSpot _FarProjectStart;

        public bool IsHotLocation
        {
            get { return _IsHotLocation; }
        }

        public ThermalSpot NearProjectStart
        {
            get { return _NearProjectStart; }
        }

        public ThermalSpot FarProjectStart
        {
            get { return _FarProjectStart; }
        }

        public ThermalSpot OuterRight
        {
            get { return _OuterRight; }
        }

        public ThermalSpot OuterLeft
        {
            get { return _OuterLeft; }
        }

        public List<ThermalSpot> SpotList
        {
            get { return _SpotList; }
        }

        public NewSDKSegregatedLocation(bool isHot)
        {
            _SpotList = new List<ThermalSpot>();
            _IsHotLocation = isHot;
        }

        public ThermalSpot GetMaxTemperatureSpot()
        {
            // Returns the first spot with the highest temperature, or null when the list is empty.
            // Because the search starts at -1000, a spot at or below -1000 is never picked.
            ThermalSpot retVal = null;

            var mt = -1000f;

            foreach (var currentSpot in _SpotList)
            {
                if (currentSpot.Temperature > mt)
                {
                    retVal = currentSpot;
                    mt = (float) currentSpot.Temperature;
                }
            }

            return retVal;
        }

        public ThermalSpot GetMinTemperatureSpot()
        {
            // Works like GetMaxTemperatureSpot in reverse: the first spot with the lowest
            // temperature wins, an empty list gives null, and spots at or above 1000 are never
            // picked.
            ThermalSpot retVal = null;

            var mt = 1000f;

            foreach (var currentSpot in _SpotList)
            {
                if (currentSpot.Temperature < mt)
                {
                    retVal = currentSpot;
                    mt = (float) currentSpot.Temperature;
                }
            }

            return retVal;
        }
                        
        public void CalculateBoundary()
        {
            // Clearing first means an empty list leaves all four boundaries null instead of
            // keeping the results of an earlier call.
            _NearProjectStart = null;
            _FarProjectStart = null;
            _OuterLeft = null;
            _OuterRight = null;

            var best = Double.MaxValue;
            var worst = Double.MinValue;
            var left = Double.MaxValue;
            // Right starts at -1 rather than the lowest possible value. Any sensor index from 0 up
            // is accepted, but a spot with a negative index never becomes OuterRight. Strict
            // comparisons keep the first spot on ties.
            var right = -1d;
                                    
            foreach (var spot in _SpotList)
            {
                if (spot.ParentRow.Distance < best)
                {
                    best = spot.ParentRow.Distance;
                    _NearProjectStart = spot;
                }

                if (spot.ParentRow.Distance > worst)
                {
                    worst = spot.ParentRow.Distance;
                    _FarProjectStart = spot;
                }

                if (spot.SensorIndex < left)
                {
                    left = spot.SensorIndex;
                    _OuterLeft = spot;
                }

                if (spot.SensorIndex > right)
                {
                    right = spot.SensorIndex;
                    _OuterRight = spot;
                }
            }                            
        }
    }
}
