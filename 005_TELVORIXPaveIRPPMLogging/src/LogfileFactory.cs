using NLog;
using System;
using System.IO;
using System.Text;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.Logging
{
    /// <summary>
    /// Creates the logfile class that reads a file, told apart by the file's 12-byte header.
    /// </summary>
    public static class LogfileFactory
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns an unread logfile for the file, or null when the file can't be opened or its
        /// header is unknown. A pave project ("PaveProj0002") is read by the class of its settings
        /// record, whose type ID is the byte behind the header.
        /// </summary>
        public static ILogfile CreateLogfile(string fileName)
        {
            byte[] header = new byte[13];
            int count;
            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    count = fs.Read(header, 0, header.Length);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Could not open logfile {0}", fileName);
                return null;
            }
            string kind = Encoding.ASCII.GetString(header, 0, Math.Min(count, 12));
            if (kind == "PaveProj0002" && count == 13)
            {
                LogfileV6 project = header[12] == (byte)SerTypes.SerializableTypeID.ProjectSettingsV8 ? new LogfileV8()
                    : header[12] == (byte)SerTypes.SerializableTypeID.ProjectSettingsV7 ? new LogfileV7() : new LogfileV6();
                project.FileName = fileName;
                return project;
            }
            foreach (LogfileV4Text log in new[] { new LogfileV4Text(), new LogfileV4Bin(), new LogfileV5Text(), new LogfileV5Bin() })
            {
                if (log.FileHeader == kind)
                {
                    log.FileName = fileName;
                    return log;
                }
            }
            logger.Error("Unknown logfile header '{0}' in {1}", kind, fileName);
            return null;
        }
    }
}
