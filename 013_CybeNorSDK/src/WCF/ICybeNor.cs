/*
 * Declares the WCF service contract that clients call for paver details, stored project data and
 * thermal images. Most per-project readings can be read three ways: by a UTC time range, by an id
 * range, or by asking for the last id. Project settings, project files and rendered images come
 * back as raw byte arrays. The known-type list lets the data contract serializer accept those info
 * types wherever they arrive.
 */
using CybeNor.SDK.WCF.Contracts;
using System.Collections.Generic;
using System.ServiceModel;

namespace CybeNor.SDK.WCF
{
    /// <summary>
    /// SessionMode.Allowed lets the contract run over bindings with or without sessions. A binding
    /// that cannot keep a session does not cause a contract error.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed)]
    [ServiceKnownType(typeof(WeatherDataInfo))]
    [ServiceKnownType(typeof(ProjectInfo))]
    [ServiceKnownType(typeof(GPSPositionInfo))]
    [ServiceKnownType(typeof(OdometerDataInfo))]
    [ServiceKnownType(typeof(ThermalRowInfo))]
    [ServiceKnownType(typeof(SingleIRSpotInfo))]
    public interface ICybeNor
    {
        [OperationContract]
        void NotifyServerThatClientConnected(string machine, string machineUser, string serviceUser);

        [OperationContract]
        List<string> GetPaverNames();

        [OperationContract]
        ParticipantInformation GetPaverInfo(string paver);

        [OperationContract]
        List<ParticipantInformation> GetPaverInfos();

        [OperationContract]
        List<string> GetPaverNamesHavingStoredProjects(System.DateTime fromUTC, System.DateTime toUTC);

        [OperationContract]
        ProjectInfo GetProjectInfo(System.Guid projectId);

        /// <summary>
        /// The bool and numeric defaults in this interface are C# optional parameters. They are
        /// applied at the caller's compile site and are not part of the WCF contract, so proxies
        /// generated from metadata must pass every argument.
        /// </summary>
        [OperationContract]
        Dictionary<System.Guid, ProjectInfo> GetProjectInfos(System.DateTime fromUTC, System.DateTime toUTC, bool onlyNotFetched = true);
        /// <summary>
        /// Settings and file contents travel as opaque bytes, and the contract does not define
        /// their format.
        /// </summary>
        [OperationContract]
        byte[] GetProjectSettings(System.Guid projectId);
        [OperationContract]
        byte[] GetProjectFile(System.Guid projectId);
        [OperationContract]
        void MarkProjectAsFetched(System.Guid projectId, bool fetched = true);
        [OperationContract]
        void MarkProjectAsToDelete(System.Guid projectId, bool delete = true);

        /// <summary>
        /// The fromUTC and toUTC bounds use System.DateTime. The value's Kind is serialized, so
        /// callers should pass UTC values to match the parameter names.
        /// </summary>
        [OperationContract]
        List<WeatherDataInfo> GetProjectWeatherData(System.Guid projectId, System.DateTime fromUTC, System.DateTime toUTC);
        /// <summary>
        /// This overload selects readings by integer ids instead of time. It is paired with
        /// GetProjectWeatherDataLastId, which returns an int of the same type.
        /// </summary>
        [OperationContract]
        List<WeatherDataInfo> GetProjectWeatherDataWithinIds(System.Guid projectId, int fromId, int toId);
        [OperationContract]
        int GetProjectWeatherDataLastId(System.Guid projectId);

        [OperationContract]
        List<OdometerDataInfo> GetProjectOdometerData(System.Guid projectId, System.DateTime fromUTC, System.DateTime toUTC);

        [OperationContract]
        int StoreData(string cpid, byte[] data);

        [OperationContract]
        Dictionary<System.Guid, ProjectInfo> GetProjectInfosByPaver(string paver, System.DateTime fromUTC, System.DateTime toUTC, bool onlyNotFetched = true);
        [OperationContract]
        ProjectInfo GetLastProjectInfoByPaver(string paver);


        [OperationContract]
        List<SingleIRSpotInfo> GetProjectSingleIRSpotData(System.Guid projectId, System.DateTime fromUTC, System.DateTime toUTC);
        [OperationContract]
        List<SingleIRSpotInfo> GetProjectSingleIRSpotDataWithinIds(System.Guid projectId, int fromId, int toId);
        [OperationContract]
        int GetProjectSingleIRSpotDataLastId(System.Guid projectId);




        [OperationContract]
        List<ThermalRowInfo> GetProjectThermalRowData(System.Guid projectId, System.DateTime fromUTC, System.DateTime toUTC);
        [OperationContract]
        List<ThermalRowInfo> GetProjectThermalRowDataWithinIds(System.Guid projectId, int fromId, int toId);
        [OperationContract]
        int GetProjectThermalRowDataLastId(System.Guid projectId);




        /// <summary>
        /// If the caller omits them, the range is 100 to 200 and the format is Png.
        /// </summary>
        [OperationContract]
        byte[] GetThermalDataImage(
            System.Guid projectId, System.DateTime fromUTC, System.DateTime toUTC,
            short minTemperature = 100, short maxTemperature = 200, ThermalProfileImageFormat imageFormat = ThermalProfileImageFormat.Png);
        /// <summary>
        /// Unlike the time-range overload, this one also takes two ushort resolution values, which
        /// default to 0 when omitted.
        /// </summary>
        [OperationContract]
        byte[] GetThermalDataImageWithinIds(System.Guid projectId, int fromId, int toId,
            short minTemperature = 100, short maxTemperature = 200, ThermalProfileImageFormat imageFormat = ThermalProfileImageFormat.Png,
            ushort resolutionX = 0, ushort resolutionY = 0);

        [OperationContract]
        bool Ping();

        [OperationContract]
        System.Version GetVersion();
    }
}
