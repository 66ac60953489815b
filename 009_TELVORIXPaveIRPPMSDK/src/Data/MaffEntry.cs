using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TelvorixAccessFileFormat.SDK
{
    /// <summary>
    /// A fleet of the access file: its name, the server-side project (fleet) name and the server
    /// it is fetched from, with the user's credentials and roles ("ServiceUser", "Renter").
    /// </summary>
    [XmlType("Fleet")]
    public class MaffEntry
    {
        [XmlAttribute] public string Name { get; set; }
        public MaffProjectEntry ProjectEntry { get; set; } = new MaffProjectEntry();
        public MaffUrlEntry UrlEntry { get; set; } = new MaffUrlEntry();
    }

    public class MaffProjectEntry
    {
        [XmlAttribute] public string Name { get; set; }
    }

    public class MaffUrlEntry
    {
        /// <summary>Server address, e.g. http://127.0.0.1:8080/</summary>
        [XmlAttribute] public string Url { get; set; }
        [XmlAttribute] public string User { get; set; }
        [XmlAttribute] public string Password { get; set; }
        [XmlElement("Role")] public List<string> Roles { get; set; } = new List<string>();
    }

    /// <summary>
    /// Reads the access file, an XML list of fleets:
    /// &lt;Fleets&gt;&lt;Fleet Name="A"&gt;&lt;ProjectEntry Name="a"/&gt;
    /// &lt;UrlEntry Url="http://127.0.0.1:8080/" User="u" Password="p"&gt;&lt;Role&gt;Renter&lt;/Role&gt;&lt;/UrlEntry&gt;&lt;/Fleet&gt;&lt;/Fleets&gt;
    /// </summary>
    public static class MaffFile
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<MaffEntry>), new XmlRootAttribute("Fleets"));

        public static List<MaffEntry> Read(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
                return (List<MaffEntry>)serializer.Deserialize(stream);
        }
    }
}
