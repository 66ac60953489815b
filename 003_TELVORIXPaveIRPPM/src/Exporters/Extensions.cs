/*
 * Pairs each element of a sequence with its zero-based position as an IndexedEntry; the exporters
 * use this to number lines from 1. An empty source returns an empty list, and any other source is
 * enumerated by Any, Count and Zip in turn.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELVORIX.PaveIR.PPM.Exporters
{
  internal static class Extensions
  {
    public static IEnumerable<IndexedEntry<T>> ToIndexedList<T>(this IEnumerable<T> value)
    {
      if (!value.Any())
      {
        return new List<IndexedEntry<T>>();
      }
      var count = value.Count();
      return Enumerable.Range(0, count).Zip(value, (i, v) => new IndexedEntry<T>(i, v));
    }
  }

  internal class IndexedEntry<T>
  {
    public int Index { get; set; }

    public T Item { get; set; }

    public IndexedEntry(int index, T item)
    {
      this.Index = index;
      this.Item  = item;
    }
  }
}
