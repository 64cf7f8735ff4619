/*
 * Sorts string, long and float arrays in place, ascending or, for strings, descending on request,
 * with every comparison going through Tools.Compare. Each public FastQuickSort overload runs an
 * insertion sort over the whole array. The fastQuickSort overloads are a recursive median-of-three
 * quicksort that leaves ranges of five or fewer elements unpartitioned, so within each such short
 * range the order can still be wrong until an insertion sort passes over it; the Swap overloads
 * serve that quicksort.
 */
namespace AppBuilder.Utils;

public class FastSort
{
    public static void Swap(string[] array, int left, int right)
    {
        var temp = array[left];
        array[left] = array[right];
        array[right] = temp;
    }


    /// <summary>
    /// Runs insertion sort over the whole array. Reverse order negates each
    /// comparison, and equal strings keep their order. An empty array gives hi0 = -1, so nothing
    /// happens.
    /// </summary>
    public static void FastQuickSort(ref string[] list, bool aReverse)
    {
        InsertionSort(list, 0, list.Length - 1, aReverse);
    }

    /// <summary>
    /// Sorts the inclusive range lo0..hi0: takes each element in turn, shifts earlier larger ones
    /// one slot right and drops it into the gap. Example: [c, a, b] becomes [a, c, b], then [a, b,
    /// c].
    /// </summary>
    internal static void InsertionSort(string[] list, int lo0, int hi0, bool aReverse)
    {
        int i;
        int j;
        string t;
        var wReverse = aReverse ? -1 : 1;

        for (i = lo0 + 1; i <= hi0; i++)
        {
            t = list[i];
            j = i;
            while (j > lo0 && Tools.Compare(list[j - 1], t) * wReverse > 0)
            {
                list[j] = list[j - 1];
                j--;
            }

            list[j] = t;
        }
    }

    internal static void InsertionSort(string[] list, int lo0, int hi0)
    {
        InsertionSort(list, lo0, hi0, false);
    }


    public static void Swap(long[] array, int left, int right)
    {
        var temp = array[left];
        array[left] = array[right];
        array[right] = temp;
    }

    public static void Swap(float[] array, int left, int right)
    {
        var temp = array[left];
        array[left] = array[right];
        array[right] = temp;
    }


    public static void FastQuickSort(ref long[] list)
    {
        InsertionSort(list, 0, list.Length - 1);
    }

    public static void FastQuickSort(ref float[] list)
    {
        InsertionSort(list, 0, list.Length - 1);
    }

    // list : data of long
    // l : start position of list
    // r : end position of list
    internal static void fastQuickSort(long[] list, int l, int r)
    {
        var M = 4; //insertion Sort가 빨라지는 cut off 지점
        int i;
        int j;
        // Only ranges of more than M + 1 elements are partitioned; for l = 0, r = 4 nothing
        // happens.
        if (r - l > M)
        {
            var m = (r + l) / 2;
            // These three compares leave list[l] <= list[m] <= list[r]; for l = 0, r = 9 the
            // middle is m = 4. Afterwards list[l] stops the downward scan and the pivot at r - 1
            // stops the upward one, so neither leaves the range.
            if (Tools.Compare(list[l], list[m]) > 0)
            {
                Swap(list, l, m);
            }

            if (Tools.Compare(list[l], list[r]) > 0)
            {
                Swap(list, l, r);
            }

            if (Tools.Compare(list[m], list[r]) > 0)
            {
                Swap(list, m, r);
            }

            j = r - 1;
            // The median moves to r - 1 and becomes pivot v; the scans then start just inside l
            // and r - 1.
            Swap(list, m, j);
            i = l;
            var v = list[j];
            while (true)
            {
                while (Tools.Compare(list[++i], v) < 0)
                {
                    continue;
                }

                while (Tools.Compare(list[--j], v) > 0)
                {
                    continue;
                }

                // Once the scans cross, everything left of i is <= v and everything right of j is
                // >= v.
                if (j < i)
                {
                    break;
                }

                Swap(list, i, j);
            }

            // Puts the pivot into its final slot i, then sorts l..j and i + 1..r separately.
            Swap(list, i, r - 1);
            fastQuickSort(list, l, j);
            fastQuickSort(list, i + 1, r);
        }
    }

    /// <summary>
    /// Same shifting insertion as the string version, always ascending.
    /// </summary>
    internal static void InsertionSort(long[] list, int lo0, int hi0)
    {
        int i;
        int j;
        long t;

        for (i = lo0 + 1; i <= hi0; i++)
        {
            t = list[i];
            j = i;
            while (j > lo0 && Tools.Compare(list[j - 1], t) > 0)
            {
                list[j] = list[j - 1];
                j--;
            }

            list[j] = t;
        }
    }

    // list : data of float
    // l : start position of list
    // r : end position of list
    internal static void fastQuickSort(float[] list, int l, int r)
    {
        // Same median-of-three partition as the long overload, applied to floats.
        var M = 4; //insertion Sort가 빨라지는 cut off 지점
        int i;
        int j;
        if (r - l > M)
        {
            var m = (r + l) / 2;
            if (Tools.Compare(list[l], list[m]) > 0)
            {
                Swap(list, l, m);
            }

            if (Tools.Compare(list[l], list[r]) > 0)
            {
                Swap(list, l, r);
            }

            if (Tools.Compare(list[m], list[r]) > 0)
            {
                Swap(list, m, r);
            }

            j = r - 1;
            Swap(list, m, j);
            i = l;
            var v = list[j];
            while (true)
            {
                while (Tools.Compare(list[++i], v) < 0)
                {
                    continue;
                }

                while (Tools.Compare(list[--j], v) > 0)
                {
                    continue;
                }

                if (j < i)
                {
                    break;
                }

                Swap(list, i, j);
            }

            Swap(list, i, r - 1);
            fastQuickSort(list, l, j);
            fastQuickSort(list, i + 1, r);
        }
    }

    internal static void InsertionSort(float[] list, int lo0, int hi0)
    {
        int i;
        int j;
        float t;

        for (i = lo0 + 1; i <= hi0; i++)
        {
            t = list[i];
            j = i;
            while (j > lo0 && Tools.Compare(list[j - 1], t) > 0)
            {
                list[j] = list[j - 1];
                j--;
            }

            list[j] = t;
        }
    }
}
