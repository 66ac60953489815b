/*
 * Describes one participant and its connection and service-support state as exchanged with the
 * service. Each private field is the serialized member, and its wire name can differ from the
 * public property. The setters are internal, so only the SDK assembly can fill in or update an
 * instance. Two obsolete properties are kept as aliases over the same fields as their
 * replacements.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CybeNor.SDK.WCF.Contracts {
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CybeNor.SDK.WCF")]
	public sealed class ParticipantInformation {
		[DataMember(Name = "UniqueID")]
		Guid m_Id;

		/// <summary>
		/// Sent and received under the wire name "Name", while the current property is CPID;
		/// changing this Name value would stop the field from matching the service's messages.
		/// </summary>
		[DataMember(Name = "Name")]
		string m_CPID;

		[DataMember(Name = "Alias")]
		string m_Alias;

		[DataMember(Name = "SerialNumber")]
		string m_SerialNumber;

		[DataMember(Name = "FirstConnected")]
		DateTime m_FirstConnected;

		[DataMember(Name = "LastConnected")]
		DateTime m_LastConnected;

		[DataMember(Name = "FirmwareVersion")]
		string m_FirmwareVersion;

		[DataMember(Name = "IsConnected")]
		bool m_IsConnected;

		[DataMember(Name = "IsRemoteServiceConnected")]
		bool m_IsRemoteServiceConnected;

		[DataMember(Name = "IsPostBoxConnected")]
		bool m_IsPostBoxConnected;

		[DataMember(Name = "SupportsRemoteService")]
		bool m_SupportsRemoteService;

		[DataMember(Name = "SupportsPostBoxService")]
		bool m_SupportsPostBoxService;

		[DataMember(Name = "ParticipantType")]
		string m_ParticipantType;

		[DataMember(Name = "DeviceType")]
		string m_DeviceType;

		[DataMember(Name = "AdditionalProperties")]
		Dictionary<string, string> m_AdditionalProperties;

		/// <summary>
		/// Internal, so outside code cannot create instances. The data contract serializer does not
		/// run this constructor when it reads a message, so members missing from the message stay
		/// at their type defaults.
		/// </summary>
		internal ParticipantInformation() {
		}

		/// <summary>
		/// Reads and writes the same m_Id field as Id, so setting either one changes both; Name and
		/// CPID share m_CPID in the same way.
		/// </summary>
		[Obsolete ("Use Id instead")]
		public Guid UniqueID {
			get { return m_Id; }
			internal set { m_Id = value; }
		}

		public Guid Id {
			get { return m_Id; }
			internal set { m_Id = value; }
		}

		[Obsolete("Obsolete, please use CPID instead.")]
		public string Name {
			get { return m_CPID; }
			internal set { m_CPID = value; }
		}

		public string CPID {
			get { return m_CPID; }
			internal set { m_CPID = value; }
		}

		public string Alias {
			get { return m_Alias; }
			internal set { m_Alias = value; }
		}

		public string SerialNumber {
			get { return m_SerialNumber; }
			internal set { m_SerialNumber = value; }
		}
			
		public DateTime FirstConnected {
			get { return m_FirstConnected; }
			internal set { m_FirstConnected = value; }
		}

		public DateTime LastConnected {
			get { return m_LastConnected; }
			internal set { m_LastConnected = value; }
		}

		public string FirmwareVersion {
			get { return m_FirmwareVersion; }
			internal set { m_FirmwareVersion = value; }
		}
		
		public bool IsConnected {
			get { return m_IsConnected; }
			internal set { m_IsConnected = value; }
		}
		
		public bool IsRemoteServiceConnected {
			get { return m_IsRemoteServiceConnected; }
			internal set { m_IsRemoteServiceConnected = value; }
		}
		
		public bool IsPostBoxConnected {
			get { return m_IsPostBoxConnected; }
			internal set { m_IsPostBoxConnected = value; }
		}
		
		public bool SupportsRemoteService {
			get { return m_SupportsRemoteService; }
			internal set { m_SupportsRemoteService = value; }
		}
		
		public bool SupportsPostBoxService {
			get { return m_SupportsPostBoxService; }
			internal set { m_SupportsPostBoxService = value; }
		}

		public string ParticipantType {
			get { return m_ParticipantType; }
			internal set { m_ParticipantType = value; }
		}
		
		public string DeviceType {
			get { return m_DeviceType; }
			internal set { m_DeviceType = value; }
		}

		/// <summary>
		/// Returns the stored dictionary itself, so a caller's changes show up in this object; it
		/// is null when nothing was assigned or received.
		/// </summary>
		public Dictionary<string, string> AdditionalProperties {
			get { return m_AdditionalProperties; }
			internal set { m_AdditionalProperties = value; }
		}
	}
}
