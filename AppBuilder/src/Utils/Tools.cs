/*
 * Holds small static helpers for character checks and comparisons, including a string comparison
 * done by a Windows shell function.
 */
using System;
using System.Runtime.InteropServices;

namespace AppBuilder.Utils
{
	public class Tools
	{
		/// <summary>
		/// Returns true only for the characters '1' through '9'; '0' and every other character give
		/// false.
		/// </summary>
		public static bool IsDigit(char c)
		{
			if (c.Equals('1') || c.Equals('2') || c.Equals('3') || c.Equals('4') ||
				c.Equals('5') || c.Equals('6') || c.Equals('7') || c.Equals('8') ||
				c.Equals('9'))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns 1 when num1 is smaller and -1 when it is larger: Compare(2, 5) gives 1. A sort
		/// using it orders values from largest to smallest.
		/// </summary>
		public static int Compare(long num1, long num2)
		{
			if (num1 == num2)
				return 0;
			else if (num1 < num2)
				return 1;
			else
				return -1;
		}

		/// <summary>
		/// A NaN on either side fails both tests and yields -1.
		/// </summary>
		public static float Compare(float num1, float num2)
		{
			if (num1 == num2)
				return 0;
			else if (num1 < num2)
				return 1;
			else
				return -1;
		}

		public static int Compare(string s1, string s2)
		{
			// A null on either side compares as equal.
			if (s1 == null)
				return 0;

			if (s2 == null)
				return 0;

			return AlphanumericComparer.Compare( s1, s2 );
		}
		public class AlphanumericComparer
		{
			/// <summary>
			/// StrCmpLogicalW compares runs of digits by numeric value, so "file2" sorts before
			/// "file10". It exists only on Windows.
			/// </summary>
			[DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
			static extern int StrCmpLogicalW(string s1, string s2);

			public static int Compare(string x, string y)
			{
				//http://stackoverflow.com/questions/248603/win32-directory-listing-sorted-like-windows-explorer/510646#510646
				return StrCmpLogicalW(x, y);
			}
		}
	}
}
