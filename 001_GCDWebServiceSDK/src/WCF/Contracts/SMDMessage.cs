/*
 * Describes a text message with a CPID, an optional truck, a sender, a timestamp and a delivery
 * flag as a data contract. The constructor validates and normalises the text fields, and
 * afterwards only MessageId can still be changed, and only inside the assembly.
 */
using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace GCDWebService.SDK.WCF.Contracts
{
   [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
   public class SMDMessage
   {
      [DataMember(Name = "MessageId")] private uint m_MessageId;
      [DataMember(Name = "Truck")] private string m_Truck;
      [DataMember(Name = "CPID")] private string m_CPID;
      [DataMember(Name = "DateTimeUTC")] private DateTime m_DateTimeUTC;
      [DataMember(Name = "DataTimeUTCOffset")] private short m_DataTimeUTCOffset;
      [DataMember(Name = "Message")] private string m_Message;
      [DataMember(Name = "Sender")] private string m_Sender;
      /// <summary>
      /// False unless the caller passes delivered as true.
      /// </summary>
      [DataMember(Name = "Delivered")] private bool m_Delivered;

      private SMDMessage()
      {
      }

      /// <summary>
      /// cpid and sender must be non-blank and message non-null, while truck may be null. The
      /// length limits are 30 for cpid and truck, 160 for message and 20 for sender, and cpid and
      /// truck are measured as given, without trimming.
      /// </summary>
      internal SMDMessage(uint messageId, string cpid, string truck, DateTime dateTimeUTC, short dataTimeUTCOffset,
                          string message, string sender, bool delivered = false)
      {
         if (string.IsNullOrWhiteSpace(cpid))
            throw new ArgumentException("The specified parameter can not be null or empty string.", "cpid");

         if (string.IsNullOrWhiteSpace(sender))
            throw new ArgumentException("The specified parameter can not be null or empty string.", "sender");

         if (message == null)
            throw new ArgumentNullException("message");

         if (cpid.Length > 30)
            throw new ArgumentOutOfRangeException("cpid",
                                                  "The specified parameter is limited to a maximum range of 30 chars.");

         if (truck != null && truck.Length > 30)
            throw new ArgumentOutOfRangeException("truck",
                                                  "The specified parameter is limited to a maximum range of 30 chars.");

         // Whitespace runs collapse to one space before the length check, so "  Hi \n\n there "
         // becomes "Hi there" (8 characters), and padded text can pass the 160 limit. A message of
         // only spaces becomes empty and is accepted.
         message = Regex.Replace(message.Trim(), @"\s+", " ");
         if (message.Length > 160)
            throw new ArgumentOutOfRangeException("message",
                                                  "The specified parameter is limited to a maximum range of 160 chars.");

         // Same normalisation for sender; it can't end up empty, because blank senders were
         // rejected above.
         sender = Regex.Replace(sender.Trim(), @"\s+", " ");
         if (sender.Length > 20)
            throw new ArgumentOutOfRangeException("sender",
                                                  "The specified parameter is limited to a maximum range of 20 chars.");

         this.m_MessageId = messageId;
         this.m_CPID = cpid;
         this.m_Truck = truck;
         // Sub-second ticks are dropped to keep second resolution, as in SMDAnswer.
         this.m_DateTimeUTC = dateTimeUTC.AddTicks(-(dateTimeUTC.Ticks % TimeSpan.TicksPerSecond));
         this.m_DataTimeUTCOffset = dataTimeUTCOffset;
         this.m_Message = message;
         this.m_Sender = sender;
         this.m_Delivered = delivered;
      }

      public uint MessageId
      {
         get { return m_MessageId; }
         internal set { m_MessageId = value; }
      }

      public string CPID
      {
         get { return m_CPID; }
      }

      public string Truck
      {
         get { return m_Truck; }
      }

      public short DataTimeUTCOffset
      {
         get { return m_DataTimeUTCOffset; }
      }

      public DateTime DateTimeUTC
      {
         get { return m_DateTimeUTC; }
      }

      public string Message
      {
         get { return m_Message; }
      }

      public string Sender
      {
         get { return m_Sender; }
      }

      public bool Delivered
      {
         get { return m_Delivered; }
      }
   }
}
