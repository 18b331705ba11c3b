using System.Collections.Generic;
using com.bratelix.prinelor.server;
using PushServerStandIn;
using Xunit;

namespace Prinelor.Tests
{
    /// <summary>Feedback, EMQFetcher, Stats and GeoFencing against the push service stand-in.</summary>
    public class ReportClientTests
    {
        private const string Package = "com.example.app";

        [Fact]
        public void FeedbackGetsInvalidRegIdsAndAliases()
        {
            PushServer server = StandIn.Reset();
            Feedback feedback = new Feedback(StandIn.Secret);

            // The 0 is the retry count. With no failure queued, each call makes exactly one
            // request, so requests 0 and 1 belong to the two calls in order.
            string regIds = feedback.getInvalidRegIds(0);
            string aliases = feedback.getInvalidAliases(0);

            Assert.Equal("GET", server.Requests[0].Method);
            Assert.Equal("/v1/feedback/invalid_regid", server.Requests[0].Path);
            Assert.Equal(server.Requests[0].Answer, regIds);
            Assert.Equal("/v1/feedback/invalid_alias", server.Requests[1].Path);
            Assert.Equal(server.Requests[1].Answer, aliases);
        }

        [Fact]
        public void EmqFetcherSendsThePackageName()
        {
            PushServer server = StandIn.Reset();
            EMQFetcher fetcher = new EMQFetcher(StandIn.Secret);

            string ack = fetcher.fetchAckInfo(Package, 0);
            string click = fetcher.fetchClickInfo(Package, 0);
            string invalid = fetcher.fetchInvalidRegId(Package, 0);

            string[] paths = { "/v1/emq/ack_info", "/v1/emq/click_info", "/v1/emq/invalid_regid" };
            string[] answers = { ack, click, invalid };
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal("GET", server.Requests[i].Method);
                Assert.Equal(paths[i], server.Requests[i].Path);
                // Param uses Single, so this also fails if package_name was sent more than once.
                Assert.Equal(Package, server.Requests[i].Param("package_name"));
                Assert.Equal(server.Requests[i].Answer, answers[i]);
            }
            Assert.Contains("\"package_name\":\"" + Package + "\"", ack);
        }

        [Fact]
        public void StatsSendsTheDatesAndPackage()
        {
            PushServer server = StandIn.Reset();

            string stats = new Stats(StandIn.Secret).getStats("20261201", "20261214", Package, 0);

            ReceivedRequest r = server.Requests[0];
            Assert.Equal("GET", r.Method);
            Assert.Equal("/v1/stats/message/counters", r.Path);
            Assert.Equal("20261201", r.Param("start_date"));
            Assert.Equal("20261214", r.Param("end_date"));
            Assert.Equal(Package, r.Param("restricted_package_name"));
            Assert.Equal(r.Answer, stats);
        }

        private static void AssertPosted(ReceivedRequest request, string answer, string path, Dictionary<string, string> parameters)
        {
            Assert.Equal("POST", request.Method);
            Assert.Equal(path, request.Path);
            Assert.Equal(request.Answer, answer);
            // Every POST is expected to carry restricted_package_name, so it is added to the
            // caller's dictionary, which this method changes in place.
            parameters["restricted_package_name"] = Package;
            // Matching the counts rejects any parameter the client sent beyond the expected ones,
            // while Param's Single rejects repeats.
            Assert.Equal(parameters.Count, request.Parameters.Count);
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                Assert.Equal(parameter.Value, request.Param(parameter.Key));
            }
        }

        [Fact]
        public void GeoFencingGroupsArePostedToTheirOwnPaths()
        {
            PushServer server = StandIn.Reset();
            GeoFencing geo = new GeoFencing(StandIn.Secret);

            string[] answers =
            {
                geo.createGeoFencingGroup(Package, "shops & more", 0),
                geo.deleteGeoGroup(Package, "g1", 0),
                geo.renameGeoGroup(Package, "g1", "stores", 0),
                geo.registerGeoFencingGroup(Package, "g1", 0),
                geo.addGeoFencingToGroup(Package, "g1", "[{\"lng\":116.397}]", "WGS84", 0),
                geo.removeGeoFencingFromGroup(Package, "g1", "f1", 0),
                geo.queryAllGeoFencingInGroup(Package, "g1", 0),
                geo.queryAllGeoFencingGroupByAppId(Package, 0),
            };

            List<ReceivedRequest> r = server.Requests;
            AssertPosted(r[0], answers[0], "/v1/geo_fencing/group/create", new Dictionary<string, string> { { "geo_group_name", "shops & more" } });
            AssertPosted(r[1], answers[1], "/v1/geo_fencing/group/delete", new Dictionary<string, string> { { "geo_group_id", "g1" } });
            AssertPosted(r[2], answers[2], "/v1/geo_fencing/group/rename", new Dictionary<string, string> { { "geo_group_id", "g1" }, { "geo_group_name", "stores" } });
            AssertPosted(r[3], answers[3], "/v1/geo_fencing/group/register", new Dictionary<string, string> { { "geo_group_id", "g1" } });
            AssertPosted(r[4], answers[4], "/v1/geo_fencing/group/fencing/add", new Dictionary<string, string>
            {
                { "geo_group_id", "g1" }, { "geo_group_fencings_circles", "[{\"lng\":116.397}]" }, { "geo_loc_provider", "WGS84" },
            });
            AssertPosted(r[5], answers[5], "/v1/geo_fencing/group/fencing/remove", new Dictionary<string, string> { { "geo_group_id", "g1" }, { "geo_id", "f1" } });
            AssertPosted(r[6], answers[6], "/v1/geo_fencing/group/fencing/all", new Dictionary<string, string> { { "geo_group_id", "g1" } });
            // The last call sends only the package name and goes under /v1/app/ rather than
            // /v1/geo_fencing/.
            AssertPosted(r[7], answers[7], "/v1/app/geo_fencing/group/all", new Dictionary<string, string>());
        }

        [Fact]
        public void GeoFencesArePostedWithNumbersAsJavaPrintsThem()
        {
            PushServer server = StandIn.Reset();
            GeoFencing geo = new GeoFencing(StandIn.Secret);

            string[] answers =
            {
                geo.createGeoFencing(Package, "g1", 116.397, 39.9, 1000, "Square", CoordinateProvider.GCJ02, 0),
                geo.deleteGeoFencing(Package, "g1", "f1", 0),
                geo.registerGeoFencing(Package, "g1", "f1", 0),
                geo.registerGeoFencing(Package, "g1", 2.35, 48.85, 0.5, "Paris", CoordinateProvider.BD09, 0),
                geo.queryGeoFencing(Package, true, 0),
                geo.queryGeoFencing(Package, false, 0),
            };

            List<ReceivedRequest> r = server.Requests;
            // Java prints a double with at least one decimal, so radius 1000 is expected as
            // "1000.0", whereas .NET's default formatting would give "1000". The values 116.397
            // and 39.9 print the same either way.
            AssertPosted(r[0], answers[0], "/v1/geo_fencing/create", new Dictionary<string, string>
            {
                { "geo_group_id", "g1" }, { "longitude", "116.397" }, { "latitude", "39.9" }, { "radius", "1000.0" },
                { "geo_name", "Square" }, { "coordinate_provider", "GCJ02" },
            });
            AssertPosted(r[1], answers[1], "/v1/geo_fencing/delete", new Dictionary<string, string> { { "geo_group_id", "g1" }, { "geo_id", "f1" } });
            AssertPosted(r[2], answers[2], "/v1/geo_fencing/register", new Dictionary<string, string> { { "geo_group_id", "g1" }, { "geo_id", "f1" } });
            AssertPosted(r[3], answers[3], "/v1/geo_fencing/register", new Dictionary<string, string>
            {
                { "geo_group_id", "g1" }, { "longitude", "2.35" }, { "latitude", "48.85" }, { "radius", "0.5" },
                { "geo_name", "Paris" }, { "coordinate_provider", "BD09" },
            });
            // The flag is expected in lower case, as Java prints booleans; .NET's bool.ToString
            // would give "True".
            AssertPosted(r[4], answers[4], "/v1/geo_fencing/registered/query", new Dictionary<string, string> { { "registered_only", "true" } });
            AssertPosted(r[5], answers[5], "/v1/geo_fencing/registered/query", new Dictionary<string, string> { { "registered_only", "false" } });
        }

        [Fact]
        public void GetClientsRetryServerErrorsAndStopAtOtherStatuses()
        {
            PushServer server = StandIn.Reset();

            // FailNext(1) makes the first request get 503. With one retry the second attempt
            // succeeds, so two requests are recorded and the second one's body is the result.
            server.FailNext(1);
            string answer = new Stats(StandIn.Secret).getStats("20261201", "20261214", Package, 1);
            Assert.Equal(2, server.Requests.Count);
            Assert.Equal(server.Requests[1].Answer, answer);

            server.ClearRequests();
            server.FailNext(1);
            // With zero retries the only attempt meets the 503, so the client gives up with an
            // IOException that counts 1 attempt.
            java.io.IOException exhausted = Assert.Throws<java.io.IOException>(() => new Feedback(StandIn.Secret).getInvalidRegIds(0));
            Assert.Contains("1 attempts", exhausted.getMessage());

            server.ClearRequests();
            InvalidRequestException rejected = Assert.Throws<InvalidRequestException>(() => new EMQFetcher("wrong-secret").fetchAckInfo(Package, 3));
            Assert.StartsWith("HTTP Status Code: 401", rejected.getMessage());
            Assert.Contains("Invalid app secret", rejected.getDescription());
            Assert.Single(server.Requests);
        }

        [Fact]
        public void GeoFencingRetriesEveryNonOkStatus()
        {
            PushServer server = StandIn.Reset();

            // One 503 and then success: with one retry, the answer is the second request's body.
            server.FailNext(1);
            string answer = new GeoFencing(StandIn.Secret).deleteGeoGroup(Package, "g1", 1);
            Assert.Equal(server.Requests[1].Answer, answer);

            // getResponseBody turns a non-200 into an InvalidRequestException, which the retry
            // loop takes as an IOException: it tries again, and ends with it as the cause.
            server.ClearRequests();
            java.io.IOException exhausted = Assert.Throws<java.io.IOException>(() => new GeoFencing("wrong-secret").deleteGeoGroup(Package, "g1", 1));
            Assert.Contains("2 attempts", exhausted.getMessage());
            InvalidRequestException cause = Assert.IsType<InvalidRequestException>(exhausted.getCause());
            Assert.StartsWith("HTTP Status Code: 401", cause.getMessage());
            // Two requests for one retry confirm that the 401 was sent again, unlike the GET
            // clients in the test above.
            Assert.Equal(2, server.Requests.Count);
        }
    }
}
