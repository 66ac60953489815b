/*
 * Shapes the analyser's input for XmlSerializer: a segment root with repeated row elements, each
 * with a dist attribute and one spot element per temperature.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TELVORIX.PaveIR.PPM.PatternRecognition.Data
{
  [XmlRoot("segment")]
  public class SegmentXml
  {
    [XmlElement("row")]
    public List<RowXml> Rows { get; set; } = new List<RowXml>();
  }

  public class RowXml
  {
    [XmlAttribute("dist")]
    public double Distance { get; set; }

    [XmlElement("spot")]
    public List<double> Spots = new List<double>();
  }
}
