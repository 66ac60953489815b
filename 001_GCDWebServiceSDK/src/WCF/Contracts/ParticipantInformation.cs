/*
 * Describes one participant as a data contract: the serializer reads and writes the private fields
 * under the listed member names and namespace, while the public properties expose them read-only
 * to code outside this assembly. Alias and Machine share one field, and nothing here converts or
 * validates the values, so they are whatever the sender supplied.
 */
namespace GCDWebService.SDK.WCF.Contracts
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  /// <summary>
  /// The contract namespace and each member Name form the wire format, so changing either breaks
  /// exchange with peers that use the existing names, while renaming the C# fields or properties
  /// does not.
  /// </summary>
  [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
  public sealed class ParticipantInformation
  {
    #region Private Fields

    [DataMember(Name = "UniqueID")]
    private Guid m_Id;

    [DataMember(Name = "CPID")]
    private string m_CPID;

    /// <summary>
    /// Stored under the wire name Machine; both the Alias and the Machine properties read and write
    /// this single field, so setting one changes the other.
    /// </summary>
    [DataMember(Name = "Machine")]
    private string m_Alias;

    [DataMember(Name = "SerialNumber")]
    private string m_SerialNumber;

    [DataMember(Name = "FirstConnected")]
    private DateTime m_FirstConnected;

    [DataMember(Name = "LastConnected")]
    private DateTime m_LastConnected;

    [DataMember(Name = "FirmwareVersion")]
    private string m_FirmwareVersion;

    [DataMember(Name = "IsConnected")]
    private bool m_IsConnected;

    [DataMember(Name = "IsRemoteServiceConnected")]
    private bool m_IsRemoteServiceConnected;

    [DataMember(Name = "IsPostBoxConnected")]
    private bool m_IsPostBoxConnected;

    [DataMember(Name = "SupportsRemoteService")]
    private bool m_SupportsRemoteService;

    [DataMember(Name = "SupportsPostBoxService")]
    private bool m_SupportsPostBoxService;

    [DataMember(Name = "ParticipantType")]
    private string m_ParticipantType;

    [DataMember(Name = "DeviceType")]
    private string m_DeviceType;

    /// <summary>
    /// Stays null unless it is set in code or present in the received data, so callers should check
    /// it before reading entries.
    /// </summary>
    [DataMember(Name = "AdditionalProperties")]
    private Dictionary<string, string> m_AdditionalProperties;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Internal, so only code in this assembly or the deserializer creates instances; the
    /// constructor leaves every field at its default, which is an empty Guid, null strings,
    /// DateTime.MinValue and false.
    /// </summary>
    internal ParticipantInformation()
    {
      // Nothing to do here at the moment.
    }

    #endregion

    #region Public Properties

    public Guid Id
    {
      get { return m_Id; }

      internal set { m_Id = value; }
    }

    public string CPID
    {
      get { return m_CPID; }

      internal set { m_CPID = value; }
    }

    public string Alias
    {
      get { return m_Alias; }

      internal set { m_Alias = value; }
    }

    /// <summary>
    /// Same field and same value as Alias, under the name used on the wire.
    /// </summary>
    public string Machine
    {
      get { return m_Alias; }

      internal set { m_Alias = value; }
    }

    public string SerialNumber
    {
      get { return m_SerialNumber; }

      internal set { m_SerialNumber = value; }
    }

    public DateTime FirstConnected
    {
      get { return m_FirstConnected; }

      internal set { m_FirstConnected = value; }
    }

    public DateTime LastConnected
    {
      get { return m_LastConnected; }

      internal set { m_LastConnected = value; }
    }

    public string FirmwareVersion
    {
      get { return m_FirmwareVersion; }
      internal set { m_FirmwareVersion = value; }
    }

    public bool IsConnected
    {
      get { return m_IsConnected; }

      internal set { m_IsConnected = value; }
    }

    public bool IsRemoteServiceConnected
    {
      get { return m_IsRemoteServiceConnected; }

      internal set { m_IsRemoteServiceConnected = value; }
    }

    public bool IsPostBoxConnected
    {
      get { return m_IsPostBoxConnected; }

      internal set { m_IsPostBoxConnected = value; }
    }

    public bool SupportsRemoteService
    {
      get { return m_SupportsRemoteService; }

      internal set { m_SupportsRemoteService = value; }
    }

    public bool SupportsPostBoxService
    {
      get { return m_SupportsPostBoxService; }

      internal set { m_SupportsPostBoxService = value; }
    }

    public string ParticipantType
    {
      get { return m_ParticipantType; }

      internal set { m_ParticipantType = value; }
    }

    public string DeviceType
    {
      get { return m_DeviceType; }

      internal set { m_DeviceType = value; }
    }

    public Dictionary<string, string> AdditionalProperties
    {
      get { return m_AdditionalProperties; }

      internal set { m_AdditionalProperties = value; }
    }

    #endregion
  }
}
