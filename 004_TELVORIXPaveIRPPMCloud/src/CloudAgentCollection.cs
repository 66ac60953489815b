/*
 * Wraps a List of cloud agents as an ICollection, adding lookup by agent name and null checks on
 * Add. Agents stay in insertion order, and the name indexer searches them in that order.
 */
using System.Collections.Generic;

namespace TELVORIX.PaveIR.PPM.Cloud
{
  public class CloudAgentCollection : ICollection<CloudAgent_Base>
  {
    #region Member variables
    private readonly List<CloudAgent_Base> m_InternalList = new List<CloudAgent_Base>();
    #endregion


    #region Interface ICollection<CloudAgent_Base> implementation

    /// <summary>
    /// Scans the list in order and compares each agent's Name using String.Equals, which is
    /// case-sensitive and ordinal. It returns the first match, so an agent sharing a name with an
    /// earlier one is never found here. It returns null when no agent matches.
    /// </summary>
    public CloudAgent_Base this[string cloudName]
    {
      get {
        lock (m_InternalList) {
          foreach (CloudAgent_Base agent in m_InternalList) {
            if (agent.Name.Equals(cloudName))
              return agent;
          }
        }

        // return null if not found.
        return null;
      }
    }

    /// <summary>
    /// Rejects a null agent or one whose Data is null. It does not check for duplicate references
    /// or duplicate names; those are simply appended.
    /// </summary>
    public void Add(CloudAgent_Base item)
    {
      if (item == null)
        throw new System.ArgumentNullException("CloudAgent must be not null.");

      if (item.Data == null)
        throw new System.ArgumentNullException("CloudAgent.Data must be not null.");

      m_InternalList.Add(item);
    }

    public void Clear()
    {
      m_InternalList.Clear();
    }

    public bool Contains(CloudAgent_Base item)
    {
      return m_InternalList.Contains(item);
    }

    public void CopyTo(CloudAgent_Base[] array, int arrayIndex)
    {
      m_InternalList.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get {
        return m_InternalList.Count;
      }
    }

    public bool IsReadOnly
    {
      get {
        return false;
      }
    }

    public bool Remove(CloudAgent_Base item)
    {
      return m_InternalList.Remove(item);
    }
    #endregion


    #region Interface IEnumerable<CloudAgent_Base> implementation
    /// <summary>
    /// Hands out the live list's enumerator, so adding or removing agents during a foreach makes it
    /// throw.
    /// </summary>
    public System.Collections.Generic.IEnumerator<CloudAgent_Base> GetEnumerator()
    {
      return m_InternalList.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      // NOTE: This is a method from the interface IEnumerable (not the generic IEnumerable<T>)
      return m_InternalList.GetEnumerator();
    }
    #endregion
  }
}
