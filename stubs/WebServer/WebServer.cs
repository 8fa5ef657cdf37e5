// Stand-in for the outside web servers that src calls (config and OBB CDN, device-info and log upload, telemetry,
// resource-update CDN, the OBB logo address; none of them can be had): a plain HTTP/1.1 server on 127.0.0.1 that is
// also the HTTP proxy the code's requests are sent to (HTTP_PROXY/HTTPS_PROXY).
// GET/HEAD of http(s)://anyhost/path (absolute-URI, or /path with Host) is served from <root>/<host>/<path> if that
// file exists, else <root>/<path> (query ignored; Content-Length; one Range → 206). POST answers 200 "ok" and keeps
// what was posted (urlencoded/multipart fields, files, raw body) in Posts and in <postFolder>/NNNN/. CONNECT host:port
// is answered 200 and the tunnel's TLS is ended here with a certificate for that host signed by the CA (CreateCa).
// Command line: WebServer <root> [--port N] [--out DIR]: writes DIR/ca.pem, keeps posts in DIR/posted/, runs until
// stdin says "quit" (without stdin, until killed).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

public class WebServer : IDisposable
{
	public class PostedFile
	{
		public string Field;
		public string FileName;
		public string ContentType;
		public byte[] Data;
	}

	public class Post
	{
		public string Method;
		public string Url;
		public string Host;
		public string Path;
		public string ContentType;
		public Dictionary<string, string> Headers;
		public byte[] Body;
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
		public List<PostedFile> Files = new List<PostedFile>();
		public string Folder;
	}

	readonly string root;
	readonly string postFolder;
	readonly X509Certificate2 ca;
	readonly ConcurrentDictionary<string, X509Certificate2> leaves = new ConcurrentDictionary<string, X509Certificate2>();
	readonly List<Post> posts = new List<Post>();
	readonly List<string> requests = new List<string>();
	TcpListener listener;
	int postCount;

	public WebServer(string root, string postFolder = null, X509Certificate2 ca = null)
	{
		this.root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(root)) + Path.DirectorySeparatorChar;
		this.postFolder = postFolder;
		this.ca = ca ?? CreateCa();
	}

	public int Port { get; private set; }

	public string ProxyUrl
	{
		get { return "http://127.0.0.1:" + Port; }
	}

	public X509Certificate2 Ca
	{
		get { return ca; }
	}

	public List<Post> Posts
	{
		get { lock (posts) return new List<Post>(posts); }
	}

	// Every request seen, as "METHOD absolute-url" ("CONNECT host:port" for tunnels).
	public List<string> Requests
	{
		get { lock (requests) return new List<string>(requests); }
	}

	public WebServer Start(int port = 0)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					TcpClient c = listener.AcceptTcpClient();
					new Thread(() => Serve(c)) { IsBackground = true }.Start();
				}
			}
			catch (Exception)
			{
			}
		}) { IsBackground = true }.Start();
		return this;
	}

	public void Dispose()
	{
		listener?.Stop();
	}

	// Makes a CA certificate (with its private key) for the tunnels' certificates; writes its PEM if pemPath is given.
	public static X509Certificate2 CreateCa(string pemPath = null)
	{
		using (ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
		{
			var req = new CertificateRequest("CN=WebServer stand-in CA", key, HashAlgorithmName.SHA256);
			req.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
			req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
			req.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(req.PublicKey, false));
			X509Certificate2 cert = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
			if (pemPath != null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(pemPath)));
				File.WriteAllText(pemPath, cert.ExportCertificatePem() + "\n");
			}
			return cert;
		}
	}

	X509Certificate2 Leaf(string host)
	{
		return leaves.GetOrAdd(host, h =>
		{
			using (ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
			{
				var req = new CertificateRequest("CN=" + h, key, HashAlgorithmName.SHA256);
				var san = new SubjectAlternativeNameBuilder();
				if (IPAddress.TryParse(h, out IPAddress ip))
				{
					san.AddIpAddress(ip);
				}
				else
				{
					san.AddDnsName(h);
				}
				req.CertificateExtensions.Add(san.Build());
				req.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
				req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
				req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
				req.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(ca, true, false));
				byte[] serial = RandomNumberGenerator.GetBytes(16);
				serial[0] &= 0x7f;
				using (X509Certificate2 cert = req.Create(ca, ca.NotBefore, ca.NotAfter, serial))
				using (X509Certificate2 withKey = cert.CopyWithPrivateKey(key))
				{
					return X509CertificateLoader.LoadPkcs12(withKey.Export(X509ContentType.Pfx), null);
				}
			}
		});
	}

	// Buffered reading of lines and counted bytes from a connection.
	class Reader
	{
		readonly Stream s;
		readonly byte[] buf = new byte[16384];
		int pos;
		int len;

		public Reader(Stream s)
		{
			this.s = s;
		}

		bool Fill()
		{
			if (pos < len)
			{
				return true;
			}
			pos = 0;
			len = s.Read(buf, 0, buf.Length);
			return len > 0;
		}

		public string Line()
		{
			var sb = new StringBuilder();
			while (Fill())
			{
				char c = (char)buf[pos++];
				if (c == '\n')
				{
					return sb.ToString().TrimEnd('\r');
				}
				sb.Append(c);
			}
			return sb.Length > 0 ? sb.ToString() : null;
		}

		public void Bytes(MemoryStream into, long n)
		{
			while (n > 0 && Fill())
			{
				int k = (int)Math.Min(n, len - pos);
				into.Write(buf, pos, k);
				pos += k;
				n -= k;
			}
			if (n > 0)
			{
				throw new EndOfStreamException();
			}
		}
	}

	void Serve(TcpClient client)
	{
		Stream s = client.GetStream();
		string tunnel = null;
		try
		{
			var r = new Reader(s);
			while (true)
			{
				string line = r.Line();
				if (string.IsNullOrEmpty(line))
				{
					break;
				}
				string[] parts = line.Split(' ');
				var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				for (string h = r.Line(); !string.IsNullOrEmpty(h); h = r.Line())
				{
					int c = h.IndexOf(':');
					if (c > 0)
					{
						headers[h.Substring(0, c).Trim()] = h.Substring(c + 1).Trim();
					}
				}
				if (parts[0] == "CONNECT")
				{
					Log("CONNECT " + parts[1]);
					Write(s, "HTTP/1.1 200 Connection Established\r\n\r\n");
					tunnel = parts[1];
					var ssl = new SslStream(s);
					ssl.AuthenticateAsServer(Leaf(new Uri("https://" + tunnel).Host));
					s = ssl;
					r = new Reader(s);
					continue;
				}
				string target = parts[1];
				if (!target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					target = (tunnel != null ? "https://" + tunnel : "http://" + (headers.GetValueOrDefault("Host") ?? "localhost")) + target;
				}
				var uri = new Uri(target);
				Log(parts[0] + " " + uri.AbsoluteUri);
				var body = new MemoryStream();
				if (headers.GetValueOrDefault("Expect", "").Equals("100-continue", StringComparison.OrdinalIgnoreCase))
				{
					Write(s, "HTTP/1.1 100 Continue\r\n\r\n");
				}
				if (headers.GetValueOrDefault("Transfer-Encoding", "").Contains("chunked", StringComparison.OrdinalIgnoreCase))
				{
					for (long n; (n = Convert.ToInt64(r.Line().Split(';')[0].Trim(), 16)) > 0; r.Line())
					{
						r.Bytes(body, n);
					}
					while (!string.IsNullOrEmpty(r.Line()))
					{
					}
				}
				else if (headers.TryGetValue("Content-Length", out string cl))
				{
					r.Bytes(body, long.Parse(cl));
				}
				string conn = headers.GetValueOrDefault("Connection") ?? headers.GetValueOrDefault("Proxy-Connection") ?? "";
				// An HTTP/1.0 request keeps the connection only when it asks for keep-alive.
				// HTTP/1.1 keeps it unless it says close. Proxy-Connection is read only when
				// Connection is absent.
				bool keep = parts.Length > 2 && parts[2] == "HTTP/1.0" ? conn.Equals("keep-alive", StringComparison.OrdinalIgnoreCase) : !conn.Equals("close", StringComparison.OrdinalIgnoreCase);
				Answer(s, parts[0], uri, headers, body.ToArray(), keep);
				if (!keep)
				{
					break;
				}
			}
		}
		catch (Exception)
		{
		}
		finally
		{
			s.Dispose();
			client.Dispose();
		}
	}

	void Log(string request)
	{
		lock (requests)
		{
			requests.Add(request);
		}
	}

	static void Write(Stream s, string text)
	{
		byte[] b = Encoding.ASCII.GetBytes(text);
		s.Write(b, 0, b.Length);
		s.Flush();
	}

	static void Head(Stream s, string status, long length, string type, bool keep, string extra = "")
	{
		Write(s, "HTTP/1.1 " + status + "\r\nContent-Length: " + length + "\r\nContent-Type: " + type + "\r\nAccept-Ranges: bytes\r\n"
			+ extra + "Connection: " + (keep ? "keep-alive" : "close") + "\r\n\r\n");
	}

	void Answer(Stream s, string method, Uri uri, Dictionary<string, string> headers, byte[] body, bool keep)
	{
		if (method == "POST" || method == "PUT")
		{
			Keep(method, uri, headers, body);
			Head(s, "200 OK", 2, "text/plain", keep);
			Write(s, "ok");
			return;
		}
		string file = Find(uri);
		if (file == null || method != "GET" && method != "HEAD")
		{
			Head(s, file == null ? "404 Not Found" : "405 Method Not Allowed", 0, "text/plain", keep);
			return;
		}
		using (FileStream fs = File.OpenRead(file))
		{
			long total = fs.Length;
			long from = 0;
			long to = total - 1;
			string status = "200 OK";
			string extra = "";
			Match m = Regex.Match(headers.GetValueOrDefault("Range", ""), @"^bytes=(\d*)-(\d*)$");
			if (m.Success && (m.Groups[1].Length > 0 || m.Groups[2].Length > 0))
			{
				if (m.Groups[1].Length == 0)
				{
					// The suffix form "bytes=-N" means the last N bytes. For a 100-byte file,
					// "bytes=-30" serves bytes 70-99, and "bytes=-0" gives from = total, which
					// lands on 416 as HTTP expects.
					from = Math.Max(0, total - long.Parse(m.Groups[2].Value));
				}
				else
				{
					from = long.Parse(m.Groups[1].Value);
					to = m.Groups[2].Length > 0 ? Math.Min(to, long.Parse(m.Groups[2].Value)) : to;
				}
				if (from >= total || from > to)
				{
					Head(s, "416 Range Not Satisfiable", 0, "text/plain", keep, "Content-Range: bytes */" + total + "\r\n");
					return;
				}
				status = "206 Partial Content";
				extra = "Content-Range: bytes " + from + "-" + to + "/" + total + "\r\n";
			}
			Head(s, status, to - from + 1, Mime(file), keep, extra);
			if (method == "GET")
			{
				fs.Position = from;
				byte[] buf = new byte[65536];
				for (long left = to - from + 1; left > 0;)
				{
					int n = fs.Read(buf, 0, (int)Math.Min(buf.Length, left));
					if (n <= 0)
					{
						break;
					}
					s.Write(buf, 0, n);
					left -= n;
				}
				s.Flush();
			}
		}
	}

	// <root>/<host>/<path> if that file exists, else <root>/<path>; null when neither is a file inside root.
	string Find(Uri uri)
	{
		string rel = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
		foreach (string p in new[] { Path.Combine(root, uri.Host, rel), Path.Combine(root, rel) })
		{
			string full = Path.GetFullPath(p);
			if (full.StartsWith(root, StringComparison.Ordinal) && File.Exists(full))
			{
				return full;
			}
		}
		return null;
	}

	static string Mime(string file)
	{
		switch (Path.GetExtension(file).ToLowerInvariant())
		{
			case ".json": return "application/json";
			case ".txt": return "text/plain; charset=utf-8";
			case ".png": return "image/png";
			case ".jpg": return "image/jpeg";
			case ".html": return "text/html; charset=utf-8";
			default: return "application/octet-stream";
		}
	}

	void Keep(string method, Uri uri, Dictionary<string, string> headers, byte[] body)
	{
		var p = new Post { Method = method, Url = uri.AbsoluteUri, Host = uri.Host, Path = uri.AbsolutePath, Headers = headers, Body = body };
		p.ContentType = headers.GetValueOrDefault("Content-Type", "");
		Match b = Regex.Match(p.ContentType, "boundary=\"?([^\";]+)\"?");
		if (p.ContentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) && b.Success)
		{
			Multipart(p, b.Groups[1].Value);
		}
		else if (p.ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
		{
			foreach (string pair in Encoding.UTF8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				p.Fields[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}
		int n = Interlocked.Increment(ref postCount);
		if (postFolder != null)
		{
			p.Folder = Path.Combine(postFolder, n.ToString("D4"));
			Directory.CreateDirectory(Path.Combine(p.Folder, "files"));
			File.WriteAllBytes(Path.Combine(p.Folder, "body"), body);
			var files = new List<object>();
			foreach (PostedFile f in p.Files)
			{
				string name = Path.GetFileName(f.FileName);
				File.WriteAllBytes(Path.Combine(p.Folder, "files", name), f.Data);
				files.Add(new { field = f.Field, fileName = f.FileName, contentType = f.ContentType, path = "files/" + name });
			}
			File.WriteAllText(Path.Combine(p.Folder, "post.json"), JsonSerializer.Serialize(new
			{
				method, url = p.Url, host = p.Host, path = p.Path, contentType = p.ContentType, headers, fields = p.Fields, files
			}, new JsonSerializerOptions { WriteIndented = true }));
		}
		lock (posts)
		{
			posts.Add(p);
		}
	}

	static void Multipart(Post p, string boundary)
	{
		byte[] delim = Encoding.ASCII.GetBytes("\r\n--" + boundary);
		byte[] all = new byte[p.Body.Length + 2];
		all[0] = (byte)'\r';
		all[1] = (byte)'\n';
		p.Body.CopyTo(all, 2);
		int at = all.AsSpan().IndexOf(delim);
		while (at >= 0)
		{
			int start = at + delim.Length;
			if (start + 2 > all.Length || all[start] == '-' && all[start + 1] == '-')
			{
				break;
			}
			start += 2;
			int next = all.AsSpan(start).IndexOf(delim);
			int head = next < 0 ? -1 : all.AsSpan(start, next).IndexOf("\r\n\r\n"u8);
			if (head < 0)
			{
				break;
			}
			next += start;
			string h = Encoding.UTF8.GetString(all, start, head);
			byte[] data = all[(start + head + 4)..next];
			string name = Regex.Match(h, "[; ]name=\"([^\"]*)\"").Groups[1].Value;
			Match file = Regex.Match(h, "filename=\"([^\"]*)\"");
			if (file.Success)
			{
				p.Files.Add(new PostedFile { Field = name, FileName = file.Groups[1].Value, ContentType = Regex.Match(h, @"(?im)^content-type:\s*(.+)$").Groups[1].Value.Trim(), Data = data });
			}
			else
			{
				p.Fields[name] = Encoding.UTF8.GetString(data);
			}
			at = next;
		}
	}

	public static void Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.Error.WriteLine("usage: WebServer <root folder> [--port N] [--out DIR]   (DIR/ca.pem, DIR/posted/)");
			Environment.Exit(2);
		}
		int port = 0;
		string outDir = "webserver-out";
		for (int i = 1; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--port")
			{
				port = int.Parse(args[i + 1]);
			}
			else if (args[i] == "--out")
			{
				outDir = args[i + 1];
			}
		}
		outDir = Path.GetFullPath(outDir);
		string pem = Path.Combine(outDir, "ca.pem");
		var server = new WebServer(args[0], Path.Combine(outDir, "posted"), CreateCa(pem)).Start(port);
		Console.WriteLine("[WebServer] listening on 127.0.0.1:" + server.Port + ", serving " + server.root + ", posts in " + server.postFolder);
		Console.WriteLine("[WebServer] for the game: export HTTP_PROXY=" + server.ProxyUrl + " HTTPS_PROXY=" + server.ProxyUrl + " NO_PROXY= SSL_CERT_FILE=" + pem);
		for (string line; (line = Console.ReadLine()) != "quit";)
		{
			if (line == null)
			{
				Thread.Sleep(Timeout.Infinite);
			}
		}
		server.Dispose();
	}
}
