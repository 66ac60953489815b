/*
 * Holds the segments of a project, each with its rows, plus an enable flag for each sensor, and
 * saves or loads them as semicolon-separated text. The format is a Project line with the spot
 * count, then a Sensors line with one 1 or 0 per spot, then each segment line followed by its
 * rows. Loading must read the two header lines in that order before the body. The spot count then
 * gates every segment that is added. Each segment's AddRow checks the row's spot count and, when
 * TsiOptions enable it, the order of timestamps and distances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TELVORIX.PaveIR.TsiAlgorithm.Model
{
    /// <summary>
    /// A project contains one thermal mapping process,
    /// Meaning: One pass of the road which should be mapped
    /// 
    /// It contains:
    /// -> A collection of TsiSegments
    /// -> A list of rows which are ignored i.e. does not contain
    ///    valid thermal data
    /// -> The list of enabled thermal sensors
    /// </summary>
    public class TsiProject
    {
        private const String PersistenceTagProject = "Project";
        private const String PersistenceTagSensors = "Sensors";

        /// <summary>
        /// Fixed at construction. Every segment, and through TsiSegment.AddRow every row, must have
        /// this many spots.
        /// </summary>
        private readonly uint _spotCount;

        public IList<TsiSegment> Segments
        {
            get { return _segments; }
        }

        /// <summary>
        /// Every entry is true after construction. Within this class only ReadUsedSensors changes
        /// entries, but callers can also write through the array.
        /// </summary>
        public bool[] UsedSensors { get; }

        private readonly List<TsiSegment> _segments = new List<TsiSegment>();

        public TsiProject(uint spotCount)
        {
            _spotCount = spotCount;
            UsedSensors = new bool[spotCount];
            for (var i = 0; i < spotCount; i++)
            {
                UsedSensors[i] = true;
            }
        }

        public void AddSegment(TsiSegment segment)
        {
            if (segment.SpotCount != _spotCount)
            {
                throw new Exception("Number of spots in added segment does not match number of spots in project");
            }

            _segments.Add(segment);
        }

        /// <summary>
        /// The using block disposes the writer, and that also closes the stream passed in.
        /// </summary>
        public void SaveToStream(Stream stream)
        {
            using (var sw = new StreamWriter(stream))
            {
                sw.WriteLine("{0};{1}", PersistenceTagProject, _spotCount);
                var builder = new StringBuilder(PersistenceTagSensors);
                foreach (var sensor in UsedSensors)
                {
                    builder.Append(";").Append(sensor ? '1' : '0');
                }
                sw.WriteLine(builder.ToString());

                foreach (var segment in _segments)
                {
                    sw.WriteLine(segment.ToString());
                    foreach (var row in segment.Rows)
                    {
                        sw.WriteLine(row.ToString());
                    }
                }

                sw.Flush();
            }
        }

        /// <summary>
        /// A line starting with the segment tag opens a new segment. A row line goes to the most
        /// recent segment, and a line with any other start is skipped. The stream is closed when
        /// reading ends.
        /// </summary>
        public static TsiProject ReadFromStream(Stream stream)
        {
            using (var sr = new StreamReader(stream))
            {
                var project = new TsiProject(ReadSpotCount(sr));
                ReadUsedSensors(sr, project);

                String rowBuffer = null;
                while ((rowBuffer = sr.ReadLine()) != null)
                {
                    if (rowBuffer.StartsWith(TsiSegment.PersistenceTag))
                    {
                        var segment = TsiSegment.Parse(rowBuffer);
                        project.AddSegment(segment);
                    }
                    else if (rowBuffer.StartsWith(TsiDataRow.PersistenceTag))
                    {
                        // A row that comes before any segment has no segment to belong to, so the
                        // file is rejected.
                        if (project.Segments.Count == 0)
                        {
                            throw new Exception("Invalid file format expexted segment but found row");
                        }

                        var row = TsiDataRow.Parse(rowBuffer);
                        project.Segments[project.Segments.Count - 1].AddRow(row);
                    }
                }

                return project;
            }
        }

        /// <summary>
        /// Reads only the first line. For "Project;16" it returns 16.
        /// </summary>
        private static uint ReadSpotCount(StreamReader reader)
        {
            var line = reader.ReadLine();

            if (!line.StartsWith(PersistenceTagProject))
            {
                throw new Exception("Project-Tag not found in line" + line);
            }

            return UInt32.Parse(line.Split(new[] { ';' })[1]);
        }

        private static void ReadUsedSensors(StreamReader reader, TsiProject project)
        {
            var line = reader.ReadLine();
            var split = line.Split(new[] { ';' });

            if (split[0] != PersistenceTagSensors)
            {
                throw new Exception("Sensor-Tag not found in line" + line);
            }

            // Counts the fields after the tag. "Sensors;1;0;1" gives 3, which must equal the
            // project's spot count.
            var sensorCount = split.Length - 1;

            if (sensorCount != project._spotCount)
            {
                throw new Exception(String.Format("Number of configured sensors{0} does not match number of spots in project{1}", sensorCount, project._spotCount));
            }

            // Field i maps to sensor i - 1, and only exactly 1 or 0 is accepted. So "1;0;1"
            // disables the middle sensor.
            for (var i = 1; i < split.Length; i++)
            {
                if (split[i] == "1")
                {
                    project.UsedSensors[i - 1] = true;
                }
                else if (split[i] == "0")
                {
                    project.UsedSensors[i - 1] = false;
                }
                else
                {
                    throw new Exception("Invalid value for Sensor: " + split[i]);
                }
            }
        }
    }
}
