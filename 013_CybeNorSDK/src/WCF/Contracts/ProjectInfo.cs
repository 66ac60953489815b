/*
 * Holds one paving project's settings and status as exchanged with the service: the devices and
 * operator involved, layer thickness and paving width, station numbering, timing, a GPS coordinate
 * pair and screed widths. The private fields are the serialized members. The public properties
 * only read them or, inside the SDK assembly, write them. Members absent from an incoming message
 * stay at their type defaults.
 */
using System;
using System.Runtime.Serialization;

namespace CybeNor.SDK.WCF.Contracts {
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CybeNor.SDK.WCF")]
	public class ProjectInfo {
		[DataMember(Name = "DeviceID")]
		string m_DeviceID; // TabletPC

		[DataMember(Name = "OperatorName")]
		string m_OperatorName; // user name

		[DataMember(Name = "PaverID")]
		string m_PaverID; // CPID or customized device name

		[DataMember(Name = "Lift")]
		int m_Lift;

		[DataMember(Name = "LayerThickness")]
		double m_LayerThickness;

		[DataMember(Name = "PavingWidth")]
		double m_PavingWidth;

		/// <summary>
		/// StartStation, StartStationOffset, StationDistance and StationsAscending are stored
		/// independently; this class checks nothing about how they relate, for example a
		/// StationDistance of zero.
		/// </summary>
		[DataMember(Name = "StartStation")]
		int m_StartStation;

		[DataMember(Name = "StartStationOffset")]
		double m_StartStationOffset;

		[DataMember(Name = "StationDistance")]
		double m_StationDistance;

		[DataMember(Name = "StationsAscending")]
		bool m_StationsAscending;

		[DataMember(Name = "RoadwayID")]
		string m_RoadwayID; // ProjectDesignator

		[DataMember(Name = "StartLocation")]
		string m_StartLocation;

		[DataMember(Name = "IsFinished")]
		bool m_IsFinished;

		[DataMember(Name = "IsMarkedToDelete")]
		bool m_IsMarkedToDelete;

		[DataMember(Name = "IsFetched")]
		bool m_IsFetched;

		[DataMember(Name = "Comment")]
		string m_Comment;

		/// <summary>
		/// Nullable, so null can be sent where no coordinate is set; this keeps it distinct from
		/// 0.0, which is a valid coordinate. Check HasValue before use.
		/// </summary>
		[DataMember(Name = "GPSLatitude")]
		double? m_GPSLatitude;

		[DataMember(Name = "GPSLongitude")]
		double? m_GPSLongitude;

		/// <summary>
		/// Guid.Empty and DateTime.MinValue equal the types' default values, so these initializers
		/// give the same result as having none. They run only for instances made with the
		/// constructor, not for ones the serializer creates from a message.
		/// </summary>
		[DataMember(Name = "UniqueID")]
		Guid m_UniqueID = Guid.Empty;

		[DataMember(Name = "CreationDateUTC")]
		DateTime m_CreationDateUTC = DateTime.MinValue;
		
		[DataMember(Name = "LastUpdatedUTC")]
		DateTime m_LastUpdatedUTC = DateTime.MinValue;

		[DataMember(Name = "StartTimeUTC")]
		DateTime m_StartTimeUTC = DateTime.MinValue;

		/// <summary>
		/// Screed widths are unsigned 16-bit values, 0 to 65535, fixed per project here, while
		/// ThermalRowInfo carries VarioScreedWidthLeft and VarioScreedWidthRight per row.
		/// </summary>
		[DataMember(Name = "BaseScreedWidth")]
		ushort m_BaseScreedWidth;

		[DataMember(Name = "FixScreedWidthLeft")]
		ushort m_FixScreedWidthLeft;

		[DataMember(Name = "FixScreedWidthRight")]
		ushort m_FixScreedWidthRight;

		/// <summary>
		/// Internal and empty; the serializer fills instances from messages without calling it, and
		/// SDK code sets members through the internal setters.
		/// </summary>
		internal ProjectInfo() {
		}

		public Guid UniqueID {
			get { return m_UniqueID; }
			internal set { m_UniqueID = value; }
		}

		public DateTime CreationDateUTC {
			get { return m_CreationDateUTC; }
			internal set { m_CreationDateUTC = value; }
		}

		public DateTime LastUpdatedUTC {
			get { return m_LastUpdatedUTC; }
			internal set { m_LastUpdatedUTC = value; }
		}

		public string DeviceID {
			get { return m_DeviceID; }
			internal set { m_DeviceID = value; }
		}

		public string OperatorName {
			get { return m_OperatorName; }
			internal set { m_OperatorName = value; }
		}

		public string PaverID {
			get { return m_PaverID; }
			internal set { m_PaverID = value; }
		}

		public int Lift {
			get { return m_Lift; }
			internal set { m_Lift = value; }
		}

		public double LayerThickness {
			get { return m_LayerThickness; }
			internal set { m_LayerThickness = value; }
		}

		public double PavingWidth {
			get { return m_PavingWidth; }
			internal set { m_PavingWidth = value; }
		}

		public int StartStation {
			get { return m_StartStation; }
			internal set { m_StartStation = value; }
		}

		public double StartStationOffset {
			get { return m_StartStationOffset; }
			internal set { m_StartStationOffset = value; }
		}

		public double StationDistance {
			get { return m_StationDistance; }
			internal set { m_StationDistance = value; }
		}

		public bool StationsAscending {
			get { return m_StationsAscending; }
			internal set { m_StationsAscending = value; }
		}

		public string RoadwayID {
			get { return m_RoadwayID; }
			internal set { m_RoadwayID = value; }
		}

		public string StartLocation {
			get { return m_StartLocation; }
			internal set { m_StartLocation = value; }
		}

		public DateTime StartTimeUTC {
			get { return m_StartTimeUTC; }
			internal set { m_StartTimeUTC = value; }
		}

		/// <summary>
		/// IsFinished, IsFetched and IsMarkedToDelete are independent flags; nothing here prevents
		/// a combination such as finished and marked to delete at once.
		/// </summary>
		public bool IsFinished {
			get { return m_IsFinished; }
			internal set { m_IsFinished = value; }
		}

		public bool IsFetched {
			get { return m_IsFetched; }
			internal set { m_IsFetched = value; }
		}

		public bool IsMarkedToDelete {
			get { return m_IsMarkedToDelete; }
			internal set { m_IsMarkedToDelete = value; }
		}

		public string Comment {
			get { return m_Comment; }
			internal set { m_Comment = value; }
		}

		public double? GPSLatitude {
			get { return m_GPSLatitude; }
			internal set { m_GPSLatitude = value; }
		}

		public double? GPSLongitude {
			get { return m_GPSLongitude; }
			internal set { m_GPSLongitude = value; }
		}

		public ushort BaseScreedWidth {
			get { return m_BaseScreedWidth; }
			internal set { m_BaseScreedWidth = value; }
		}

		public ushort FixScreedWidthLeft {
			get { return m_FixScreedWidthLeft; }
			internal set { m_FixScreedWidthLeft = value; }
		}

		public ushort FixScreedWidthRight {
			get { return m_FixScreedWidthRight; }
			internal set { m_FixScreedWidthRight = value; }
		}
	}
}
