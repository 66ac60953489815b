using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace TELVORIX.PaveIR.PPM.SDK.Report
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://telvorix.de/2015/ReportGenerator")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://telvorix.de/2015/ReportGenerator", IsNullable = false)]
    public partial class ReportData
    {

        private System.Collections.Generic.List<object> itemsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("chart", typeof(ChartElement), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("chartTable", typeof(ChartTableElement), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("image", typeof(ImageElement), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("imageTable", typeof(ImageTableElement), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("module", typeof(ModuleElement), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("table", typeof(TableElement), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("text", typeof(TextElement), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public System.Collections.Generic.List<object> Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        /// <remarks/>
        public ReportData()
        {
            this.itemsField = new List<object>();
        }
    }

    partial class ReportData
    {
        private static XmlSerializer serializer;
        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = new XmlSerializer(typeof(ReportData));
                }
                return serializer;
            }
        }

        public virtual string Serialize(Encoding encoding)
        {
            StreamReader reader = null;
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream();
                XmlWriterSettings xmlSettings = new XmlWriterSettings() { Encoding = encoding };
                XmlWriter xmlWriter = XmlWriter.Create(stream, xmlSettings);
                Serializer.Serialize(xmlWriter, this);
                stream.Seek(0, SeekOrigin.Begin);
                reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
            finally
            {
                if (reader != null) reader.Dispose();
                if (stream != null) stream.Dispose();
            }
        }

        public virtual string Serialize()
        {
            return Serialize(Encoding.UTF8);
        }

        public static bool Deserialize(string xml, out ReportData obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out ReportData obj)
        {
            Exception exception;
            return Deserialize(xml, out obj, out exception);
        }

        public static ReportData Deserialize(string xml)
        {
            StringReader stream = null;
            try
            {
                stream = new StringReader(xml);
                return (ReportData)Serializer.Deserialize(XmlReader.Create(stream));
            }
            finally
            {
                if (stream != null) stream.Dispose();
            }
        }

        public virtual bool SaveToFile(string fileName, Encoding encoding, out Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName, encoding);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            return SaveToFile(fileName, Encoding.UTF8, out exception);
        }

        public virtual void SaveToFile(string fileName)
        {
            SaveToFile(fileName, Encoding.UTF8);
        }

        public virtual void SaveToFile(string fileName, Encoding encoding)
        {
            StreamWriter streamWriter = null;
            try
            {
                string xmlstring = this.Serialize(encoding);
                streamWriter = new StreamWriter(fileName, false, Encoding.UTF8);
                streamWriter.WriteLine(xmlstring);
                streamWriter.Close();
            }
            finally
            {
                if (streamWriter != null) streamWriter.Dispose();
            }
        }

        public static bool LoadFromFile(string fileName, Encoding encoding, out ReportData obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName, encoding);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out ReportData obj, out Exception exception)
        {
            return LoadFromFile(fileName, Encoding.UTF8, out obj, out exception);
        }

        public static bool LoadFromFile(string fileName, out ReportData obj)
        {
            Exception exception;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static ReportData LoadFromFile(string fileName)
        {
            return LoadFromFile(fileName, Encoding.UTF8);
        }

        public static ReportData LoadFromFile(string fileName, Encoding encoding)
        {
            FileStream file = null;
            StreamReader sr = null;
            try
            {
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file, encoding);
                string xmlstring = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlstring);
            }
            finally
            {
                if (file != null) file.Dispose();
                if (sr != null) sr.Dispose();
            }
        }
    }

    public class ReportDataFS : ReportData
    {
        private static XmlSerializer serializer;
        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = new XmlSerializer(typeof(ReportDataFS));
                }
                return serializer;
            }
        }

        public ReportDataFS()
        {
        }

        public override void SaveToFile(string fileName, Encoding encoding)
        {
            StreamWriter streamWriter = null;
            try
            {
                streamWriter = new StreamWriter(fileName, false, Encoding.UTF8);
                XmlWriterSettings xmlSettings = new XmlWriterSettings() { Encoding = encoding };
                XmlWriter xmlWriter = XmlWriter.Create(streamWriter, xmlSettings);
                Serializer.Serialize(xmlWriter, this);
                streamWriter.Close();
            }
            finally
            {
                if (streamWriter != null) streamWriter.Dispose();
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://telvorix.de/2015/ReportGenerator")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://telvorix.de/2015/ReportGenerator", IsNullable = true)]
    public partial class ChartElement
    {

        private ChartElementCaptions captionsField;

        private ChartElementLimits limitsField;

        private List<ChartElementSeries> seriesField;

        private string keyField;

        /// <remarks/>
        public ChartElement()
        {
            this.seriesField = new List<ChartElementSeries>();
            this.limitsField = new ChartElementLimits();
            this.captionsField = new ChartElementCaptions();
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public ChartElementCaptions captions
        {
            get
            {
                return this.captionsField;
            }
            set
            {
                this.captionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public ChartElementLimits limits
        {
            get
            {
                return this.limitsField;
            }
            set
            {
                this.limitsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("series", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public List<ChartElementSeries> series
        {
            get
            {
                return this.seriesField;
            }
            set
            {
                this.seriesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }
    }

    partial class ChartElement
    {
        private static XmlSerializer serializer;
        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = new XmlSerializer(typeof(ChartElement));
                }
                return serializer;
            }
        }

        public virtual string Serialize(Encoding encoding)
        {
            StreamReader reader = null;
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream();
                XmlWriterSettings xmlSettings = new XmlWriterSettings() { Encoding = encoding };
                XmlWriter xmlWriter = XmlWriter.Create(stream, xmlSettings);
                Serializer.Serialize(xmlWriter, this);
                stream.Seek(0, SeekOrigin.Begin);
                reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
            finally
            {
                if (reader != null) reader.Dispose();
                if (stream != null) stream.Dispose();
            }
        }

        public virtual string Serialize()
        {
            return Serialize(Encoding.UTF8);
        }

        public static bool Deserialize(string xml, out ChartElement obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out ChartElement obj)
        {
            Exception exception;
            return Deserialize(xml, out obj, out exception);
        }

        public static ChartElement Deserialize(string xml)
        {
            StringReader stream = null;
            try
            {
                stream = new StringReader(xml);
                return (ChartElement)Serializer.Deserialize(XmlReader.Create(stream));
            }
            finally
            {
                if (stream != null) stream.Dispose();
            }
        }

        public virtual bool SaveToFile(string fileName, Encoding encoding, out Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName, encoding);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            return SaveToFile(fileName, Encoding.UTF8, out exception);
        }

        public virtual void SaveToFile(string fileName)
        {
            SaveToFile(fileName, Encoding.UTF8);
        }

        public virtual void SaveToFile(string fileName, Encoding encoding)
        {
            StreamWriter streamWriter = null;
            try
            {
                string xmlstring = this.Serialize(encoding);
                streamWriter = new StreamWriter(fileName, false, Encoding.UTF8);
                streamWriter.WriteLine(xmlstring);
                streamWriter.Close();
            }
            finally
            {
                if (streamWriter != null) streamWriter.Dispose();
            }
        }

        public static bool LoadFromFile(string fileName, Encoding encoding, out ChartElement obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName, encoding);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out ChartElement obj, out Exception exception)
        {
            return LoadFromFile(fileName, Encoding.UTF8, out obj, out exception);
        }

        public static bool LoadFromFile(string fileName, out ChartElement obj)
        {
            Exception exception;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static ChartElement LoadFromFile(string fileName)
        {
            return LoadFromFile(fileName, Encoding.UTF8);
        }

        public static ChartElement LoadFromFile(string fileName, Encoding encoding)
        {
            FileStream file = null;
            StreamReader sr = null;
            try
            {
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file, encoding);
                string xmlstring = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlstring);
            }
            finally
            {
                if (file != null) file.Dispose();
                if (sr != null) sr.Dispose();
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://telvorix.de/2015/ReportGenerator")]
    public partial class ChartElementCaptions
    {

        private string titleField;

        private string axisField;

        private string categoryField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public string title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public string axis
        {
            get
            {
                return this.axisField;
            }
            set
            {
                this.axisField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public string category
        {
            get
            {
                return this.categoryField;
            }
            set
            {
                this.categoryField = value;
            }
        }
    }

    partial class ChartElementCaptions
    {
        private static XmlSerializer serializer;
        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = new XmlSerializer(typeof(ChartElementCaptions));
                }
                return serializer;
            }
        }

        public virtual string Serialize(Encoding encoding)
        {
            StreamReader reader = null;
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream();
                XmlWriterSettings xmlSettings = new XmlWriterSettings() { Encoding = encoding };
                XmlWriter xmlWriter = XmlWriter.Create(stream, xmlSettings);
                Serializer.Serialize(xmlWriter, this);
                stream.Seek(0, SeekOrigin.Begin);
                reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
            finally
            {
                if (reader != null) reader.Dispose();
                if (stream != null) stream.Dispose();
            }
        }

        public virtual string Serialize()
        {
            return Serialize(Encoding.UTF8);
        }

        public static bool Deserialize(string xml, out ChartElementCaptions obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out ChartElementCaptions obj)
        {
            Exception exception;
            return Deserialize(xml, out obj, out exception);
        }

        public static ChartElementCaptions Deserialize(string xml)
        {
            StringReader stream = null;
            try
            {
                stream = new StringReader(xml);
                return (ChartElementCaptions)Serializer.Deserialize(XmlReader.Create(stream));
            }
            finally
            {
                if (stream != null) stream.Dispose();
            }
        }

        public virtual bool SaveToFile(string fileName, Encoding encoding, out Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName, encoding);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            return SaveToFile(fileName, Encoding.UTF8, out exception);
        }

        public virtual void SaveToFile(string fileName)
        {
            SaveToFile(fileName, Encoding.UTF8);
        }

        public virtual void SaveToFile(string fileName, Encoding encoding)
        {
            StreamWriter streamWriter = null;
            try
            {
                string xmlstring = this.Serialize(encoding);
                streamWriter = new StreamWriter(fileName, false, Encoding.UTF8);
                streamWriter.WriteLine(xmlstring);
                streamWriter.Close();
            }
            finally
            {
                if (streamWriter != null) streamWriter.Dispose();
            }
        }

        public static bool LoadFromFile(string fileName, Encoding encoding, out ChartElementCaptions obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName, encoding);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out ChartElementCaptions obj, out Exception exception)
        {
            return LoadFromFile(fileName, Encoding.UTF8, out obj, out exception);
        }

        public static bool LoadFromFile(string fileName, out ChartElementCaptions obj)
        {
            Exception exception;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static ChartElementCaptions LoadFromFile(string fileName)
        {
            return LoadFromFile(fileName, Encoding.UTF8);
        }

        public static ChartElementCaptions LoadFromFile(string fileName, Encoding encoding)
        {
            FileStream file = null;
            StreamReader sr = null;
            try
            {
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file, encoding);
                string xmlstring = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlstring);
            }
            finally
            {
                if (file != null) file.Dispose();
                if (sr != null) sr.Dispose();
            }
        }
    }
}
