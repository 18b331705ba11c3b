/*
 * Checks each Sender operation by sending over HTTP to the PushServer returned by StandIn.Reset,
 * then reading the recorded ReceivedRequest entries back to compare path, form parameters, headers
 * and answer. Every test begins with StandIn.Reset, so server.Requests is indexed from zero in the
 * order the test sends, and ClearRequests restarts that index partway through a test. Some tests
 * change static Constants fields (host, INCLUDE_LAST_METRICS), and those values outlive the test
 * body.
 */
using System;
using System.Collections.Generic;
using com.bratelix.prinelor.server;
using com.bratelix.push.sdk;
using PushServerStandIn;
using Xunit;

namespace Prinelor.Tests
{
    /// <summary>Sender's jobs, over HTTP against the push service stand-in.</summary>
    public class SenderTests
    {
        /// <summary>
        /// Base message with a fixed title and description, and a payload whose space and ampersand
        /// test form encoding. The package names become restricted package names, and their count
        /// picks the broadcast path: one name takes the v2 path, several take the v3 path.
        /// </summary>
        private static Message.Builder Builder(params string[] packages)
        {
            return new Message.Builder().title("Hello").description("World").payload("a b&c").restrictedPackageNames(packages);
        }

        [Fact]
        public void SendToRegistrationIdsPostsEveryMessageField()
        {
            // Reset clears the request log, so Requests[0] is this test's first send.
            PushServer server = StandIn.Reset();
            // Sets every builder field. The non-ASCII title and the '&' and '=' in the payload
            // would break or split form pairs if they were not escaped.
            Message message = new Message.Builder().title("标题").description("desc").payload("a b&c=d")
                .notifyType(java.lang.Integer.valueOf(Message.NOTIFY_TYPE_ALL)).notifyId(java.lang.Integer.valueOf(7))
                .passThrough(Message.PASS_THROUGH_PASS).timeToLive(3600000).timeToSend(1700000000000L)
                .restrictedPackageName("com.example.app").extra("key", "value")
                .instantNotify(true).enableFlowControl(true).hybridPath("/page").build();
            // StandIn.Secret is the secret the server accepts. Any other secret gets a 401, as the
            // failure test shows.
            Sender sender = new Sender(StandIn.Secret);

            // The last argument is the retry count. With 0 the call makes exactly one attempt.
            Result one = sender.send(message, "reg1", 0);
            Result list = sender.send(message, StandIn.List("reg2", "reg3"), 0);

            Assert.Same(ErrorCode.Success, one.getErrorCode());
            ReceivedRequest first = server.Requests[0];
            Assert.Equal("POST", first.Method);
            Assert.Equal("/v3/message/regid", first.Path);
            // Answer is the server's response body. Finding the message id in it ties this Result
            // to this request.
            Assert.Contains("\"" + one.getMessageId() + "\"", first.Answer);
            Assert.Equal("reg1", first.Param("registration_id"));
            Assert.Equal("标题", first.Param("title"));
            Assert.Equal("desc", first.Param("description"));
            Assert.Equal("a b&c=d", first.Param("payload"));
            // NOTIFY_TYPE_ALL goes out as "-1", and PASS_THROUGH_PASS goes out as "1".
            Assert.Equal("-1", first.Param("notify_type"));
            Assert.Equal("7", first.Param("notify_id"));
            Assert.Equal("1", first.Param("pass_through"));
            Assert.Equal("3600000", first.Param("time_to_live"));
            Assert.Equal("1700000000000", first.Param("time_to_send"));
            Assert.Equal("com.example.app", first.Param("restricted_package_name"));
            // Extras are flattened into keys prefixed "extra.". instantNotify, enableFlowControl
            // and hybridPath also travel as extras, with the booleans sent as "1".
            Assert.Equal("value", first.Param("extra.key"));
            Assert.Equal("1", first.Param("extra.instant_notify"));
            Assert.Equal("1", first.Param("extra.flow_control"));
            Assert.Equal("/page", first.Param("extra.hybrid_pn"));

            Assert.Same(ErrorCode.Success, list.getErrorCode());
            // Each send gets its own message id.
            Assert.NotEqual(one.getMessageId(), list.getMessageId());
            // A registration id list is joined with commas into one parameter, unlike aliases,
            // which are repeated.
            Assert.Equal("reg2,reg3", server.Requests[1].Param("registration_id"));
            // The server counted two targets, so it split the comma-joined value.
            Assert.Contains("Received 2 target(s)", server.Requests[1].Answer);
        }

        [Fact]
        public void AliasesUserAccountsAndRegionsAreRepeatedPerValue()
        {
            PushServer server = StandIn.Reset();
            Message message = Builder("com.example.app").build();
            Sender sender = new Sender(StandIn.Secret);

            sender.sendToAlias(message, "alias1", 0);
            // "alias 2" holds a space, which tests encoding of a repeated value.
            sender.sendToAlias(message, StandIn.List("alias1", "alias 2"), 0);
            sender.sendToUserAccount(message, "user1", 0);
            sender.sendToUserAccount(message, StandIn.List("user1", "user2"), 0);
            Result region = sender.sendToRegion(message, StandIn.List("CN", "DE"), 0);

            List<ReceivedRequest> requests = server.Requests;
            Assert.Equal("/v3/message/alias", requests[0].Path);
            // Values returns every occurrence of a repeated key. A single alias still gives one
            // entry.
            Assert.Equal(new[] { "alias1" }, requests[0].Values("alias"));
            Assert.Equal(new[] { "alias1", "alias 2" }, requests[1].Values("alias"));
            // User accounts and regions use v2 paths, while aliases use v3.
            Assert.Equal("/v2/message/user_account", requests[2].Path);
            Assert.Equal(new[] { "user1" }, requests[2].Values("user_account"));
            Assert.Equal(new[] { "user1", "user2" }, requests[3].Values("user_account"));
            Assert.Equal("/v2/message/region", requests[4].Path);
            Assert.Equal(new[] { "CN", "DE" }, requests[4].Values("region"));
            Assert.Equal("com.example.app", requests[4].Param("restricted_package_name"));
            Assert.Same(ErrorCode.Success, region.getErrorCode());
        }

        [Fact]
        public void BroadcastsTakeTheV2PathForOnePackageAndTheV3PathOtherwise()
        {
            PushServer server = StandIn.Reset();
            Message single = Builder("p1").build();
            Message several = Builder("p1", "p2").build();
            // This message has no restricted package, so broadcastAll takes the v3 path and omits
            // restricted_package_name entirely (r[7]).
            Message none = new Message.Builder().title("t").build();
            Sender sender = new Sender(StandIn.Secret);

            sender.broadcast(single, "news", 0);
            sender.broadcast(several, "news", 0);
            // Topics are joined with ";$;" into one "topics" value, and the operation is sent by
            // name in topic_op.
            sender.multiTopicBroadcast(single, StandIn.List("a", "b"), Sender.BROADCAST_TOPIC_OP.UNION, 0);
            sender.multiTopicBroadcast(several, StandIn.List("a", "b", "c"), Sender.BROADCAST_TOPIC_OP.INTERSECTION, 0);
            sender.multiTopicBroadcast(single, StandIn.List("a", "b"), Sender.BROADCAST_TOPIC_OP.EXCEPT, 0);
            // A one-topic list falls back to a plain broadcast: it sends "topic" and no topic_op
            // (r[5]).
            sender.multiTopicBroadcast(single, StandIn.List("only"), Sender.BROADCAST_TOPIC_OP.UNION, 0);
            sender.broadcastAll(single, 0);
            Result all = sender.broadcastAll(none, 0);

            List<ReceivedRequest> r = server.Requests;
            Assert.Equal("/v2/message/broadcast", r[0].Path);
            Assert.Equal("news", r[0].Param("topic"));
            Assert.Equal("p1", r[0].Param("restricted_package_name"));
            Assert.Equal("/v3/message/broadcast", r[1].Path);
            Assert.Equal(new[] { "p1", "p2" }, r[1].Values("restricted_package_name"));
            Assert.Equal("/v2/message/multi_topic_broadcast", r[2].Path);
            Assert.Equal("a;$;b", r[2].Param("topics"));
            Assert.Equal("UNION", r[2].Param("topic_op"));
            Assert.Equal("/v3/message/multi_topic_broadcast", r[3].Path);
            Assert.Equal("a;$;b;$;c", r[3].Param("topics"));
            Assert.Equal("INTERSECTION", r[3].Param("topic_op"));
            Assert.Equal("EXCEPT", r[4].Param("topic_op"));
            Assert.Equal("/v2/message/broadcast", r[5].Path);
            Assert.Equal("only", r[5].Param("topic"));
            Assert.Null(r[5].Param("topic_op"));
            Assert.Equal("/v2/message/broadcast_to_all", r[6].Path);
            Assert.Equal("/v3/message/broadcast_to_all", r[7].Path);
            Assert.Equal("t", r[7].Param("title"));
            Assert.False(r[7].Parameters.ContainsKey("restricted_package_name"));
            Assert.Same(ErrorCode.Success, all.getErrorCode());

            // Clearing here lets the last assertion check that the refused calls sent nothing.
            server.ClearRequests();
            // Zero topics and six topics are both refused with IllegalArgumentException before any
            // request is made.
            Assert.Throws<java.lang.IllegalArgumentException>(() => sender.multiTopicBroadcast(single, StandIn.List(), Sender.BROADCAST_TOPIC_OP.UNION, 0));
            Assert.Throws<java.lang.IllegalArgumentException>(() => sender.multiTopicBroadcast(single, StandIn.List("1", "2", "3", "4", "5", "6"), Sender.BROADCAST_TOPIC_OP.UNION, 0));
            Assert.Empty(server.Requests);
        }

        [Fact]
        public void HybridMessagesCarryTheHybridAction()
        {
            PushServer server = StandIn.Reset();
            Sender sender = new Sender(StandIn.Secret);

            // The true argument is sent as extra.hybrid_debug "1". Hybrid sends use the v2 regid
            // path, and registration ids are still comma-joined.
            Result byRegId = sender.sendHybridMessageByRegId(Builder("p1").build(), StandIn.List("r1", "r2"), true, 0);
            sender.broadcastHybridAll(Builder("p1").build(), 0);

            ReceivedRequest regIds = server.Requests[0];
            Assert.Equal("/v2/message/regid", regIds.Path);
            Assert.Equal("r1,r2", regIds.Param("registration_id"));
            Assert.Equal("hybrid_message", regIds.Param("extra.push_server_action"));
            Assert.Equal("1", regIds.Param("extra.hybrid_debug"));
            Assert.Same(ErrorCode.Success, byRegId.getErrorCode());
            ReceivedRequest all = server.Requests[1];
            Assert.Equal("/v2/message/broadcast_to_all", all.Path);
            Assert.Equal("hybrid_message", all.Param("extra.push_server_action"));
            // broadcastHybridAll takes no debug flag, so the extra is absent.
            Assert.Null(all.Param("extra.hybrid_debug"));
        }

        [Fact]
        public void GeoMessagesNameTheirFencesOrGroupAndAction()
        {
            PushServer server = StandIn.Reset();
            Sender sender = new Sender(StandIn.Secret);

            // The third argument becomes geo_action. Fence ids are repeated as geo_id, while a
            // group goes out as a single geo_group_id.
            sender.sendToGeoFencing(Builder("p1").build(), StandIn.List("geo1", "geo2"), 1, 0);
            Result group = sender.sendToGeoGroup(Builder("p1").build(), "group1", 2, 0);

            Assert.Equal("/v2/message/geo", server.Requests[0].Path);
            Assert.Equal(new[] { "geo1", "geo2" }, server.Requests[0].Values("geo_id"));
            Assert.Equal("1", server.Requests[0].Param("geo_action"));
            Assert.Equal("/v2/message/geo_group", server.Requests[1].Path);
            Assert.Equal("group1", server.Requests[1].Param("geo_group_id"));
            Assert.Equal("2", server.Requests[1].Param("geo_action"));
            Assert.Same(ErrorCode.Success, group.getErrorCode());
        }

        /// <summary>
        /// Builds a java.util list of TargetedMessage objects that share one target type. Each
        /// carries extra "k" equal to its target, so a JSON entry can be matched back to its
        /// target.
        /// </summary>
        private static java.util.List Batch(int targetType, params string[] targets)
        {
            java.util.ArrayList batch = new java.util.ArrayList();
            foreach (string target in targets)
            {
                TargetedMessage message = new TargetedMessage();
                message.setTarget(targetType, target);
                message.setMessage(Builder("p1").extra("k", target).build());
                batch.add(message);
            }
            return batch;
        }

        [Fact]
        public void BatchesGoToThePathOfTheirFirstTargetTypeAsJson()
        {
            PushServer server = StandIn.Reset();
            Sender sender = new Sender(StandIn.Secret);

            // The third argument is time_to_send. The path comes from the batch's target type.
            Result aliases = sender.send(Batch(TargetedMessage.TARGET_TYPE_ALIAS, "a1", "a2"), 0, 1700000000000L);
            sender.send(Batch(TargetedMessage.TARGET_TYPE_USER_ACCOUNT, "u1"), 0);
            sender.send(Batch(TargetedMessage.TARGET_TYPE_REGID, "r1"), 0);

            ReceivedRequest first = server.Requests[0];
            Assert.Equal("/v2/multi_message/alias", first.Path);
            Assert.Equal("1700000000000", first.Param("time_to_send"));
            // "messages" holds a JSON array whose elements each have "target" and a "message"
            // object, with extras nested as an "extra" object.
            object parsed = new org.json.simple.parser.JSONParser().parse(first.Param("messages"));
            org.json.simple.JSONArray messages = Assert.IsType<org.json.simple.JSONArray>(parsed);
            Assert.Equal(2, messages.size());
            org.json.simple.JSONObject second = (org.json.simple.JSONObject)messages.get(1);
            Assert.Equal("a2", second.get("target"));
            org.json.simple.JSONObject body = (org.json.simple.JSONObject)second.get("message");
            Assert.Equal("Hello", body.get("title"));
            Assert.Equal("p1", body.get("restricted_package_name"));
            Assert.Equal("a2", ((org.json.simple.JSONObject)body.get("extra")).get("k"));
            Assert.Same(ErrorCode.Success, aliases.getErrorCode());
            Assert.Equal("/v2/multi_message/account", server.Requests[1].Path);
            // The overload without a time sends time_to_send "0".
            Assert.Equal("0", server.Requests[1].Param("time_to_send"));
            Assert.Equal("/v2/multi_message/regid", server.Requests[2].Path);

            server.ClearRequests();
            // An empty batch returns Success without contacting the server.
            Result empty = sender.send(new java.util.ArrayList(), 0);
            Assert.Same(ErrorCode.Success, empty.getErrorCode());
            Assert.Empty(server.Requests);
        }

        [Fact]
        public void ScheduleJobsAreDeletedAndCheckedInOneAttempt()
        {
            PushServer server = StandIn.Reset();
            Sender sender = new Sender(StandIn.Secret);

            Result deleted = sender.deleteScheduleJob("job1");
            sender.deleteScheduleJobByJobKey("key1");
            sender.checkScheduleJobExist("job2");
            // Schedule job calls take no retry count. With the next request failing,
            // deleteScheduleJob gives up after one attempt.
            server.FailNext(1);
            Result unavailable = sender.deleteScheduleJob("job3");

            Assert.Same(ErrorCode.Success, deleted.getErrorCode());
            Assert.Equal("/v2/schedule_job/delete", server.Requests[0].Path);
            Assert.Equal("job1", server.Requests[0].Param("job_id"));
            Assert.Equal("/v3/schedule_job/delete", server.Requests[1].Path);
            Assert.Equal("key1", server.Requests[1].Param("jobkey"));
            Assert.Equal("/v2/schedule_job/exist", server.Requests[2].Path);
            Assert.Equal("job2", server.Requests[2].Param("job_id"));
            // That failure comes back as a null Result rather than an exception. The four requests
            // are the three successes plus the failed one.
            Assert.Null(unavailable);
            Assert.Equal(4, server.Requests.Count);
        }

        [Fact]
        public void IosMessagesSendApsFieldsAndExtras()
        {
            PushServer server = StandIn.Reset();
            // IOSBuilder places title, subtitle, body, mutable-content and apsProperties under
            // aps_proper_fields. Badge, category, soundURL and apnsOnly become extras, with
            // apnsOnly sent as ios_msg_channel "1".
            Message message = new Message.IOSBuilder().title("Title").subtitle("Sub").body("Body").mutableContent("1")
                .apsProperties("thread-id", "t1").badge(3).category("cat").soundURL("sound.caf").apnsOnly()
                .extra("k", "v").description("desc").timeToLive(1000).timeToSend(2000).build();

            Result result = new Sender(StandIn.Secret).send(message, "ios-reg", 0);

            ReceivedRequest r = server.Requests[0];
            Assert.Same(ErrorCode.Success, result.getErrorCode());
            Assert.Equal("Title", r.Param("aps_proper_fields.title"));
            Assert.Equal("Sub", r.Param("aps_proper_fields.subtitle"));
            Assert.Equal("Body", r.Param("aps_proper_fields.body"));
            Assert.Equal("1", r.Param("aps_proper_fields.mutable-content"));
            Assert.Equal("t1", r.Param("aps_proper_fields.thread-id"));
            Assert.Equal("3", r.Param("extra.badge"));
            Assert.Equal("cat", r.Param("extra.category"));
            Assert.Equal("sound.caf", r.Param("extra.sound_url"));
            Assert.Equal("1", r.Param("extra.ios_msg_channel"));
            Assert.Equal("v", r.Param("extra.k"));
            Assert.Equal("desc", r.Param("description"));
            Assert.Equal("1000", r.Param("time_to_live"));
            Assert.Equal("2000", r.Param("time_to_send"));
            // The iOS title is not sent as a top-level title.
            Assert.Null(r.Param("title"));
        }

        [Fact]
        public void FailuresAreRetriedOrEndInTheirExceptions()
        {
            PushServer server = StandIn.Reset();
            Message message = Builder("p1").build();

            // One failure with one retry: the second attempt succeeds, so there are two requests.
            server.FailNext(1);
            Result retried = new Sender(StandIn.Secret).send(message, "r1", 1);
            Assert.Same(ErrorCode.Success, retried.getErrorCode());
            Assert.Equal(2, server.Requests.Count);

            server.ClearRequests();
            // Two failures with one retry use up both attempts, and the IOException names the
            // attempt count.
            server.FailNext(2);
            java.io.IOException exhausted = Assert.Throws<java.io.IOException>(() => new Sender(StandIn.Secret).send(message, "r1", 1));
            Assert.Contains("2 attempts", exhausted.getMessage());
            Assert.Equal(2, server.Requests.Count);

            server.ClearRequests();
            // A 401 for a wrong secret is not retried, even with 3 retries allowed. The message
            // begins with the status code.
            InvalidRequestException rejected = Assert.Throws<InvalidRequestException>(() => new Sender("wrong-secret").send(message, "r1", 3));
            Assert.StartsWith("HTTP Status Code: 401(", rejected.getMessage());
            Assert.Contains("Invalid app secret", rejected.getDescription());
            Assert.Single(server.Requests);

            // A missing registration id comes back as a Result with InvalidParameterValue and a
            // reason, not as an exception.
            Result missing = new Sender(StandIn.Secret).send(message, "", 0);
            Assert.Same(ErrorCode.InvalidParameterValue, missing.getErrorCode());
            Assert.Equal("Missing registration_id", missing.getReason());

            // PlainServer answers "not json" to every request. Pointing Constants.host at it shows
            // that an unparsable answer throws at once, after one request despite 3 retries.
            using (PlainServer plain = new PlainServer("not json"))
            {
                Constants.host = "127.0.0.1:" + plain.Port;
                java.io.IOException invalid = Assert.Throws<java.io.IOException>(() => new Sender(StandIn.Secret).send(message, "r1", 3));
                Assert.Contains("Invalid response", invalid.getMessage());
                Assert.Equal(1, plain.Count);
            }
        }

        [Fact]
        public void TheNextRequestCarriesTheLastTraceId()
        {
            PushServer server = StandIn.Reset();
            Sender sender = new Sender(StandIn.Secret);
            Message message = Builder("p1").build();

            Result first = sender.send(message, "r1", 0);
            sender.send(message, "r2", 0);
            // Turning off INCLUDE_LAST_METRICS stops the X-PUSH-LAST-REQUEST-ID header from being
            // sent.
            Constants.INCLUDE_LAST_METRICS = false;
            sender.send(message, "r3", 0);

            // The test's first request has no earlier trace id to carry.
            Assert.False(server.Requests[0].Headers.ContainsKey("X-PUSH-LAST-REQUEST-ID"));
            Assert.NotNull(first.getTraceId());
            // The second request carries the trace id returned by the first.
            Assert.Equal(first.getTraceId(), server.Requests[1].Headers["X-PUSH-LAST-REQUEST-ID"]);
            Assert.False(server.Requests[2].Headers.ContainsKey("X-PUSH-LAST-REQUEST-ID"));
        }
    }
}
