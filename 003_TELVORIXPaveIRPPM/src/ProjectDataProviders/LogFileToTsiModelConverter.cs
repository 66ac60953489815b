/*
 * Cuts the provider's profile rows into consecutive distance segments of a TsiProject, one
 * temperature array per row. Each row goes into the segment that is open when it arrives. A new
 * segment opens once a row's distance passes the end of the open one. The last segment is
 * stretched to the final row's distance so that no short segment is left over. The code needs at
 * least one profile row, since Last() throws on an empty sequence.
 */
using System.Linq;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.TsiAlgorithm.Model;

namespace TELVORIX.PaveIR.PPM.ProjectDataProviders
{
    internal class LogFileToTsiModelConverter
    {
        public static TsiProject ConvertToTsiModel(IProjectDataProvider dataProvider)
        {
            uint numSensors = (uint)dataProvider.MetaInformation.DisplayedSensors.Length;
            double segmentLen = dataProvider.MetaInformation.SegmentLength;
            double lastDistance = dataProvider.ProfileRows.Last().Distance;
            TsiProject project = new TsiProject(numSensors);
            TsiSegment currentSegment = null;
            foreach (ProfileRow profileRow in dataProvider.ProfileRows)
            {
                if (currentSegment == null)
                {
                    currentSegment = new TsiSegment(numSensors, profileRow.Distance, segmentLen);
                    project.AddSegment(currentSegment);
                }
                else if (profileRow.Distance > currentSegment.StartDistance + currentSegment.Length)
                {
                    double num = currentSegment.StartDistance + segmentLen;
                    double num2 = lastDistance - num;
                    // When no more than 1.5 segments remain, the next segment takes the whole
                    // remainder instead of leaving a stub shorter than half a segment.
                    if (num2 > 1.5 * segmentLen)
                    {
                        currentSegment = new TsiSegment(numSensors, currentSegment.StartDistance + segmentLen, segmentLen);
                        project.AddSegment(currentSegment);
                    }
                    else
                    {
                        currentSegment = new TsiSegment(numSensors, currentSegment.StartDistance + segmentLen, num2);
                        project.AddSegment(currentSegment);
                    }
                }
                double[] temperatures = profileRow.Spots.Select((ThermalSpot spot) => spot.Temperature).ToArray();
                TsiDataRow row = new TsiDataRow(profileRow.Distance, profileRow.TimeStamp, temperatures);
                currentSegment.AddRow(row);
            }
            return project;
        }
    }
}
