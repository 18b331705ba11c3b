/*
 * Fetches three kinds of text report for a package (ack info, click info and invalid registration
 * IDs) from the service over HTTP GET, each wrapped in the same retry loop. A public fetch method
 * builds a "package_name=" query and repeatedly calls its NoRetry partner, which makes one request
 * through the inherited doGet and turns the outcome into a string, a null or an exception. Null
 * means a retryable failure, so the wrapper sleeps with a growing randomized backoff and tries
 * again. An InvalidRequestException from a non-200, non-5xx reply passes straight out with no
 * further attempts. The attempt count and backoff are local to each call, while lastException,
 * random and the logger come from HttpBase.
 */
using System;
using com.bratelix.prinelor.server;

namespace com.bratelix.prinelor.server
{
	public class EMQFetcher : com.bratelix.prinelor.server.HttpBase
	{
		/// <summary>
		/// The static constructor runs initLogger once, before the type is first used; calling the
		/// empty PreloadStatics is enough to trigger it.
		/// </summary>
		static EMQFetcher()
		{
			HttpBase.initLogger();
		}

		public EMQFetcher(string security) : base(security)
		{
		}

		public EMQFetcher(string security, Region region) : base(security, region)
		{
		}

		public static void PreloadStatics()
		{
		}

		/// <summary>
		/// Makes one GET and sorts the outcome. An IOException while connecting or reading the
		/// status is logged, kept in lastException and yields null. Any 5xx status also yields
		/// null. Any other non-200 status throws InvalidRequestException with the error body, and a
		/// 200 returns the body read by getAndClose.
		/// </summary>
		private string fetchAckInfoNoRetry(string query)
		{
			java.net.HttpURLConnection connection;
			int status;
			try
			{
				connection = doGet(Constants.PrineLorRequestPath.V1_EMQ_ACK_INFO, query);
				status = connection.getResponseCode();
			}
			catch (java.io.IOException e)
			{
				HttpBase.logger.log(java.util.logging.Level.WARNING, "IOException while fetch ack info: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
			// Integer division groups statuses by their first digit, so 500 and 503 both give 5
			// and are treated as temporary and retryable.
			if (status / 100 == 5)
			{
				HttpBase.logger.fine("Service is unavailable (status " + status + "): remote server " + remoteHost + "(" + remoteIp + ")");
				return null;
			}
			string response;
			if (status != 200)
			{
				try
				{
					// If the error body can't be read, "N/A" is still passed to the exception, so
					// the status is reported either way.
					response = HttpBase.getAndClose(connection.getErrorStream());
					HttpBase.logger.finest("Plain get error response: " + response);
				}
				catch (java.io.IOException e)
				{
					response = "N/A";
					HttpBase.logger.log(java.util.logging.Level.WARNING, "Exception reading response: remote server " + remoteHost + "(" + remoteIp + ")", e);
				}
				throw new InvalidRequestException(status, response);
			}
			try
			{
				response = HttpBase.getAndClose(connection.getInputStream());
			}
			catch (java.io.IOException e)
			{
				HttpBase.logger.log(java.util.logging.Level.WARNING, "Exception reading response: remote server " + remoteHost + "(" + remoteIp + ")", e);
				// A failure while reading a 200 body also returns null, so the caller retries the
				// whole request.
				return null;
			}
			return response;
		}

		/// <summary>
		/// Same flow as fetchAckInfoNoRetry, against the click info path.
		/// </summary>
		private string fetchClickInfoNoRetry(string query)
		{
			java.net.HttpURLConnection connection;
			int status;
			try
			{
				connection = doGet(Constants.PrineLorRequestPath.V1_EMQ_CLICK_INFO, query);
				status = connection.getResponseCode();
			}
			catch (java.io.IOException e)
			{
				HttpBase.logger.log(java.util.logging.Level.WARNING, "IOException while fetch click info: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
			if (status / 100 == 5)
			{
				HttpBase.logger.fine("Service is unavailable (status " + status + "): remote server " + remoteHost + "(" + remoteIp + ")");
				return null;
			}
			string response;
			if (status != 200)
			{
				try
				{
					response = HttpBase.getAndClose(connection.getErrorStream());
					HttpBase.logger.finest("Plain get error response: " + response);
				}
				catch (java.io.IOException e)
				{
					response = "N/A";
					HttpBase.logger.log(java.util.logging.Level.WARNING, "Exception reading response: remote server " + remoteHost + "(" + remoteIp + ")", e);
				}
				throw new InvalidRequestException(status, response);
			}
			try
			{
				response = HttpBase.getAndClose(connection.getInputStream());
			}
			catch (java.io.IOException e)
			{
				HttpBase.logger.log(java.util.logging.Level.WARNING, "Exception reading response: remote server " + remoteHost + "(" + remoteIp + ")", e);
				return null;
			}
			return response;
		}

		/// <summary>
		/// Same flow again, against the invalid regId path.
		/// </summary>
		private string fetchInvalidRegIdNoRetry(string query)
		{
			java.net.HttpURLConnection connection;
			int status;
			try
			{
				connection = doGet(Constants.PrineLorRequestPath.V1_EMQ_INVALID_REGID, query);
				status = connection.getResponseCode();
			}
			catch (java.io.IOException e)
			{
				HttpBase.logger.log(java.util.logging.Level.WARNING, "IOException while fetch invalid regId: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
			if (status / 100 == 5)
			{
				HttpBase.logger.fine("Service is unavailable (status " + status + "): remote server " + remoteHost + "(" + remoteIp + ")");
				return null;
			}
			string response;
			if (status != 200)
			{
				try
				{
					response = HttpBase.getAndClose(connection.getErrorStream());
					HttpBase.logger.finest("Plain get error response: " + response);
				}
				catch (java.io.IOException e)
				{
					response = "N/A";
					HttpBase.logger.log(java.util.logging.Level.WARNING, "Exception reading response: remote server " + remoteHost + "(" + remoteIp + ")", e);
				}
				throw new InvalidRequestException(status, response);
			}
			try
			{
				response = HttpBase.getAndClose(connection.getInputStream());
			}
			catch (java.io.IOException e)
			{
				HttpBase.logger.log(java.util.logging.Level.WARNING, "Exception reading response: remote server " + remoteHost + "(" + remoteIp + ")", e);
				return null;
			}
			return response;
		}

		/// <summary>
		/// Returns the body from the first attempt that yields one and makes at most retries + 1
		/// attempts, so retries of 0 or below allows a single attempt. If every attempt gives null,
		/// the exception built by exception(attempt) is thrown with the final count.
		/// </summary>
		public virtual string fetchAckInfo(string packageName, int retries)
		{
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE))
				{
					HttpBase.logger.fine("Attempt #" + attempt + " to fetch ack info ");
				}
				result = fetchAckInfoNoRetry("package_name=" + packageName);
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					// nextInt(backoff) is in [0, backoff), so a backoff of 1000 gives a sleep of
					// 500 to 1499.
					int sleepTime = backoff / 2 + random.nextInt(backoff);
					sleep(sleepTime);
					// Doubling is skipped once it would reach MAX_BACKOFF_DELAY. With a start of
					// 1000 and a maximum of 5000, the backoff goes 1000, 2000, 4000 and then stays
					// at 4000.
					if (2 * backoff < MAX_BACKOFF_DELAY)
					{
						backoff *= 2;
					}
				}
			}
			while (tryAgain);
			if (result == null)
			{
				throw exception(attempt);
			}
			return result;
		}

		/// <summary>
		/// Same retry loop as fetchAckInfo, around fetchClickInfoNoRetry.
		/// </summary>
		public virtual string fetchClickInfo(string packageName, int retries)
		{
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE))
				{
					HttpBase.logger.fine("Attempt #" + attempt + " to fetch click info ");
				}
				result = fetchClickInfoNoRetry("package_name=" + packageName);
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = backoff / 2 + random.nextInt(backoff);
					sleep(sleepTime);
					if (2 * backoff < MAX_BACKOFF_DELAY)
					{
						backoff *= 2;
					}
				}
			}
			while (tryAgain);
			if (result == null)
			{
				throw exception(attempt);
			}
			return result;
		}

		/// <summary>
		/// Same retry loop, around fetchInvalidRegIdNoRetry.
		/// </summary>
		public virtual string fetchInvalidRegId(string packageName, int retries)
		{
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (HttpBase.logger.isLoggable(java.util.logging.Level.FINE))
				{
					HttpBase.logger.fine("Attempt #" + attempt + " to fetch invalid regid ");
				}
				result = fetchInvalidRegIdNoRetry("package_name=" + packageName);
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = backoff / 2 + random.nextInt(backoff);
					sleep(sleepTime);
					if (2 * backoff < MAX_BACKOFF_DELAY)
					{
						backoff *= 2;
					}
				}
			}
			while (tryAgain);
			if (result == null)
			{
				throw exception(attempt);
			}
			return result;
		}
	}
}
