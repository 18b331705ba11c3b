/*
 * Tests how the ServerSwitch singleton picks a host for each request path and region, both through
 * selectServer directly and through Sender. Because the instance is shared, the constructor uses
 * reflection to clear its private inited and servers fields before every test. Dispose restores
 * autoSwitchHost and resets StandIn. Host lists passed to initialize are comma-separated entries:
 * a host followed by four colon-separated numbers. The tests show that the third number is the
 * starting priority, 90 in "a:1:90:10:5".
 */
using System;
using System.Reflection;
using System.Threading;
using com.bratelix.prinelor.server;
using PushServerStandIn;
using Xunit;

namespace Prinelor.Tests
{
    /// <summary>Host routing through ServerSwitch, alone and as HttpBase uses it.</summary>
    public class ServerSwitchTests : IDisposable
    {
        /// <summary>
        /// One shared instance, mutated by every test through SetField and initialize.
        /// </summary>
        private static readonly ServerSwitch Switch = ServerSwitch.getInstance();

        public ServerSwitchTests()
        {
            StandIn.Reset();
            // With inited and servers cleared, the next initialize loads a list as if for the
            // first time.
            SetField("inited", false);
            SetField("servers", null);
        }

        public void Dispose()
        {
            Constants.autoSwitchHost = true;
            StandIn.Reset();
        }

        /// <summary>
        /// Writes a private instance field by name. A renamed field makes GetField return null, and
        /// this line throws.
        /// </summary>
        private static void SetField(string name, object value)
        {
            typeof(ServerSwitch).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Switch, value);
        }

        private static ServerSwitch.Server[] Servers()
        {
            return (ServerSwitch.Server[])typeof(ServerSwitch).GetField("servers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Switch);
        }

        private static string Host(Constants.RequestPath path, Region region, bool useAppSecretKey = false)
        {
            return Switch.selectServer(path, region, useAppSecretKey).getHost();
        }

        [Fact]
        public void SelectServerFollowsItsPrecedence()
        {
            // Constants.host overrides everything, including sandbox, region and the secret-key
            // flag.
            Constants.host = "override:1";
            Constants.sandbox = true;
            Assert.Equal("override:1", Host(Constants.PrineLorRequestPath.V1_EMQ_ACK_INFO, Region.Europe, true));
            Constants.host = null;
            // With no override, sandbox comes next and wins over region.
            Assert.Equal(Constants.HOST_SANDBOX, Host(Constants.PrineLorRequestPath.V1_FEEDBACK_INVALID_REGID, Region.Europe));
            Constants.sandbox = false;

            // Feedback paths map each region to its own feedback host, and China gets the plain
            // feedback host. EMQ paths go to HOST_EMQ regardless of region.
            Assert.Equal(Constants.HOST_EUROPE_PRODUCTION_FEEDBACK, Host(Constants.PrineLorRequestPath.V1_FEEDBACK_INVALID_REGID, Region.Europe, true));
            Assert.Equal(Constants.HOST_RUSSIA_PRODUCTION_FEEDBACK, Host(Constants.PrineLorRequestPath.V1_FEEDBACK_INVALID_ALIAS, Region.Russia));
            Assert.Equal(Constants.HOST_GLOBAL_PRODUCTION_FEEDBACK, Host(Constants.PrineLorRequestPath.V1_FEEDBACK_INVALID_ALIAS, Region.Global));
            Assert.Equal(Constants.HOST_PRODUCTION_FEEDBACK, Host(Constants.PrineLorRequestPath.V1_FEEDBACK_INVALID_ALIAS, Region.China));
            Assert.Equal(Constants.HOST_EMQ, Host(Constants.PrineLorRequestPath.V1_EMQ_INVALID_REGID, Region.Europe, true));

            // With useAppSecretKey true, this v2 path goes to HOST_VIP, and a v3 alias path throws
            // UnsupportedOperationException. A Sender built with a token hits the same exception
            // on sendToAlias.
            Assert.Equal(Constants.HOST_VIP, Host(Constants.PrineLorRequestPath.V2_SEND_MULTI_MESSAGE_WITH_REGID, Region.Europe, true));
            Assert.Throws<java.lang.UnsupportedOperationException>(() => Host(Constants.PrineLorRequestPath.V3_ALIAS_MESSAGE, Region.China, true));
            Message message = new Message.Builder().title("t").build();
            Assert.Throws<java.lang.UnsupportedOperationException>(() => new Sender(StandIn.Secret, "app-token").sendToAlias(message, "a1", 0));

            // Other paths go to the production host of their region.
            Assert.Equal(Constants.HOST_EUROPE_PRODUCTION, Host(Constants.PrineLorRequestPath.V3_REGID_MESSAGE, Region.Europe));
            Assert.Equal(Constants.HOST_RUSSIA_PRODUCTION, Host(Constants.PrineLorRequestPath.V3_REGID_MESSAGE, Region.Russia));
            Assert.Equal(Constants.HOST_GLOBAL_PRODUCTION, Host(Constants.PrineLorRequestPath.V3_REGID_MESSAGE, Region.Global));
            Assert.Equal(Constants.HOST_PRODUCTION, Host(Constants.PrineLorRequestPath.V3_REGID_MESSAGE, Region.China));
            // Once a host list is loaded, China routing picks from it. Turning autoSwitchHost off
            // returns it to HOST_PRODUCTION.
            Switch.initialize("weighted-a:1:90:10:5,weighted-b:1:90:10:5");
            Assert.StartsWith("weighted-", Host(Constants.PrineLorRequestPath.V3_REGID_MESSAGE, Region.China));
            Constants.autoSwitchHost = false;
            Assert.Equal(Constants.HOST_PRODUCTION, Host(Constants.PrineLorRequestPath.V3_REGID_MESSAGE, Region.China));

            // A token client is routed as above, and sends its token where the host is set.
            PushServer server = StandIn.Reset();
            // The token travels in a "token" header.
            new Sender(StandIn.Secret, "app-token").send(message, "r1", 0);
            Assert.Equal("app-token", server.Requests[0].Headers["token"]);
        }

        [Fact]
        public void InitializeFallsBackOnBadEntriesKeepsPrioritiesAndSkipsEarlyReloads()
        {
            // "short:1:90" has too few fields and "b:x:90:10:5" a non-number. Each becomes the
            // same HOST_PRODUCTION server object, so the array still has three entries.
            Switch.initialize("a:1:90:10:5,short:1:90,b:x:90:10:5");
            ServerSwitch.Server[] first = Servers();
            Assert.Equal(3, first.Length);
            Assert.Equal("a", first[0].getHost());
            Assert.Equal(Constants.HOST_PRODUCTION, first[1].getHost());
            Assert.Same(first[1], first[2]);
            // decrPriority lowers 90 to 80.
            first[0].decrPriority();
            Assert.Equal(80, first[0].getPriority());

            // A second initialize right after the first leaves the array unchanged.
            Switch.initialize("c:1:90:10:5");
            Assert.Same(first, Servers());

            // Moving lastRefreshTime back 300000 ms (five minutes) makes a refresh due.
            SetField("lastRefreshTime", java.lang.System.currentTimeMillis() - 300000L);
            Assert.True(Switch.needRefreshHostList());
            // The reload gives the new host "c" priority 90, while "a" keeps the 80 it had before,
            // so priorities carry over by host name.
            Switch.initialize("c:1:90:10:5,a:1:90:10:5");
            ServerSwitch.Server[] second = Servers();
            Assert.Equal(90, second[0].getPriority());
            Assert.Equal("a", second[1].getHost());
            Assert.Equal(80, second[1].getPriority());
            Assert.False(Switch.needRefreshHostList());
        }

        [Fact]
        public void WeightedPickFollowsEachHostsPriority()
        {
            Constants.host = null;
            // Weights 1, 1 and 3 out of 5 predict 1000, 1000 and 3000 picks out of 5000. Each
            // range allows 250 either way.
            Switch.initialize("a:1:1:0:0,b:1:1:0:0,c:3:3:0:0");
            int a = 0, b = 0, c = 0;
            for (int i = 0; i < 5000; i++)
            {
                string host = Host(Constants.PrineLorRequestPath.V3_REGID_MESSAGE, Region.China);
                a += host == "a" ? 1 : 0;
                b += host == "b" ? 1 : 0;
                c += host == "c" ? 1 : 0;
            }
            Assert.InRange(a, 750, 1250);
            Assert.InRange(b, 750, 1250);
            Assert.InRange(c, 2750, 3250);
        }

        [Fact]
        public void HostListLoadsWhileAnotherThreadRoutesMessages()
        {
            Constants.host = null;
            Exception failure = null;
            // Each round resets the switch and races a routing thread against two loads. Any
            // exception from selectServer is captured and fails the test.
            for (int round = 0; round < 300 && failure == null; round++)
            {
                SetField("inited", false);
                SetField("servers", null);
                bool stop = false;
                Thread router = new Thread(() =>
                {
                    try
                    {
                        // The volatile read makes the loop see the stop flag written by the main
                        // thread.
                        while (!Volatile.Read(ref stop))
                            Host(Constants.PrineLorRequestPath.V3_REGID_MESSAGE, Region.China);
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                });
                router.Start();
                // The one-millisecond pause lets the router start before any list is loaded.
                Thread.Sleep(1);
                Switch.initialize("a:1:90:10:5");
                // Ageing the refresh time makes the second initialize replace the list instead of
                // skipping it.
                SetField("lastRefreshTime", java.lang.System.currentTimeMillis() - 300000L);
                Switch.initialize("a:1:90:10:5,b:1:90:10:5,c:1:90:10:5");
                Volatile.Write(ref stop, true);
                router.Join();
            }
            Assert.Null(failure);
        }

        [Fact]
        public void HostListFromTheServiceRoutesRequestsAndPrioritiesFollowOutcomes()
        {
            // A listed host has no port of its own, so it is reached on port 80 of 127.0.0.1,
            // where nothing listens until this test starts a second stand-in.
            PushServer server = StandIn.Reset();
            // The first send goes to the StandIn host and loads this list, so the listed host is
            // 127.0.0.1.
            server.HostList = "127.0.0.1:1:90:10:5";
            Message message = new Message.Builder().title("t").build();
            Sender sender = new Sender(StandIn.Secret);

            sender.send(message, "r1", 0);
            // Clearing the override makes routing use the loaded list.
            Constants.host = null;
            ServerSwitch.Server listed = Servers()[0];
            Assert.Equal("127.0.0.1", listed.getHost());

            // Each failed request to the listed host throws IOException and lowers its priority by
            // 10, from 90 to 70.
            Assert.Throws<java.io.IOException>(() => sender.send(message, "r2", 0));
            Assert.Throws<java.io.IOException>(() => sender.send(message, "r3", 0));
            Assert.Equal(70, listed.getPriority());

            // With a server now listening on port 80, five successful sends all reach it and bring
            // the priority back to 90.
            using (PushServer listedServer = new PushServer(80, StandIn.Secret))
            {
                for (int i = 0; i < 5; i++)
                {
                    sender.send(message, "r" + i, 0);
                }
                Assert.Equal(5, listedServer.Requests.Count);
                Assert.Equal(90, listed.getPriority());
            }
        }
    }
}
