/*
 * Carries a reply to an SMDMessage as a data contract, holding the reply text, a timestamp cut to
 * whole seconds, a UTC offset and an error code that stays settable inside the assembly. Create
 * passes its arguments to the constructor, which checks the text before storing anything.
 */
using System;
using System.Runtime.Serialization;

namespace GCDWebService.SDK.WCF.Contracts
{
   [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
   [KnownType(typeof (SMDMessage))]
   public class SMDAnswer
   {
      [DataMember(Name = "SMDMessage")] private SMDMessage m_Message;
      [DataMember(Name = "Answer")] private string m_Answer;
      [DataMember(Name = "DateTimeUTC")] private DateTime m_DateTimeUTC;
      [DataMember(Name = "DataTimeUTCOffset")] private short m_DataTimeUTCOffset;
      [DataMember(Name = "ErrorCode")] private uint m_ErrorCode;

      private SMDAnswer()
      {
      }

      /// <summary>
      /// Rejects a blank answer with ArgumentNullException and one over 160 characters with
      /// ArgumentOutOfRangeException; the message itself is not checked and may be null.
      /// </summary>
      internal SMDAnswer(SMDMessage message, string answer, DateTime dateTimeUTC, short dateTimeOffset,
                         uint errorCode = 0)
      {
         if (string.IsNullOrWhiteSpace(answer))
            throw new ArgumentNullException("answer");

         if (answer.Length > 160)
            throw new ArgumentOutOfRangeException("answer",
                                                  "The specified parameter is limited to a maximum range of 160 chars.");

         this.m_Message = message;
         this.m_Answer = answer;
         this.m_DataTimeUTCOffset = dateTimeOffset;
         // Drops the sub-second ticks, so 12:00:05.7 is stored as 12:00:05; the DateTimeKind is
         // kept.
         this.m_DateTimeUTC = dateTimeUTC.AddTicks(-(dateTimeUTC.Ticks % TimeSpan.TicksPerSecond));
         this.m_ErrorCode = errorCode;
      }

      internal static SMDAnswer Create(SMDMessage message, string answer, DateTime dateTimeUTC, short dateTimeOffset,
                                       uint errorCode = 0)
      {
         SMDAnswer smdAnswer = new SMDAnswer(message, answer, dateTimeUTC, dateTimeOffset, errorCode);
         return smdAnswer;
      }

      public SMDMessage Message
      {
         get { return m_Message; }
      }

      public string Answer
      {
         get { return m_Answer; }
      }

      public DateTime DateTimeUTC
      {
         get { return m_DateTimeUTC; }
      }

      public short DataTimeUTCOffset
      {
         get { return m_DataTimeUTCOffset; }
      }

      /// <summary>
      /// Defaults to 0 when the constructor gets no error code.
      /// </summary>
      public uint ErrorCode
      {
         get { return m_ErrorCode; }
         internal set { m_ErrorCode = value; }
      }
   }
}
