/*
 * Pairs a required CPID with an optional truck alias as a data contract. The constructor rejects a
 * null or blank CPID with ArgumentException and stores the alias, which may be null, as Truck.
 */
using System;
using System.Runtime.Serialization;

namespace GCDWebService.SDK.WCF.Contracts
{
   [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
   public class TruckInfo
   {
      [DataMember(Name = "CPID")] private string m_CPID;
      [DataMember(Name = "Truck")] private string m_Truck;

      private TruckInfo()
      {
      }

      internal TruckInfo(string cpid, string alias)
      {
         if (string.IsNullOrWhiteSpace(cpid))
            throw new ArgumentException("The specified value can not be null or empty string.", "cpid");

         this.m_CPID = cpid;
         this.m_Truck = alias;
      }

      public string CPID
      {
         get { return m_CPID; }
      }

      public string Truck
      {
         get { return m_Truck; }
      }
   }
}
