/*
 * Checks that ASCII bytes come back as the same text and that a null array yields an empty string
 * rather than an exception.
 */
using System.Text;
using FA.FrameCommon.Utility;
using Xunit;

namespace FA.FrameCommon.Tests
{
    public class ByteConverstionUtilityTests
    {
        [Fact]
        public void BytesBecomeAsciiTextAndNullBecomesEmpty()
        {
            Assert.Equal("PT-101", ByteConverstionUtility.ByteArrayToString(Encoding.ASCII.GetBytes("PT-101")));
            Assert.Equal("", ByteConverstionUtility.ByteArrayToString(null));
        }
    }
}
