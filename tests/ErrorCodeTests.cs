/*
 * Checks the ErrorCode catalogue: lookup of known numbers, null or a caller-given default for
 * unknown ones, registration of new numbers, and registration of codes that appear in service
 * answers parsed by Result.Builder. The catalogue is shared by all tests, so each test uses its
 * own unused numbers (45678, 54321). The second test first asserts that 54321 is absent, so the
 * later lookup proves that parsing the answer registered it.
 */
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

            // An unregistered number gives null from the one-argument lookup. The two-argument
            // form returns the given default instead, even when that default is null.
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

        private static com.bratelix.prinelor.server.Result FromJson(string json)
        {
            org.json.simple.JSONObject answer = (org.json.simple.JSONObject)new org.json.simple.parser.JSONParser().parse(json);
            return new com.bratelix.prinelor.server.Result.Builder().fromJson(answer);
        }

        [Fact]
        public void ResultsRegisterCodesTheServiceAnswersWith()
        {
            Assert.Null(ErrorCode.valueOf(54321));

            com.bratelix.prinelor.server.Result unknown = FromJson("{\"result\":\"error\",\"code\":54321,\"description\":\"新的错误\",\"reason\":\"why\",\"trace_id\":\"t1\"}");
            // Code 10017 is already known, so the description in this answer does not replace the
            // catalogue text checked below.
            com.bratelix.prinelor.server.Result known = FromJson("{\"result\":\"error\",\"code\":10017,\"description\":\"other text\"}");

            Assert.Same(ErrorCode.valueOf(54321), unknown.getErrorCode());
            Assert.Equal("新的错误", unknown.getErrorCode().getDescription());
            Assert.Equal("why", unknown.getReason());
            Assert.Equal("t1", unknown.getTraceId());
            Assert.Same(ErrorCode.InvalidParameterValue, known.getErrorCode());
            Assert.Equal("参数值非法", known.getErrorCode().getDescription());
            // Iterate adapts the Java collection so xUnit can search it, which proves the new code
            // was also added to the full list.
            Assert.Contains(unknown.getErrorCode(), System.Linq.Enumerable.Cast<ErrorCode>(Iterate(ErrorCode.getAllErrorCodes())));
        }

        private static System.Collections.Generic.IEnumerable<object> Iterate(java.util.Collection collection)
        {
            for (java.util.Iterator it = collection.iterator(); it.hasNext();)
            {
                yield return it.next();
            }
        }
    }
}
