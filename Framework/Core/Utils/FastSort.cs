using System;

namespace Core.Utils
{
  public static class FastSort
  {
    /// <summary>Sorts the strings in place by ordinal comparison, ascending or descending.</summary>
    public static void FastQuickSort(ref string[] aItems, bool aAscending)
    {
      Array.Sort(aItems, StringComparer.Ordinal);
      if (!aAscending)
        Array.Reverse(aItems);
    }
  }
}
