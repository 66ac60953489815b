/*
 * Declares the WCF service contract through which clients query participants, machine variable
 * data, statistics and zipped CSV exports, send and track short messages, store raw data and check
 * the service. Obsolete truck-named operations stay next to their machine-named replacements. Each
 * one names its replacement by nameof, so both remain callable on the wire.
 */
using GCDWebService.SDK.WCF.Contracts;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace GCDWebService.SDK.WCF
{
    /// <summary>
    /// Name sets the contract name seen on the wire, which differs from the interface name. The
    /// known types let the data contract serializer resolve these enums and classes wherever a
    /// declared type does not name them.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, Name = "IGCDWebService")]
    [ServiceKnownType(typeof(VariableState))]
    [ServiceKnownType(typeof(VariableTransferReason))]
    [ServiceKnownType(typeof(GCDDataClass))]
    [ServiceKnownType(typeof(GCDMessageDataFlags))]
    [ServiceKnownType(typeof(SMDMessage))]
    [ServiceKnownType(typeof(SMDAnswer))]
    [ServiceKnownType(typeof(SMDMessageContainer))]
    [ServiceKnownType(typeof(GCDMessageHeader))]
    [ServiceKnownType(typeof(GCDVarData))]
    [ServiceKnownType(typeof(TruckInfo))]
    [ServiceKnownType(typeof(GCDStatisticKey))]
    [ServiceKnownType(typeof(VariableDataType))]
    public interface IGCDService
    {
        [OperationContract]
        List<string> GetCPIDs();
        [OperationContract]
        ParticipantInformation GetParticipantInfo(string cpid);
        [OperationContract]
        ParticipantInformation GetParticipantInfoByMachine(string machine);
        [OperationContract]
        List<ParticipantInformation> GetParticipantInfos();

        [OperationContract]
        [Obsolete("Use " + nameof(GetParticipantInfos) + "(...) instead, which provides much more detailed information.")]
        List<TruckInfo> GetTrucks();

        [OperationContract]
        [Obsolete("Use " + nameof(GetMachinesWithData) + "(...) instead")]
        List<string> GetTrucksWithData();
        [OperationContract]
        List<string> GetMachinesWithData();

        [OperationContract]
        [Obsolete("Use " + nameof(GetDataByMachine) + "(...) instead")]
        List<GCDVarData> GetDataByTruck(string truck, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, HashSet<string> variableNames = null, HashSet<VariableState> varState = null, HashSet<VariableTransferReason> transferReason = null, ushort limit = 100);
        /// <summary>
        /// The filter sets default to null, and limit defaults to 0, unlike the 100 of the obsolete
        /// GetDataByTruck. Moving a call over without an explicit limit therefore changes the value
        /// sent. C# default values are filled in by the calling compiler, not by the service.
        /// </summary>
        [OperationContract]
        List<GCDVarData> GetDataByMachine(string machine, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, HashSet<string> variableNames = null, HashSet<VariableState> varState = null, HashSet<VariableTransferReason> transferReason = null, ushort limit = 0);
        /// <summary>
        /// Takes the same filters as GetDataByMachine but selects by a long id range instead of a
        /// UTC time range. GetLastDataIdByMachine returns an id of that same type.
        /// </summary>
        [OperationContract]
        List<GCDVarData> GetDataWithinIdsByMachine(string machine, long fromId, long toId, HashSet<string> variableNames = null, HashSet<VariableState> varState = null, HashSet<VariableTransferReason> transferReason = null, ushort limit = 0);
        [OperationContract]
        long GetLastDataIdByMachine(string machine);

        [OperationContract]
        [Obsolete("Use " + nameof(GetVariableNamesByMachine) + "(...) instead")]
        Dictionary<string, uint> GetVariableNamesByTruck(string truck, DateTime fromDateTimeUTC, DateTime toDateTimeUTC);
        [OperationContract]
        Dictionary<string, uint> GetVariableNamesByMachine(string machine, DateTime fromDateTimeUTC, DateTime toDateTimeUTC);
        
        [OperationContract]
        [Obsolete("Use " + nameof(GetVariableStatisticsByMachine) + "(...) instead")]
        Dictionary<GCDStatisticKey, double?> GetVariableStatistics(string truck, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, string variableName);
        [OperationContract]
        Dictionary<GCDStatisticKey, double?> GetVariableStatisticsByMachine(string machine, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, string variableName);

        [OperationContract]
        [Obsolete("Use " + nameof(GetZippedCSVFileByMachine) + "(...) instead")]
        byte[] GetZippedCSVFileByTruck(string truck, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, HashSet<string> variableNames = null, HashSet<VariableState> varState = null, HashSet<VariableTransferReason> transferReason = null);
        [OperationContract]
        byte[] GetZippedCSVFileByMachine(string machine, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, HashSet<string> variableNames = null, HashSet<VariableState> varState = null, HashSet<VariableTransferReason> transferReason = null);

        /// <summary>
        /// By default there is no cpid list, the filter is SMDFilterFlags.None and the limit is
        /// 10000.
        /// </summary>
        [OperationContract]
        List<SMDMessageContainer> GetShortMessages(DateTime fromDateTimeUTC, DateTime toDateTimeUTC, List<string> cpids = null, SMDFilterFlags filter = SMDFilterFlags.None, ushort limit = 10000);
        /// <summary>
        /// Returns a uint, the same type GetShortMessageStatus takes as its message id.
        /// </summary>
        [OperationContract]
        uint SendShortMessage(string cpid, string message, string sender);
        [OperationContract]
        SMDMessageContainer GetShortMessageStatus(uint messageId);

        [OperationContract]
        int StoreData(string cpid, byte[] data);

        /// <summary>
        /// Ping and GetVersion take no arguments and let a client probe the service.
        /// </summary>
        [OperationContract]
        bool Ping();
        [OperationContract]
        Version GetVersion();
    }
}
