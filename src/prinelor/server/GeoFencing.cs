/*
 * Builds URL-encoded form bodies for geo-fence and geo-fence-group operations and posts them
 * through inherited HTTP helpers, retrying failed posts with randomized exponential backoff. Each
 * public retrying method assembles its parameters once. It then loops over a private
 * single-attempt method that posts to one fixed request path and returns the response body, or
 * returns null after an IOException. A null result drives the retry, and once attempts run out the
 * caller gets the exception built by the inherited helper from the attempt count. The
 * single-attempt methods store failures in the shared lastException field and read remoteHost and
 * remoteIp for their log messages.
 */
using System;

namespace com.bratelix.prinelor.server
{
	
	/// <summary>
	/// Declares no fields of its own, so the logger, random source, backoff limits, UTF8 charset
	/// and connection state used below all come from HttpBase.
	/// </summary>
	public class GeoFencing : HttpBase
	{
		/// <summary>
		/// Uses the base constructor that takes only the security value.
		/// </summary>
		public GeoFencing(string security)
			: base(security)
		{
		}
		
		/// <summary>
		/// Same as the constructor above, but also passes a Region to the base.
		/// </summary>
		public GeoFencing(string security, Region region)
			: base(security, region)
		{
		}
		
		/// <summary>
		/// Posts the package name and group name, retrying until a non-null response arrives or the
		/// budget is spent. The loop is a do-while that continues only while attempt &lt;= retries,
		/// so there is always at least one post and at most retries + 1. With retries 2, attempts
		/// 1, 2 and 3 may run, and a third null ends in an exception.
		/// </summary>
		public virtual string createGeoFencingGroup(string packageName, string groupName, int retries)
		{
			// Every value passes through URLEncoder with UTF8, so characters such as & or = inside
			// a name cannot split the form body, and spaces are sent as +.
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_name", java.net.URLEncoder.encode(groupName, UTF8));
			int attempt = 0;
			// The backoff is local, so each call starts again from the initial delay whatever
			// earlier calls did.
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				// The guard keeps the message string from being built when FINE logging is off.
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to create feo fencing group!");
				}
				// The builder is not changed inside the loop, so every attempt posts an identical
				// body.
				result = createGeoFencingGroupNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					// The sleep is half the backoff plus a random value below the backoff. With a
					// backoff of 1000, it falls between 500 and 1499, so repeated attempts are not
					// evenly spaced.
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
					sleep(sleepTime);
					// Doubling happens only while the doubled value stays below MAX_BACKOFF_DELAY.
					// With a backoff of 1000 and a limit of 4000, it goes to 2000, then stays at
					// 2000 because 4000 is not below the limit.
					if (2 * backoff < MAX_BACKOFF_DELAY)
					{
						backoff *= 2;
					}
				}
			}
			while (tryAgain);
			// A null here means the last allowed attempt also failed. The attempt count passed on
			// is retries + 1, or 1 when retries is negative.
			if (result == null)
			{
				throw exception(attempt);
			}
			return result;
		}
		
		/// <summary>
		/// Removes a whole group identified by groupId, using the same retry scheme as
		/// createGeoFencingGroup.
		/// </summary>
		public virtual string deleteGeoGroup(string packageName, string groupId, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_id", java.net.URLEncoder.encode(groupId, UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to delete feo fencing group!");
				}
				result = deleteGeoFencingGroupNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		/// Sends both the group id and the new name in one body, so the rename is a single post per
		/// attempt.
		/// </summary>
		public virtual string renameGeoGroup(string packageName, string groupId, string groupName, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_id", java.net.URLEncoder.encode(groupId, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_name", java.net.URLEncoder.encode(groupName, UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to rename feo fencing group!");
				}
				result = renameGeoFencingGroupNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		/// Registers an existing group by id for the package, with the same retry and backoff
		/// behaviour as the other group methods.
		/// </summary>
		public virtual string registerGeoFencingGroup(string packageName, string groupId, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_id", java.net.URLEncoder.encode(groupId, UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to register feo fencing group!");
				}
				result = registerGeoFencingGroupNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		/// Passes circles and coordinateProvider through as plain strings, only URL-encoded. This
		/// method does not check or parse their content, so their format is entirely the caller's
		/// responsibility.
		/// </summary>
		public virtual string addGeoFencingToGroup(string packageName, string groupId, string circles, string coordinateProvider, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_id", java.net.URLEncoder.encode(groupId, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_fencings_circles", java.net.URLEncoder.encode(circles, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_loc_provider", java.net.URLEncoder.encode(coordinateProvider, UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to add feo fencing to group!");
				}
				result = addGeoFencingToGroupNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		/// Identifies the fence to drop by both its group id and its own geoId.
		/// </summary>
		public virtual string removeGeoFencingFromGroup(string packageName, string groupId, string geoId, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_id", java.net.URLEncoder.encode(groupId, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_id", java.net.URLEncoder.encode(geoId, UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to remove feo fencing from group!");
				}
				result = removeGeoFencingFromGroupNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		/// Lists the fences of one group. A null from the single attempt is treated the same way as
		/// for the write operations, so a query failure is retried too.
		/// </summary>
		public virtual string queryAllGeoFencingInGroup(string packageName, string groupId, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_id", java.net.URLEncoder.encode(groupId, UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to get all feo fencings from group!");
				}
				result = queryAllGeoFencingInGroupNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		
		public virtual string queryAllGeoFencingGroupByAppId(string packageName, int retries)
		{
			// With a single parameter, the body is turned into a string once before the loop. This
			// has the same effect as the other methods, whose builder never changes.
			string body = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8)).ToString();
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to get all geo fencing groups by appId!");
				}
				result = queryAllGeoFencingGroupByAppIdNoRetry(body);
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		/// Converts the numeric fields with Java Double.toString, which uses scientific notation
		/// for magnitudes below 0.001 or at least 10^7, so a radius of 0.0005 is sent as 5.0E-4. No
		/// range checks are made on longitude, latitude or radius here.
		/// </summary>
		public virtual string createGeoFencing(string packageName, string groupId, double longitude, double latitude, double radius, string name, CoordinateProvider coordinateProvider, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_id", java.net.URLEncoder.encode(groupId, UTF8));
			HttpBase.addParameter(stringBuilder, "longitude", java.net.URLEncoder.encode(java.lang.Double.toString(longitude), UTF8));
			HttpBase.addParameter(stringBuilder, "latitude", java.net.URLEncoder.encode(java.lang.Double.toString(latitude), UTF8));
			HttpBase.addParameter(stringBuilder, "radius", java.net.URLEncoder.encode(java.lang.Double.toString(radius), UTF8));
			HttpBase.addParameter(stringBuilder, "geo_name", java.net.URLEncoder.encode(name, UTF8));
			// name() yields the enum constant's declared name, and a null coordinateProvider
			// throws here before any request is made.
			HttpBase.addParameter(stringBuilder, "coordinate_provider", java.net.URLEncoder.encode(coordinateProvider.name(), UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to create feo fencing!");
				}
				result = createGeoFencingNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		/// Deletes a single fence addressed by group id plus fence id. Each attempt posts the same
		/// three-parameter body.
		/// </summary>
		public virtual string deleteGeoFencing(string packageName, string groupId, string geoId, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_id", java.net.URLEncoder.encode(groupId, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_id", java.net.URLEncoder.encode(geoId, UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to delete geo fencing!");
				}
				result = deleteGeoFencingNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		/// Registers an existing fence by id. It posts to the same request path as the coordinate
		/// overload below, differing only in the parameters sent.
		/// </summary>
		public virtual string registerGeoFencing(string packageName, string groupId, string geoId, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_id", java.net.URLEncoder.encode(groupId, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_id", java.net.URLEncoder.encode(geoId, UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to register geo fencing!");
				}
				result = registerGeoFencingNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		/// Sends the full fence description, laid out exactly as in createGeoFencing, but to the
		/// register path instead of the create path.
		/// </summary>
		public virtual string registerGeoFencing(string packageName, string groupId, double longitude, double latitude, double radius, string name, CoordinateProvider coordinateProvider, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			HttpBase.addParameter(stringBuilder, "geo_group_id", java.net.URLEncoder.encode(groupId, UTF8));
			HttpBase.addParameter(stringBuilder, "longitude", java.net.URLEncoder.encode(java.lang.Double.toString(longitude), UTF8));
			HttpBase.addParameter(stringBuilder, "latitude", java.net.URLEncoder.encode(java.lang.Double.toString(latitude), UTF8));
			HttpBase.addParameter(stringBuilder, "radius", java.net.URLEncoder.encode(java.lang.Double.toString(radius), UTF8));
			HttpBase.addParameter(stringBuilder, "geo_name", java.net.URLEncoder.encode(name, UTF8));
			HttpBase.addParameter(stringBuilder, "coordinate_provider", java.net.URLEncoder.encode(coordinateProvider.name(), UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to register geo fencing!");
				}
				result = registerGeoFencingNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		
		public virtual string queryGeoFencing(string packageName, bool registeredOnly, int retries)
		{
			java.lang.StringBuilder stringBuilder = HttpBase.newBody("restricted_package_name", java.net.URLEncoder.encode(packageName, UTF8));
			// Boolean.toString sends the literal true or false. The same request path is used
			// either way, and the flag alone selects the filtering.
			HttpBase.addParameter(stringBuilder, "registered_only", java.net.URLEncoder.encode(java.lang.Boolean.toString(registeredOnly), UTF8));
			int attempt = 0;
			int backoff = BACKOFF_INITIAL_DELAY;
			string result;
			bool tryAgain;
			do
			{
				attempt++;
				if (logger.isLoggable(java.util.logging.Level.FINE))
				{
					logger.fine("Attempt #" + attempt + " to query geo fencing!");
				}
				result = queryGeoFencingNoRetry(stringBuilder.ToString());
				tryAgain = result == null && attempt <= retries;
				if (tryAgain)
				{
					int sleepTime = (backoff >> 1) + random.nextInt(backoff);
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
		/// Makes one attempt, with no retry. Unlike the other single-attempt methods it is public,
		/// so a caller can post a body it built itself. The body is posted as given, so it must
		/// already be URL-encoded form text like the bodies built above.
		/// </summary>
		public virtual string createGeoFencingGroupNoRetry(string parameterBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_GEO_FENCING_GROUP_CREATE, parameterBody);
				// Only IOException is caught below. Any other exception from doPost or
				// getResponseBody reaches the caller and skips the retry loop.
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				// The message names the remote host and IP from the base. lastException is
				// overwritten, so it holds the latest failure from whichever method on this
				// instance failed last.
				logger.log(java.util.logging.Level.WARNING, "IOException while create geo fencing group: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				// Returning null rather than rethrowing is what lets the calling loop decide
				// whether to retry.
				return null;
			}
		}
		
		/// <summary>
		/// Single attempt for deleteGeoGroup. It returns the response body, or null after logging
		/// and recording an IOException.
		/// </summary>
		private string deleteGeoFencingGroupNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_GEO_FENCING_GROUP_DELETE, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while delete geo fencing group: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}
		
		/// <summary>
		/// Single attempt for renameGeoGroup. It fails the same way as the other single-attempt
		/// methods.
		/// </summary>
		private string renameGeoFencingGroupNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_GEO_FENCING_GROUP_RENAME, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while rename geo fencing group: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}
		
		/// <summary>
		/// Single attempt for registerGeoFencingGroup, posting to the group-register path.
		/// </summary>
		private string registerGeoFencingGroupNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_GEO_FENCING_GROUP_REGISTER, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while register geo fencing group: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}

		/// <summary>
		/// Single attempt for addGeoFencingToGroup. The circles and provider values arrive already
		/// encoded inside geoBody.
		/// </summary>
		private string addGeoFencingToGroupNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_GEO_FENCING_GROUP_FENCING_ADD, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while add geo fencing to group: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}

		/// <summary>
		/// Single attempt for removeGeoFencingFromGroup. It returns null on IOException so the
		/// caller may retry.
		/// </summary>
		private string removeGeoFencingFromGroupNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_GEO_FENCING_GROUP_FENCING_REMOVE, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while remove geo fencing from group: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}

		/// <summary>
		/// Single attempt for listing the fences of one group, posting to the group fencing-all
		/// path.
		/// </summary>
		private string queryAllGeoFencingInGroupNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_GEO_FENCING_GROUP_FENCING_ALL, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while get all geo fencings from group: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}

		/// <summary>
		/// Single attempt for listing all groups of a package. Its body carries only the package
		/// name.
		/// </summary>
		private string queryAllGeoFencingGroupByAppIdNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_APP_GEO_FENCING_GROUP_ALL, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while get all geo fencing groups by appid: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}

		/// <summary>
		/// Single attempt for createGeoFencing, posting to the fence-create path.
		/// </summary>
		private string createGeoFencingNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_CREATE_GEO_FENCING, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while create geo fencing: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}

		/// <summary>
		/// Single attempt for deleteGeoFencing, posting to the fence-delete path.
		/// </summary>
		private string deleteGeoFencingNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_DELETE_GEO_FENCING, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while delete geo fencing: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}

		/// <summary>
		/// Shared by both registerGeoFencing overloads. The id body and the coordinate body both go
		/// to the same register path.
		/// </summary>
		private string registerGeoFencingNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_REGISTER_GEO_FENCING, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while register geo fencing: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}

		/// <summary>
		/// Single attempt for queryGeoFencing. The registered_only flag travels inside geoBody
		/// while the path stays fixed.
		/// </summary>
		private string queryGeoFencingNoRetry(string geoBody)
		{
			try
			{
				java.net.HttpURLConnection connection = doPost(Constants.PrineLorRequestPath.V1_QUERY_REGISTERED_GEO_FENCING, geoBody);
				return getResponseBody(connection);
			}
			catch (java.io.IOException e)
			{
				logger.log(java.util.logging.Level.WARNING, "IOException while query geo fencing: remote server " + remoteHost + "(" + remoteIp + ")", e);
				lastException = e;
				return null;
			}
		}
	}
}
