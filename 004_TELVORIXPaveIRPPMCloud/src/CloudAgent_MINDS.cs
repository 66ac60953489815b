/*
 * Downloads project settings from a SOAP cloud service (the DraraRen v4 client) and turns each one
 * into a LogfileV7 project file on disk. Init loads the persisted connection settings from an XML
 * file into Data, and DeInit writes them back and aborts any client still open. OnDownload opens a
 * Basic-authenticated transport client, lists the projects in a time window, fetches each one and
 * hands it to WriteDownloadedProject, reporting progress and log entries through base-class
 * members. DownloadProjectFrom_eRoutes fetches a single project inside a modal ProgressForm,
 * authenticates with a session cookie instead of credentials, and returns the path of a temporary
 * project file. The m_Service field is shared by OnDownload and DeInit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DraraRen.SDK;
using TELVORIX.PaveIR.PPM.Cloud.DraraRenWebServiceV4;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.UIComponents;

namespace TELVORIX.PaveIR.PPM.Cloud
{
    using Strings = TELVORIX.PaveIR.PPM.Strings.Strings;

    public class CloudAgent_MINDS : CloudAgent_Base
    {
        /// <summary>
        /// Only OnDownload assigns this client, and it sets the field back to null once the client
        /// is closed; DeInit aborts whatever client a download left behind. The eRoutes download
        /// uses its own local client instead.
        /// </summary>
        private DraraRenService_v4_0Client m_Service;

        /// <summary>
        /// Current name of the cloud-database
        /// </summary>
        public override string Name => "MINDSCloud";

        /// <summary>
        /// Points one folder above Application.UserAppDataPath, which is a per-version folder, so
        /// versions that share the parent folder read and write the same settings file.
        /// </summary>
        private readonly string c_CloudDataFilePath = Path.Combine(Application.UserAppDataPath, "..", "MINDSCloud.xml");

        /// <summary>
        /// Load cloud settings data from file.
        /// </summary>
        public override void Init()
        {
            // Load cloud data from file.
            CloudData cloudData = null;
            // A missing file is not an error: the code falls through to default settings.
            var fileExists = File.Exists(c_CloudDataFilePath);
            if (fileExists)
            {
                // A read or deserialization failure is only logged and never thrown, so Init
                // always ends with a usable Data object.
                try
                {
                    using var stream = new FileStream(c_CloudDataFilePath, FileMode.Open, FileAccess.Read);
                    var deserializer = new XmlSerializer(typeof(CloudData));
                    cloudData = (CloudData)deserializer.Deserialize(stream);
                }
                catch (Exception ex)
                {
                    CloudsManager.logger.Error("Could not deserialize MINDS cloud data from {0}. Details: {1}.", c_CloudDataFilePath, ex.Message);
                }
            }

            // Covers both a missing file and a file that failed to deserialize, leaving cloudData
            // null.
            if ((!fileExists) || (cloudData is null))
            {
                cloudData = new CloudData();
            }

            // Name and description are always overwritten from localized strings, so whatever the
            // file stored for them is discarded.
            cloudData.CloudName = Strings.GetInstance().GetString("MINDS_CloudName_Value");
            cloudData.Description = Strings.GetInstance().GetString("MINDS_CloudDescription_Value");
            Data = cloudData;

            CloudsManager.logger.Info("MINDSCloud initialized.");
        }

        /// <summary>
        /// Save cloud settings data to file.
        /// </summary>
        public override void DeInit()
        {
            // Save cloud data to file.
            try
            {
                // FileMode.Create truncates an existing file, so the file holds only the current
                // Data after a successful save.
                using var stream = new FileStream(c_CloudDataFilePath, FileMode.Create, FileAccess.ReadWrite);
                var serializer = new XmlSerializer(typeof(CloudData));
                serializer.Serialize(stream, Data);
            }
            catch (Exception ex)
            {
                CloudsManager.logger.Error("Could not serialize MINDS cloud data to {0}. Details: {1}.", c_CloudDataFilePath, ex.Message);
            }

            // A separate try block lets the client shutdown run even when saving the settings
            // failed.
            try
            {
                // Close & dispose service.
                if (m_Service != null)
                {
                    m_Service.Abort();
                    m_Service.Close();
                    m_Service = null;
                }
            }
            catch (Exception ex)
            {
                CloudsManager.logger.Error("Could not abort minds service. Details: {0}.", ex.Message);
            }
        }

        /// <summary>
        /// Try to download downloadable projects.
        /// </summary>
        /// <returns></returns>
        protected override bool OnDownload(DateTime startTime, DateTime endTime)
        {
            // An empty or inverted time window counts as success and makes no service call.
            if (startTime.Ticks >= endTime.Ticks)
            {
                return true;
            }

            try
            {
                // Transport security with Basic credentials means the login URL is reached over
                // HTTPS using the user name and password stored in Data.
                var basicHttpBinding = new BasicHttpBinding { Name = "DraraRenServiceBinding_v4_0" };
                basicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
                basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;

                var endpointAddress = new EndpointAddress(Data.LoginUrl);

                m_Service = new DraraRenService_v4_0Client(basicHttpBinding, endpointAddress);
                m_Service.ClientCredentials.UserName.UserName = Data.LoginUserName;
                m_Service.ClientCredentials.UserName.Password = Data.LoginUserPassword;

                // Get the settings of all downloadable projects.
                var getProjectSettings = new getProjectSettings
                {
                    domainID = Data.DomainID,
                    startDateTime = startTime,
                    endDateTime = endTime
                };
                // The reply lists the settings of every project in the window, and each project is
                // fetched again one at a time below.
                var projectSettings = m_Service.getProjectSettings(getProjectSettings);

                // A null reply returns false without a log entry. The finally block still closes
                // the client.
                if (projectSettings is null)
                {
                    return false;
                }

                Data.AddLogEntry(CloudData.LogEntryType.Success, DateTime.Now, string.Format(Strings.GetInstance().GetString("Cloud_XProjectsToDownload"), projectSettings.Length));
                // Zero projects counts as success, and in that case the download folder is not
                // checked.
                if (projectSettings.Length == 0)
                {
                    return true;
                }

                // Check the download folder.
                if (!Directory.Exists(Data.DownloadFolder))
                {
                    // This exception is caught by the outer handler, logged as an error entry, and
                    // makes the method return false.
                    throw new ApplicationException(Strings.GetInstance().GetString("Cloud_InvalidDownloadFolder"));
                }

                // Create project file for each downloadable webservice project.
                for (var i = 0; i < projectSettings.Length; i++)
                {
                    // Update generic progress.
                    Progress_EntireDownload = (byte)((double)i / projectSettings.Length * 100.0);

                    // Reset specfic step progress.
                    Progress_DownloadStep = 0;

                    // Get the full path to a new downloaded file.
                    var creationDate = projectSettings[i].creationDate.DateTime.ToUniversalTime();
                    // The DateTime part of the creation time goes through ToUniversalTime and is
                    // then shifted by the offset's minutes before it becomes the file name. Two
                    // projects that end up with the same second get the same name, and the later
                    // one replaces the earlier file.
                    var fileName = CreatePaveProjectFileName(creationDate.AddMinutes(projectSettings[i].creationDate.OffsetMinutes));

                    // Update status form.
                    CurrentActionText = string.Format(Strings.GetInstance().GetString("Cloud_DownloadingProjectX"), fileName);

                    // Get the project file from webservice.
                    try
                    {
                        // The per-project try block keeps one failed project from stopping the
                        // loop. The method still returns true when single projects fail.
                        var getProjectSettingRequest = new getProjectSetting
                        {
                            domainID = Data.DomainID,
                            projectID = projectSettings[i].projectID
                        };
                        var singleProjectSetting = m_Service.getProjectSetting(getProjectSettingRequest);

                        // Passing true makes the writer update the status text and step progress
                        // and log its own write errors before it throws.
                        WriteDownloadedProject(singleProjectSetting, fileName, Data.DownloadFolder, true);
                    }
                    catch (Exception ex)
                    {
                        Data.AddLogEntry(CloudData.LogEntryType.Error, DateTime.Now, string.Format(Strings.GetInstance().GetString("Cloud_ProjectXDownloadFailed"), fileName, ex.Message));
                        // Skips the success entry below, so each project gets exactly one log
                        // entry.
                        continue;
                    }

                    // Progress_EntireDownload is computed from i before each project, so with 3
                    // projects it shows 0, 33 and 66, and it is set to 100 after the loop.
                    Data.AddLogEntry(CloudData.LogEntryType.Success, DateTime.Now, string.Format(Strings.GetInstance().GetString("Cloud_ProjectXDownloadSucceeded"), fileName));
                }

                // Close service.
                m_Service.Close();
                // Setting the field to null stops the finally block from closing the client a
                // second time.
                m_Service = null;
            }
            catch (Exception ex)
            {
                Data.AddLogEntry(CloudData.LogEntryType.Error, DateTime.Now, ex.Message);
                // Returning from here also skips the final progress updates, so both progress
                // values keep their last values.
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns, and closes a client left open
                // by an exception. A failure to close is only logged.
                try
                {
                    // Close & dispose service.
                    if (m_Service != null)
                    {
                        m_Service.Close();
                        m_Service = null;
                    }
                }
                catch (Exception ex)
                {
                    CloudsManager.logger.Error("Could not close minds service. Details: {0}.", ex.Message);
                }
            }

            // Update generic progress.
            Progress_EntireDownload = 100;

            // Update step progress.
            Progress_DownloadStep = 100;

            return true;
        }

        /// <summary>
        /// Builds "Pave_" plus year, month, day, hour, minute and second, each part after the year
        /// padded to two digits, e.g. month 7 becomes "07", followed by ".paveproj".
        /// </summary>
        private string CreatePaveProjectFileName(DateTime creationDate)
        {
            var filenameBuilder = new System.Text.StringBuilder("Pave_");
            filenameBuilder.Append(creationDate.Year);
            filenameBuilder.Append(creationDate.Month.ToString("00"));
            filenameBuilder.Append(creationDate.Day.ToString("00"));
            filenameBuilder.Append(creationDate.Hour.ToString("00"));
            filenameBuilder.Append(creationDate.Minute.ToString("00"));
            filenameBuilder.Append(creationDate.Second.ToString("00"));
            filenameBuilder.Append(".paveproj");
            return filenameBuilder.ToString();
        }

        /// <summary>
        /// Maps one service project onto a new LogfileV7, writes it to path\fileName asynchronously
        /// and throws ApplicationException when the write fails. writeStatusToManageCloudsDialog
        /// decides whether status text, step progress and error log entries are produced.
        /// </summary>
        private void WriteDownloadedProject(SingleProjectSetting downloadedProj, string fileName, string path, bool writeStatusToManageCloudsDialog)
        {
            if (writeStatusToManageCloudsDialog)
            {
                CurrentActionText = Strings.GetInstance().GetString("Cloud_AssemblingProjectSetting");
            }

            var pp = new LogfileV7
            {
                GPSAntennaOffsetFromOuterLeftSensorX = downloadedProj.projectSetting.gpsAntennaOffsetFromOuterLeftSensorX ?? 0,
                GPSAntennaOffsetFromOuterLeftSensorY = downloadedProj.projectSetting.gpsAntennaOffsetFromOuterLeftSensorY ?? 0,
                Comment = downloadedProj.projectSetting.comment,
                GeneratedBy = "PPM"
            };
            var v7Log = pp;
            // These defaults apply only when the freshly created LogfileV7 left the value at 0.
            if (v7Log.QualityModerate == 0)
            {
                v7Log.QualityModerate = 278;
            }

            if (v7Log.QualityNoSegregation == 0)
            {
                v7Log.QualityNoSegregation = 139;
            }

            // Only an empty string triggers the default; a null ReportName stays null.
            if (v7Log.ReportName == string.Empty)
            {
                v7Log.ReportName = "Tex 244-F";
            }

            var creationDate = downloadedProj.projectSetting.creationDate.DateTime.ToUniversalTime();

            // && Als DateTime ist es jetzt korrekt, wenn man die Uhrzeit einfach so ausgibt.
            v7Log.CreationDate = new DateTime(creationDate.Ticks, DateTimeKind.Utc);
            // The service's offset in minutes is kept as the bias, while the creation time above
            // is re-tagged as UTC.
            v7Log.TimeZoneBias = (int)downloadedProj.projectSetting.creationDate.OffsetMinutes;

            // To make sure, the time zone is shown as unknown instead of Coordinated Standard Time.
            v7Log.TimeZoneID = Strings.GetInstance().GetString("TimeZoneUnknown");

            v7Log.DeviceID = downloadedProj.projectSetting.deviceID;
            // A missing correction factor defaults to 1, a neutral factor, whereas most other
            // missing numbers default to 0.
            v7Log.DistanceCorrectionFactor = downloadedProj.projectSetting.distanceCorrectionFactor ?? 1;
            v7Log.FileName = Path.Combine(path, fileName);
            // The service value is multiplied by 100, e.g. 0.05 becomes 5, and a missing value
            // becomes 0.
            v7Log.LayerThickness = downloadedProj.projectSetting.layerThickness.HasValue ? (downloadedProj.projectSetting.layerThickness.Value * 100) : 0;
            v7Log.Lift = downloadedProj.projectSetting.lift ?? 0;
            v7Log.MeasureHeight = downloadedProj.projectSetting.measureHeight ?? 0;
            v7Log.MotionDataProviderUsed = (MotionDataProviders)(downloadedProj.projectSetting.motionDataProviderUsed ?? 0);
            v7Log.NumberOfSensors = downloadedProj.projectSetting.numberOfSensors ?? 0;
            v7Log.OperatorName = downloadedProj.projectSetting.operatorName;
            v7Log.PaverID = downloadedProj.projectSetting.paverID;
            v7Log.PavingWidth = downloadedProj.projectSetting.pavingWidth ?? 0;
            v7Log.RoadwayID = downloadedProj.projectSetting.roadwayID;
            v7Log.RollingRadius = downloadedProj.projectSetting.rollingRadius.HasValue ? (downloadedProj.projectSetting.rollingRadius.Value * 100) : 0; // convert from m to cm (not ddh anymore)
            v7Log.SampleRate = downloadedProj.projectSetting.sampleRate ?? 0;
            // Divided by 100, e.g. 250 becomes 2.5.
            v7Log.SegmentLength = downloadedProj.projectSetting.segmentLength.HasValue ? downloadedProj.projectSetting.segmentLength.Value / 100.0 : 0; // convert from cm to m (not ddh anymore)
            v7Log.SensorDistance = downloadedProj.projectSetting.spotSpace ?? 0;
            if (downloadedProj.projectSetting.sensorInfos != null && downloadedProj.projectSetting.sensorInfos.Length != 0)
            {
                // Sensor infos are replaced only when the service sends at least one. A missing
                // status defaults to 1 and the other missing fields to 0.
                v7Log.SensorInfos = downloadedProj.projectSetting.sensorInfos.Select(minds => new SDK.ThermalSensorInfo
                {
                    Address = minds.address ?? 0,
                    IndexInThermalRow = minds.indexInThermalRow ?? 0,
                    SensorStatus = (SensorStatus)(minds.sensorStatus ?? 1)
                }).ToArray();
            }

            // Always starts a new list, so only the sensors flagged below are present.
            v7Log.SensorsOffMat = new List<ISensorOffMat>();

            if (downloadedProj.projectSetting.sensorsOffMat != null)
            {
                for (var i = 0; i < downloadedProj.projectSetting.sensorsOffMat.Length; ++i)
                {
                    if (downloadedProj.projectSetting.sensorsOffMat[i].sensorOffMat)
                    {
                        // The service numbers sensors from 1 and the log stores 0-based indexes,
                        // so sensor 3 becomes index 2. Entries whose flag is false are skipped.
                        var som = new SensorOffMat(downloadedProj.projectSetting.sensorsOffMat[i].sensorNumber - 1);
                        v7Log.SensorsOffMat.Add(som);
                    }
                }
            }

            v7Log.ShouldIgnoreSensors = downloadedProj.projectSetting.shouldIgnoreSensors ?? false;
            v7Log.StartLocation = downloadedProj.projectSetting.startLocation;
            // A missing start station becomes -1 rather than 0.
            v7Log.StartStation = downloadedProj.projectSetting.startStation ?? -1;
            v7Log.StartStationOffset = downloadedProj.projectSetting.startStationOffset ?? 0;

            // same as comment above, 'DateTime.Now' can be used, when date and time are to be get separately.
            var startTime = downloadedProj.projectSetting.startTime.DateTime.ToUniversalTime();
            v7Log.StartTime = new DateTime(startTime.Ticks, DateTimeKind.Utc);
            v7Log.StationDistance = downloadedProj.projectSetting.stationDistance ?? 0;
            v7Log.StationsAscending = downloadedProj.projectSetting.stationsAscending ?? false;
            v7Log.ThermalDataProviderUsed = (ThermalDataProviders)(downloadedProj.projectSetting.thermalDataProviderUsed ?? 0);
            // projectID must be a GUID string; a null or malformed ID makes the Guid constructor
            // throw, which ends this project's download.
            v7Log.UniqueID = new Guid(downloadedProj.projectSetting.projectID);
            v7Log.UseMINDSUpload = true;
            // Only the major version comes from the service, with minor 0, and a missing version
            // gives 1.0.
            v7Log.Version = new Version(downloadedProj.projectSetting.version ?? 1, 0);

            // Create sample rows.
            if (downloadedProj.projectSetting.thermalRows != null)
            {
                // Sample data is replaced only when thermal rows are present; otherwise Data keeps
                // what LogfileV7 set up.
                v7Log.Data = new List<ISampleRow>();
                for (var i = 0; i < downloadedProj.projectSetting.thermalRows.Length; ++i)
                {
                    if (writeStatusToManageCloudsDialog)
                    {
                        CurrentActionText = string.Format(Strings.GetInstance().GetString("Cloud_AssemblingThermalRowXOfY"), i + 1, downloadedProj.projectSetting.thermalRows.Length);
                        Progress_DownloadStep = (byte)((double)i / downloadedProj.projectSetting.thermalRows.Length * 100.0);
                    }

                    var tr = downloadedProj.projectSetting.thermalRows[i];
                    if (tr != null)
                    {
                        // The row index is the position in the service array, so skipped null rows
                        // leave gaps in the numbering.
                        var sr = new SampleRow(i);

                        // value is in cm entry (not ddh)
                        sr.SetDistance(tr.distance.HasValue ? tr.distance.Value / 100.0 : 0.0);
                        // double.MinValue marks a missing coordinate, both here and in the precise
                        // GPS position.
                        sr.SetGPS(tr.gpsLongitude ?? double.MinValue, tr.gpsLatitude ?? double.MinValue);
                        sr.GPSPosition = new SerTypes.GPSPositionPrecise { GPSLatitudePrecise = tr.gpsLatitude ?? double.MinValue, GPSLongitudePrecise = tr.gpsLongitude ?? double.MinValue, SatelliteCount = (byte)(tr.satelliteCount ?? 0), SignalQuality = (byte)(tr.signalQuality ?? 0) };

                        // value is in cm per second entry (not ddh)
                        sr.SetSpeed(tr.speed.HasValue ? (tr.speed.Value / 100.0) : 0);
                        sr.SetTimeStamp(tr.timeStamp.DateTime.ToUniversalTime());
                        if (tr.spots != null)
                        {
                            // Spot values are copied in the service's order, so the spot order
                            // must match the sensor order.
                            var spotValues = new short[tr.spots.Length];
                            for (var j = 0; j < tr.spots.Length; ++j)
                            {
                                spotValues[j] = tr.spots[j].spotValue;
                            }

                            sr.CreateSampleSpots(spotValues);
                        }

                        v7Log.Data.Add(sr);
                    }
                }
            }

            // Create pave events.
            if (downloadedProj.projectSetting.paveEvents != null)
            {
                for (var i = 0; i < downloadedProj.projectSetting.paveEvents.Length; ++i)
                {
                    var paveEvent = new SDK.PaveEvent();
                    paveEvent.EventNr = (PaveEvents)(downloadedProj.projectSetting.paveEvents[i].eventNr ?? 0);
                    // A null event text becomes an empty string.
                    paveEvent.Text = downloadedProj.projectSetting.paveEvents[i].text == null ? string.Empty : downloadedProj.projectSetting.paveEvents[i].text;

                    var time = downloadedProj.projectSetting.paveEvents[i].timeStamp.DateTime.ToUniversalTime();
                    paveEvent.TimeStamp = new DateTime(time.Ticks, DateTimeKind.Utc); // see comment above

                    // Events are appended to the existing PaveEvents collection instead of a new
                    // one, unlike SensorsOffMat.
                    v7Log.PaveEvents.Add(paveEvent);
                }
            }

            // Create weather data snapshots.
            if (downloadedProj.projectSetting.weatherData != null && downloadedProj.projectSetting.weatherData.Length != 0)
            {
                // A GPS position is built only when altitude, latitude and longitude are all
                // present; otherwise it is null.
                v7Log.WeatherSnapshots_Original = downloadedProj.projectSetting.weatherData.Select(w => new SerTypes.WeatherData
                {
                    AirHumidity = w.airHumidity ?? 0,
                    AirPressure = w.airPressure ?? 0,
                    AirTemperature = w.airTemperature ?? 0,
                    Distance = w.distance ?? 0,
                    GPSPosition = (w.gpsAltitude != null) && (w.gpsLatitude != null) && (w.gpsLongitude != null) ? new SerTypes.GPSPosition(w.gpsLatitude.Value, w.gpsLongitude.Value, w.gpsAltitude.Value) : null,
                    TimeStamp = new DateTime(w.timeStamp.DateTime.ToUniversalTime().Ticks, DateTimeKind.Utc),
                    WindSpeed = w.windSpeed ?? 0
                }).ToList();
            }

            if (writeStatusToManageCloudsDialog)
            {
                CurrentActionText = string.Format(Strings.GetInstance().GetString("Cloud_WritingProject"), fileName);
            }

            // Save file.
            if (File.Exists(v7Log.FileName))
            {
                File.Delete(v7Log.FileName);
            }

            // The write runs asynchronously and is polled every 100 ms. Polling stops early on an
            // error, and the error is handled after the loop.
            var asyncStatus = v7Log.BeginWrite(null);
            while (!asyncStatus.IsFinished)
            {
                if (asyncStatus.IsError)
                {
                    break;
                }

                if (writeStatusToManageCloudsDialog)
                {
                    Progress_DownloadStep = (byte)asyncStatus.ProgressPercentage;
                }

                Thread.Sleep(100);
            }

            // A write error is only logged in the batch download; in both downloads it is then
            // thrown to the caller.
            if (asyncStatus.IsError)
            {
                if (writeStatusToManageCloudsDialog)
                {
                    Data.AddLogEntry(CloudData.LogEntryType.Error, DateTime.Now, string.Format(Strings.GetInstance().GetString("Cloud_ProjectWriteError"), fileName, asyncStatus.Error.Message));
                }

                throw new ApplicationException(asyncStatus.Error.Message, asyncStatus.Error);
            }
        }

        /// <summary>
        /// Returns the path of the downloaded temporary project, or null when any of the last four
        /// arguments is empty, the user cancels, or the download fails. domainID is not checked.
        /// </summary>
        public string DownloadProjectFrom_eRoutes(string domainID, string projectSettingID, string sessionID, string url, string cookieUrl)
        {
            if (projectSettingID.Equals(string.Empty) || sessionID.Equals(string.Empty) || url.Equals(string.Empty) || cookieUrl.Equals(string.Empty))
            {
                return null;
            }

            // Show download form:
            var statusForm = new ProgressForm
            {
                Text = Strings.GetInstance().GetString("MINDSDownload_Caption"),
                CancellingText = Strings.GetInstance().GetString("MINDSDownload_CancelingText"),
                Worker = DownloadProjectFrom_eRoutes_DoWork,
                Argument = new string[] { domainID, projectSettingID, sessionID, url, cookieUrl }
            };
            // ShowDialog blocks until DownloadProjectFrom_eRoutes_DoWork finishes. The dialog
            // result then chooses among cancel, failure and success.
            var dialogResult = statusForm.ShowDialog();

            // Check if the user canceled the download:
            if (dialogResult == DialogResult.Cancel)
            {
                return null;
            }

            // Check if the download suceeded:
            if (dialogResult == DialogResult.Abort)
            {
                // On failure the user sees the error message from the worker's result, and the
                // method then returns null.
                _ = MessageBox.Show(Strings.GetInstance().GetString("MINDSDownload_Error_Msg") + "\r\n" + statusForm.Result.Error.Message, Strings.GetInstance().GetString("MINDSDownload_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (dialogResult == DialogResult.OK)
            {
                // The worker stores the full file path in Result.
                return statusForm.Result.Result.ToString();
            }

            return null;
        }

        /// <summary>
        /// The argument array is read by position, so its order must match the array built in
        /// DownloadProjectFrom_eRoutes. cookieUrl, the fifth entry, is read and discarded.
        /// </summary>
        private void DownloadProjectFrom_eRoutes_DoWork(ProgressForm statusForm, DoWorkEventArgs args)
        {
            var argsList = (string[])args.Argument;
            var domainID = argsList[0];
            var projectSettingID = argsList[1];
            var sessionID = argsList[2];
            var webServiceUrl = argsList[3];
            _ = argsList[4];

            statusForm?.SetProgress(0, Strings.GetInstance().GetString("MINDSDownload_Connecting"));
            statusForm?.SetProgress(10, Strings.GetInstance().GetString("MINDSDownload_Downloading"));

            // Download actual project and destination project file:
            var basicHttpBinding = new BasicHttpBinding("DraraRenServiceBinding_v4_0");
            var endPointAddress = new EndpointAddress(webServiceUrl);
            // Unlike OnDownload, the binding is looked up by its configuration name and no
            // credentials are set; the session cookie added below is the only authentication.
            var service = new DraraRenService_v4_0Client(basicHttpBinding, endPointAddress);
            var projectSettingRequest = new getProjectSettingRequest { getProjectSetting = new getProjectSetting { domainID = domainID, projectID = projectSettingID } };

            // The scope makes the outgoing message properties set below apply to calls made on
            // this client's channel inside the using block.
            using (new OperationContextScope(service.InnerChannel))
            {
                // Add the cookie.
                var httpRequestProperty = new HttpRequestMessageProperty();
                // The header carries a single cookie in the form JSESSIONIDSSO=<sessionID>.
                httpRequestProperty.Headers["Cookie"] = string.Format("JSESSIONIDSSO={0}", sessionID);
                OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpRequestProperty;
                var percent = 10;

#pragma warning disable CC0091 // Use static method
                // The timer fires every second after a one-second delay. It aborts the client when
                // the user asks to cancel so the blocking call below can end. Otherwise it raises
                // the progress by one, e.g. 10, 11, 12, and wraps from 101 to 0, so the bar keeps
                // moving while the call runs.
                using var timeoutTimer = new System.Threading.Timer(state =>
                {
                    // Check for cancellation:
                    if ((statusForm != null) && (statusForm.CancellationPending))
                    {
                        service.Abort();
                    }

                    // Update progress:
                    ++percent;
                    if (percent > 100)
                    {
                        percent = 0;
                    }

                    statusForm?.SetProgress(percent);
                }, null, 1000, 1000); //1 second

                // Download actual project.
                var response = service.getProjectSetting(projectSettingRequest.getProjectSetting);
#pragma warning restore CC0091 // Use static method
                // After a cancellation the worker returns without a result and writes no file.
                if ((statusForm != null) && (statusForm.CancellationPending))
                {
                    return;
                }

                // Write project into destination project.
                var path = Path.Combine(Application.UserAppDataPath, "..");
                // Uses a fixed name, so each eRoutes download replaces the previous temporary
                // project.
                var fileName = "TemporaryInternetProject.paveproj";
                // Passing false suppresses status text, step progress and error log entries. A
                // write failure is still thrown out of the worker.
                WriteDownloadedProject(response, fileName, path, false);

                // Cleanup:
                timeoutTimer.Dispose();

                // After setting 100 percent the worker pauses for one second and only then sets
                // the result path.
                percent = 100;
                statusForm?.SetProgress(percent);
                Thread.Sleep(1000);
                args.Result = Path.Combine(path, fileName);
            }
        }
    }
}
