using TelneTra.Helpers;
using Xunit;

namespace TelneTra.Tests
{
    public class ConversionHelpersTests
    {
        [Fact]
        public void CurrencyKeepsTheSignBeforeTheDollarAndFallsBackOnText()
        {
            Assert.Equal("$12.50", ConversionHelpers.ConvertStringToCurrency("12.5"));
            // A negative amount keeps its minus sign ahead of the dollar sign and is padded to two
            // decimals.
            Assert.Equal("-$3.00", ConversionHelpers.ConvertStringToCurrency("-3"));
            Assert.Equal("N/A", ConversionHelpers.ConvertStringToCurrency("abc", "N/A"));
        }
    }
}
