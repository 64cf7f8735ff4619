/*
 * Digit runs compare by value regardless of case, so Lot002b follows lot2 and Lot10 comes last;
 * true reverses.
 */
using AppBuilder.Utils;
using Xunit;

public class SortTests
{
	[Fact]
	public void FastQuickSortOrdersDigitRunsByValue()
	{
		string[] names = { "Lot10", "lot2", "Lot1", "Lot002b" };
		FastSort.FastQuickSort(ref names, false);
		Assert.Equal(new[] { "Lot1", "lot2", "Lot002b", "Lot10" }, names);
		FastSort.FastQuickSort(ref names, true);
		Assert.Equal(new[] { "Lot10", "Lot002b", "lot2", "Lot1" }, names);
	}
}
