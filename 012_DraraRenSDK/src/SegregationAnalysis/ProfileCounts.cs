/*
 * Per-sensor counts of spots at or above the use threshold (OnMat) and below it (OffMat), plus the
 * on-mat minimum and off-mat maximum limits.
 */
namespace DraraRen.SDK.SegregationAnalysis
{
    public class ProfileCounts
    {
        int[] onMat;
        int[] offMat;

        public int[] OnMat
        {
            get { return onMat; }
        }

        public int[] OffMat
        {
            get { return offMat; }
        }

        public int SensorMinSpotsOnMat;
        public int SensorMaxSpotsOffMat;

        public ProfileCounts(int count)
        {
            onMat = new int[count];
            offMat = new int[count];
        }
    }
}
