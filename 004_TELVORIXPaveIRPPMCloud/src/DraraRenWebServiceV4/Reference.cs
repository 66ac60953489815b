/*
 * Declares a WCF client for a SOAP service that returns paving project settings, along with the
 * message and data contracts that fix its XML. A caller passes a getProjectSettings or
 * getProjectSetting data object to the matching public method on DraraRenService_v4_0Client. That
 * method wraps the object in a request message, calls the channel through the explicit interface
 * member, and returns the @return field of the response. Requests are sent unwrapped, so the data
 * object itself forms the body. Responses arrive inside a wrapper element named after the response
 * class.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

// Service reference of the MINDS cloud web service (DraraRenService v4.0), written as a generated
// WCF client would be, with the operations and members CloudAgent_MINDS uses.
namespace TELVORIX.PaveIR.PPM.Cloud.DraraRenWebServiceV4
{
    /// <summary>
    /// Shared by the contract, the message bodies and most data contracts, so changing it renames
    /// every element the service reads and writes.
    /// </summary>
    internal static class Ns
    {
        public const string Service = "urn:DraraRenService_v4_0";
    }

    /// <summary>
    /// The constructor below takes the binding and address from its caller, so ConfigurationName
    /// matters only when an endpoint is looked up by name in configuration.
    /// </summary>
    [ServiceContract(Namespace = Ns.Service, ConfigurationName = "DraraRenWebServiceV4.DraraRenService_v4_0")]
    public interface DraraRenService_v4_0
    {
        /// <summary>
        /// With no Action given, WCF builds it from namespace, contract and operation name, e.g.
        /// urn:DraraRenService_v4_0/DraraRenService_v4_0/getProjectSettings, and the service must
        /// expect exactly that.
        /// </summary>
        [OperationContract]
        getProjectSettingsResponse getProjectSettings(getProjectSettingsRequest request);

        [OperationContract]
        getProjectSettingResponse getProjectSetting(getProjectSettingRequest request);
    }

    public partial class DraraRenService_v4_0Client : ClientBase<DraraRenService_v4_0>, DraraRenService_v4_0
    {
        /// <summary>
        /// As a ClientBase, the instance owns a channel that its caller must close or abort after
        /// use.
        /// </summary>
        public DraraRenService_v4_0Client(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// These explicit members pass the message contract straight to the channel; the public
        /// methods below reach them only through a cast to the interface.
        /// </summary>
        getProjectSettingsResponse DraraRenService_v4_0.getProjectSettings(getProjectSettingsRequest request) => Channel.getProjectSettings(request);

        getProjectSettingResponse DraraRenService_v4_0.getProjectSetting(getProjectSettingRequest request) => Channel.getProjectSetting(request);

        public projectSetting[] getProjectSettings(getProjectSettings getProjectSettings) =>
            ((DraraRenService_v4_0)this).getProjectSettings(new getProjectSettingsRequest { getProjectSettings = getProjectSettings }).@return;

        public SingleProjectSetting getProjectSetting(getProjectSetting getProjectSetting) =>
            ((DraraRenService_v4_0)this).getProjectSetting(new getProjectSettingRequest { getProjectSetting = getProjectSetting }).@return;
    }

    [MessageContract(IsWrapped = false)]
    public partial class getProjectSettingsRequest
    {
        /// <summary>
        /// Because the message is unwrapped, the getProjectSettings data contract becomes the body
        /// element itself, named after this field in Ns.Service.
        /// </summary>
        [MessageBodyMember(Namespace = Ns.Service, Order = 0)]
        public getProjectSettings getProjectSettings;
    }

    [MessageContract(WrapperName = "getProjectSettingsResponse", WrapperNamespace = Ns.Service, IsWrapped = true)]
    public partial class getProjectSettingsResponse
    {
        /// <summary>
        /// The @ only lets the C# keyword serve as a field name; on the wire the element is called
        /// return, inside the getProjectSettingsResponse wrapper.
        /// </summary>
        [MessageBodyMember(Namespace = Ns.Service, Order = 0)]
        public projectSetting[] @return;
    }

    [MessageContract(IsWrapped = false)]
    public partial class getProjectSettingRequest
    {
        [MessageBodyMember(Namespace = Ns.Service, Order = 0)]
        public getProjectSetting getProjectSetting;
    }

    [MessageContract(WrapperName = "getProjectSettingResponse", WrapperNamespace = Ns.Service, IsWrapped = true)]
    public partial class getProjectSettingResponse
    {
        [MessageBodyMember(Namespace = Ns.Service, Order = 0)]
        public SingleProjectSetting @return;
    }

    /// <summary>Settings of all projects of a domain created between the two times.</summary>
    [DataContract(Namespace = Ns.Service)]
    public partial class getProjectSettings
    {
        [DataMember] public string domainID { get; set; }
        /// <summary>
        /// The serializer writes each DateTime according to its Kind: a trailing Z for Utc, a local
        /// offset for Local, and no suffix for Unspecified. The range the service sees therefore
        /// depends on the Kind the caller sets.
        /// </summary>
        [DataMember] public DateTime startDateTime { get; set; }
        [DataMember] public DateTime endDateTime { get; set; }
    }

    /// <summary>One whole project of a domain.</summary>
    [DataContract(Namespace = Ns.Service)]
    public partial class getProjectSetting
    {
        [DataMember] public string domainID { get; set; }
        [DataMember] public string projectID { get; set; }
    }

    /// <summary>Same schema as System.DateTimeOffset in WCF: a UTC time and its offset.</summary>
    [DataContract(Name = "DateTimeOffset", Namespace = "http://schemas.datacontract.org/2004/07/System")]
    public partial struct dateTimeOffset
    {
        /// <summary>
        /// The local time is DateTime plus OffsetMinutes, e.g. 10:00 UTC with 120 reads as 12:00
        /// local. Both elements are required and must come in this order, or deserialization fails.
        /// </summary>
        [DataMember(IsRequired = true, Order = 0)] public DateTime DateTime { get; set; }
        [DataMember(IsRequired = true, Order = 1)] public short OffsetMinutes { get; set; }
    }

    [DataContract(Namespace = Ns.Service)]
    public partial class SingleProjectSetting
    {
        [DataMember] public projectSetting projectSetting { get; set; }
    }

    [DataContract(Namespace = Ns.Service)]
    public partial class projectSetting
    {
        /// <summary>
        /// Members without an Order are written and expected in alphabetical order, not the order
        /// declared here, e.g. comment, then creationDate, then deviceID.
        /// </summary>
        [DataMember] public string projectID { get; set; }
        /// <summary>
        /// A nullable member stays null when its element is absent from the reply, so each one must
        /// be checked before use.
        /// </summary>
        [DataMember] public int? version { get; set; }
        /// <summary>
        /// This struct cannot be null: when the element is absent, it keeps its default, with
        /// DateTime at DateTime.MinValue and an offset of zero.
        /// </summary>
        [DataMember] public dateTimeOffset creationDate { get; set; }
        [DataMember] public dateTimeOffset startTime { get; set; }
        [DataMember] public string comment { get; set; }
        [DataMember] public string deviceID { get; set; }
        [DataMember] public string paverID { get; set; }
        [DataMember] public string operatorName { get; set; }
        [DataMember] public string roadwayID { get; set; }
        [DataMember] public string startLocation { get; set; }
        [DataMember] public double? gpsAntennaOffsetFromOuterLeftSensorX { get; set; }
        [DataMember] public double? gpsAntennaOffsetFromOuterLeftSensorY { get; set; }
        [DataMember] public double? distanceCorrectionFactor { get; set; }
        [DataMember] public double? layerThickness { get; set; }
        [DataMember] public int? lift { get; set; }
        [DataMember] public double? measureHeight { get; set; }
        [DataMember] public int? motionDataProviderUsed { get; set; }
        [DataMember] public int? thermalDataProviderUsed { get; set; }
        [DataMember] public int? numberOfSensors { get; set; }
        [DataMember] public double? pavingWidth { get; set; }
        [DataMember] public double? rollingRadius { get; set; }
        [DataMember] public double? sampleRate { get; set; }
        [DataMember] public int? segmentLength { get; set; }
        [DataMember] public double? spotSpace { get; set; }
        [DataMember] public bool? shouldIgnoreSensors { get; set; }
        [DataMember] public double? startStation { get; set; }
        [DataMember] public double? startStationOffset { get; set; }
        [DataMember] public double? stationDistance { get; set; }
        [DataMember] public bool? stationsAscending { get; set; }
        /// <summary>
        /// Each array stays null rather than empty when the reply has no such element.
        /// </summary>
        [DataMember] public sensorInfo[] sensorInfos { get; set; }
        [DataMember] public sensorOffMatEntry[] sensorsOffMat { get; set; }
        [DataMember] public thermalRow[] thermalRows { get; set; }
        [DataMember] public paveEvent[] paveEvents { get; set; }
        [DataMember] public weatherData[] weatherData { get; set; }
    }

    [DataContract(Namespace = Ns.Service)]
    public partial class sensorInfo
    {
        [DataMember] public uint? address { get; set; }
        [DataMember] public int? indexInThermalRow { get; set; }
        [DataMember] public int? sensorStatus { get; set; }
    }

    [DataContract(Name = "sensorOffMat", Namespace = Ns.Service)]
    public partial class sensorOffMatEntry
    {
        /// <summary>Numbered from 1.</summary>
        [DataMember] public int sensorNumber { get; set; }
        /// <summary>
        /// This member is not nullable, so an absent element reads as false.
        /// </summary>
        [DataMember] public bool sensorOffMat { get; set; }
    }

    [DataContract(Namespace = Ns.Service)]
    public partial class thermalRow
    {
        /// <summary>In cm.</summary>
        [DataMember] public int? distance { get; set; }
        [DataMember] public double? gpsLatitude { get; set; }
        [DataMember] public double? gpsLongitude { get; set; }
        [DataMember] public int? satelliteCount { get; set; }
        [DataMember] public int? signalQuality { get; set; }
        /// <summary>In cm/s.</summary>
        [DataMember] public int? speed { get; set; }
        [DataMember] public dateTimeOffset timeStamp { get; set; }
        /// <summary>
        /// Each spot carries one value in tenths of a degree, so a spotValue of 1453 reads as
        /// 145.3.
        /// </summary>
        [DataMember] public spot[] spots { get; set; }
    }

    [DataContract(Namespace = Ns.Service)]
    public partial class spot
    {
        /// <summary>In tenths of a degree.</summary>
        [DataMember] public short spotValue { get; set; }
    }

    [DataContract(Namespace = Ns.Service)]
    public partial class paveEvent
    {
        [DataMember] public int? eventNr { get; set; }
        [DataMember] public string text { get; set; }
        [DataMember] public dateTimeOffset timeStamp { get; set; }
    }

    [DataContract(Namespace = Ns.Service)]
    public partial class weatherData
    {
        [DataMember] public short? airHumidity { get; set; }
        [DataMember] public short? airPressure { get; set; }
        [DataMember] public short? airTemperature { get; set; }
        [DataMember] public short? windSpeed { get; set; }
        [DataMember] public int? distance { get; set; }
        [DataMember] public int? gpsLatitude { get; set; }
        [DataMember] public int? gpsLongitude { get; set; }
        [DataMember] public double? gpsAltitude { get; set; }
        /// <summary>
        /// This takes the same DateTimeOffset schema as thermalRow.timeStamp, so a reading's local
        /// time is found the same way, by adding OffsetMinutes to the UTC DateTime.
        /// </summary>
        [DataMember] public dateTimeOffset timeStamp { get; set; }
    }
}
