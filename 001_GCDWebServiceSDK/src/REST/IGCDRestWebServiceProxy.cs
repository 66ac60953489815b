using System;
using System.Collections.Generic;
using CybeNor.SDK;
using GCDWebService.SDK.WCF.Contracts;

namespace GCDWebService.SDK.REST
{
	/// <summary>
	/// Client-side contract used through the client's Proxy; the zipped CSV arrives as a
	/// MediaFileResult whose FileData holds the archive bytes.
	/// </summary>
	public interface IGCDRestWebServiceProxy
    {
        #region Participant Specific

        /// <summary>
        /// Returns a list of all CPIDs stored in the system.
        /// </summary>
        /// <returns></returns>
        List<string> GetCPIDs();

        /// <summary>
        /// Returns all participant informations about the specific cpid
        /// </summary>
        /// <param name="cpid"></param>
        /// <returns></returns>
        ParticipantInformation GetParticipantInfo(string cpid);

        /// <summary>
        /// Returns all participant informations.
        /// </summary>
        /// <param name="machine"></param>
        /// <returns></returns>
        ParticipantInformation GetParticipantInfoByMachine(string machine);

        /// <summary>
        /// Returns all participant informations
        /// </summary>
        /// <returns></returns>
        List<ParticipantInformation> GetParticipantInfos();

		/// <summary>
		/// Returns a list of machine names, which have stored data
		/// </summary>
		/// <returns></returns>
		List<string> GetMachinesWithData();

		/// <summary>
		/// Request method to retrieve GCD data from SOPC-Sever
		/// </summary>
		/// <param name="machine">unique machine indentifier</param>
		/// <param name="fromDateTimeUTC">start timestamp</param>
		/// <param name="toDateTimeUTC">end timestamp</param>
		/// <param name="variableNames">can be used to specify a variable filter. If null every variable that is in the specified time span is returned.</param>
		/// <param name="varState">can be used to specify a variable filter for specific variable states</param>
		/// <param name="transferReason">can be used to specify a variable filter for specific transfer reasons. If null every variable that is in the specified transfer reason span is returned.</param>
		/// <param name="limit">limits the maximum amount of gcd data returned. Default = 100</param>
		/// <returns>Returns a list of CCDVarData</returns>
		List<GCDVarData> GetDataByMachine(string machine, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, string[] variableNames = null, VariableState[] varState = null, VariableTransferReason[] transferReason = null, ushort limit = 100);

		/// <summary>
		/// Request method to retrieve GCD data from SOPC-Sever
		/// </summary>
		/// <param name="machine">unique machine indentifier</param>
		/// <param name="fromId">start timestamp</param>
		/// <param name="toId">end timestamp</param>
		/// <param name="variableNames">can be used to specify a variable filter. If null every  variable that is in the specified time span is returned.</param>
		/// <param name="varState">can be used to specify a variable filter for specific variable states</param>
		/// <param name="transferReason">can be used to specify a variable filter for specific transfer reasons. If null every variable that is in the specified transfer reason span is returned.</param>
		/// <param name="limit">limits the maximum amount of gcd data returned. Default = 100</param>
		/// <returns>Returns a list of GCDVarData</returns>
		List<GCDVarData> GetDataWithinIdsByMachine(string machine, long fromId, long toId, string[] variableNames = null, VariableState[] varState = null, VariableTransferReason[] transferReason = null, ushort limit = 100);

		/// <summary>
		/// Returns the max collected DataId by machine
		/// </summary>
		/// <param name="machine"></param>
		/// <returns></returns>
		long GetLastDataIdByMachine(string machine);

		/// <summary>
		/// Returns all variable names for a specified period
		/// </summary>
		/// <param name="machine"></param>
		/// <param name="fromDateTimeUTC"></param>
		/// <param name="toDateTimeUTC"></param>
		/// <returns></returns>
		Dictionary<string, uint> GetVariableNamesByMachine(
					 string machine,
					 DateTime fromDateTimeUTC,
					 DateTime toDateTimeUTC);

		/// <summary>
		/// Returns a dictionary with available statistics from stored values for the specified time slot
		/// </summary>
		/// <param name="machine"></param>
		/// <param name="fromDateTimeUTC"></param>
		/// <param name="toDateTimeUTC"></param>
		/// <param name="variableName"></param>
		/// <returns></returns>
		Dictionary<GCDStatisticKey, double?> GetVariableStatisticsByMachine(
				  string machine,
				  DateTime fromDateTimeUTC,
				  DateTime toDateTimeUTC,
				  string variableName);

		/// <summary>
		/// Returns a zipped archive containing all gcd data from the specified query as CSV file.
		/// </summary>
		/// <param name="machine">unique machine indentifier</param>
		/// <param name="fromDateTimeUTC">start timestamp</param>
		/// <param name="toDateTimeUTC">end timestamp</param>
		/// <param name="variableNames">can be used to specify a variable name filter.</param>
		/// <param name="varState">can be used to specify a variable filter for specific variable states</param>
		/// <param name="transferReason">can be used to specify a variable filter for specific transfer reasons</param>
		/// <returns>A zip archive</returns>
		MediaFileResult GetZippedCSVFileByMachine(
					  string machine,
					  DateTime fromDateTimeUTC,
					  DateTime toDateTimeUTC,
					  string[] variableNames = null,
					  VariableState[] varState = null,
					  VariableTransferReason[] transferReason = null);
		#endregion
		#region SMD
		/// <summary>
		/// Returns short Message Container from selected time slot. 
		/// The Short Message contains a collection containing actual send status(es) of the short message.
		/// </summary>
		/// <param name="fromDateTimeUTC"></param>
		/// <param name="toDateTimeUTC"></param>
		/// <param name="cpids">can be used to filter messages by a used cpid. If null every message in time span will be returned</param>
		/// <param name="filter"></param>
		/// <param name="limit"></param>
		/// <returns></returns>
		List<SMDMessageContainer> GetShortMessages(DateTime fromDateTimeUTC, DateTime toDateTimeUTC, string[] cpids = null, SMDFilterFlags filter = SMDFilterFlags.None, ushort limit = 10000);

        /// <summary>
        /// send a len limited (100 chars) messag  e.g. to MoniBoard
        /// </summary>
        /// <param name="cpid">the cpid the message is intended to be sent to</param>
        /// <param name="message">message string (max len = SHORT_MESSAGE_MAX_LENGTH/>)</param>
        /// <param name="sender">sender string (max len = USER_NAME_MAX_LENGTH/>). If sender is null the server will use the Service User as sender identifier</param>
        /// <returns>message id. Can be used to query for the message status</returns>
        uint SendShortMessage(string cpid, string message, string sender);

        /// <summary>
        /// Returns a short message container with actual send status(es). Can be used after a message has been sent and the sending status is to be checked.
        /// </summary>
        /// <param name="messageId">Message id the corresponding container should be returned for.</param>
        /// <returns></returns>
        SMDMessageContainer GetShortMessageStatus(uint messageId);
		#endregion
		#region data
		/// <summary>
		/// request to store GCD data to SOPC-Server
		/// </summary>
		/// <param name="cpid">unique consumer parameteridentifer</param>
		/// <param name="data">the data to be stored</param>
		/// <returns>0 on sucess</returns>
		int StoreData(string cpid, byte[] data);
		#endregion
		#region functions
		/// <summary>
		/// To verify if the server is reachable
		/// </summary>
		/// <returns></returns>
		bool Ping();

		/// <summary>
		/// Returns the version number of the service
		/// </summary>
		/// <returns></returns>
		string GetVersion();
		#endregion
	}
}
