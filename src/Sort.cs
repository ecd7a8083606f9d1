/*
 * Sorts any IList in place by quicksort with a caller-given order test. The private overload
 * partitions a range around its middle element and recurses only into the smaller side, looping on
 * the larger.
 */
using System;
using System.Collections.Generic;

public static class Sort
{
    /// <summary>
    /// Quicksort in place. greater(a, b) is true when a belongs after b, so (a, b) => a > b sorts
    /// ascending.
    /// </summary>
    public static void QuikSort<T>(IList<T> list, Func<T, T, bool> greater)
    {
        QuikSort(list, greater, 0, list.Count - 1);
    }

    private static void QuikSort<T>(IList<T> list, Func<T, T, bool> greater, int low, int high)
    {
        // Recursing on the smaller part keeps stack depth near log2 of the count; an empty or
        // one-item range skips the loop.
        while (low < high)
        {
            int pivotIndex = Partition(list, greater, low, high);
            if (pivotIndex - low < high - pivotIndex)
            {
                QuikSort(list, greater, low, pivotIndex - 1);
                low = pivotIndex + 1;
            }
            else
            {
                QuikSort(list, greater, pivotIndex + 1, high);
                high = pivotIndex - 1;
            }
        }
    }

    private static int Partition<T>(IList<T> list, Func<T, T, bool> greater, int low, int high)
    {
        Swap(list, (low + high) / 2, high);
        T pivot = list[high];
        int store = low;
        for (int i = low; i < high; i++)
        {
            // Items the pivot is greater than move left, equal items stay right; the swaps can
            // reorder equal items.
            if (greater(pivot, list[i]))
            {
                Swap(list, i, store);
                store++;
            }
        }
        Swap(list, store, high);
        return store;
    }

    private static void Swap<T>(IList<T> list, int a, int b)
    {
        T temp = list[a];
        list[a] = list[b];
        list[b] = temp;
    }
}
