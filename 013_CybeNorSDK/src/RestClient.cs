namespace CybeNor.SDK
{
	using System;
	using System.Net;
	using System.Text;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Net.Http;
	using System.Net.Http.Headers;
	using System.Threading.Tasks;
	using System.Web;
	using System.Xml.Serialization;

	using Newtonsoft.Json;

	/// <summary>
	/// Rest Client
	/// </summary>
	public class RestClient : IDisposable
	{
		/// <summary>
		/// Marks a call that expects no content; System.Void itself cannot be named in C# (CS0673).
		/// </summary>
		sealed class Void { }

		HttpClient m_Client;
    JsonSerializerSettings m_Settings;
    HttpClientHandler m_Handler;
    Uri m_BaseUri;

		private bool disposed = false;
    /// <summary>
    /// Both a threshold and a buffer size of 4 * 1024 * 1024 = 4,194,304. Byte arrays and JSON
    /// bodies above it are sent chunked, and streams are read in buffers of this size.
    /// </summary>
    readonly int ChunkSize = 4 * 1024 * 1024; // 4 MB

    /// <summary>
    /// Create new rest client.
    /// </summary>
    public RestClient()
		{
      m_Settings = new JsonSerializerSettings();
      // The same settings shape outgoing JSON bodies, error replies and JSON results, so a change
      // here affects both directions.
      m_Settings.DateFormatHandling = DateFormatHandling.IsoDateFormat;
      m_Settings.Formatting = Newtonsoft.Json.Formatting.Indented;

      m_Handler = new HttpClientHandler();
      // Gzip-compressed replies are unpacked before any content is read below.
      m_Handler.AutomaticDecompression = DecompressionMethods.GZip;
      // A server certificate is accepted only when the platform reports no policy errors.
      m_Handler.ServerCertificateCustomValidationCallback = delegate (HttpRequestMessage sender, System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslErrors) { return sslErrors == System.Net.Security.SslPolicyErrors.None; };

			// False keeps the handler alive when the client is disposed, so Dispose releases
			// m_Handler itself.
			m_Client = new HttpClient(m_Handler, false);
		}

		/// <summary>
		/// Creata new rest client with default root url parameter.
		/// </summary>
		/// <param name="baseUri"></param>
		/// <exception cref="System.ArgumentNullException"></exception>
    public RestClient(Uri baseUri) : this()
    {
      // Only this constructor checks for null itself. The others rely on the BaseUri setter, where
      // UriBuilder throws ArgumentNullException.
      if (baseUri == null)
      {
        throw new ArgumentNullException(nameof(baseUri));
      }
      BaseUri = baseUri;

      m_Handler.Credentials = null;
    }

    /// <summary>
    /// Creata new rest client with root url parameter.
    /// </summary>
    /// <param name="baseUri"></param>
    /// <param name="user"></param>
    /// <param name="password"></param>
    /// <exception cref="System.ArgumentNullException"></exception>
    public RestClient(Uri baseUri, string user, string password) : this()
    {
      BaseUri = baseUri;

      // A null or blank user leaves the handler without credentials, and the password is ignored.
      if (!string.IsNullOrWhiteSpace(user))
      {
        Credentials = new NetworkCredential(user, password);
      }
    }

    /// <summary>
    /// Creata new rest client with root url parameter.
    /// </summary>
    /// <param name="baseUri"></param>
    /// <param name="credentials"></param>
    /// <exception cref="System.ArgumentNullException"></exception>
    public RestClient(Uri baseUri, ICredentials credentials=null ) : this()
    {
      BaseUri = baseUri;
      // This goes through the property so that a null value also turns pre-authentication off.
      Credentials = credentials;
    }

		/// <summary>
		/// Dispose all allocated resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// Repeated calls return early, so a second Dispose does nothing.
			if (disposed)
			{
				return;
			}

			// On the finalizer path nothing is released, since the client and handler may already
			// have been finalized.
			if (disposing)
			{
				// Free other state (managed objects).
				if (m_Client != null)
				{
					m_Client.Dispose();
          // Needed because the client was built with disposeHandler set to false.
          m_Handler.Dispose();
        }
			}

			// Note disposing has been done.
			disposed = true;

		}

		/// <summary>
		/// Dispose Rest Client
		/// </summary>
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			// After explicit disposal the finalizer has nothing left to do.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Destructor for Rest Client
		/// </summary>
		~RestClient()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(false);
		}

    /// <summary>
    /// Gets or sets the Credentials (if null immediate auth will be disabled)
    /// </summary>
    public ICredentials Credentials
    {
      get { return m_Handler.Credentials; }
      set 
      {
        m_Handler.Credentials = value;
        // With credentials set, the handler sends them with later requests instead of waiting for
        // a 401 challenge each time. Null turns this off.
        m_Handler.PreAuthenticate = value != null;
      }
    }

    /// <summary>
    /// Gets or sets the timeout for any request.
    /// </summary>
    public TimeSpan Timeout
    {
      get { return m_Client.Timeout; }
      // HttpClient accepts this only before its first request; setting it afterwards throws
      // InvalidOperationException.
      set {  m_Client.Timeout = value; }
    }

		/// <summary>
		/// Gets or sets the rest api root url (if not ends by "/" it will be adjusted).
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		public Uri BaseUri
    {
      get { return m_BaseUri; }
      set
      {
        var uriBuilder = new UriBuilder(value);

        // A service file path is replaced by a REST folder beside it, e.g. "/Paving/Service.svc"
        // becomes "/Paving/REST/".
        if (uriBuilder.Path.ToLower().EndsWith(".svc"))
        {
          var lastSlashIndex = uriBuilder.Path.LastIndexOf('/');
          uriBuilder.Path = uriBuilder.Path.Substring(0, lastSlashIndex) + "/REST/";
        }
        // The test ignores case, so "/Rest/" is kept as given, while "/Paving/" becomes
        // "/Paving/REST/". Actions are appended straight after this path.
        if (!uriBuilder.Path.ToLower().EndsWith("/rest/"))
        {
          uriBuilder.Path = uriBuilder.Path.TrimEnd('/') + "/REST/";
        }

        m_BaseUri = uriBuilder.Uri;
      }

    }

    string Reverse(string reverse)
    {
      char[] charArray = reverse.ToCharArray();
      Array.Reverse(charArray);
      return new string(charArray);
    }

    #region Make Request

    /// <summary>
    /// Streams are always sent chunked as octet-stream. Byte arrays go as octet-stream, chunked
    /// only above ChunkSize, and any other object goes as UTF-8 JSON. A null payload sends no body.
    /// </summary>
    Task<HttpResponseMessage> RequestAsync(HttpMethod method, string url, object payload = null)
		{
			var req = new HttpRequestMessage(method, new Uri(url));

      if (payload != null)
      {
        if (payload is Stream)
        {
          var streamContent = new StreamContent(payload as Stream, ChunkSize);
          streamContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
          req.Content = streamContent;
					req.Headers.TransferEncodingChunked = true;
				}
				else if (payload is byte[])
				{
					var bytes = payload as byte[];

					// A 5,000,000-byte array is chunked; one of exactly 4,194,304 bytes is sent
					// with a known length.
					if ((payload as byte[]).Length > ChunkSize)
					{
						req.Headers.TransferEncodingChunked = true;
					}
					else
					{
						req.Headers.TransferEncodingChunked = false;
					}

					var byteArray = new ByteArrayContent(bytes);
					byteArray.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
					req.Content = byteArray;
				}
				else
				{
          var data = JsonConvert.SerializeObject(payload, m_Settings);

          // Length counts UTF-16 characters, not encoded bytes, so the threshold applies to the
          // character count.
          if (data.Length > ChunkSize)
          {
						req.Headers.TransferEncodingChunked = true;
						var stream = new StreamContent(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(data)), ChunkSize);
						stream.Headers.ContentType = new MediaTypeHeaderValue("application/json");
						req.Content = stream;
					}
          else
					{
						req.Headers.TransferEncodingChunked = false;
						var content = new StringContent(data, Encoding.UTF8, "application/json");
            req.Content = content;
          }
        }

        if (method == HttpMethod.Post)
        {
          // Without the Expect: 100-continue header the body is sent at once, not after an interim
          // reply from the server.
          req.Headers.ExpectContinue = false; 
        }
      }

			// The whole reply body is buffered before this task completes, Stream results
			// included.
			return m_Client.SendAsync(req, HttpCompletionOption.ResponseContentRead);
		}

		/// <summary>
		/// Once the status check passes, the response is disposed in the finally block whatever the
		/// outcome.
		/// </summary>
		async Task<T> VerifyAndDeserializeResponse<T>(HttpResponseMessage response)
		{
			if (response == null)
			{
				throw new ArgumentNullException(nameof(response));
			}

			// An error status becomes an HttpException carrying the numeric code. For example, a
			// 404 gives "Request responded with HTTP status code NotFound!" when the body holds no
			// ExceptionMessage.
			if (!response.IsSuccessStatusCode)
			{
				string exceptionMessage;
				try
				{
          // A body that is not JSON, or is empty so the result is null, ends in the catch and
          // falls back to the status text.
          var exceptionResult = JsonConvert.DeserializeObject<RestExceptionResult>(await response.Content.ReadAsStringAsync().ConfigureAwait(false), m_Settings);
          exceptionMessage = exceptionResult.ExceptionMessage;        
        }
				catch
				{
					exceptionMessage = string.Empty;
				}

				if (string.IsNullOrWhiteSpace(exceptionMessage))
				{
					exceptionMessage = string.Format("Request responded with HTTP status code {0}!", response.StatusCode);
				}

				// This throw sits before the try below, so callers receive the HttpException
				// itself, not the wrapped exception.
				throw new HttpException((int)response.StatusCode, exceptionMessage);
			}


			try
			{
				var mediaType = string.Empty;
				var fileName = string.Empty;

				if (response.Content != null)
				{
					IEnumerable<string> contentHeader;                                                             
					if (response.Content.Headers.TryGetValues("Content-Type", out contentHeader))
					{
						// "application/json; charset=utf-8" is split into "application/json" and
						// "charset=utf-8"; only the first part is kept, lower-cased.
						var lContentType = contentHeader.First().Replace(" ", string.Empty).Split(';');
						mediaType = lContentType.First().ToLower();

						foreach (var value in lContentType)
						{
							if (value.Contains("charset="))
							{
								value.Trim().Replace("charset=", "").ToLower();
							}
						}
					}

					if (response.Content.Headers.TryGetValues("Content-Disposition", out contentHeader))
					{
						var lContentType = contentHeader.First().Replace(" ", string.Empty).Split(';');

						foreach (var value in lContentType)
						{
							if (value.Contains("filename="))
							{
								// From "attachment; filename=report.pdf" this yields "report.pdf";
								// quotes around the name are kept.
								fileName = value.Trim().Replace("filename=", "");
							}
						}
					}
				}

				// empty response
				if (typeof(T).Equals(typeof(Void)))
				{
					return default(T);
				}
				else if ("application/octet-stream".Equals(mediaType) && typeof(T).Equals(typeof(Stream)) )
				{
					return (T)(object)new MemoryStream(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
				}
				else if ( "application/octet-stream".Equals(mediaType) && typeof(T).Equals(typeof(byte[])))
				{
					return (T)Convert.ChangeType(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false), typeof(T));
				}
				// Any media type is accepted here, and FileName is empty when the reply names no
				// file.
				if (typeof(T).Equals(typeof(MediaFileResult)))
				{
					return (T)Convert.ChangeType(new MediaFileResult(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false), mediaType, fileName), typeof(T));
				}
				// From here the format is picked by media type only; anything else ends in the
				// HttpException below.
				if ("application/json".Equals(mediaType) || "text/json".Equals(mediaType))
				{
          return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false), m_Settings);

        }
        if ("application/xml".Equals(mediaType) || "text/xml".Equals(mediaType))
				{
					using (var lReader = new StringReader(await response.Content.ReadAsStringAsync().ConfigureAwait(false)))
					{
						XmlSerializer xsSend = new XmlSerializer(typeof(T));
						return (T)xsSend.Deserialize(lReader);
					}
				}

				throw new HttpException((int)response.StatusCode, "Deserialization of the received content type " + mediaType + " is not implemented.");
			}
			catch (Exception ex)
			{
				// Every failure inside the try reaches callers as this Exception with the cause in
				// InnerException. This includes parse errors and the unsupported-type
				// HttpException above.
				throw new Exception("Unable to deserialize/convert HTTP response into specified type.", ex);
			}
			finally
			{
				if (response != null)
				{
					response.Dispose();
				}
			}
		}


		/// <summary>
		/// Method dispatch get request to selected action with query parameter.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="action"></param>
		/// <param name="query"></param>
		/// <returns></returns>
		public async Task<T> GetAsync<T>(string action, UrlQuery query = null)
		{
			// The action is appended to the base path as given, e.g. ".../REST/" plus "Projects"
			// gives ".../REST/Projects". A query replaces any query on BaseUri.
			var uriBuilder = new UriBuilder(this.BaseUri);

			if (!string.IsNullOrWhiteSpace(action))
			{
				uriBuilder.Path = uriBuilder.Path + action;
			}

			if (query != null)
			{
				uriBuilder.Query = query.Query;
			}

			var response = await RequestAsync(HttpMethod.Get, uriBuilder.ToString()).ConfigureAwait(false);
			return await VerifyAndDeserializeResponse<T>(response);
		}

    /// <summary>
    /// Method dispatch without expecting a return value.
    /// </summary>
    /// <param name="action"></param>
    /// <param name="query"></param>
    /// <returns></returns>
    public async Task GetAsync(string action, UrlQuery query = null)
    {
      var uriBuilder = new UriBuilder(this.BaseUri);

      if (!string.IsNullOrWhiteSpace(action))
      {
        uriBuilder.Path = uriBuilder.Path + action;
      }

      if (query != null)
      {
        uriBuilder.Query = query.Query;
      }

      var response = await RequestAsync(HttpMethod.Get, uriBuilder.ToString()).ConfigureAwait(false);
      // The status is still checked, so an error reply throws as in the typed overload.
      await VerifyAndDeserializeResponse<Void>(response);
    }

    /// <summary>
    /// Method dispatch post request to selected action with provided payload.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="action"></param>
    /// <param name="query"></param>
    /// <param name="payload"></param>
    /// <returns></returns>
    public async Task<T> PostAsync<T>(string action, UrlQuery query = null, object payload = null)
		{
			var uriBuilder = new UriBuilder(BaseUri);

			if (!string.IsNullOrWhiteSpace(action))
			{
				uriBuilder.Path = uriBuilder.Path + action;
			}

			if (query != null)
			{
				uriBuilder.Query = query.Query;
			}

			var response = await RequestAsync(HttpMethod.Post, uriBuilder.ToString(), payload).ConfigureAwait(false);
			return await VerifyAndDeserializeResponse<T>(response);
		}

    /// <summary>
    /// Method dispatch post request to selected action with provided payload without expecting a return value
    /// </summary>
    /// <param name="action"></param>
    /// <param name="query"></param>
    /// <param name="payload"></param>
    /// <returns></returns>
    public async Task PostAsync(string action, UrlQuery query = null, object payload = null)
    {
      var uriBuilder = new UriBuilder(BaseUri);

      if (!string.IsNullOrWhiteSpace(action))
      {
        uriBuilder.Path = uriBuilder.Path + action;
      }

      if (query != null)
      {
        uriBuilder.Query = query.Query;
      }

      var response = await RequestAsync(HttpMethod.Post, uriBuilder.ToString(), payload).ConfigureAwait(false);
      await VerifyAndDeserializeResponse<Void>(response);
    }
    #endregion


    /// <summary>
    /// Get settings used for serializing json messages.
    /// </summary>
    public JsonSerializerSettings SerializerSettings
    {
      // This is the live instance, so changes apply to all later requests and replies.
      get { return m_Settings; }
    }
  }

  /// <summary>
  /// Url Query
  /// </summary>
  public class UrlQuery
	{
		/// <summary>
		/// Every append starts with '&amp;', and Query strips the first one.
		/// </summary>
		StringBuilder m_Query;

		/// <summary>
		/// Create url query.
		/// </summary>
		public UrlQuery()
		{
			m_Query = new StringBuilder();
		}

		/// <summary>
		/// Append url query parameter for string type.
		/// </summary>
		/// <param name="paramName"></param>
		/// <param name="paramValue"></param>
		public void AppendParam(string paramName, string paramValue)
		{
			// Only the value is encoded. A null value yields "name=" because UrlEncode returns
			// null.
			m_Query.Append("&" + paramName + "=" + WebUtility.UrlEncode(paramValue));
		}

		/// <summary>
		/// Append url query parameter for nullable guid type.
		/// </summary>
		/// <param name="paramName"></param>
		/// <param name="paramValue"></param>
		public void AppendParam(string paramName, Guid? paramValue)
		{
			
			// A null Guid is sent as the literal text "null"; the default Guid format needs no
			// encoding.
			if (paramValue != null)
			{
				m_Query.Append(string.Format("&{0}={1}", paramName, paramValue));
			}
			else
			{
				m_Query.Append("&" + paramName + "=null");
			}
		}

		/// <summary>
		/// Append url query parameter as dictionary keyvalue pairs (in to strings).
		/// </summary>
		/// <param name="paramName"></param>
		/// <param name="paramValues"></param>
		public void AppendParam(string paramName, Dictionary<string,string> paramValues)
		{
			// For name "f" and {"a":"1","b":null} this appends
			// "&f[0].Key=a&f[0].Value=1&f[1].Key=b". Indexes follow enumeration order, and a null
			// value omits its Value entry.
			if (paramValues != null)
			{
				int i = 0;
				foreach (var param in paramValues)
				{
					string k = WebUtility.UrlEncode(param.Key.ToString());

					if (param.Value != null)
					{
						string v = WebUtility.UrlEncode(param.Value);
						m_Query.Append(string.Format("&{0}[{1}].Key={2}&{3}[{1}].Value={4}" , paramName, i, k, paramName, v));
					}
					else
					{
						m_Query.Append(string.Format("&{0}[{1}].Key={2}", paramName, i, k));
					}

					i++;
				}
			}
		}

		/// <summary>
		/// Append url query parameter as List of value types.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="paramName"></param>
		/// <param name="paramValues"></param>
		public void AppendParam<T>(string paramName, IList<T> paramValues) where T : struct, IComparable
		{
			// Each item repeats the name, e.g. "ids" with 3 and 5 gives "&ids=3&ids=5". An empty
			// or null list appends nothing.
			if (paramValues != null)
			{
				foreach (var param in paramValues)
				{
					object value = param;
					string val;
					// The sortable format is yyyy-MM-ddTHH:mm:ss, without fractional seconds or
					// time zone, and is not URL-encoded.
					if (value is DateTime)
					{
						// use standard format which has max length of 8000
						val = string.Format("{0:s}", param);
					}
					else if (value is Enum)
					{
						// Enums are sent by name, without encoding.
						val = string.Format("{0}", param);
					}
					else
					{
						val = WebUtility.UrlEncode(param.ToString());
					}

					m_Query.Append("&" + paramName + "=" + val);
				}
			}
		}

		/// <summary>
		/// Append url query parameter as List of strings.
		/// </summary>
		/// <param name="paramName"></param>
		/// <param name="paramValues"></param>
		public void AppendParam(string paramName, IList<string> paramValues)
		{
			if (paramValues != null)
			{
				foreach (var param in paramValues)
				{
					// Null entries are skipped here, whereas a null Guid? or T? is sent as "null".
					if (param != null)
					{
						var val = WebUtility.UrlEncode(param);
						m_Query.Append("&" + paramName + "=" + val);
					}
				}
			}
		}

		/// <summary>
		/// Append url query parameter for generic value type.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="paramName"></param>
		/// <param name="paramValue"></param>
		public void AppendParam<T>(string paramName, T paramValue) where T : struct, IComparable
		{
			// Boxed so the type checks work on the generic value.
			object value = paramValue;
			string val;

			if (value is DateTime)
			{
				// use standard format which has max length of 8000
				val = string.Format("{0:s}", paramValue);
			}
			else if (value is Enum)
			{
				val = string.Format("{0}", paramValue);
			}
			else
			{
				// ToString follows the current culture, so 1.5 can be sent as "1,5" under some
				// cultures.
				val = WebUtility.UrlEncode(paramValue.ToString());
			}
			
			m_Query.Append("&" + paramName + "=" + val);
		}

		/// <summary>
		/// Append url query parameter for nullable value type.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="paramName"></param>
		/// <param name="paramValue"></param>
		public void AppendParam<T>(string paramName, T? paramValue) where T : struct, IComparable
		{
			// A null value is sent as the literal text "null", whereas the Enum overload below
			// sends nothing for null.
			var val = "null";

			if (paramValue != null)
			{
				object value = paramValue;
				if (value is DateTime)
				{
					// use standard format which has max length of 8000
					val = string.Format("{0:s}", paramValue);
				}
				else if (value is Enum)
				{
					val = string.Format("{0}", paramValue);
				}
				else
				{
					val = WebUtility.UrlEncode(paramValue.ToString());
				}
			}

			m_Query.Append("&" + paramName + "=" + val);
		}

		/// <summary>
		/// Append url query parameter for enumeration type.
		/// </summary>
		/// <param name="paramName"></param>
		/// <param name="paramValue"></param>
		/// <remarks>In case param value is null, the parameter won't be set at all.</remarks>
		public void AppendParam(string paramName, Enum paramValue)
		{
			if (paramValue != null)
			{
				m_Query.Append(string.Format("&{0}={1}", paramName, paramValue));
			}
		}

		/// <summary>
		/// Get query if any.
		/// </summary>
		public string Query
		{
			get
			{
				// Reading Query removes the leading '&' from the builder itself. ToString
				// therefore shows the '&' before the first read and not afterwards.
				if (m_Query.Length > 0 && m_Query[0] == '&')
				{
					m_Query.Remove(0, 1);
				}

				return m_Query.ToString();
			}
		}

		/// <summary>
		/// To string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return m_Query.ToString();
		}
  }
}
