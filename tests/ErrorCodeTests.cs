using com.bratelix.push.sdk;
using Xunit;

namespace Prinelor.Tests
{
    public class ErrorCodeTests
    {
        [Fact]
        public void CatalogueFindsKnownCodesDefaultsUnknownOnesAndKeepsNewOnes()
        {
            Assert.Same(ErrorCode.SystemError, ErrorCode.valueOf(10001));
            Assert.Equal("系统错误", ErrorCode.valueOf(10001).getDescription());

            Assert.Null(ErrorCode.valueOf(12345));
            Assert.Same(ErrorCode.UnknowError, ErrorCode.valueOf(12345, ErrorCode.UnknowError));
            Assert.Null(ErrorCode.valueOf(12345, null));

            ErrorCode added = ErrorCode.valueOf(java.lang.Integer.valueOf(45678), "new reason");
            Assert.Same(added, ErrorCode.valueOf(45678));
            Assert.Equal(45678, added.getValue());
            // The first registration of a number wins.
            Assert.Same(added, ErrorCode.valueOf(java.lang.Integer.valueOf(45678), "other text"));
            Assert.Equal("new reason", added.getDescription());
            Assert.Same(ErrorCode.SystemError, ErrorCode.valueOf(java.lang.Integer.valueOf(10001), "other text"));

            Assert.Equal("成功,0,成功", ErrorCode.Success.getFullDescription());
        }
    }
}
