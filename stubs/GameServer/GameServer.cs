// Stand-in for the game server (not rebuilt): a plain TCP server on 127.0.0.1 that speaks the socket frame format of
// GameFrameWork.MelneVel.SocketConnection (big-endian, FNV-1a checksum), reimplemented here without referencing the game.
// Each request frame gets one reply frame (same sn, dest, cmd) from a reply table per (dest, cmd), by default the
// request's own JSON back; it can also push a frame and close the connections.
// Command line: GameServer [port] [replies.json]; then stdin lines "push <dest> <cmd> [json]", "close", "quit"
// (without stdin it runs until killed).
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer : IDisposable
{
	public const int Marker = unchecked((int)0x91201314);

	public class Reply
	{
		public string Json;
		public bool Zip;
		public sbyte State;
	}

	public class Request
	{
		public int Sn;
		public int Dest;
		public int Cmd;
		public string Json;
		public bool ChecksumOk;
	}

	private readonly TcpListener _listener;
	private readonly Dictionary<(int, int), Reply> _replies = new Dictionary<(int, int), Reply>();
	private readonly List<TcpClient> _clients = new List<TcpClient>();
	private volatile bool _running;

	public readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();
	public int Port { get; private set; }
	public bool Log;

	public GameServer(int port = 0)
	{
		_listener = new TcpListener(IPAddress.Loopback, port);
	}

	public int ClientCount
	{
		get { lock (_clients) { return _clients.Count; } }
	}

	public void Start()
	{
		_listener.Start();
		Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
		_running = true;
		new Thread(AcceptLoop) { IsBackground = true }.Start();
	}

	public void SetReply(int dest, int cmd, string json, bool zip = false, sbyte state = 0)
	{
		lock (_replies)
		{
			_replies[(dest, cmd)] = new Reply { Json = json, Zip = zip, State = state };
		}
	}

	public void Push(int dest, int cmd, string json, bool zip = false, sbyte state = 0, int sn = 0)
	{
		byte[] frame = BuildFrame(sn, dest, cmd, state, json, zip);
		foreach (TcpClient client in Snapshot())
		{
			Write(client, frame);
		}
	}

	public void CloseClients()
	{
		foreach (TcpClient client in Snapshot())
		{
			client.Close();
		}
	}

	public void Stop()
	{
		_running = false;
		_listener.Stop();
		CloseClients();
	}

	public void Dispose()
	{
		Stop();
	}

	private TcpClient[] Snapshot()
	{
		lock (_clients)
		{
			return _clients.ToArray();
		}
	}

	private void AcceptLoop()
	{
		while (_running)
		{
			TcpClient client;
			try
			{
				client = _listener.AcceptTcpClient();
			}
			catch (Exception)
			{
				return;
			}
			client.NoDelay = true;
			lock (_clients)
			{
				_clients.Add(client);
			}
			new Thread(() => Serve(client)) { IsBackground = true }.Start();
		}
	}

	private void Serve(TcpClient client)
	{
		try
		{
			Stream stream = client.GetStream();
			byte[] head = new byte[8];
			while (_running)
			{
				stream.ReadExactly(head);
				int marker = BinaryPrimitives.ReadInt32BigEndian(head);
				int length = BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(4));
				if (marker != Marker || length < 21)
				{
					Say("bad marker or length: " + marker.ToString("x8") + " " + length);
					break;
				}
				byte[] rest = new byte[length];
				stream.ReadExactly(rest);
				Request req = new Request();
				int check = BinaryPrimitives.ReadInt32BigEndian(rest);
				req.ChecksumOk = check == FnvHash(rest, 4, length - 4);
				req.Sn = BinaryPrimitives.ReadInt32BigEndian(rest.AsSpan(4));
				req.Dest = BinaryPrimitives.ReadInt32BigEndian(rest.AsSpan(8));
				req.Cmd = BinaryPrimitives.ReadInt32BigEndian(rest.AsSpan(12));
				int n = BinaryPrimitives.ReadInt32BigEndian(rest.AsSpan(17));
				if (n != length - 21)
				{
					Say("payload length " + n + " does not match frame length " + length);
					break;
				}
				req.Json = Encoding.UTF8.GetString(rest, 21, n);
				Requests.Enqueue(req);
				Say("request sn=" + req.Sn + " " + req.Dest + "_" + req.Cmd + " checksum " + (req.ChecksumOk ? "ok " : "BAD ") + req.Json);
				Reply reply;
				lock (_replies)
				{
					_replies.TryGetValue((req.Dest, req.Cmd), out reply);
				}
				if (!req.ChecksumOk)
				{
					reply = new Reply { State = 4 };
				}
				reply = reply ?? new Reply { Json = req.Json };
				Write(client, BuildFrame(req.Sn, req.Dest, req.Cmd, reply.State, reply.Json, reply.Zip));
			}
		}
		catch (Exception e)
		{
			Say("connection ended: " + e.Message);
		}
		lock (_clients)
		{
			_clients.Remove(client);
		}
		client.Close();
	}

	private void Write(TcpClient client, byte[] frame)
	{
		try
		{
			lock (client)
			{
				client.GetStream().Write(frame);
			}
		}
		catch (Exception e)
		{
			Say("write failed: " + e.Message);
		}
	}

	private void Say(string text)
	{
		if (Log)
		{
			Console.WriteLine("[GameServer] " + text);
		}
	}

	// Reply frame: marker, length, srcMessageSn, sn, dest, cmd, type 0, state, two times (ms), isZip, N, payload.
	public static byte[] BuildFrame(int sn, int dest, int cmd, sbyte state, string json, bool zip)
	{
		byte[] payload = Encoding.UTF8.GetBytes(json ?? "");
		if (zip)
		{
			MemoryStream ms = new MemoryStream();
			using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal))
			{
				z.Write(payload);
			}
			payload = ms.ToArray();
		}
		double now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		byte[] frame = new byte[47 + payload.Length];
		Span<byte> f = frame;
		BinaryPrimitives.WriteInt32BigEndian(f, Marker);
		BinaryPrimitives.WriteInt32BigEndian(f.Slice(4), 39 + payload.Length);
		BinaryPrimitives.WriteInt32BigEndian(f.Slice(8), 0);
		BinaryPrimitives.WriteInt32BigEndian(f.Slice(12), sn);
		BinaryPrimitives.WriteInt32BigEndian(f.Slice(16), dest);
		BinaryPrimitives.WriteInt32BigEndian(f.Slice(20), cmd);
		frame[24] = 0;
		frame[25] = (byte)state;
		BinaryPrimitives.WriteDoubleBigEndian(f.Slice(26), now);
		BinaryPrimitives.WriteDoubleBigEndian(f.Slice(34), now);
		frame[42] = (byte)(zip ? 1 : 0);
		BinaryPrimitives.WriteInt32BigEndian(f.Slice(43), payload.Length);
		payload.CopyTo(frame, 47);
		return frame;
	}

	// 32-bit FNV-1a over the request body (the bytes after the checksum).
	public static int FnvHash(byte[] data, int offset, int count)
	{
		uint hash = 2166136261;
		for (int i = offset; i < offset + count; i++)
		{
			hash = (hash ^ data[i]) * 16777619u;
		}
		return (int)hash;
	}

	// replies.json: [{"dest":4,"cmd":1,"body":{...},"zip":false,"state":0}, ...]
	public void LoadReplies(string path)
	{
		foreach (JsonElement e in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateArray())
		{
			JsonElement v;
			SetReply(e.GetProperty("dest").GetInt32(), e.GetProperty("cmd").GetInt32(),
				e.TryGetProperty("body", out v) ? v.GetRawText() : null,
				e.TryGetProperty("zip", out v) && v.GetBoolean(),
				(sbyte)(e.TryGetProperty("state", out v) ? v.GetInt32() : 0));
		}
	}

	public static void Main(string[] args)
	{
		GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 0);
		server.Log = true;
		if (args.Length > 1)
		{
			server.LoadReplies(args[1]);
		}
		server.Start();
		Console.WriteLine("[GameServer] listening on 127.0.0.1:" + server.Port);
		string line;
		while ((line = Console.ReadLine()) != null && line != "quit")
		{
			string[] p = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length >= 3 && p[0] == "push")
			{
				server.Push(int.Parse(p[1]), int.Parse(p[2]), p.Length > 3 ? p[3] : "{}");
			}
			else if (line == "close")
			{
				server.CloseClients();
			}
		}
		if (line == null)
		{
			Thread.Sleep(Timeout.Infinite);
		}
		server.Stop();
	}
}
