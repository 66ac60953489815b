/*
 * XmlSerializer classes for the report element tree. ModuleElement holds an ordered, mixed list of
 * items, and each item's element name (chart, chartTable, image, imageTable, table, text) chooses
 * its type. Table-like elements hold repeated row elements, which in turn hold entries, images or
 * charts. Every type is placed in the ReportGenerator namespace, while child elements are written
 * unqualified. The lower-case property names are written as they stand and are the XML names.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TELVORIX.PaveIR.PPM.SDK.Report
{
    // Report elements that ReportData, ReportBuilder and the modules fill; serialized with
    // ReportData into the ReportGenerator namespace.

    [System.Serializable]
    [XmlType(Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class ModuleElement
    {
        /// <summary>
        /// On writing, the serializer picks the element name from each item's runtime type. On
        /// reading, it creates the type from the element name. An item of any type not listed here
        /// makes serialization throw.
        /// </summary>
        [XmlElement("chart", typeof(ChartElement), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("chartTable", typeof(ChartTableElement), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("image", typeof(ImageElement), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("imageTable", typeof(ImageTableElement), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("table", typeof(TableElement), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("text", typeof(TextElement), Form = XmlSchemaForm.Unqualified)]
        public List<object> Items { get; set; } = new List<object>();

        /// <summary>
        /// Written as the "key" attribute; a null key leaves the attribute out.
        /// </summary>
        [XmlAttribute]
        public string key { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class TextElement
    {
        [XmlAttribute]
        public string key { get; set; }

        /// <summary>
        /// Becomes the element's text content, next to the key attribute.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>Value holds the image as base64 PNG.</summary>
    [System.Serializable]
    [XmlType(Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class ImageElement
    {
        [XmlAttribute]
        public string key { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class TableElement
    {
        /// <summary>
        /// Rows are repeated row elements directly inside the table element, with no wrapper
        /// element.
        /// </summary>
        [XmlElement("row", Form = XmlSchemaForm.Unqualified)]
        public List<TableRow> row { get; set; } = new List<TableRow>();

        [XmlAttribute]
        public string key { get; set; }
    }

    [System.Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class TableRow
    {
        /// <summary>
        /// Each cell is a TextElement written as an entry element, with its key attribute and its
        /// text.
        /// </summary>
        [XmlElement("entry", Form = XmlSchemaForm.Unqualified)]
        public List<TextElement> entry { get; set; } = new List<TextElement>();
    }

    [System.Serializable]
    [XmlType(Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class ImageTableElement
    {
        [XmlElement("row", Form = XmlSchemaForm.Unqualified)]
        public List<ImageTableRow> row { get; set; } = new List<ImageTableRow>();

        [XmlAttribute]
        public string key { get; set; }
    }

    [System.Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class ImageTableRow
    {
        /// <summary>
        /// Images of one row, as repeated image elements inside the row.
        /// </summary>
        [XmlElement("image", Form = XmlSchemaForm.Unqualified)]
        public List<ImageElement> image { get; set; } = new List<ImageElement>();
    }

    [System.Serializable]
    [XmlType(Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class ChartTableElement
    {
        [XmlElement("row", Form = XmlSchemaForm.Unqualified)]
        public List<ChartTableRow> row { get; set; } = new List<ChartTableRow>();

        [XmlAttribute]
        public string key { get; set; }
    }

    [System.Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class ChartTableRow
    {
        /// <summary>
        /// Charts of one row, as repeated chart elements inside the row.
        /// </summary>
        [XmlElement("chart", Form = XmlSchemaForm.Unqualified)]
        public List<ChartElement> chart { get; set; } = new List<ChartElement>();
    }

    [System.Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class ChartElementSeries
    {
        /// <summary>
        /// Points are repeated point elements inside the series, with the name and color attributes
        /// on the series.
        /// </summary>
        [XmlElement("point", Form = XmlSchemaForm.Unqualified)]
        public List<ChartElementSeriesPoint> point { get; set; } = new List<ChartElementSeriesPoint>();

        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string color { get; set; }
    }

    [System.Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class ChartElementLimits
    {
        /// <summary>
        /// These are value types, so all four attributes are always written, as 0 when unset.
        /// </summary>
        [XmlAttribute] public double xmin { get; set; }
        [XmlAttribute] public double xmax { get; set; }
        [XmlAttribute] public double ymin { get; set; }
        [XmlAttribute] public double ymax { get; set; }
    }
}
