using System.IO;
using System.Xml.Serialization;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Util
{
    /// <summary>
    /// Choices of the merge dialog kept from one session to the next, stored as XML.
    /// </summary>
    public class MergerSettings
    {
        public string OutputFilePath { get; set; }
        public string LastProjectFolder { get; set; }

        /// <summary>
        /// Reads the settings file; without one the settings start empty.
        /// </summary>
        public static MergerSettings Load(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return new MergerSettings();
            }
            using (var stream = File.OpenRead(filePath))
            {
                return (MergerSettings)new XmlSerializer(typeof(MergerSettings)).Deserialize(stream);
            }
        }

        public void Save(string filePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            using (var stream = File.Create(filePath))
            {
                new XmlSerializer(typeof(MergerSettings)).Serialize(stream, this);
            }
        }
    }
}
