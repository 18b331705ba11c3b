using System;

namespace com.bratelix.prinelor.server
{
	/// <summary>
	/// Base of the clients. It holds the app's security and region, picks the host through
	/// ServerSwitch, opens the HTTP connection, and offers the form-body helpers and the backoff
	/// settings that the retry loops use.
	/// </summary>
	public class HttpBase : java.lang.Object
	{
		protected internal const string UTF8 = "UTF-8";

		/// <summary>
		/// First backoff of the retry loops, in milliseconds; they sleep backoff/2 plus a random
		/// amount below backoff.
		/// </summary>
		protected internal const int BACKOFF_INITIAL_DELAY = 1000;

		/// <summary>
		/// The retry loops stop doubling the backoff before it would reach this.
		/// </summary>
		protected internal const int MAX_BACKOFF_DELAY = 1024000;

		protected internal static java.util.logging.Logger logger;

		/// <summary>
		/// Draws the random part of the retry loops' sleeps.
		/// </summary>
		protected internal java.util.Random random = new java.util.Random();

		/// <summary>
		/// The last failure of a request; the exception thrown after the last attempt carries it
		/// as its cause.
		/// </summary>
		protected internal java.lang.Exception lastException;

		/// <summary>
		/// The host of the last request and its address, for the log lines.
		/// </summary>
		protected internal string remoteHost;

		protected internal string remoteIp;

		private string security;

		private string token;

		private Region region;

		private bool useAppSecretKey;

		static HttpBase()
		{
			initLogger();
		}

		public HttpBase(string security) : this(security, Region.China)
		{
		}

		public HttpBase(string security, Region region)
		{
			this.security = security;
			this.region = region;
		}

		public HttpBase(string security, string token) : this(security, token, Region.China)
		{
		}

		/// <summary>
		/// A client with a token uses the app secret key, which only the VIP host takes.
		/// </summary>
		public HttpBase(string security, string token, Region region) : this(security, region)
		{
			this.token = token;
			this.useAppSecretKey = true;
		}

		/// <summary>
		/// Static setup of the clients: creates the shared logger once.
		/// </summary>
		protected internal static void initLogger()
		{
			if (logger == null)
			{
				logger = java.util.logging.Logger.getLogger(ikvm.@internal.ClassLiteral<HttpBase>.Value.getName());
			}
		}

		/// <summary>
		/// Returns its argument, or throws NullPointerException when it is null.
		/// </summary>
		protected internal static object nonNull(object argument)
		{
			if (argument == null)
			{
				throw new java.lang.NullPointerException("argument cannot be null");
			}
			return argument;
		}

		/// <summary>
		/// Starts a form body with "name=value"; the value must be URL-encoded already.
		/// </summary>
		protected internal static java.lang.StringBuilder newBody(string name, string value)
		{
			return new java.lang.StringBuilder(name).append('=').append(value);
		}

		/// <summary>
		/// Appends "&amp;name=value"; on an empty body this leaves a leading '&amp;'.
		/// </summary>
		protected internal static void addParameter(java.lang.StringBuilder body, string name, string value)
		{
			body.append('&').append(name).append('=').append(value);
		}

		/// <summary>
		/// Repeats the name for every value, e.g. "alias=a&amp;alias=b", each value URL-encoded.
		/// </summary>
		protected internal static java.lang.StringBuilder newBodyWithArrayParameters(string name, java.util.List values)
		{
			java.lang.StringBuilder body = new java.lang.StringBuilder();
			for (java.util.Iterator iterator = values.iterator(); iterator.hasNext();)
			{
				if (body.length() != 0)
				{
					body.append('&');
				}
				body.append(name).append('=').append(java.net.URLEncoder.encode((string)iterator.next(), UTF8));
			}
			return body;
		}

		/// <summary>
		/// Reads the whole stream as UTF-8 text and closes it.
		/// </summary>
		protected internal static string getAndClose(java.io.InputStream stream)
		{
			try
			{
				global::System.IO.MemoryStream content = new global::System.IO.MemoryStream();
				byte[] buffer = new byte[4096];
				int count;
				while ((count = stream.read(buffer)) != -1)
				{
					content.Write(buffer, 0, count);
				}
				return global::System.Text.Encoding.UTF8.GetString(content.ToArray());
			}
			finally
			{
				stream.close();
			}
		}

		protected internal virtual void sleep(int millis)
		{
			global::System.Threading.Thread.Sleep(millis);
		}

		/// <summary>
		/// The exception that a retry loop throws after its last attempt.
		/// </summary>
		protected internal virtual java.io.IOException exception(int attempts)
		{
			return new java.io.IOException("Could not complete the request after " + attempts + " attempts", lastException);
		}

		/// <summary>
		/// Posts a form body to the path on the host that ServerSwitch picks.
		/// </summary>
		protected internal virtual java.net.HttpURLConnection doPost(Constants.RequestPath path, string body)
		{
			return request(path, "", body);
		}

		/// <summary>
		/// Gets the path, with the query when there is one, from the host that ServerSwitch picks.
		/// </summary>
		protected internal virtual java.net.HttpURLConnection doGet(Constants.RequestPath path, string query)
		{
			return request(path, query, null);
		}

		/// <summary>
		/// Makes the request, a GET when body is null. The chosen server loses priority when the
		/// request fails with an IOException and gains it when an answer comes; with
		/// autoSwitchHost on, the host list in the answer's X-PUSH-HOST-LIST header is handed to
		/// ServerSwitch when its list is due for a refresh.
		/// </summary>
		private java.net.HttpURLConnection request(Constants.RequestPath path, string query, string body)
		{
			ServerSwitch.Server server = ServerSwitch.getInstance().selectServer(path, region, useAppSecretKey);
			try
			{
				string url = ServerSwitch.buildFullRequestURL(server, path);
				if (!XMStringUtils.isEmpty(query))
				{
					url = url + "?" + query;
				}
				java.net.URL target = new java.net.URL(url);
				remoteHost = server.getHost();
				remoteIp = java.net.InetAddress.getByName(target.getHost()).getHostAddress();
				java.net.HttpURLConnection conn = (java.net.HttpURLConnection)target.openConnection();
				conn.setRequestMethod(body == null ? "GET" : "POST");
				if (body != null)
				{
					conn.setRequestProperty("Content-Type", "application/x-www-form-urlencoded; charset=" + UTF8);
				}
				prepareConnection(conn);
				if (body != null)
				{
					java.io.OutputStream output = conn.getOutputStream();
					output.write(global::System.Text.Encoding.UTF8.GetBytes(body));
					output.close();
				}
				conn.getResponseCode();
				server.incrPriority();
				string hostList = conn.getHeaderField("X-PUSH-HOST-LIST");
				if (hostList != null && Constants.autoSwitchHost && ServerSwitch.getInstance().needRefreshHostList())
				{
					ServerSwitch.getInstance().initialize(hostList);
				}
				return conn;
			}
			catch (java.io.IOException)
			{
				server.decrPriority();
				throw;
			}
		}

		/// <summary>
		/// Sends the app's security as "Authorization: key=&lt;security&gt;", and its token when
		/// it has one.
		/// </summary>
		protected internal virtual void prepareConnection(java.net.HttpURLConnection conn)
		{
			conn.setRequestProperty("Authorization", "key=" + security);
			if (token != null)
			{
				conn.setRequestProperty("token", token);
			}
		}

		/// <summary>
		/// The body of a 200 answer; any other status is an InvalidRequestException with the
		/// status and the error body.
		/// </summary>
		protected internal virtual string getResponseBody(java.net.HttpURLConnection conn)
		{
			int status = conn.getResponseCode();
			if (status != 200)
			{
				throw new InvalidRequestException(status, getAndClose(conn.getErrorStream()));
			}
			return getAndClose(conn.getInputStream());
		}
	}
}
