/*
 * Holds the list of named report layouts as a DataTable called "Report" with a unique Name key and
 * a required LayoutFileName string. The table is saved as XML in the folder above the user app
 * data path. ReportManager creates it through CreateNewInstance, loads the file with ReadXml and
 * saves it with Persist. NewRowWithUniqueName prepares rows whose names don't collide with
 * existing ones.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using NLog;

namespace TELVORIX.PaveIR.PPM.Reports
{
    public class ReportsDataTable : DataTable
    {
        private const string _NewRowName = "Report";

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ".." resolves to the parent of Application.UserAppDataPath, the same folder
        /// ReportManager uses for its temporary report data.
        /// </summary>
        private static readonly string _SerializationFileName = Path.Combine(Application.UserAppDataPath, "..", "ReportSettingsRG.xml");

        private readonly DataColumn _NameColumn;

        private readonly DataColumn _LayoutFileNameColumn;

        public static string ReportsSerializationFileName => _SerializationFileName;

        public DataColumn LayoutFileNameColumn => _LayoutFileNameColumn;

        public DataColumn NameColumn => _NameColumn;

        private ReportsDataTable(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Name is both Unique and the primary key, so adding a duplicate name throws.
        /// LayoutFileName rejects DBNull, which is why new rows get "". The default view is sorted
        /// as "Name ASC".
        /// </summary>
        private ReportsDataTable()
            : this("Report")
        {
            _NameColumn = new DataColumn("Name")
            {
                Unique = true
            };
            base.Columns.Add(_NameColumn);
            base.PrimaryKey = new DataColumn[1] { _NameColumn };
            _LayoutFileNameColumn = new DataColumn("LayoutFileName", typeof(string))
            {
                AllowDBNull = false
            };
            base.Columns.Add(_LayoutFileNameColumn);
            base.DefaultView.Sort = _NameColumn?.ToString() + " ASC";
            logger.Info("Instantiated.");
        }

        /// <summary>
        /// Tries Report1, Report2, and so on until Select finds no row with that name. With Report1
        /// and Report2 present, the result is Report3. The row is only created and not added, so
        /// the caller has to add it to Rows. The generated names contain no quotes, so the filter
        /// string stays valid.
        /// </summary>
        internal DataRow NewRowWithUniqueName()
        {
            logger.Debug("BEGIN ReportsDataTable.NewRowWithUniqueName");
            int num = 1;
            string text;
            while (true)
            {
                text = _NewRowName + num;
                if (Select("Name = '" + text + "'").Length == 0)
                {
                    break;
                }
                num++;
            }
            DataRow dataRow = NewRow();
            dataRow[NameColumn.ColumnName] = text;
            dataRow[LayoutFileNameColumn.ColumnName] = "";
            logger.Debug("END ReportsDataTable.NewRowWithUniqueName (NewRow = '" + text + "', '', '', '')");
            return dataRow;
        }

        /// <summary>
        /// Only constructs and logs; the file itself is read by the caller, in
        /// ReportManager.InitializeDataSource.
        /// </summary>
        internal static ReportsDataTable CreateNewInstance()
        {
            logger.Trace("BEGIN ReportsDataTable.CreateNewInstance");
            ReportsDataTable reportsDataTable = new ReportsDataTable();
            try
            {
                logger.Info("Reading reports from xml file " + _SerializationFileName);
            }
            catch (Exception ex)
            {
                logger.Warn("ReadXml exception: " + ex.Message);
            }
            logger.Trace("END ReportsDataTable.CreateNewInstance");
            return reportsDataTable;
        }

        /// <summary>
        /// Write failures are logged and swallowed, so callers such as AcceptChanges don't learn
        /// that saving failed.
        /// </summary>
        internal void Persist()
        {
            logger.Trace("BEGIN ReportsDataTable.Persist");
            try
            {
                logger.Debug("Writing reports to xml file " + _SerializationFileName);
                base.WriteXml(_SerializationFileName);
            }
            catch (Exception ex)
            {
                logger.Warn("WriteXml exception: " + ex.Message);
            }
            logger.Trace("END ReportsDataTable.Persist");
        }

        /// <summary>
        /// Prints each row's first two columns, Name and LayoutFileName in the order they were
        /// added, to the console.
        /// </summary>
        public void DebugContents()
        {
            Console.WriteLine("ReportsDataTable");
            foreach (DataRow row in base.Rows)
            {
                Console.WriteLine("--->ReportsDataRow");
                Console.WriteLine("Name: {0};", row[0]);
                Console.WriteLine("LayoutFileName: {0}; ", row[1]);
            }
        }
    }
}
