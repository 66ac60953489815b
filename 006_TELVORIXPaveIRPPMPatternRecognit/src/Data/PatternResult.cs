/*
 * Maps the analyser's result file for XmlSerializer: a data root with repeated row elements, each
 * carrying segmentResult, distance and quality as attributes, which later become error patterns.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TELVORIX.PaveIR.PPM.PatternRecognition.Data
{
  [XmlRoot("data")]
  public class PatternResultFileXml
  {
    [XmlElement("row")]
    public List<PatternResultEntryXml> Rows { get; set; } = new List<PatternResultEntryXml>();
  }

  public class PatternResultEntryXml
  {
    [XmlAttribute("segmentResult")]
    public string SegmentResult { get; set; }
    [XmlAttribute("distance")]
    public double Distance { get; set; }
    [XmlAttribute("quality")]
    public double Quality { get; set; }
  }

}
