/*
 * Sorts thermal profile results into lists for all, analysed, good, moderate and severe results,
 * and reports each category's share. The lists are created once and exposed directly, so callers
 * fill them. Nothing here keeps the category lists consistent with AnalysedResults.
 */
using System.Collections.Generic;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class NewSDKThermalProfileData
    {
        private readonly List<NewSDKThermalProfileResult> _AllResults = new List<NewSDKThermalProfileResult>();
        private readonly List<NewSDKThermalProfileResult> _SevereResults = new List<NewSDKThermalProfileResult>();
        private readonly List<NewSDKThermalProfileResult> _ModerateResults = new List<NewSDKThermalProfileResult>();
        private readonly List<NewSDKThermalProfileResult> _AnalysedResults = new List<NewSDKThermalProfileResult>();
        private readonly List<NewSDKThermalProfileResult> _GoodResults = new List<NewSDKThermalProfileResult>();

        public double PercentSevere
        {
            get
            {
                // Each percentage divides by the analysed count, not by AllResults, and returns 0
                // when nothing has been analysed instead of dividing by zero. For example, 3
                // severe out of 12 analysed gives 3 / 12 * 100 = 25.
                if (_AnalysedResults.Count == 0)
                    return 0d;
                // The cast to double happens before the division, so integer division does not cut
                // 3 / 12 down to 0.
                return (double) _SevereResults.Count / _AnalysedResults.Count * 100d;
            }
        }

        public double PercentModerate
        {
            get
            {
                if (_AnalysedResults.Count == 0)
                    return 0d;
                return (double) _ModerateResults.Count / _AnalysedResults.Count * 100d;
            }
        }

        public double PercentGood
        {
            get
            {
                if (_AnalysedResults.Count == 0)
                    return 0d;
                return (double) _GoodResults.Count / _AnalysedResults.Count * 100d;
            }
        }

        public List<NewSDKThermalProfileResult> AllResults
        {
            get { return _AllResults; }
        }

        public List<NewSDKThermalProfileResult> AnalysedResults
        {
            get { return _AnalysedResults; }
        }

        public List<NewSDKThermalProfileResult> GoodResults
        {
            get { return _GoodResults; }
        }

        public List<NewSDKThermalProfileResult> ModerateResults
        {
            get { return _ModerateResults; }
        }

        public List<NewSDKThermalProfileResult> SevereResults
        {
            get { return _SevereResults; }
        }
    }
}
