using System;

namespace com.bratelix.prinelor.server
{
	/// <summary>
	/// Settings shared by every client: the hosts of the service, the switches that pick among
	/// them, and the request paths. The settings are static fields, so a caller can point the
	/// library at another server, e.g. one on this machine over "http".
	/// </summary>
	public class Constants : java.lang.Object
	{
		/// <summary>
		/// When set, every request goes to this host ("name" or "name:port"); null leaves the
		/// choice to ServerSwitch.
		/// </summary>
		public static string host = null;

		/// <summary>
		/// Sends every request to the sandbox host, unless host is set.
		/// </summary>
		public static bool sandbox = false;

		/// <summary>
		/// Lets ServerSwitch weigh the host list that the service hands out; off, ordinary messages
		/// go to HOST_PRODUCTION.
		/// </summary>
		public static bool autoSwitchHost = true;

		/// <summary>
		/// Sends the trace_id of the last answer with the next request of the same Sender.
		/// </summary>
		public static bool INCLUDE_LAST_METRICS = true;

		public static string HTTP_PROTOCOL = "https";

		public static string HOST_PRODUCTION = "api.prinelor.com";

		public static string HOST_PRODUCTION_FEEDBACK = "feedback.prinelor.com";

		public static string HOST_SANDBOX = "sandbox.prinelor.com";

		public static string HOST_EMQ = "emq.prinelor.com";

		public static string HOST_VIP = "vip.api.prinelor.com";

		public static string HOST_GLOBAL_PRODUCTION = "api.global.prinelor.com";

		public static string HOST_GLOBAL_PRODUCTION_FEEDBACK = "feedback.global.prinelor.com";

		public static string HOST_EUROPE_PRODUCTION = "api.europe.prinelor.com";

		public static string HOST_EUROPE_PRODUCTION_FEEDBACK = "feedback.europe.prinelor.com";

		public static string HOST_RUSSIA_PRODUCTION = "api.russia.prinelor.com";

		public static string HOST_RUSSIA_PRODUCTION_FEEDBACK = "feedback.russia.prinelor.com";

		/// <summary>
		/// A path of the service and the kind of request it takes, which decides its host.
		/// </summary>
		public class RequestPath : java.lang.Object
		{
			private string path;

			private PrineLorRequestType requestType;

			public RequestPath(string path, PrineLorRequestType requestType)
			{
				this.path = path;
				this.requestType = requestType;
			}

			public virtual string getPath()
			{
				return path;
			}

			public virtual PrineLorRequestType getRequestType()
			{
				return requestType;
			}

			public override string toString()
			{
				return path;
			}
		}

		/// <summary>
		/// Every path that the clients use. Each path follows its name, e.g. V3_REGID_MESSAGE is
		/// "/v3/message/regid".
		/// </summary>
		public sealed class PrineLorRequestPath : RequestPath
		{
			public static readonly PrineLorRequestPath V2_REGID_MESSAGE = new PrineLorRequestPath("/v2/message/regid");
			public static readonly PrineLorRequestPath V3_REGID_MESSAGE = new PrineLorRequestPath("/v3/message/regid");
			public static readonly PrineLorRequestPath V3_ALIAS_MESSAGE = new PrineLorRequestPath("/v3/message/alias");
			public static readonly PrineLorRequestPath V2_USERACCOUNT_MESSAGE = new PrineLorRequestPath("/v2/message/user_account");
			public static readonly PrineLorRequestPath V2_REGION_MESSAGE = new PrineLorRequestPath("/v2/message/region");
			public static readonly PrineLorRequestPath V2_BROADCAST = new PrineLorRequestPath("/v2/message/broadcast");
			public static readonly PrineLorRequestPath V3_BROADCAST = new PrineLorRequestPath("/v3/message/broadcast");
			public static readonly PrineLorRequestPath V2_BROADCAST_TO_ALL = new PrineLorRequestPath("/v2/message/broadcast_to_all");
			public static readonly PrineLorRequestPath V3_BROADCAST_TO_ALL = new PrineLorRequestPath("/v3/message/broadcast_to_all");
			public static readonly PrineLorRequestPath V2_MULTI_TOPIC_BROADCAST = new PrineLorRequestPath("/v2/message/multi_topic_broadcast");
			public static readonly PrineLorRequestPath V3_MULTI_TOPIC_BROADCAST = new PrineLorRequestPath("/v3/message/multi_topic_broadcast");
			public static readonly PrineLorRequestPath V2_GEO_MESSAGE = new PrineLorRequestPath("/v2/message/geo");
			public static readonly PrineLorRequestPath V2_GEO_GROUP_MESSAGE = new PrineLorRequestPath("/v2/message/geo_group");
			public static readonly PrineLorRequestPath V2_SEND_MULTI_MESSAGE_WITH_REGID = new PrineLorRequestPath("/v2/multi_message/regid");
			public static readonly PrineLorRequestPath V2_SEND_MULTI_MESSAGE_WITH_ALIAS = new PrineLorRequestPath("/v2/multi_message/alias");
			public static readonly PrineLorRequestPath V2_SEND_MULTI_MESSAGE_WITH_ACCOUNT = new PrineLorRequestPath("/v2/multi_message/account");
			public static readonly PrineLorRequestPath V2_DELETE_SCHEDULE_JOB = new PrineLorRequestPath("/v2/schedule_job/delete");
			public static readonly PrineLorRequestPath V3_DELETE_SCHEDULE_JOB = new PrineLorRequestPath("/v3/schedule_job/delete");
			public static readonly PrineLorRequestPath V2_CHECK_SCHEDULE_JOB_EXIST = new PrineLorRequestPath("/v2/schedule_job/exist");
			public static readonly PrineLorRequestPath V1_FEEDBACK_INVALID_REGID = new PrineLorRequestPath("/v1/feedback/invalid_regid", PrineLorRequestType.FEEDBACK);
			public static readonly PrineLorRequestPath V1_FEEDBACK_INVALID_ALIAS = new PrineLorRequestPath("/v1/feedback/invalid_alias", PrineLorRequestType.FEEDBACK);
			public static readonly PrineLorRequestPath V1_EMQ_ACK_INFO = new PrineLorRequestPath("/v1/emq/ack_info", PrineLorRequestType.EMQ);
			public static readonly PrineLorRequestPath V1_EMQ_CLICK_INFO = new PrineLorRequestPath("/v1/emq/click_info", PrineLorRequestType.EMQ);
			public static readonly PrineLorRequestPath V1_EMQ_INVALID_REGID = new PrineLorRequestPath("/v1/emq/invalid_regid", PrineLorRequestType.EMQ);
			public static readonly PrineLorRequestPath V1_GET_MESSAGE_COUNTERS = new PrineLorRequestPath("/v1/stats/message/counters");
			public static readonly PrineLorRequestPath V1_GEO_FENCING_GROUP_CREATE = new PrineLorRequestPath("/v1/geo_fencing/group/create");
			public static readonly PrineLorRequestPath V1_GEO_FENCING_GROUP_DELETE = new PrineLorRequestPath("/v1/geo_fencing/group/delete");
			public static readonly PrineLorRequestPath V1_GEO_FENCING_GROUP_RENAME = new PrineLorRequestPath("/v1/geo_fencing/group/rename");
			public static readonly PrineLorRequestPath V1_GEO_FENCING_GROUP_REGISTER = new PrineLorRequestPath("/v1/geo_fencing/group/register");
			public static readonly PrineLorRequestPath V1_GEO_FENCING_GROUP_FENCING_ADD = new PrineLorRequestPath("/v1/geo_fencing/group/fencing/add");
			public static readonly PrineLorRequestPath V1_GEO_FENCING_GROUP_FENCING_REMOVE = new PrineLorRequestPath("/v1/geo_fencing/group/fencing/remove");
			public static readonly PrineLorRequestPath V1_GEO_FENCING_GROUP_FENCING_ALL = new PrineLorRequestPath("/v1/geo_fencing/group/fencing/all");
			public static readonly PrineLorRequestPath V1_APP_GEO_FENCING_GROUP_ALL = new PrineLorRequestPath("/v1/app/geo_fencing/group/all");
			public static readonly PrineLorRequestPath V1_CREATE_GEO_FENCING = new PrineLorRequestPath("/v1/geo_fencing/create");
			public static readonly PrineLorRequestPath V1_DELETE_GEO_FENCING = new PrineLorRequestPath("/v1/geo_fencing/delete");
			public static readonly PrineLorRequestPath V1_REGISTER_GEO_FENCING = new PrineLorRequestPath("/v1/geo_fencing/register");
			public static readonly PrineLorRequestPath V1_QUERY_REGISTERED_GEO_FENCING = new PrineLorRequestPath("/v1/geo_fencing/registered/query");

			private PrineLorRequestPath(string path) : this(path, PrineLorRequestType.MESSAGE)
			{
			}

			private PrineLorRequestPath(string path, PrineLorRequestType requestType) : base(path, requestType)
			{
			}
		}

		/// <summary>
		/// Hand-written enum for the kind of request: FEEDBACK and EMQ have hosts of their own,
		/// every other path is a MESSAGE.
		/// </summary>
		[Serializable]
		public sealed class PrineLorRequestType : java.lang.Enum
		{
			public static readonly PrineLorRequestType MESSAGE = new PrineLorRequestType("MESSAGE", 0);

			public static readonly PrineLorRequestType FEEDBACK = new PrineLorRequestType("FEEDBACK", 1);

			public static readonly PrineLorRequestType EMQ = new PrineLorRequestType("EMQ", 2);

			private static readonly PrineLorRequestType[] allValues = { MESSAGE, FEEDBACK, EMQ };

			private PrineLorRequestType(string name, int ordinal) : base(name, ordinal)
			{
			}

			public static PrineLorRequestType[] values()
			{
				return (PrineLorRequestType[])allValues.Clone();
			}
		}
	}
}
