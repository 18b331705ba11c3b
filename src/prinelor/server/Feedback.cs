/*
 * Reads two service-wide feedback lists, invalid registration IDs and invalid aliases, as raw
 * response text over HTTP GET with an empty query. Each public getter runs its NoRetry partner in
 * a loop. A null from a 5xx status or an I/O failure leads to a randomized, doubling backoff sleep
 * and another attempt. A non-200, non-5xx reply ends the call with InvalidRequestException. The
 * backoff constants, random source, logger and lastException are inherited from HttpBase.
 */
using System;

namespace com.bratelix.prinelor.server
{
	public class Feedback : com.bratelix.prinelor.server.HttpBase
	{
		static Feedback()
		{
			HttpBase.initLogger();
		}

		/// <summary>
		/// Both constructors pass security through HttpBase.nonNull before the base constructor
		/// receives it.
		/// </summary>
		public Feedback(string security) : base((string)HttpBase.nonNull(security))
		{
		}

		public Feedback(string security, Region region) : base((string)HttpBase.nonNull(security), region)
		{
		}

		public static void PreloadStatics()
		{
		}

		/// <summary>
		/// Makes one GET with no query string. An IOException while connecting or reading the
		/// status is stored in lastException and gives null, as does any 5xx status, so
		/// getInvalidRegIds retries both. Other non-200 statuses throw with the error body, or with
		/// "N/A" if it can't be read.
		/// </summary>
		protected internal virtual string getInvalidRegIdsNoRetry()
		{
			java.net.HttpURLConnection connection;
			int status;
			try
			{
				HttpBase.logger.fine("get from: " + Constants.PrineLorRequestPath.V1_FEEDBACK_INVALID_REGID);
				connection = doGet(Constants.PrineLorRequestPath.V1_FEEDBACK_INVALID_REGID, "");
				status = connection.getResponseCode();
			}
			catch (java.io.IOException e)
			{
				HttpBase.logger.log(java.util.logging.Level.WARNING, "IOException while get invalid regid: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
			// status / 100 == 5 matches every status from 500 through 599.
			if (status / 100 == 5)
			{
				HttpBase.logger.fine("PrineLor service is unavailable (status " + status + "): remote server " + remoteHost + "(" + remoteIp + ")");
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
				// A failed read of a 200 body also returns null, so the retry loop treats it like
				// a 5xx.
				return null;
			}
			return response;
		}

		/// <summary>
		/// Same flow as getInvalidRegIdsNoRetry, against the alias path.
		/// </summary>
		protected internal virtual string getInvalidAliasesNoRetry()
		{
			java.net.HttpURLConnection connection;
			int status;
			try
			{
				HttpBase.logger.fine("get from: " + Constants.PrineLorRequestPath.V1_FEEDBACK_INVALID_ALIAS);
				connection = doGet(Constants.PrineLorRequestPath.V1_FEEDBACK_INVALID_ALIAS, "");
				status = connection.getResponseCode();
			}
			catch (java.io.IOException e)
			{
				HttpBase.logger.log(java.util.logging.Level.WARNING, "IOException while get invalid aliases: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
			if (status / 100 == 5)
			{
				HttpBase.logger.fine("PrineLor service is unavailable (status " + status + ")");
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
		/// Allows at most retries + 1 attempts. With retries = 2 and nothing but null results, the
		/// loop makes attempts 1, 2 and 3, sleeps after the first two, and then throws
		/// exception(3).
		/// </summary>
		public virtual string getInvalidRegIds(int retries)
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
					HttpBase.logger.fine("Attempt #" + attempt + " to get invalid registration ids");
				}
				result = getInvalidRegIdsNoRetry();
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					// With backoff b, the sleep lies between b/2 and b/2 + b - 1, since nextInt(b)
					// returns 0 to b - 1.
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
		/// Same loop around getInvalidAliasesNoRetry. An InvalidRequestException from that method
		/// is not caught here, so it is never retried.
		/// </summary>
		public virtual string getInvalidAliases(int retries)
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
					HttpBase.logger.fine("Attempt #" + attempt + " to get invalid aliases");
				}
				result = getInvalidAliasesNoRetry();
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = backoff / 2 + random.nextInt(backoff);
					sleep(sleepTime);
					// This check keeps backoff below MAX_BACKOFF_DELAY, provided
					// BACKOFF_INITIAL_DELAY starts below it.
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
