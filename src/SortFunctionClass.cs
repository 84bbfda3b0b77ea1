/*
 * Sorts strings in place with a recursive middle-pivot quicksort whose comparer orders names by
 * their trailing number. Compare strips trailing digits from both strings. Only when both had
 * digits and the remaining text is equal does it compare the numbers, first by digit count after
 * leading zeros are dropped and then digit by digit. Every other pair is compared ordinally.
 */
using System;

namespace UniversalProject
{
    /// <summary>
    /// 排序函数。
    /// </summary>
    public static class SortFunctionClass
    {
        static readonly char[] digits = "0123456789".ToCharArray();

        /// <summary>
        /// 快速排序，递增。末尾数字前的文字相同的两个名字按数字大小比较（COM2在COM10之前），
        /// 其余按字符比较。null或空数组不变。
        /// </summary>
        public static void QuickSort(string[] array)
        {
            if (array == null || array.Length == 0) return;
            QuickSort(array, 0, array.Length - 1);
        }

        /// <summary>
        /// i and j move toward each other, swapping pairs that sit on the wrong side of the pivot
        /// value; afterwards [low..j] and [i..high] are sorted separately. The pivot string is held
        /// in a local, so swaps that move it do not change the value compared against.
        /// </summary>
        static void QuickSort(string[] array, int low, int high)
        {
            string pivot = array[(low + high) / 2];
            int i = low;
            int j = high;
            while (i <= j)
            {
                while (Compare(array[i], pivot) < 0) i++;
                while (Compare(array[j], pivot) > 0) j--;
                if (i <= j)
                {
                    string tmp = array[i];
                    array[i] = array[j];
                    array[j] = tmp;
                    i++;
                    j--;
                }
            }
            if (low < j) QuickSort(array, low, j);
            if (i < high) QuickSort(array, i, high);
        }

        static int Compare(string a, string b)
        {
            // For example, "COM10" gives "COM", while "ABC" is unchanged because it has no
            // trailing digits.
            string aText = a.TrimEnd(digits);
            string bText = b.TrimEnd(digits);
            // If either name has no trailing number, or the texts differ, the ordinal comparison
            // at the end decides, so "ABC" sorts before "COM1".
            if (aText.Length < a.Length && bText.Length < b.Length && aText == bText)
            {
                // 去掉前导0后，位数多的数字大；位数相同时逐位比较。
                string aNumber = a.Substring(aText.Length).TrimStart('0');
                string bNumber = b.Substring(bText.Length).TrimStart('0');
                // For "COM2" against "COM10" the numbers are "2" and "10"; their lengths give 1 −
                // 2 = −1, so COM2 comes first.
                if (aNumber.Length != bNumber.Length) return aNumber.Length - bNumber.Length;
                int result = String.CompareOrdinal(aNumber, bNumber);
                // Equal values with different leading zeros, such as "COM02" and "COM2", fall
                // through to the ordinal comparison, which still gives a definite order.
                if (result != 0) return result;
            }
            return String.CompareOrdinal(a, b);
        }
    }
}
