// Stand-in for Unity's UnityEngine.WWW and WWWForm (engine not rebuilt): file:// and plain paths read from disk, http(s):// through HttpClient on a background thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		// HttpClient's default proxy honours http_proxy/https_proxy/no_proxy.
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly string _url;
		volatile bool _done;
		volatile float _progress;
		byte[] _bytes;
		string _error;
		Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		AssetBundle _bundle;

		public WWW(string url) : this(url, (byte[])null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			_url = url;
			Task.Run(() => Fetch(postData, headers));
		}

		public string url
		{
			get { return _url; }
		}

		public bool isDone
		{
			get { return _done; }
		}

		public float progress
		{
			get { return _done ? 1f : _progress; }
		}

		public override bool keepWaiting
		{
			get { return !_done; }
		}

		public string error
		{
			get { return _done ? _error : null; }
		}

		public byte[] bytes
		{
			get { return _done && _bytes != null ? _bytes : new byte[0]; }
		}

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return _done ? _headers : new Dictionary<string, string>(); }
		}

		public Texture2D texture
		{
			get { return Texture2D.FromImageBytes(bytes, ""); }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (_bundle == null && _done && _error == null)
				{
					_bundle = AssetBundle.LoadFromMemory(bytes);
				}
				return _bundle;
			}
		}

		public void Dispose()
		{
			cancel.Cancel();
		}

		// "file:///a/b?x=1" and plain paths → a local file path.
		internal static string LocalPath(string url)
		{
			if (url != null && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string p = url.Substring(5);
				int q = p.IndexOf('?');
				if (q >= 0)
				{
					p = p.Substring(0, q);
				}
				p = Uri.UnescapeDataString(p);
				return Path.DirectorySeparatorChar == '/' ? "/" + p.TrimStart('/') : p.TrimStart('/');
			}
			return url;
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || _url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					await FetchHttp(postData, headers);
				}
				else
				{
					string path = LocalPath(_url);
					if (File.Exists(path))
					{
						_bytes = File.ReadAllBytes(path);
					}
					else
					{
						_error = "Couldn't open file " + path;
					}
				}
			}
			catch (OperationCanceledException)
			{
				// A cancellation without a Dispose call comes from the shared client's 60-second
				// timeout, whereas Unity's WWW sets no timeout of its own.
				_error = cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
			}
			catch (Exception e)
			{
				_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			_done = true;
		}

		async Task FetchHttp(byte[] postData, Dictionary<string, string> headers)
		{
			var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, _url);
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
			}
			if (headers != null)
			{
				foreach (var kv in headers)
				{
					if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
					{
						req.Content.Headers.Remove(kv.Key);
						req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
					}
				}
			}
			using (HttpResponseMessage resp = await http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
			{
				var h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				h["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
				foreach (var kv in resp.Headers)
				{
					h[kv.Key] = string.Join(", ", kv.Value);
				}
				foreach (var kv in resp.Content.Headers)
				{
					h[kv.Key] = string.Join(", ", kv.Value);
				}
				_headers = h;
				long total = resp.Content.Headers.ContentLength ?? -1;
				var ms = new MemoryStream();
				using (Stream s = await resp.Content.ReadAsStreamAsync(cancel.Token))
				{
					var buf = new byte[81920];
					int n;
					while ((n = await s.ReadAsync(buf, 0, buf.Length, cancel.Token)) > 0)
					{
						ms.Write(buf, 0, n);
						if (total > 0)
						{
							_progress = Math.Min(0.99f, (float)ms.Length / total);
						}
					}
				}
				_bytes = ms.ToArray();
				if (!resp.IsSuccessStatusCode)
				{
					_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
		}
	}

	public class WWWForm
	{
		readonly List<(string name, byte[] data, string fileName, string mime)> fields = new List<(string, byte[], string, string)>();
		readonly string boundary = "StandInBoundary" + Guid.NewGuid().ToString("N");
		bool multipart;

		public void AddField(string fieldName, string value)
		{
			fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			AddBinaryData(fieldName, contents, null, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			AddBinaryData(fieldName, contents, fileName, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			multipart = true;
			fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		public Dictionary<string, string> headers
		{
			get
			{
				var h = new Dictionary<string, string>();
				h["Content-Type"] = multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				var ms = new MemoryStream();
				Action<string> put = s =>
				{
					byte[] b = Encoding.UTF8.GetBytes(s);
					ms.Write(b, 0, b.Length);
				};
				for (int i = 0; i < fields.Count; i++)
				{
					var f = fields[i];
					if (!multipart)
					{
						put((i > 0 ? "&" : "") + Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)));
						continue;
					}
					put("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
					put(f.fileName != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n" : "\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n");
					ms.Write(f.data, 0, f.data.Length);
					put("\r\n");
				}
				if (multipart)
				{
					put("--" + boundary + "--\r\n");
				}
				return ms.ToArray();
			}
		}
	}
}
