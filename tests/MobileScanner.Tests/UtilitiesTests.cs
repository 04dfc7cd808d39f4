using VALRIDOR.Utilities;
using Xunit;

namespace MobileScanner.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void GBPostCodesFormatAndRoundTripThroughInt64()
        {
            Assert.Equal("IP11 3AA", "ip113aa".GBPostCodeFormatted());
            Assert.Equal("SW1A 1AA", "SW1A 1AA".GBPostCodeFormatted());
            Assert.Equal("IP11 3AA", "IP11 3AA".GBPostCodeToInt64().GBPostCodeFromInt64());
            Assert.Equal("AB10 1AA", "AB10 1AA".GBPostCodeToInt64().GBPostCodeFromInt64());
        }
    }
}
