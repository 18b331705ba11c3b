// Stand-in for the java.net part of the IKVM Java runtime: URL encoding, host look-up and an
// HttpURLConnection that makes real HTTP requests through System.Net.Http.
using System.Text;

namespace java.net
{
    public static class URLEncoder
    {
        /// <summary>
        /// application/x-www-form-urlencoded, as Java writes it: letters, digits and ".-*_" stay,
        /// a space becomes "+", every other byte of the text's encoding becomes %XX.
        /// </summary>
        public static string encode(string s, string enc)
        {
            Encoding encoding;
            try
            {
                // A null enc makes GetEncoding throw ArgumentNullException, which is an
                // ArgumentException, so it ends as UnsupportedEncodingException here; Java throws
                // NullPointerException.
                encoding = Encoding.GetEncoding(enc);
            }
            catch (global::System.ArgumentException)
            {
                throw new global::java.io.UnsupportedEncodingException(enc);
            }
            StringBuilder result = new StringBuilder();
            foreach (byte b in encoding.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '.' || c == '-' || c == '*' || c == '_')
                {
                    result.Append(c);
                }
                else if (c == ' ')
                {
                    result.Append('+');
                }
                else
                {
                    result.Append('%').Append(b.ToString("X2"));
                }
            }
            return result.ToString();
        }
    }

    public class UnknownHostException : global::java.io.IOException
    {
        public UnknownHostException(string message) : base(message)
        {
        }
    }

    public sealed class InetAddress : global::java.lang.Object
    {
        private readonly global::System.Net.IPAddress address;

        private InetAddress(global::System.Net.IPAddress address)
        {
            this.address = address;
        }

        public static InetAddress getByName(string host)
        {
            try
            {
                // A null host throws ArgumentNullException, which the filter does not catch. Java
                // returns a loopback address for a null or empty host.
                return new InetAddress(global::System.Net.Dns.GetHostAddresses(host)[0]);
            }
            catch (global::System.Exception e) when (e is global::System.Net.Sockets.SocketException || e is global::System.IndexOutOfRangeException)
            {
                throw new UnknownHostException(host);
            }
        }

        public string getHostAddress()
        {
            return address.ToString();
        }
    }

    public sealed class URL : global::java.lang.Object
    {
        private readonly global::System.Uri uri;

        public URL(string spec)
        {
            if (!global::System.Uri.TryCreate(spec, global::System.UriKind.Absolute, out uri))
            {
                // Any absolute URI is accepted here, and a bad one gives a plain IOException. Java
                // throws MalformedURLException and also rejects unknown protocols.
                throw new global::java.io.IOException("no protocol: " + spec);
            }
        }

        public string getHost()
        {
            return uri.Host;
        }

        public URLConnection openConnection()
        {
            // Every scheme gets an HTTP connection here.
            return new HttpURLConnection(uri);
        }
    }

    public abstract class URLConnection : global::java.lang.Object
    {
        public abstract void setRequestProperty(string key, string value);

        public abstract global::java.io.OutputStream getOutputStream();

        public abstract global::java.io.InputStream getInputStream();

        public abstract string getHeaderField(string name);
    }

    /// <summary>
    /// One HTTP exchange. The request goes out when the response is first asked for; a failure to
    /// connect or to read is a java.io.IOException, as in Java.
    /// </summary>
    public class HttpURLConnection : URLConnection
    {
        /// <summary>
        /// Redirects are not followed, while Java's HttpURLConnection follows them by default.
        /// </summary>
        private static readonly global::System.Net.Http.HttpClient client = new global::System.Net.Http.HttpClient(new global::System.Net.Http.HttpClientHandler { UseProxy = false, AllowAutoRedirect = false });

        private readonly global::System.Uri uri;
        private readonly global::System.Collections.Generic.List<global::System.Collections.Generic.KeyValuePair<string, string>> requestHeaders = new global::System.Collections.Generic.List<global::System.Collections.Generic.KeyValuePair<string, string>>();
        private string method = "GET";
        private global::System.IO.MemoryStream requestBody;
        private int responseCode = -1;
        private byte[] responseBody;
        private global::System.Net.Http.HttpResponseMessage response;

        internal HttpURLConnection(global::System.Uri uri)
        {
            this.uri = uri;
        }

        public void setRequestMethod(string method)
        {
            this.method = method;
        }

        public override void setRequestProperty(string key, string value)
        {
            requestHeaders.RemoveAll(h => string.Equals(h.Key, key, global::System.StringComparison.OrdinalIgnoreCase));
            requestHeaders.Add(new global::System.Collections.Generic.KeyValuePair<string, string>(key, value));
        }

        public override global::java.io.OutputStream getOutputStream()
        {
            if (requestBody == null)
            {
                // Java requires setDoOutput(true) first and turns a GET into a POST when output is
                // asked for. Neither happens here, so the body goes out with whatever method was
                // last set.
                requestBody = new global::System.IO.MemoryStream();
            }
            return new global::java.io.OutputStream(requestBody);
        }

        private void connect()
        {
            if (response != null)
            {
                return;
            }
            global::System.Net.Http.HttpRequestMessage request = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod(method), uri);
            if (requestBody != null)
            {
                request.Content = new global::System.Net.Http.ByteArrayContent(requestBody.ToArray());
            }
            foreach (global::System.Collections.Generic.KeyValuePair<string, string> header in requestHeaders)
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                {
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            try
            {
                response = client.Send(request);
                responseBody = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
            catch (global::System.Exception e) when (e is global::System.Net.Http.HttpRequestException || e is global::System.Threading.Tasks.TaskCanceledException || e is global::System.IO.IOException)
            {
                response = null;
                throw new global::java.io.IOException(e.Message);
            }
            responseCode = (int)response.StatusCode;
        }

        public int getResponseCode()
        {
            connect();
            return responseCode;
        }

        /// <summary>The body of a successful answer; an error status throws, as in Java.</summary>
        public override global::java.io.InputStream getInputStream()
        {
            connect();
            if (responseCode >= 400)
            {
                throw new global::java.io.IOException("Server returned HTTP response code: " + responseCode + " for URL: " + uri);
            }
            return new global::java.io.InputStream(new global::System.IO.MemoryStream(responseBody));
        }

        /// <summary>The body of an error answer, or null when the answer was no error.</summary>
        public global::java.io.InputStream getErrorStream()
        {
            if (response == null || responseCode < 400)
            {
                return null;
            }
            return new global::java.io.InputStream(new global::System.IO.MemoryStream(responseBody));
        }

        public override string getHeaderField(string name)
        {
            // A failure to connect throws out of here, while Java's getHeaderField swallows it and
            // returns null.
            connect();
            global::System.Collections.Generic.IEnumerable<string> values;
            if (response.Headers.TryGetValues(name, out values) || response.Content.Headers.TryGetValues(name, out values))
            {
                return string.Join(",", values);
            }
            return null;
        }
    }
}
