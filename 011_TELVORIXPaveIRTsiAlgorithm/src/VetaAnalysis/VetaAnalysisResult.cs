/*
 * Loads result tables named Projekt_<index>_IS_<n>_IE_<n>. It takes the project index and the two
 * ignored-sensor counts from the name, and one entry per data line from the content. Both
 * constructors parse the name before the content, so a file with a non-matching name is rejected
 * without being read. LoadFromDirectory builds one result for each matching file in a folder.
 */
using TELVORIX.PaveIR.TsiAlgorithm.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TELVORIX.PaveIR.TsiAlgorithm.VetaAnalysis
{
    public class VetaAnalysisResult
    {
        private const String RESULT_TABLE_FILE_PATTERN = "Projekt_*.csv";

        public uint IgnoredSensorsAtStart { get; private set; }

        /// <summary>
        /// Note: Index differs (== is more correct if we assume the project start at distance 0, but for the veta-measurements its >=
        /// </summary>
        public uint IgnoredSesnorsAtEnd { get; private set; }

        public uint ProjectIndex { get; private set; }

        public IList<TsiAnalysisResultEntry> Entries
        {
            get { return _entries; }
        }

        private readonly List<TsiAnalysisResultEntry> _entries = new List<TsiAnalysisResultEntry>();

        /// <summary>
        /// Checks that the file exists first. The stream opened here is closed when the reader in
        /// ExtractEntriesFromContentStream is disposed.
        /// </summary>
        public VetaAnalysisResult(String path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("Veta-Analysis File not found", path);

            ExtractSensorsFromFileName(path);
            ExtractEntriesFromContentStream(new FileStream(path, FileMode.Open, FileAccess.Read));
        }

        /// <summary>
        /// Support for reading from what we might have in our TSI.zip file
        /// </summary>
        public VetaAnalysisResult(String fileName, String content)
        {
            ExtractSensorsFromFileName(fileName);

            // The text is written into a memory stream and rewound to position 0, so the shared
            // line reader can parse it like a file.
            using (var ms = new MemoryStream())
            using (var writer = new StreamWriter(ms))
            {
                writer.Write(content);
                writer.Flush();

                ms.Position = 0;

                ExtractEntriesFromContentStream(ms);
            }
        }

        /// <summary>
        /// Only the first six underscore-separated parts are checked. "Projekt_3_IS_2_IE_1" gives
        /// ProjectIndex 3, IgnoredSensorsAtStart 2 and IgnoredSesnorsAtEnd 1.
        /// </summary>
        private void ExtractSensorsFromFileName(String fileName)
        {
            var name = Path.GetFileNameWithoutExtension(fileName);
            var split = name.Split(new[] { '_' });
            if (split.Length < 6 || split[0] != "Projekt" || split[2] != "IS" || split[4] != "IE")
                throw new ArgumentException("FileName does not match Pattern: " + "Projekt_X_IS_X_IE_X");

            ProjectIndex = UInt32.Parse(split[1]);
            IgnoredSensorsAtStart = UInt32.Parse(split[3]);
            IgnoredSesnorsAtEnd = UInt32.Parse(split[5]);
        }

        /// <summary>
        /// The first line is skipped as a header. Every later line, including a blank one, is
        /// passed to TsiAnalysisResultEntry.Parse.
        /// </summary>
        private void ExtractEntriesFromContentStream(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {

                //ReadFirstLine is header
                reader.ReadLine();

                String line;
                while ((line = reader.ReadLine()) != null)
                {
                    var entry = TsiAnalysisResultEntry.Parse(line);
                    _entries.Add(entry);
                }
            }
        }

        /// <summary>
        /// Throws if the folder is missing or has no file matching Projekt_*.csv. A matching file
        /// whose name does not fit the full pattern throws from its constructor and stops the whole
        /// load.
        /// </summary>
        public static List<VetaAnalysisResult> LoadFromDirectory(String directory)
        {
            if (!Directory.Exists(directory))
                throw new DirectoryNotFoundException("Directory does not exist: " + directory);

            var files = Directory.GetFiles(directory, RESULT_TABLE_FILE_PATTERN);
            if (files.Length == 0)
                throw new Exception("No files found matching the pattern: " + RESULT_TABLE_FILE_PATTERN);

            var results = new List<VetaAnalysisResult>();

            foreach (var fileName in files)
            {
                var res = new VetaAnalysisResult(fileName);
                results.Add(res);
            }

            return results;
        }
    }
}
