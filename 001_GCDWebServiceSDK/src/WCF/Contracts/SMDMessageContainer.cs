/*
 * Pairs a message with an optional answer as one data contract; the serializer fills both fields
 * directly, and code in this assembly builds instances through the checked constructor.
 */
namespace GCDWebService.SDK.WCF.Contracts
{
  using NLog;
  using System;
  using System.Runtime.Serialization;

  /// <summary>
  /// KnownType lets the serializer accept SMDMessage and SMDAnswer objects in this contract's
  /// members.
  /// </summary>
  [DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
  [KnownType(typeof(SMDMessage))]
  [KnownType(typeof(SMDAnswer))]
  public class SMDMessageContainer
  {
    #region Private Fields

    private static Logger s_Logger = LogManager.GetLogger( "SMDMessageContainer" );

    [DataMember(Name = "SMDMessage")]
    private SMDMessage m_Message;

    [DataMember(Name = "SMDAnswer")]
    private SMDAnswer m_Answer;

    #endregion Private Fields

    #region Private Constructors

    /// <summary>
    /// Private, so code outside the class cannot create a container without a message.
    /// </summary>
    private SMDMessageContainer()
    {
      // Nothing to do here.
    }

    #endregion Private Constructors

    #region Internal Constructors

    /// <summary>
    /// The message is required and a null one throws ArgumentNullException; the answer may be null.
    /// </summary>
    internal SMDMessageContainer( SMDMessage message, SMDAnswer answer )
    {

      if (message == null)
      {
        throw new ArgumentNullException("message");
      }

      this.m_Message = message;
      this.m_Answer = answer;

    }

    #endregion Internal Constructors

    #region Public Properties

    /// <summary>
    /// The public setter does not repeat the constructor's null check, so Message can be null after
    /// assignment.
    /// </summary>
    public SMDMessage Message
    {
      get { return m_Message; }
      set { m_Message = value; }
    }

    public SMDAnswer Answer
    {
      get { return m_Answer; }
      set { m_Answer = value; }
    }

    #endregion Public Properties

  }
}
