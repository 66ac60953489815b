using Newtonsoft.Json;
using CybeNor.SDK.WCF.Contracts;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.ServiceModel;

namespace CybeNor.SDK.REST {
    /// <summary>Use the WCF service within a REST style.</summary>
    /// <remarks>
    /// This interface represents the WCF service as a RESTful version of itself.
    /// The aim is to enable integration into various solutions,
    /// targeting least possible technology. By using plain HTTP requests / responses.
    /// 
    /// Hint: The Azure SQL DB is limited to 10 MB maximum response size. Verify explicitly 
    /// to never miss relevant data, by requesting in manageable chunks (...Within versions).
    /// </remarks>
    public interface IPaveIRRestWebService {

        List<string> GetPaverNames();

        ParticipantInformation GetPaverInfo(string paver);

        List<ParticipantInformation> GetPaverInfos();

        ProjectInfo GetProjectInfo(
            Guid projectId);

        /// <summary>
        /// Returns the paver's projects in the UTC window, keyed by project id.
        /// </summary>
        Dictionary<Guid, ProjectInfo> GetProjectInfosByPaver(
            string paver,
            DateTime fromUTC,
            DateTime toUTC);

        ProjectInfo GetLastProjectInfoByPaver(
            string paver);



        List<WeatherDataInfo> GetProjectWeatherData(
            Guid projectId,
            DateTime fromUTC,
            DateTime toUTC);

        /// <summary>
        /// Id-ranged variant for fetching in chunks when a time-ranged reply would exceed the
        /// response size limit.
        /// </summary>
        List<WeatherDataInfo> GetProjectWeatherDataWithinIds(
            Guid projectId,
            Int32 fromId,
            Int32 toId);

        /// <summary>
        /// Highest stored id for the project, used as the upper bound when paging with the
        /// WithinIds call.
        /// </summary>
        Int32 GetProjectWeatherDataLastId(
            Guid projectId);



        List<SingleIRSpotInfo> GetProjectSingleIRSpotData(
            Guid projectId,
            DateTime fromUTC,
            DateTime toUTC);

        /// <summary>
        /// Same chunked paging as for weather data, over single infrared spot records.
        /// </summary>
        List<SingleIRSpotInfo> GetProjectSingleIRSpotDataWithinIds(
            Guid projectId,
            Int32 fromId,
            Int32 toId);

        Int32 GetProjectSingleIRSpotDataLastId(
            Guid projectId);



        List<ThermalRowInfo> GetProjectThermalRowData(
            Guid projectId,
            DateTime fromUTC,
            DateTime toUTC);

        /// <summary>
        /// Thermal rows are the largest data set, so paging by id keeps each reply under the size
        /// limit.
        /// </summary>
        List<ThermalRowInfo> GetProjectThermalRowDataWithinIds(
            Guid projectId,
            Int32 fromId,
            Int32 toId);

        Int32 GetProjectThermalRowDataLastId(
            Guid projectId);



        /// <summary>
        /// Returns the raw HTTP response carrying the image; temperatures outside the min and max
        /// range are not spread across the colour scale.
        /// </summary>
        HttpResponseMessage GetThermalDataImage(
            Guid projectId,
            DateTime fromUTC,
            DateTime toUTC,
            Int16 minTemperature = 100,
            Int16 maxTemperature = 200);

        /// <summary>
        /// Resolution 0 in either axis leaves the size to the service.
        /// </summary>
        HttpResponseMessage GetThermalDataImageWithinIds(
            Guid projectId,
            Int32 fromId,
            Int32 toId,
            Int16 minTemperature = 100,
            Int16 maxTemperature = 200,
            UInt16 resolutionX = 0,
            UInt16 resolutionY = 0);



        /// <summary>
        /// Only this member carries OperationContract in this interface.
        /// </summary>
        [OperationContract]
        List<OdometerDataInfo> GetProjectOdometerData(
            Guid projectId,
            DateTime fromUTC,
            DateTime toUTC);



        /// <summary>
        /// Uploads raw bytes under the given cpid and returns the service's integer result.
        /// </summary>
        Int32 StoreData(
            string cpid,
            byte[] data);



        Boolean Ping();

        String GetVersion();
    }
}
