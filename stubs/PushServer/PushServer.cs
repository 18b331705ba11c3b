// Stand-in for the PrineLor push service, which cannot be had here. It delivers nothing and stores
// nothing beyond the list of requests it received: it checks the app secret, decodes the request,
// and answers with JSON computed from what it received: a message id for a message, the received
// parameters for a feedback, EMQ, statistics or geo-fencing request. It can be told to answer
// with 503, and a host list to hand out in the X-PUSH-HOST-LIST header.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace PushServerStandIn
{
    /// <summary>One request as the stand-in received it.</summary>
    public sealed class ReceivedRequest
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, List<string>> Parameters = new Dictionary<string, List<string>>();
        public string Answer;

        /// <summary>The single value of a parameter, or null when it was not sent.</summary>
        public string Param(string name)
        {
            return Parameters.TryGetValue(name, out List<string> values) ? values.Single() : null;
        }

        public List<string> Values(string name)
        {
            return Parameters.TryGetValue(name, out List<string> values) ? values : new List<string>();
        }
    }

    public sealed class PushServer : IDisposable
    {
        /// <summary>The parameter that names the targets of each message path.</summary>
        private static readonly Dictionary<string, string> TargetParameters = new Dictionary<string, string>
        {
            { "/v2/message/regid", "registration_id" },
            { "/v3/message/regid", "registration_id" },
            { "/v3/message/alias", "alias" },
            { "/v2/message/user_account", "user_account" },
            { "/v2/message/region", "region" },
            { "/v2/message/broadcast", "topic" },
            { "/v3/message/broadcast", "topic" },
            { "/v2/message/broadcast_to_all", null },
            { "/v3/message/broadcast_to_all", null },
            { "/v2/message/multi_topic_broadcast", "topics" },
            { "/v3/message/multi_topic_broadcast", "topics" },
            { "/v2/message/geo", "geo_id" },
            { "/v2/message/geo_group", "geo_group_id" },
            { "/v2/multi_message/regid", "messages" },
            { "/v2/multi_message/alias", "messages" },
            { "/v2/multi_message/account", "messages" },
            { "/v2/schedule_job/delete", "job_id" },
            { "/v3/schedule_job/delete", "jobkey" },
            { "/v2/schedule_job/exist", "job_id" },
        };

        /// <summary>The feedback, EMQ, statistics and geo-fencing paths, answered with what they received.</summary>
        private static readonly string[] ReportPrefixes = { "/v1/feedback/", "/v1/emq/", "/v1/stats/", "/v1/geo_fencing/", "/v1/app/geo_fencing/" };

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly HttpListener listener = new HttpListener();
        private readonly string secret;
        private readonly List<ReceivedRequest> requests = new List<ReceivedRequest>();
        private int failuresLeft;
        private int messageCount;

        /// <summary>Starts listening on 127.0.0.1 at the port; 0 picks a free one.</summary>
        public PushServer(int port, string secret)
        {
            this.secret = secret;
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; }

        /// <summary>Every request received so far, oldest first.</summary>
        public List<ReceivedRequest> Requests
        {
            get { lock (requests) { return new List<ReceivedRequest>(requests); } }
        }

        public void ClearRequests()
        {
            lock (requests) { requests.Clear(); }
        }

        /// <summary>Answers the next count requests with 503.</summary>
        public void FailNext(int count)
        {
            Interlocked.Exchange(ref failuresLeft, count);
        }

        /// <summary>When set, every answer carries it in the X-PUSH-HOST-LIST header.</summary>
        public string HostList { get; set; }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || !listener.IsListening)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest http = context.Request;
            ReceivedRequest request = new ReceivedRequest { Method = http.HttpMethod, Path = http.Url.AbsolutePath };
            foreach (string name in http.Headers.AllKeys)
            {
                request.Headers[name] = http.Headers[name];
            }
            string body;
            using (System.IO.StreamReader reader = new System.IO.StreamReader(http.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            Decode(http.Url.Query.TrimStart('?'), request.Parameters);
            Decode(body, request.Parameters);
            lock (requests)
            {
                requests.Add(request);
            }
            Console.WriteLine(request.Method + " " + request.Path + " " + string.Join("&", request.Parameters.SelectMany(p => p.Value.Select(v => p.Key + "=" + v))));

            int status;
            object answer;
            if (!request.Headers.TryGetValue("Authorization", out string authorization) || authorization != "key=" + secret)
            {
                status = 401;
                answer = new Dictionary<string, object> { { "result", "error" }, { "reason", "Invalid app secret" } };
            }
            else if (Interlocked.Decrement(ref failuresLeft) >= 0)
            {
                status = 503;
                answer = new Dictionary<string, object> { { "result", "error" }, { "reason", "Service unavailable" } };
            }
            else
            {
                Interlocked.Exchange(ref failuresLeft, 0);
                status = Answer(request, out answer);
            }
            request.Answer = JsonSerializer.Serialize(answer, JsonOptions);
            byte[] bytes = Encoding.UTF8.GetBytes(request.Answer);
            context.Response.StatusCode = status;
            if (HostList != null)
            {
                context.Response.Headers["X-PUSH-HOST-LIST"] = HostList;
            }
            context.Response.ContentType = "application/json; charset=UTF-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private int Answer(ReceivedRequest request, out object answer)
        {
            string traceId = Guid.NewGuid().ToString("N");
            if (ReportPrefixes.Any(prefix => request.Path.StartsWith(prefix, StringComparison.Ordinal)))
            {
                Dictionary<string, object> data = request.Parameters.ToDictionary(p => p.Key, p => p.Value.Count == 1 ? (object)p.Value[0] : p.Value);
                answer = new Dictionary<string, object> { { "result", "ok" }, { "code", 0 }, { "data", data } };
                return 200;
            }
            if (!TargetParameters.TryGetValue(request.Path, out string target))
            {
                answer = new Dictionary<string, object> { { "result", "error" }, { "reason", "No such path: " + request.Path } };
                return 404;
            }
            int targets = 0;
            if (target != null)
            {
                foreach (string value in request.Values(target))
                {
                    targets += target == "messages" ? JsonDocument.Parse(value).RootElement.GetArrayLength() : value.Split(target == "topics" ? ";$;" : ",", StringSplitOptions.RemoveEmptyEntries).Length;
                }
                if (targets == 0)
                {
                    answer = new Dictionary<string, object>
                    {
                        { "result", "error" }, { "code", 10017 }, { "description", "参数值非法" },
                        { "reason", "Missing " + target }, { "trace_id", traceId },
                    };
                    return 200;
                }
            }
            answer = new Dictionary<string, object>
            {
                { "result", "ok" }, { "code", 0 },
                { "data", new Dictionary<string, object> { { "id", "msg" + Interlocked.Increment(ref messageCount) } } },
                { "trace_id", traceId }, { "info", "Received " + targets + " target(s)" },
            };
            return 200;
        }

        private static void Decode(string form, Dictionary<string, List<string>> parameters)
        {
            foreach (string pair in form.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string name = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
                string value = equals < 0 ? "" : WebUtility.UrlDecode(pair.Substring(equals + 1));
                if (!parameters.TryGetValue(name, out List<string> values))
                {
                    parameters[name] = values = new List<string>();
                }
                values.Add(value);
            }
        }
    }
}
