// Stand-in for the Unity engine (UnityEngine): web requests (WWW, WWWForm) and asset bundles.
// The request runs at once, synchronously, in the constructor, so it is done before it is yielded.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW
	{
		// One client for the process; it obeys the http_proxy and https_proxy environment settings, read at each request.
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new EnvironmentProxy(), UseProxy = true, ServerCertificateCustomValidationCallback = Trusted });

		sealed class EnvironmentProxy : IWebProxy
		{
			static string Setting(Uri destination)
			{
				string name = destination.Scheme + "_proxy";
				return Environment.GetEnvironmentVariable(name) ?? Environment.GetEnvironmentVariable(name.ToUpperInvariant());
			}
			public ICredentials Credentials { get; set; }
			public Uri GetProxy(Uri destination) => string.IsNullOrEmpty(Setting(destination)) ? destination : new Uri(Setting(destination));
			public bool IsBypassed(Uri host) => string.IsNullOrEmpty(Setting(host));
		}

		// As a phone with a certificate installed: the system's roots, and the certificates of SSL_CERT_FILE
		// as it is set now (the runtime reads it only from the environment it started with). The name must match.
		static bool Trusted(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
		{
			string file = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
			if (errors != SslPolicyErrors.RemoteCertificateChainErrors || string.IsNullOrEmpty(file))
				return errors == SslPolicyErrors.None;
			using X509Chain installed = new X509Chain();
			installed.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
			installed.ChainPolicy.CustomTrustStore.ImportFromPemFile(file);
			return installed.Build(certificate);
		}

		readonly string url;
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public AssetBundle assetBundle => null;

		Texture2D tex;
		public Texture2D texture
		{
			get
			{
				if (tex == null)
				{
					tex = new Texture2D(1, 1);
					tex.LoadImage(bytes);
				}
				return tex;
			}
		}

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, new byte[0], new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				else
					Request(postData, headers);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			isDone = true;
		}

		void Request(byte[] postData, Hashtable headers)
		{
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			string contentType = null;
			if (headers != null)
				foreach (DictionaryEntry h in headers)
				{
					string key = h.Key.ToString(), value = h.Value?.ToString();
					if (key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = value;
					else request.Headers.TryAddWithoutValidation(key, value);
				}
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				if (contentType != null) request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
			}
			using HttpResponseMessage response = client.Send(request);
			using (var ms = new MemoryStream())
			{
				response.Content.ReadAsStream().CopyTo(ms);
				bytes = ms.ToArray();
			}
			if (!response.IsSuccessStatusCode)
				error = (int)response.StatusCode + " " + response.ReasonPhrase;
		}
	}

	// Nothing fills a form (the form request of NetworkHelper is never made), so it posts an empty body.
	public sealed class WWWForm
	{
	}

	public sealed class AssetBundle : Object
	{
		public Object mainAsset => null;
	}
}
