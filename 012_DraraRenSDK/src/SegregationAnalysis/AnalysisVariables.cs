/*
 * Per-segment working state that AnalyseProfile fills: usable rows and sensors, on/off-mat counts,
 * the analysed sensor range, outlier trim counts and the use threshold.
 */
using System.Collections;

namespace DraraRen.SDK.SegregationAnalysis
{
    public class AnalysisVariables
    {
        public BitArray sampleRowUsed;
        public BitArray sensorUsed;
        public bool autoLeftJoint;
        public bool autoRightJoint;
        public ProfileCounts profileCounts;
        public int outerLeftStart;
        public int outerRightEnd;
        public int coldestCount;
        public int hottestCount;
        public short tempUseThreshold;
    }
}
