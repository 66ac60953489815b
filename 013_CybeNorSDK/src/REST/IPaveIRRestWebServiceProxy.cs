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
    public interface IPaveIRRestWebServiceProxy {

        List<string> GetPaverNames();

        ParticipantInformation GetPaverInfo(string paver);

        List<ParticipantInformation> GetPaverInfos();

        ProjectInfo GetProjectInfo(
            Guid projectId);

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
        /// Pages weather records by id; pair with the LastId call to know where to stop.
        /// </summary>
        List<WeatherDataInfo> GetProjectWeatherDataWithinIds(
            Guid projectId,
            Int32 fromId,
            Int32 toId);

        Int32 GetProjectWeatherDataLastId(
            Guid projectId);



        List<SingleIRSpotInfo> GetProjectSingleIRSpotData(
            Guid projectId,
            DateTime fromUTC,
            DateTime toUTC);

        /// <summary>
        /// Chunked access to single infrared spot records by id range.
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
        /// Use this instead of the time-ranged call when a project's rows may exceed the response
        /// size limit.
        /// </summary>
        List<ThermalRowInfo> GetProjectThermalRowDataWithinIds(
            Guid projectId,
            Int32 fromId,
            Int32 toId);

        Int32 GetProjectThermalRowDataLastId(
            Guid projectId);



        /// <summary>
        /// The proxy side returns MediaFileResult where the service interface returns
        /// HttpResponseMessage; the two signatures must otherwise stay in step.
        /// </summary>
        MediaFileResult GetThermalDataImage(
            Guid projectId,
            DateTime fromUTC,
            DateTime toUTC,
            Int16 minTemperature = 100,
            Int16 maxTemperature = 200);

        /// <summary>
        /// Same defaults as the service interface, so omitted arguments mean the same on both
        /// sides.
        /// </summary>
        MediaFileResult GetThermalDataImageWithinIds(
            Guid projectId,
            Int32 fromId,
            Int32 toId,
            Int16 minTemperature = 100,
            Int16 maxTemperature = 200,
            UInt16 resolutionX = 0,
            UInt16 resolutionY = 0);



        /// <summary>
        /// Unlike the service interface, this member has no OperationContract attribute.
        /// </summary>
        List<OdometerDataInfo> GetProjectOdometerData(
            Guid projectId,
            DateTime fromUTC,
            DateTime toUTC);



        Int32 StoreData(
            string cpid,
            byte[] data);



        /// <summary>
        /// Cheap reachability and credential check before heavier calls.
        /// </summary>
        Boolean Ping();

        String GetVersion();
    }
}
