/*
 * Checks IdleNumber's arithmetic through threeDigitValues, which hold the least significant group
 * first and keep each group in 0–999.
 */
using Xunit;

public class IdleNumberTests
{
    [Fact]
    public void AddingAndSubtractingCarryAndBorrowAcrossThreeDigitGroups()
    {
        var n = new IdleNumber(999);
        n.AddNumber(2);
        // 999 + 2 = 1001, stored as [1, 1].
        Assert.Equal(new[] { 1, 1 }, n.threeDigitValues);

        n.AddNumber(new IdleNumber(999999));
        // 1001 + 999999 = 1001000, so [0, 1, 1].
        Assert.Equal(new[] { 0, 1, 1 }, n.threeDigitValues);

        Assert.True(n.SubtractNumber(new IdleNumber(1)));
        // 1001000 − 1 borrows through the zero group to give 999, 0, 1.
        Assert.Equal(new[] { 999, 0, 1 }, n.threeDigitValues);

        // From a trillion up the groups stay exact.
        var big = new IdleNumber(2000000000000d);
        big.AddNumber(5);
        // 2,000,000,000,005 splits into groups 5, 0, 0, 0, 2.
        Assert.Equal(new[] { 5, 0, 0, 0, 2 }, big.threeDigitValues);
    }

    [Fact]
    public void SubtractingMoreThanHeldIsRefusedAndLeavesTheNumber()
    {
        var n = new IdleNumber(150);
        // A larger subtrahend returns false and leaves 150 as it was.
        Assert.False(n.SubtractNumber(new IdleNumber(151)));
        Assert.Equal(new[] { 150 }, n.threeDigitValues);
        Assert.True(n.SubtractNumber(new IdleNumber(150)));
        Assert.Equal(new[] { 0 }, n.threeDigitValues);
    }

    [Fact]
    public void MultiplyingAndComparing()
    {
        var n = new IdleNumber(1500);
        // GetMultipliedBy returns a new number: 3000 is [0, 3], while n stays 1500.
        Assert.Equal(new[] { 0, 3 }, n.GetMultipliedBy(2).threeDigitValues);
        Assert.Equal(new[] { 500, 1 }, n.threeDigitValues);
        n.MultiplyBy(0.5f);
        Assert.Equal(new[] { 750 }, n.threeDigitValues);
        // 750 × 2000 = 1,500,000, so [0, 500, 1].
        n.MultiplyBy(new IdleNumber(2000));
        Assert.Equal(new[] { 0, 500, 1 }, n.threeDigitValues);

        Assert.True(n.IsGreaterThanOrEqualTo(new IdleNumber(1500000)));
        Assert.False(n.IsGreaterThanOrEqualTo(new IdleNumber(1500001)));
        Assert.True(new IdleNumber(7).IsGreaterThanOrEqualTo(7));
        Assert.False(new IdleNumber(7).IsGreaterThanOrEqualTo(8));
    }

    [Fact]
    public void StringVersionsShowTheTopGroupsWithTheirDesignator()
    {
        var n = new IdleNumber(1234567);
        // "1.234m" for 1,234,567 shows that version A cuts the digits off rather than rounding to
        // 1.235.
        Assert.Equal("1.234m", n.StringVersionA());
        Assert.Equal("1.2m", n.StringVersionC());
        Assert.Equal("1m", n.StringVersionB());
        Assert.Equal("999", new IdleNumber(999).StringVersionA());
        Assert.Equal("12k", new IdleNumber(12345).StringVersionB());
    }
}
