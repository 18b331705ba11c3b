/*
 * Builds push requests as URL-encoded form bodies, or as a JSON array for batches, and posts them
 * through the HttpBase connection layer. It wraps each kind of target in a retry loop with
 * randomized, doubling backoff: registration ids, aliases, user accounts, regions, geo-fences,
 * topics and broadcast to all. Each public loop calls a private NoRetry method that adds the
 * target parameters and passes the message to sendMessageNoRetry or
 * sendMultiPackageNameMessageNoRetry. Both of those end in sendMessage, which posts the body and
 * turns the reply into a Result; null from it means "try again", while a thrown exception ends the
 * call. The lastResult field, written on each parsed reply, is read by prepareConnection on the
 * next request. Schedule-job calls post once, with no retries.
 */
namespace com.bratelix.prinelor.server {
    using global::System;

    using global::java.io;

    using global::java.lang;

    using global::java.net;

    using global::java.util;

    using global::org.json.simple;

    using global::org.json.simple.parser;

    /// <summary>
    /// Uses the inherited logger, backoff constants, random source, sleep and exception helpers
    /// from HttpBase, and every retry loop below reads them the same way.
    /// </summary>
    public class Sender : global::com.bratelix.prinelor.server.HttpBase {

        /// <summary>
        /// JSON object of the most recent reply that parsed. sendMessage sets it and
        /// prepareConnection reads it to forward its trace_id. It is replaced on each successful
        /// parse and left unchanged when a call fails.
        /// </summary>
        protected internal global::org.json.simple.JSONObject lastResult;

        /// <summary>
        /// Upper bound on topics in one multi-topic broadcast. Both multiTopicBroadcast and its
        /// NoRetry form reject lists with more than five entries or fewer than one.
        /// </summary>
        private const int BROADCAST_TOPIC_MAX = 5;

        /// <summary>
        /// Placed between topic names when several are packed into the single topics parameter. For
        /// topics a, b and c the joined text is a;$;b;$;c, which is then URL-encoded as a whole.
        /// </summary>
        private const string TOPIC_SPLITTER = ";$;";

        /// <summary>
        /// Makes one attempt on the V3 registration-id path. The id text may hold several ids that
        /// send(List...) joined with commas; it is URL-encoded as a whole, so those commas go out
        /// as %2C under registration_id, ahead of the message fields.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result sendNoRetry(global::com.bratelix.prinelor.server.Message message, string registrationId) {
            global::java.lang.StringBuilder body;
            body = global::com.bratelix.prinelor.server.HttpBase.newBody("registration_id", global::java.net.URLEncoder.encode(registrationId, UTF8));
            return this.sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V3_REGID_MESSAGE, message, body);
        }

        /// <summary>
        /// Builds the same registration_id body as sendNoRetry but posts to the V2 registration-id
        /// path; the hybrid retry loop calls it.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result sendHybridMessageByRegIdNoRetry(global::com.bratelix.prinelor.server.Message message, string registrationId) {
            global::java.lang.StringBuilder body;
            body = global::com.bratelix.prinelor.server.HttpBase.newBody("registration_id", global::java.net.URLEncoder.encode(registrationId, UTF8));
            return this.sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_REGID_MESSAGE, message, body);
        }

        /// <summary>
        /// Makes one topic broadcast with the topic URL-encoded into the body. The V3 route with
        /// package-name arrays is taken whenever isMultiPackageName is true, which includes
        /// messages with no restricted package names at all.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result broadcastNoRetry(global::com.bratelix.prinelor.server.Message message, string topic) {
            global::java.lang.StringBuilder body;
            body = global::com.bratelix.prinelor.server.HttpBase.newBody("topic", global::java.net.URLEncoder.encode(topic, UTF8));
            if (isMultiPackageName(message)) {
                return this.sendMultiPackageNameMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V3_BROADCAST, message, body);
            }
            return this.sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_BROADCAST
                                                   , message, body);
        }

        /// <summary>
        /// Sends aliases as an array parameter named alias, built by newBodyWithArrayParameters, so
        /// every alias in the list is covered by the one request.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result sendToAliasNoRetry(global::com.bratelix.prinelor.server.Message message, global::java.util.List aliases) {
            global::java.lang.StringBuilder body;
            body = global::com.bratelix.prinelor.server.HttpBase.newBodyWithArrayParameters("alias", aliases);
            return this.sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V3_ALIAS_MESSAGE
                                                   , message, body);
        }

        /// <summary>
        /// Sends regions as an array parameter named region on the V2 region path, with the message
        /// fields added after it.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result sendToRegionNoRetry(global::com.bratelix.prinelor.server.Message message, global::java.util.List regions) {
            global::java.lang.StringBuilder body;
            body = global::com.bratelix.prinelor.server.HttpBase.newBodyWithArrayParameters("region", regions);
            return this.sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_REGION_MESSAGE
                                                   , message, body);
        }

        /// <summary>
        /// Makes one POST and sorts the outcome three ways. Null is a retryable failure: an I/O
        /// error while connecting or reading, or any 5xx status. An exception means the request
        /// should not be repeated. A Result means the server answered 200 with a JSON object.
        /// </summary>
        protected internal virtual global::com.bratelix.prinelor.server.Result sendMessage(global::com.bratelix.prinelor.server.Constants.RequestPath requestPath, string message) {
            global::java.net.HttpURLConnection con;
            int status;
            // An IOException from connecting or from getResponseCode is stored in lastException
            // and logged with the remote host and IP. It is then reported as null so a retry loop
            // can try again.
            try {
                HttpBase.logger.fine("post to: " + requestPath.getPath());
                con = doPost(requestPath, message);
                status = con.getResponseCode();
            } catch (global::java.io.IOException e) {
                this.lastException = e;
                string failure = "Failed to send http request: remote server " + this.remoteHost + "(" + this.remoteIp + ")";
                HttpBase.logger.log(java.util.logging.Level.WARNING, failure, e);
                return null;
            }

            // Integer division groups statuses by hundreds, so 500, 503 and 599 all give 5. These
            // are treated as temporary and return null without the body being read.
            if (status / 100 == 5) {
                HttpBase.logger.fine("PrineLor service is unavailable (status " + status + ")");
                return null;
            }

            string body;
            // Any other status but 200, such as 400, 401 or a 3xx, is final. The error stream is
            // read for the message, and an InvalidRequestException carrying the status and body is
            // thrown, which leaves the retry loops at once.
            if (status != 200) {
                try {
                    body = HttpBase.getAndClose(con.getErrorStream());
                    HttpBase.logger.finest("Plain post error response: " + body);
                } catch (global::java.io.IOException e1) {
                    body = "N/A";
                    this.lastException = e1;
                    HttpBase.logger.log(java.util.logging.Level.FINE, "Exception reading response: ", e1);
                }

                throw new global::com.bratelix.prinelor.server.InvalidRequestException(status, body);
            }

            // A 200 whose body can't be read is handled like a network failure and returns null,
            // so it is retried.
            try {
                body = HttpBase.getAndClose(((global::java.net.URLConnection)con).getInputStream());
            } catch (global::java.io.IOException e2) {
                this.lastException = e2;
                HttpBase.logger.log(java.util.logging.Level.WARNING, "Exception reading response: remote server " + this.remoteHost + "(" + this.remoteIp + ")", e2);
                return null;
            }

            // The reply is stored in lastResult before the Result is built from it. That makes
            // this reply's trace_id available to prepareConnection on the next request.
            try {
                global::org.json.simple.parser.JSONParser jParser;
                global::org.json.simple.JSONObject json;
                jParser = new JSONParser();
                json = (global::org.json.simple.JSONObject) jParser.parse(body);
                this.lastResult = json;
                return new global::com.bratelix.prinelor.server.Result.Builder().fromJson(json);
            } catch (global::org.json.simple.parser.ParseException e3) {
                HttpBase.logger.log(java.util.logging.Level.WARNING, "Exception parsing response: remote server " + this.remoteHost + "(" + this.remoteIp + ")", e3);
                this.lastException = e3;
                throw new global::java.io.IOException("Invalid response from PrineLor: " + body + "\n server " + this.remoteHost + " ip " + this.remoteIp);
            }
        }

        /// <summary>
        /// Turns a Message into the JSON object used in batch bodies. Null fields are left out by
        /// tryAddJson, but an empty string is still added here, unlike in the form bodies. A
        /// non-empty extra map becomes a nested extra object whose entries pass through the same
        /// filter.
        /// </summary>
        private global::org.json.simple.JSONObject toJson(global::com.bratelix.prinelor.server.Message message) {
            global::org.json.simple.JSONObject req;
            req = new JSONObject();
            tryAddJson(req, "payload", message.getPayload());
            tryAddJson(req, "title", message.getTitle());
            tryAddJson(req, "description", message.getDescription());
            tryAddJson(req, "notify_type", message.getNotifyType());
            tryAddJson(req, "notify_id", message.getNotifyId());
            tryAddJson(req, "pass_through", message.getPassThrough());
            tryAddJson(req, "restricted_package_name", message.getRestrictedPackageName());
            tryAddJson(req, "time_to_live", message.getTimeToLive());
            tryAddJson(req, "time_to_send", message.getTimeToSend());
            tryAddJson(req, "collapse_key", message.getCollapseKey());
            global::java.util.Map extra;
            extra = message.getExtra();
            if (extra != null && !extra.isEmpty()) {
                global::org.json.simple.JSONObject jExtra;
                jExtra = new JSONObject();
                for (global::java.util.Iterator iterator = extra.entrySet().iterator(); iterator.hasNext();) {
                    global::java.util.Map.Entry _entry;
                    _entry = (global::java.util.Map.Entry) iterator.next();
                    tryAddJson(jExtra, (string) _entry.getKey(), _entry.getValue());
                }

                tryAddJson(req, "extra", jExtra);
            }

            return req;
        }

        /// <summary>
        /// Puts the value under parameterName only when the name is non-empty and the value is
        /// non-null; otherwise the object is left as it was.
        /// </summary>
        protected internal static void tryAddJson(global::org.json.simple.JSONObject json, string parameterName, object value) {
            if (!global::com.bratelix.prinelor.server.XMStringUtils.isEmpty(global::java.lang.CharSequence.Cast(parameterName)) && value != null) {
                json.put(parameterName, value);
            }
        }

        /// <summary>
        /// Each constructor passes security, and token where given, through nonNull before the base
        /// constructor receives it. The region overloads pass region straight through.
        /// </summary>
        public Sender(string security) : base((string) nonNull(security)) {
        }

        public Sender(string security, global::com.bratelix.prinelor.server.Region region) : base((string) nonNull(security), region) {
        }

        public Sender(string security, string token) : base((string) nonNull(security), (string) nonNull(token)) {
        }

        public Sender(string security, string token, global::com.bratelix.prinelor.server.Region region) : base((string) nonNull(security), (string) nonNull(token), region) {
        }

        /// <summary>
        /// Retry loop for hybrid messages. The extra entries are added once, before the loop; each
        /// attempt then posts to the V2 registration-id path until a Result arrives or attempts
        /// exceeds retries.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result sendHybridMessageByRegId(global::com.bratelix.prinelor.server.Message message, string regIds, bool isDebug, int retries) {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int delay;
            int tryAgain;
            // Marks the message as hybrid by putting push_server_action into the map that getExtra
            // returns, and hybrid_debug as well when isDebug is set. sendMessageNoRetry later
            // reads getExtra and sends each key with an extra. prefix.
            message.getExtra().put("push_server_action", "hybrid_message");
            if (isDebug) {
                message.getExtra().put("hybrid_debug", "1");
            }

            result = null;
            // attempts counts tries from 1. The loop ends on a Result or once attempts > retries,
            // so retries = 2 allows up to three posts, and a retries value of 0 or below allows
            // one. Between tries the code sleeps delay/2 plus a random value below delay: with
            // delay 1000 that is 500 to 1499, and the next sleep is 1000 to 2999 once delay
            // doubles to 2000. random.nextInt needs delay to be positive.
            for (attempts = 0, delay = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE)) {
                    HttpBase.logger.fine("Attempt #" + attempts + " to send message " + message + " to regIds " + regIds);
                }

                result = this.sendHybridMessageByRegIdNoRetry(message, regIds);
                // A non-null Result stops the loop, and null schedules another try while attempts
                // is still within retries. Exceptions from the NoRetry call are not caught, so
                // they end the loop immediately.
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = delay / 2 + random.nextInt(delay);
                    sleep(sleepTime);
                    // delay only doubles while the doubled value stays under MAX_BACKOFF_DELAY, so
                    // later sleeps level off instead of growing without bound.
                    if (2 * delay < MAX_BACKOFF_DELAY) {
                        delay *= 2;
                    }
                }
            }

            // Null after the loop means every attempt failed in a retryable way, so the exception
            // built from the attempt count is thrown instead of returning null.
            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Adds the hybrid markers to the extra map and then calls broadcastAll, so retries and
        /// path choice are the same as for a plain broadcast to all.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result broadcastHybridAll(global::com.bratelix.prinelor.server.Message message, bool isDebug, int retries) {
            message.getExtra().put("push_server_action", "hybrid_message");
            if (isDebug) {
                message.getExtra().put("hybrid_debug", "1");
            }

            return this.broadcastAll(message, retries);
        }

        /// <summary>
        /// Broadcast to all devices with the shared backoff loop. Each try goes through
        /// broadcastAllNoRetry, which picks the V2 or V3 path from the message's package names.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result broadcastAll(global::com.bratelix.prinelor.server.Message message, int retries) {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int delay;
            int tryAgain;
            result = null;
            for (attempts = 0, delay = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE)) {
                    HttpBase.logger.fine("Attempt #" + attempts + " to broadcast message " + message + " to all");
                }

                result = this.broadcastAllNoRetry(message);
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = delay / 2 + random.nextInt(delay);
                    sleep(sleepTime);
                    if (2 * delay < MAX_BACKOFF_DELAY) {
                        delay *= 2;
                    }
                }
            }

            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Single-topic broadcast with backoff. The topic is only logged here; broadcastNoRetry
        /// encodes it again on each attempt.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result broadcast(global::com.bratelix.prinelor.server.Message message, string topic, int retries) {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int delay;
            int tryAgain;
            result = null;
            for (attempts = 0, delay = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE)) {
                    HttpBase.logger.fine("Attempt #" + attempts + " to broadcast message " + message + " to topic: " + topic);
                }

                result = this.broadcastNoRetry(message, topic);
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = delay / 2 + random.nextInt(delay);
                    sleep(sleepTime);
                    if (2 * delay < MAX_BACKOFF_DELAY) {
                        delay *= 2;
                    }
                }
            }

            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Checks the topic list before any request: null, empty, or more than BROADCAST_TOPIC_MAX
        /// entries throws IllegalArgumentException. A single topic is handed to broadcast, which
        /// runs its own loop, so that case never enters this one and topicOp is ignored.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result multiTopicBroadcast(global::com.bratelix.prinelor.server.Message message, global::java.util.List topics, global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP topicOp, int retries) {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int delay;
            int tryAgain;
            if (topics == null || topics.size() <= 0 || topics.size() > BROADCAST_TOPIC_MAX) {
                string error = "topics size invalid";
                throw new global::java.lang.IllegalArgumentException(error);
            }

            if (topics.size() == 1) {
                return this.broadcast(message, (string) topics.get(0), retries);
            }

            result = null;
            for (attempts = 0, delay = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                // Logs only the first topic and the operation for each attempt.
                HttpBase.logger.fine("Attempt #" + attempts + " to broadcast message " + message + " to topic: " + (string) topics.get(0) + " op=" + topicOp.toString());
                // Each attempt rebuilds the body from scratch in multiTopicBroadcastNoRetry, which
                // repeats the size checks.
                result = this.multiTopicBroadcastNoRetry(message, topics, topicOp);
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = delay / 2 + random.nextInt(delay);
                    sleep(sleepTime);
                    if (2 * delay < MAX_BACKOFF_DELAY) {
                        delay *= 2;
                    }
                }
            }

            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Builds topic_op and topics for one request. The op's toString text goes in unencoded.
        /// The topic names are joined with TOPIC_SPLITTER and URL-encoded together, so [a, b]
        /// becomes a;$;b and then a%3B%24%3Bb.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result multiTopicBroadcastNoRetry(global::com.bratelix.prinelor.server.Message message, global::java.util.List topics, global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP topicOp) {
            global::java.lang.StringBuilder builder;
            global::java.lang.StringBuilder topicList;
            global::java.util.Iterator it;
            if (topics == null || topics.size() <= 0 || topics.size() > BROADCAST_TOPIC_MAX) {
                string error = "topics size invalid";
                throw new global::java.lang.IllegalArgumentException(error);
            }

            // A single topic is sent as a plain topic broadcast, with no topic_op parameter.
            if (topics.size() == 1) {
                return broadcastNoRetry(message, (string) topics.get(0));
            }

            builder = newBody("topic_op", topicOp.toString());
            topicList = new StringBuilder();
            for (it = topics.iterator(); it.hasNext();) {
                string _topic;
                _topic = (string) it.next();
                // The separator goes before every topic except the first, so the joined text has
                // none at either end.
                if (topicList.length() != 0) {
                    topicList.append(TOPIC_SPLITTER);
                }

                topicList.append(_topic);
            }

            addParameter(builder, "topics", global::java.net.URLEncoder.encode(topicList.toString(), UTF8));
            // Chooses the route the same way broadcastNoRetry does: V3 with a package-name array,
            // unless the message has exactly one restricted package name.
            if (isMultiPackageName(message)) {
                return sendMultiPackageNameMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V3_MULTI_TOPIC_BROADCAST, message, builder
                                                                  );
            }

            return sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_MULTI_TOPIC_BROADCAST
                                              , message, builder);
        }

        /// <summary>
        /// Broadcast to all carries no target parameter, so the body starts empty and every
        /// parameter comes from the message. Any leading '&amp;' is stripped by the send helpers
        /// before posting.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result broadcastAllNoRetry(global::com.bratelix.prinelor.server.Message message) {
            global::java.lang.StringBuilder empty;
            empty = new StringBuilder("");
            if (isMultiPackageName(message)) {
                return sendMultiPackageNameMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V3_BROADCAST_TO_ALL, message, empty);
            }

            return sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_BROADCAST_TO_ALL
                                              , message, empty);
        }

        /// <summary>
        /// Alias send with the shared backoff loop; all aliases in the list share one request per
        /// attempt.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result sendToAlias(global::com.bratelix.prinelor.server.Message message, global::java.util.List aliases, int retries) {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int delay;
            int tryAgain;
            result = null;
            for (attempts = 0, delay = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE)) {
                    HttpBase.logger.fine("Attempt #" + attempts + " to send message " + message + " to alias " + aliases
                                         );
                }

                result = this.sendToAliasNoRetry(message, aliases);
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = delay / 2 + random.nextInt(delay);
                    sleep(sleepTime);
                    if (2 * delay < MAX_BACKOFF_DELAY) {
                        delay *= 2;
                    }
                }
            }

            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Region send with the shared backoff loop; the same list of regions is passed unchanged
        /// to every attempt.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result sendToRegion(global::com.bratelix.prinelor.server.Message message, global::java.util.List regions, int retries) {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int delay;
            int tryAgain;
            result = null;
            for (attempts = 0, delay = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE)) {
                    HttpBase.logger.fine("Attempt #" + attempts + " to send message " + message + " to regions " + regions
                                         );
                }

                result = this.sendToRegionNoRetry(message, regions);
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = delay / 2 + random.nextInt(delay);
                    sleep(sleepTime);
                    if (2 * delay < MAX_BACKOFF_DELAY) {
                        delay *= 2;
                    }
                }
            }

            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Wraps one alias in a one-element list and calls the list overload, so both share the
        /// same loop and request format.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result sendToAlias(global::com.bratelix.prinelor.server.Message message, string alias, int retries) {
            global::java.util.ArrayList aliases;
            aliases = new ArrayList();
            aliases.add(alias);
            return this.sendToAlias(message, aliases, retries);
        }

        /// <summary>
        /// Adds geo_id, an array parameter of fence ids, and geo_action, the integer action written
        /// as decimal text. A geoAction of 3 is sent as the text 3, which URL encoding leaves
        /// unchanged.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result sendToGeoFencingNoRetry(global::com.bratelix.prinelor.server.Message message, global::java.util.List geoFencingIds, int geoAction) {
            global::java.lang.StringBuilder builder;
            builder = global::com.bratelix.prinelor.server.HttpBase.newBodyWithArrayParameters("geo_id", geoFencingIds);
            addParameter(builder, "geo_action", global::java.net.URLEncoder.encode(global::java.lang.Integer.toString(geoAction), UTF8
                                                                                  ));
            return this.sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_GEO_MESSAGE
                                                   , message, builder);
        }

        /// <summary>
        /// Encodes one geo group id as geo_group_id, followed by the same geo_action parameter as
        /// the fencing request, and posts to the V2 geo-group path.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result sendToGeoGroupNoRetry(global::com.bratelix.prinelor.server.Message message, string geoGroupId, int geoAction) {
            global::java.lang.StringBuilder builder;
            builder = global::com.bratelix.prinelor.server.HttpBase.newBody("geo_group_id", global::java.net.URLEncoder.encode(geoGroupId, UTF8));
            addParameter(builder, "geo_action", global::java.net.URLEncoder.encode(global::java.lang.Integer.toString(geoAction)
                                                                                  , UTF8));
            return this.sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_GEO_GROUP_MESSAGE
                                                   , message, builder);
        }

        /// <summary>
        /// Appends the message's own fields to a copy of the target body and posts it. Strings are
        /// added only when present and are URL-encoded; numbers are added only when non-null and
        /// written as plain decimal text. The caller's body builder is unchanged, because only its
        /// text is copied into a new builder.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath path, global::com.bratelix.prinelor.server.Message message, global::java.lang.StringBuilder body) {
            global::java.util.Map extra;
            global::java.lang.StringBuilder builder;
            global::java.lang.Long timeToLive;
            global::java.util.Map apsProperFields;
            string finalMessage;
            extra = message.getExtra();
            builder = new StringBuilder(body.toString());
            // Each optional string is sent only when XMStringUtils.isEmpty is false for it, so
            // empty fields do not show up as empty parameters.
            if (!global::com.bratelix.prinelor.server.XMStringUtils.isEmpty(global::java.lang.CharSequence.Cast(message.getCollapseKey()))) {
                addParameter(builder, "collapse_key", global::java.net.URLEncoder.encode(message.getCollapseKey(), UTF8));
            }

            if (!global::com.bratelix.prinelor.server.XMStringUtils.isEmpty(global::java.lang.CharSequence.Cast(message.getRestrictedPackageName()))) {
                addParameter(builder, "restricted_package_name", global::java.net.URLEncoder.encode(message.getRestrictedPackageName(), UTF8
                                                                                                      ));
            }

            // time_to_live is a boxed Long: null leaves the parameter out, while 0 is still sent
            // as 0.
            timeToLive = message.getTimeToLive();
            if (timeToLive != null) {
                addParameter(builder, "time_to_live", global::java.lang.Long.toString(timeToLive.longValue()));
            }

            if (!global::com.bratelix.prinelor.server.XMStringUtils.isEmpty(global::java.lang.CharSequence.Cast(message.getPayload()))) {
                addParameter(builder, "payload", global::java.net.URLEncoder.encode(message.getPayload(), UTF8));
            }

            if (!global::com.bratelix.prinelor.server.XMStringUtils.isEmpty(global::java.lang.CharSequence.Cast(message.getTitle()))) {
                addParameter(builder, "title", global::java.net.URLEncoder.encode(message.getTitle(), UTF8));
            }

            if (!global::com.bratelix.prinelor.server.XMStringUtils.isEmpty(global::java.lang.CharSequence.Cast(message.getDescription()))) {
                addParameter(builder, "description", global::java.net.URLEncoder.encode(message.getDescription(), UTF8
                                                                                          ));
            }

            // notify_type, pass_through and notify_id are boxed Integers written with
            // Integer.toString, so -1 goes out as -1. Digits and the minus sign need no URL
            // encoding.
            if (message.getNotifyType() != null) {
                addParameter(builder, "notify_type", global::java.lang.Integer.toString(message.getNotifyType().intValue()));
            }

            if (message.getPassThrough() != null) {
                addParameter(builder, "pass_through", global::java.lang.Integer.toString(message.getPassThrough().intValue()
                                                                                           ));
            }

            if (message.getNotifyId() != null) {
                addParameter(builder, "notify_id", global::java.lang.Integer.toString(message.getNotifyId().intValue())
                             );
            }

            if (message.getTimeToSend() != null) {
                addParameter(builder, "time_to_send", global::java.lang.Long.toString(message.getTimeToSend().longValue()
                                                                                        ));
            }

            // Each extra entry becomes its own parameter named extra. plus the key, and both the
            // prefixed key and the value are URL-encoded; a key of k v becomes extra.k+v. The
            // casts to string mean keys and values are expected to be strings.
            if (extra != null && !extra.isEmpty()) {
                for (global::java.util.Iterator iterator = extra.entrySet().iterator(); iterator.hasNext();) {
                    global::java.util.Map.Entry _entry;
                    _entry = (global::java.util.Map.Entry) iterator.next();
                    addParameter(builder, global::java.net.URLEncoder.encode("extra." + (string) _entry.getKey(), UTF8
                                                                                           ), global::java.net.URLEncoder.encode((string) _entry.getValue(), UTF8));
                }
            }

            // APS fields follow the same pattern with the aps_proper_fields. prefix, so the key
            // badge is sent as aps_proper_fields.badge.
            apsProperFields = message.getApsProperFields();
            if (apsProperFields != null && !apsProperFields.isEmpty()) {
                for (global::java.util.Iterator iterator = apsProperFields.entrySet().iterator()
                     ; iterator.hasNext();) {
                    global::java.util.Map.Entry _entry;
                    _entry = (global::java.util.Map.Entry) iterator.next();
                    addParameter(builder, global::java.net.URLEncoder.encode(("aps_proper_fields." + (string) _entry.getKey()), UTF8), global::java.net.URLEncoder.encode((string) _entry.getValue(), UTF8));
                }
            }

            // When the text starts with '&', as it can after an empty target body, one character
            // is removed so the form body does not begin with an empty pair.
            finalMessage = builder.toString();
            if (finalMessage.Length != 0 && finalMessage[0] == '&') {
                finalMessage = builder.toString().Substring(1);
            }

            return this.sendMessage(path, finalMessage);
        }

        /// <summary>
        /// Variant for the V3 broadcast paths. Instead of a single restricted_package_name it
        /// appends an array parameter built from all restricted package names, then adds the
        /// remaining fields the same way sendMessageNoRetry does, except restricted_package_name.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result sendMultiPackageNameMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath path, global::com.bratelix.prinelor.server.Message message, global::java.lang.StringBuilder body) {
            global::java.lang.StringBuilder builder;
            global::java.lang.Long timeToLive;
            global::java.util.Map extra;
            global::java.util.Map apsProperFields;
            string finalMessage;
            builder = new StringBuilder(body.toString());
            // The array part is appended after an explicit '&', so with an empty target body, as
            // in broadcast to all, the text begins with '&' and relies on the strip below. A null
            // or empty name array, which isMultiPackageName also sends here, adds no package-name
            // parameter.
            if (message.getRestrictedPackageNames() != null && message.getRestrictedPackageNames().Length != 0) {
                ((global::java.lang.StringBuilder) nonNull(builder)).append('&').append(global::com.bratelix.prinelor.server.HttpBase.newBodyWithArrayParameters("restricted_package_name", global::java.util.Arrays.asList((object[]) message.getRestrictedPackageNames())).toString());
            }

            if (!global::com.bratelix.prinelor.server.XMStringUtils.isEmpty(global::java.lang.CharSequence.Cast(message.getCollapseKey()))) {
                addParameter(builder, "collapse_key", global::java.net.URLEncoder.encode(message.getCollapseKey(), UTF8));
            }

            timeToLive = message.getTimeToLive();
            if (timeToLive != null) {
                addParameter(builder, "time_to_live", global::java.lang.Long.toString(timeToLive.longValue()));
            }

            if (!global::com.bratelix.prinelor.server.XMStringUtils.isEmpty(global::java.lang.CharSequence.Cast(message.getPayload()))) {
                addParameter(builder, "payload", global::java.net.URLEncoder.encode(message.getPayload(), UTF8));
            }

            if (!global::com.bratelix.prinelor.server.XMStringUtils.isEmpty(global::java.lang.CharSequence.Cast(message.getTitle()))) {
                addParameter(builder, "title", global::java.net.URLEncoder.encode(message.getTitle(), UTF8));
            }

            if (!global::com.bratelix.prinelor.server.XMStringUtils.isEmpty(global::java.lang.CharSequence.Cast(message.getDescription()))) {
                addParameter(builder, "description", global::java.net.URLEncoder.encode(message.getDescription(), UTF8));
            }

            if (message.getNotifyType() != null) {
                addParameter(builder, "notify_type", global::java.lang.Integer.toString(message.getNotifyType().intValue()));
            }

            if (message.getPassThrough() != null) {
                addParameter(builder, "pass_through", global::java.lang.Integer.toString(message.getPassThrough().intValue()));
            }

            if (message.getNotifyId() != null) {
                addParameter(builder, "notify_id", global::java.lang.Integer.toString(message.getNotifyId().intValue()));
            }

            if (message.getTimeToSend() != null) {
                addParameter(builder, "time_to_send", global::java.lang.Long.toString(message.getTimeToSend().longValue()));
            }

            extra = message.getExtra();
            if (extra != null && !extra.isEmpty()) {
                for (global::java.util.Iterator iterator = extra.entrySet().iterator(); iterator.hasNext();) {
                    global::java.util.Map.Entry _entry;
                    _entry = (global::java.util.Map.Entry) iterator.next();
                    addParameter(builder, global::java.net.URLEncoder.encode("extra." + (string) _entry.getKey(), UTF8), global::java.net.URLEncoder.encode((string) _entry.getValue(), UTF8));
                }
            }

            apsProperFields = message.getApsProperFields();
            if (apsProperFields != null && !apsProperFields.isEmpty()) {
                for (global::java.util.Iterator iterator = apsProperFields.entrySet().iterator(); iterator.hasNext();) {
                    global::java.util.Map.Entry _entry;
                    _entry = (global::java.util.Map.Entry) iterator.next();
                    addParameter(builder, global::java.net.URLEncoder.encode("aps_proper_fields." + (string) _entry.getKey(), UTF8), global::java.net.URLEncoder.encode((string) _entry.getValue(), UTF8));
                }
            }

            finalMessage = builder.toString();
            if (finalMessage.Length != 0 && finalMessage[0] == '&') {
                finalMessage = builder.toString().Substring(1);
            }

            return this.sendMessage(path, finalMessage);
        }

        /// <summary>
        /// User-account send with the shared backoff loop; the accounts travel together as one
        /// array parameter on every attempt.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result sendToUserAccount(global::com.bratelix.prinelor.server.Message message, global::java.util.List userAccounts, int retries) {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int delay;
            int tryAgain;
            result = null;
            for (attempts = 0, delay = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE)) {
                    HttpBase.logger.fine("Attempt #" + attempts + " to send message " + message + " to user account " + userAccounts
                                         );
                }

                result = this.sendToUserAccountNoRetry(message, userAccounts);
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = delay / 2 + random.nextInt(delay);
                    sleep(sleepTime);
                    if (2 * delay < MAX_BACKOFF_DELAY) {
                        delay *= 2;
                    }
                }
            }

            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Wraps one account in a one-element list and calls the list overload.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result sendToUserAccount(global::com.bratelix.prinelor.server.Message message, string userAccount, int retries)
        {
            global::java.util.ArrayList userAccounts;
            userAccounts = new ArrayList();
            userAccounts.add(userAccount);
            return this.sendToUserAccount(message, userAccounts, retries);
        }

        /// <summary>
        /// Geo-fencing send with backoff; the same fence ids and geoAction are passed unchanged to
        /// every attempt.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result sendToGeoFencing(global::com.bratelix.prinelor.server.Message message, global::java.util.List geoFencingIds, int geoAction, int retries) {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int delay;
            int tryAgain;
            result = null;
            for (attempts = 0, delay = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE)) {
                    HttpBase.logger.fine("Attempt #" + attempts + " to send message " + message + " to geo fencing " + geoFencingIds
                                         );
                }

                result = this.sendToGeoFencingNoRetry(message, geoFencingIds, geoAction);
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = delay / 2 + random.nextInt(delay);
                    sleep(sleepTime);
                    if (2 * delay < MAX_BACKOFF_DELAY) {
                        delay *= 2;
                    }
                }
            }

            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Non-debug form of the list overload; it passes isDebug as false.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result sendHybridMessageByRegId(global::com.bratelix.prinelor.server.Message message, global::java.util.List regIds, int retries) {
            return this.sendHybridMessageByRegId(message, regIds, false, retries);
        }

        /// <summary>
        /// Joins the ids into one comma-separated string before the retry loop, so [r1, r2, r3]
        /// gives r1,r2,r3. The list must hold at least one id, because get(0) is read before the
        /// size is checked.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result sendHybridMessageByRegId(global::com.bratelix.prinelor.server.Message message, global::java.util.List regIds, bool isDebug, int retries) {
            global::java.lang.StringBuilder stringBuilder;
            int i;
            stringBuilder = new StringBuilder((string) regIds.get(0));
            for (i = 1; i < regIds.size(); i++) {
                stringBuilder.append(",").append((string) regIds.get(i));
            }

            return this.sendHybridMessageByRegId(message, stringBuilder.toString(), isDebug, retries);
        }

        /// <summary>
        /// Geo-group send with backoff. One group id and action are reused on every attempt.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result sendToGeoGroup(global::com.bratelix.prinelor.server.Message message, string geoGroupId, int geoAction, int retries) {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int delay;
            int tryAgain;
            result = null;
            for (attempts = 0, delay = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE)) {
                    HttpBase.logger.fine("Attempt #" + attempts + " to send message " + message + " to geo group " + geoGroupId
                                         );
                }

                result = this.sendToGeoGroupNoRetry(message, geoGroupId, geoAction);
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = delay / 2 + random.nextInt(delay);
                    sleep(sleepTime);
                    if (2 * delay < MAX_BACKOFF_DELAY) {
                        delay *= 2;
                    }
                }
            }

            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Joins the ids with commas the same way, then calls the single-string send with its V3
        /// registration-id path. An empty list fails at get(0) before any request is made.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result send(global::com.bratelix.prinelor.server.Message message, global::java.util.List regIds, int retries) {
            global::java.lang.StringBuilder stringBuilder;
            int i;
            stringBuilder = new StringBuilder((string) regIds.get(0));
            for (i = 1; i < regIds.size(); i++) {
                stringBuilder.append(",").append((string) regIds.get(i));
            }

            return this.send(message, stringBuilder.toString(), retries);
        }

        /// <summary>
        /// Registration-id send with backoff. backoff plays the part that delay plays in the other
        /// loops and follows the same doubling rule.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result send(global::com.bratelix.prinelor.server.Message message, string registrationId, int retries) {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int backoff;
            int tryAgain;
            result = null;
            for (attempts = 0, backoff = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE)) {
                    HttpBase.logger.fine("Attempt #" + attempts + " to send message " + message + " to regIds " + registrationId
                                         );
                }

                result = this.sendNoRetry(message, registrationId);
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = backoff / 2 + random.nextInt(backoff);
                    sleep(sleepTime);
                    if (2 * backoff < MAX_BACKOFF_DELAY) {
                        backoff *= 2;
                    }
                }
            }

            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Posts a batch of targeted messages in one request per attempt. An empty list returns a
        /// Success Result built locally; no request is made and only a warning is logged.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result send(global::java.util.List messages, int retries, long timeToSend)
        {
            global::com.bratelix.prinelor.server.Result result;
            int attempts;
            int backoff;
            global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath path;
            global::java.lang.StringBuilder builder;
            string requestBody;
            int tryAgain;
            if (messages.isEmpty()) {
                HttpBase.logger.log(java.util.logging.Level.WARNING, "Empty message, returned. Remote server " + remoteHost + "(" + remoteIp + ")");
                return new global::com.bratelix.prinelor.server.Result.Builder().errorCode(global::com.bratelix.push.sdk.ErrorCode.Success
                                                                       ).build();
            }

            // Only the first message's target type picks the path: alias first, then user account,
            // with registration ids for any other type. A batch is therefore expected to use one
            // target type throughout.
            if (((global::com.bratelix.prinelor.server.TargetedMessage) messages.get(0)).getTargetType() == global::com.bratelix.prinelor.server.TargetedMessage.TARGET_TYPE_ALIAS)
            {
                path = global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_SEND_MULTI_MESSAGE_WITH_ALIAS;
            } else {
                if (((global::com.bratelix.prinelor.server.TargetedMessage) messages.get(0)).getTargetType() == global::com.bratelix.prinelor.server.TargetedMessage.TARGET_TYPE_USER_ACCOUNT)
                {
                    path = global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_SEND_MULTI_MESSAGE_WITH_ACCOUNT;
                } else {
                    path = global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_SEND_MULTI_MESSAGE_WITH_REGID;
                }
            }

            // The body is built once, before the loop, and reused by every attempt. It holds the
            // JSON array from toString(messages), URL-encoded as messages, plus time_to_send as
            // decimal text.
            builder = newBody("messages", global::java.net.URLEncoder.encode(this.toString(messages), UTF8));
            addParameter(builder, "time_to_send", global::java.lang.Long.toString(timeToSend));
            requestBody = builder.toString();
            result = null;
            for (attempts = 0, backoff = BACKOFF_INITIAL_DELAY, tryAgain = 1; tryAgain != 0;) {
                attempts++;
                if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE)) {
                    HttpBase.logger.fine("Attempt #" + attempts + " to send messages " + messages.size());
                }

                // sendMessage is called directly because the body is already complete. Its null,
                // exception and Result outcomes drive this loop the same way the NoRetry calls do
                // in the other loops.
                result = this.sendMessage(path, requestBody);
                tryAgain = (result != null || attempts > retries ? 0 : 1
                            );
                if (tryAgain != 0) {
                    int sleepTime;
                    sleepTime = backoff / 2 + random.nextInt(backoff);
                    sleep(sleepTime);
                    if (2 * backoff < MAX_BACKOFF_DELAY) {
                        backoff *= 2;
                    }
                }
            }

            if (result == null) {
                throw exception(attempts);
            }

            return result;
        }

        /// <summary>
        /// Batch send with time_to_send set to 0.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result send(global::java.util.List messages, int retries) {
            return this.send(messages, retries, 0L);
        }

        /// <summary>
        /// Serializes targeted messages to a JSON array, in list order, of objects with target and
        /// message keys, where message is toJson of the inner Message. A null target is left out of
        /// its object.
        /// </summary>
        private string toString(global::java.util.List messages) {
            global::org.json.simple.JSONArray messagesArray;
            global::java.util.Iterator iterator;
            messagesArray = new JSONArray();
            for (iterator = messages.iterator(); iterator.hasNext();) {
                global::com.bratelix.prinelor.server.TargetedMessage message;
                global::org.json.simple.JSONObject json;
                global::org.json.simple.JSONObject messageJson;
                message = (global::com.bratelix.prinelor.server.TargetedMessage) iterator.next();
                json = new JSONObject();
                messageJson = this.toJson(message.getMessage());
                tryAddJson(json, "target", message.getTarget());
                tryAddJson(json, "message", messageJson);
                messagesArray.add(json);
            }

            return messagesArray.toString();
        }

        /// <summary>
        /// Posts a prepared body once with no retry loop. Schedule-job calls therefore return
        /// whatever sendMessage returns, including null after an I/O error or a 5xx status.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result execScheduleJobNoRetry
            (global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath path, global::java.lang.StringBuilder builder) {
            return this.sendMessage(path, builder.toString());
        }

        /// <summary>
        /// Non-debug hybrid broadcast to all; it passes isDebug as false.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result broadcastHybridAll(global::com.bratelix.prinelor.server.Message message, int retries) {
            return this.broadcastHybridAll(message, false, retries);
        }

        /// <summary>
        /// Sends user accounts as an array parameter named user_account on the V2 user-account
        /// path.
        /// </summary>
        private global::com.bratelix.prinelor.server.Result sendToUserAccountNoRetry(global::com.bratelix.prinelor.server.Message message, global::java.util.List userAccounts) {
            global::java.lang.StringBuilder body;
            body = global::com.bratelix.prinelor.server.HttpBase.newBodyWithArrayParameters("user_account", userAccounts);
            return this.sendMessageNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_USERACCOUNT_MESSAGE
                                                   , message, body);
        }

        /// <summary>
        /// Returns false only when the message has exactly one restricted package name. A null
        /// array, an empty array, or two or more names all return true and send the caller down the
        /// V3 array route: ["a"] gives false, ["a","b"] gives true.
        /// </summary>
        private static bool isMultiPackageName(global::com.bratelix.prinelor.server.Message message) {
            string[] strArray;
            bool flag;
            strArray = message.getRestrictedPackageNames();
            if (!(strArray != null && strArray.Length != 0 && message.getRestrictedPackageNames().Length < 2)) {
                return true;
            }

            flag = false;
            return flag;
        }

        /// <summary>
        /// Deletes a scheduled job by id with one request to the V2 delete path, with jobId
        /// URL-encoded as job_id.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result deleteScheduleJob(string jobId) {
            global::java.lang.StringBuilder builder;
            builder = newBody("job_id", global::java.net.URLEncoder.encode(jobId, UTF8));
            return this.execScheduleJobNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_DELETE_SCHEDULE_JOB
                                                       , builder);
        }

        /// <summary>
        /// Deletes by job key instead, sent as jobkey to the V3 delete path, also in a single
        /// request.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result deleteScheduleJobByJobKey(string jobKey) {
            global::java.lang.StringBuilder builder;
            builder = newBody("jobkey", global::java.net.URLEncoder.encode(jobKey, UTF8));
            return this.execScheduleJobNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V3_DELETE_SCHEDULE_JOB
                                                       , builder);
        }

        /// <summary>
        /// Asks whether a job id exists, in a single request. A null return means the request
        /// failed in a retryable way, not that the job is missing.
        /// </summary>
        public virtual global::com.bratelix.prinelor.server.Result checkScheduleJobExist(string jobId) {
            global::java.lang.StringBuilder builder;
            builder = newBody("job_id", global::java.net.URLEncoder.encode(jobId, UTF8));
            return this.execScheduleJobNoRetry(global::com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V2_CHECK_SCHEDULE_JOB_EXIST
                                                       , builder);
        }

        /// <summary>
        /// Builds a one-entry HashMap from key and value after passing both through nonNull; the
        /// initial capacity of 1 only sizes the table.
        /// </summary>
        private static global::java.util.Map newKeyValues(string key, string value) {
            global::java.util.HashMap map;
            map = new HashMap(1);
            map.put(nonNull(key), nonNull(value));
            return map;
        }

        /// <summary>
        /// Runs the base preparation first. Then, when INCLUDE_LAST_METRICS is on and the last
        /// parsed reply had a trace_id, it sends that id as X-PUSH-LAST-REQUEST-ID. Because
        /// lastResult is shared by every call on this Sender, the header carries the trace id of
        /// whichever reply was parsed most recently; before any successful call, no header is set.
        /// </summary>
        protected internal override void prepareConnection(global::java.net.HttpURLConnection conn) {
            string traceId;
            base.prepareConnection(conn);
            if (global::com.bratelix.prinelor.server.Constants.INCLUDE_LAST_METRICS && this.lastResult != null &&
                this.lastResult.containsKey("trace_id")) {
                traceId = ((string) this.lastResult.get("trace_id"));
                conn.setRequestProperty("X-PUSH-LAST-REQUEST-ID", traceId);
            }
        }

        /// <summary>
        /// Set operation applied across the topics of a multi-topic broadcast. It is written as a
        /// class over java.lang.Enum with three fixed instances, UNION (ordinal 0), INTERSECTION
        /// (1) and EXCEPT (2), and its toString value is what multiTopicBroadcastNoRetry sends as
        /// topic_op.
        /// </summary>
        [global::System.Serializable]
        public sealed class BROADCAST_TOPIC_OP : global::java.lang.Enum
        {
            internal static global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP unionOp;

            internal static global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP intersectionOp;

            internal static global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP exceptOp;

            /// <summary>
            /// Backing array for values() and valueOf, holding the constants in ordinal order.
            /// </summary>
            private static global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP[] allValues;

            private BROADCAST_TOPIC_OP(string name, int ordinal) : base(name, ordinal) {
            }

            /// <summary>
            /// Returns a copy of the array, so callers can change their copy without altering the
            /// internal list of constants.
            /// </summary>
            public static global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP[] values() {
                return (global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP[]) allValues.Clone();
            }

            /// <summary>
            /// Looks a constant up by exact, case-sensitive name: INTERSECTION matches, while
            /// intersection throws IllegalArgumentException. A null name throws
            /// NullPointerException.
            /// </summary>
            public static global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP valueOf(string name) {
                if (name == null) {
                    throw new global::java.lang.NullPointerException("Name is null");
                }

                foreach (global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP op in allValues) {
                    if (op.name() == name) {
                        return op;
                    }
                }

                throw new global::java.lang.IllegalArgumentException("No enum constant " + name);
            }

            /// <summary>
            /// Creates the three constants once, before any member of the class is used, and lists
            /// them in ordinal order.
            /// </summary>
            static BROADCAST_TOPIC_OP() {
                unionOp = new global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP("UNION", 0);
                intersectionOp = new global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP("INTERSECTION", 1);
                exceptOp = new global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP("EXCEPT", 2);
                allValues = new global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP[] { unionOp, intersectionOp, exceptOp };
            }

            /// <summary>
            /// Each property returns the same instance every time, so two reads of UNION compare
            /// equal by reference.
            /// </summary>
            public static global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP UNION {
                get {
                    return unionOp;
                }
            }

            public static global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP INTERSECTION {
                get {
                    return intersectionOp;
                }
            }

            public static global::com.bratelix.prinelor.server.Sender.BROADCAST_TOPIC_OP EXCEPT {
                get {
                    return exceptOp;
                }
            }
        }
    }
}
