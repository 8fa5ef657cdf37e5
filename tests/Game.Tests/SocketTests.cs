/*
 * Drives the shared SocketConnection against a GameServer on loopback. Handlers are registered
 * through GameLuaCommand and requests go out through AppFrame.SimpleInstrSend, while Pump calls
 * DispatchResponse each frame as the game loop would. The constructor resets all shared state in a
 * fixed order: a new world, Lua with its global data read from LUA_DATA, the socket's events
 * cleared and its connection dropped, then the event recorder, the game, the command registry and
 * finally the server. The Lua tables append every wait-panel and fly-word call to a trace string,
 * which the tests compare whole. Dispose undoes the socket, server and Lua setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using GameFrameWork;
using GameFrameWork.MelneVel;
using SLua;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The socket client (G2 J1-J3) against the stand-in game server on 127.0.0.1.</summary>
	public class SocketTests : IDisposable
	{
		// The Lua tables C# calls on a request's way (wait panel, flying text), recording each call
		private const string LUA_DATA = @"
local G = { trace = '' }
local function add(s) G.trace = G.trace .. s .. ';' end
G.WaitingPanelManager = {
	Open = function(self, isShow, key) add('Open ' .. key) end,
	Close = function(self, key) add('Close ' .. key) end,
	CloseAll = function(self) add('CloseAll') end,
}
G.FlyWordManager = { Show = function(self, text) add('Show ' .. tostring(text)) end }
return G";

		/// <summary>
		/// Started last in the constructor; its Requests queue holds each frame the client sent,
		/// with its sn, dest, cmd, JSON body and checksum check.
		/// </summary>
		private readonly GameServer _server = new GameServer();
		/// <summary>
		/// A process-wide instance, so every test relies on the constructor and Dispose clearing
		/// its events and connection.
		/// </summary>
		private readonly SocketConnection _socket = SocketConnection.instance;
		/// <summary>
		/// One entry per socket event as "type errorCodeId", for example "CONNECT 0".
		/// </summary>
		private readonly List<string> _events = new List<string>();

		public SocketTests()
		{
			Engine.NewWorld();
			LuaManager.InitLua(null);
			// Dropping the cached bytes makes the next load go through loaderDelegate, so the
			// LUA_DATA of this run is read.
			LuaState.cacheLuaBytes.Remove("LuaScript/Datas/GameLuaGlobalData.lua");
			// Only the global data file resolves; any other script name yields null.
			LuaState.loaderDelegate = fn => fn == "LuaScript/Datas/GameLuaGlobalData.lua" ? Encoding.UTF8.GetBytes(LUA_DATA) : null;
			GameGlobalData.instance.initLuaData();
			_socket.ClearEvent();
			_socket.Disconnect(false, true);
			// Set after the Disconnect above, so the teardown of an earlier test's connection is
			// not recorded.
			_socket.socketEventHandler = e => _events.Add(e.type + " " + e.errorCodeId);
			AppFrame.instance.InitGame();
			GameCommandBase.Destroy();
			_server.Start();
		}

		public void Dispose()
		{
			// Events are cleared before disconnecting, so the disconnect reaches no handler while
			// the lists are torn down.
			_socket.ClearEvent();
			_socket.Disconnect(false, true);
			_server.Dispose();
			LuaManager.DestoryLua();
		}

		// What GameStart.Update does each frame, until done
		private static bool Pump(Func<bool> done)
		{
			// Returns false if done is still unmet when the limit of 5 passed to RunUntil runs
			// out.
			return EngineLoop.RunUntil(() =>
			{
				SocketConnection.instance.DispatchResponse();
				return done();
			}, 5);
		}

		private static string Trace()
		{
			return (string)GameGlobalData.instance.getLuaData("trace");
		}

		private void Connect(int port)
		{
			// Waits for any new event, success or failure, so it also serves the refused-port loop
			// below.
			int before = _events.Count;
			_socket.Connect("127.0.0.1", port);
			Assert.True(Pump(() => _events.Count > before));
		}

		private int LastSn()
		{
			GameServer.Request request = null;
			// Requests are dequeued in arrival order, so consecutive calls read the sn of
			// successive sends.
			Assert.True(EngineLoop.RunUntil(() => _server.Requests.TryDequeue(out request), 5));
			return request.Sn;
		}

		private static byte[] Zlib(string text)
		{
			// The ZLibStream must be disposed before ToArray so that its final block is flushed
			// into ms.
			MemoryStream ms = new MemoryStream();
			using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal))
			{
				z.Write(Encoding.UTF8.GetBytes(text));
			}
			return ms.ToArray();
		}

		[Fact]
		public void ReplyReachesTheHandlerRegisteredForItsDestAndCmd()
		{
			_server.SetReply(4, 1, "{\"result\":0,\"name\":\"a\"}");
			Connect(_server.Port);
			Assert.Equal(new[] { "CONNECT 0" }, _events);
			List<Instruction> sent = new List<Instruction>(), got = new List<Instruction>(), other = new List<Instruction>();
			// The last argument runs at send time: sent holds one entry before any pumping, while
			// got fills only through DispatchResponse.
			new GameLuaCommand(4).LuaRegisterHandler(1, got.Add, "tnet 4_1", sent.Add);
			new GameLuaCommand(5).LuaRegisterHandler(1, other.Add, "tnet 5_1", null);
			AppFrame.instance.SimpleInstrSend(4, 1, new Hashtable { { "k", 7 } }, "mine", true);
			Assert.Single(sent);
			Assert.True(Pump(() => got.Count == 1));
			GameServer.Request request;
			Assert.True(_server.Requests.TryDequeue(out request));
			Assert.True(request.ChecksumOk);
			// The first request of a connection carries sn 1.
			Assert.Equal((1, 4, 1), (request.Sn, request.Dest, request.Cmd));
			// Accepts 7 as a number or as a quoted string.
			Assert.Matches("^\\{\"k\":\"?7\"?\\}$", request.Json);
			// The client data stays on this side and comes back with the reply; the body arrives as a Lua table.
			Assert.Equal("mine", got[0].clientData);
			Assert.Equal("a", ((LuaTable)got[0].serverData)["name"]);
			Assert.Empty(other);
			// Every socket event (here CONNECT) closes all wait panels.
			Assert.Equal("CloseAll;Open CommandWait_4_1;Close CommandWait_4_1;", Trace());
		}

		[Fact]
		public void CompressedReplyAndPushedFrameReachTheirHandlers()
		{
			string big = new string('x', 9000);
			// The true argument makes the server compress this 9000-character reply.
			_server.SetReply(4, 3, "{\"big\":\"" + big + "\"}", true);
			Connect(_server.Port);
			GameLuaCommand command = new GameLuaCommand(4);
			List<Instruction> got = new List<Instruction>(), pushed = new List<Instruction>();
			command.LuaRegisterHandler(3, got.Add, "tnet 4_3", null);
			command.LuaRegisterHandler(9, pushed.Add, "tnet 4_9", null);
			// The field "d" of 4_9 comes as Base64 of zlib of JSON
			command.SetCustomDecompress(9, new ArrayList(), new ArrayList { "d" });
			AppFrame.instance.SimpleInstrSend(4, 3, new Hashtable());
			Assert.True(Pump(() => got.Count == 1));
			Assert.Equal(big, ((LuaTable)got[0].serverData)["big"]);
			// A push answers no request, so it carries no client data.
			_server.Push(4, 9, "{\"d\":\"" + Convert.ToBase64String(Zlib("{\"x\":5}")) + "\"}");
			Assert.True(Pump(() => pushed.Count == 1));
			Assert.Null(pushed[0].clientData);
			LuaTable d = (LuaTable)((LuaTable)pushed[0].serverData)["d"];
			Assert.Equal(5, Convert.ToInt32(d["x"]));
		}

		[Fact]
		public void ServerCloseRaisesDisconnectAndTheNextConnectionNumbersFromOne()
		{
			Connect(_server.Port);
			// A null handler; only the sns of the two sends matter here.
			new GameLuaCommand(4).LuaRegisterHandler(1, null, "tnet 4_1", null);
			AppFrame.instance.SimpleInstrSend(4, 1, null);
			AppFrame.instance.SimpleInstrSend(4, 1, null);
			Assert.Equal(1, LastSn());
			Assert.Equal(2, LastSn());
			_server.CloseClients();
			Assert.True(Pump(() => _events.Count == 2));
			Assert.Equal("DISCONNECT " + SocketThread.ERROR_SERVER_CLOSED, _events[1]);
			Assert.False(_socket.connected);
			Assert.EndsWith("CloseAll;", Trace());
			Connect(_server.Port);
			Assert.Equal("CONNECT 0", _events[2]);
			AppFrame.instance.SimpleInstrSend(4, 1, null);
			// Sequence numbers restart at 1 on the new connection.
			Assert.Equal(1, LastSn());
			// Our own disconnect closes the server's side.
			_socket.Disconnect(false, true);
			Assert.True(EngineLoop.RunUntil(() => _server.ClientCount == 0, 5));
			// The third failure in a row is reported as RE_CONECT_FAIL.
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int deadPort = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			// Cleared so that only the three failed attempts are compared.
			_events.Clear();
			for (int i = 0; i < 3; i++)
			{
				Connect(deadPort);
			}
			Assert.Equal(new[] { "CONNECT_FAIL", "CONNECT_FAIL", "RE_CONECT_FAIL" }, _events.ConvertAll(e => e.Split(' ')[0]));
		}

		[Fact]
		public void ErrorResultInAReplyFliesItsLocalizedText()
		{
			XLocalizationManager.instance.ClearAllText();
			XLocalization table = XLocalizationManager.instance.GetModuleLocal("ErrorCode");
			table.localizationHasBeenSet = true;
			// For code -12 the "-1_-12" row wins over "4_-12"; for -20001 only "4_-20001" exists.
			table.LoadCSV(Encoding.UTF8.GetBytes("KEY,zh-CN\n-1_-12,bag full\n4_-12,not this\n4_-20001,module 4 only\n"), true);
			_server.SetReply(4, 5, "{\"result\":-12}");
			_server.SetReply(4, 6, "{\"result\":-20001}");
			_server.SetReply(4, 7, "{\"result\":0}");
			Connect(_server.Port);
			GameLuaCommand command = new GameLuaCommand(4);
			List<bool> ok = new List<bool>();
			AppFrame.SendHandler fly = ins => ok.Add(command.FlyErrorCode(Convert.ToInt32(((LuaTable)ins.serverData)["result"])));
			command.LuaRegisterHandler(5, fly, null, null);
			command.LuaRegisterHandler(6, fly, null, null);
			command.LuaRegisterHandler(7, fly, null, null);
			AppFrame.instance.SimpleInstrSend(4, 5, null);
			AppFrame.instance.SimpleInstrSend(4, 6, null);
			AppFrame.instance.SimpleInstrSend(4, 7, null);
			Assert.True(Pump(() => ok.Count == 3));
			// FlyErrorCode returns true only for result 0, which shows no text.
			Assert.Equal(new[] { false, false, true }, ok);
			// Small codes of small modules share the "-1_" keys; large codes keep the module's own.
			Assert.Equal(new[] { "Show bag full", "Show module 4 only" }, Array.FindAll(Trace().Split(';'), s => s.StartsWith("Show")));
		}

		[Fact]
		public void ErrorStatesGoToTheProtocolHandlerNotTheCommandHandler()
		{
			// The last argument is the reply's state: 3 with an empty body, 5 with a body.
			_server.SetReply(4, 7, "{}", false, 3);
			_server.SetReply(4, 8, "{\"why\":\"kicked\"}", false, 5);
			Connect(_server.Port);
			List<Instruction> got = new List<Instruction>();
			List<ProtocolEvent> protocol = new List<ProtocolEvent>();
			_socket.protocolEventHandler = protocol.Add;
			GameLuaCommand command = new GameLuaCommand(4);
			command.LuaRegisterHandler(7, got.Add, null, null);
			command.LuaRegisterHandler(8, got.Add, null, null);
			AppFrame.instance.SimpleInstrSend(4, 7, null);
			AppFrame.instance.SimpleInstrSend(4, 8, null);
			Assert.True(Pump(() => protocol.Count == 2));
			Assert.Empty(got);
			Assert.Equal((3, "没有权限"), (protocol[0].state, protocol[0].errorDesc));
			Assert.Null(protocol[0].response.instruction);
			// State 5 still carries its decoded body.
			Assert.Equal((5, "服务器维护"), (protocol[1].state, protocol[1].errorDesc));
			Assert.Equal("kicked", ((LuaTable)protocol[1].response.instruction.serverData)["why"]);
			// The two protocol events each close all panels; neither key gets its own Close.
			Assert.Equal("CloseAll;Open CommandWait_4_7;Open CommandWait_4_8;CloseAll;CloseAll;", Trace());
		}

		[Fact]
		public void FramesAreJoinedAcrossReadsAndBytesWithoutAMarkerAreAParseError()
		{
			// No connection is made: bytes are handed straight to OnResponse.
			List<int> got = new List<int>();
			new GameLuaCommand(4).LuaRegisterHandler(1, ins => got.Add(Convert.ToInt32(((LuaTable)ins.serverData)["i"])), null, null);
			MemoryStream wire = new MemoryStream();
			// Three stray bytes before the first marker are skipped.
			wire.Write(new byte[] { 1, 2, 3 });
			for (int i = 0; i < 35; i++)
			{
				// Padding grows by 100 per frame, so later frames span several 777-byte reads.
				wire.Write(GameServer.BuildFrame(0, 4, 1, 0, "{\"i\":" + i + ",\"pad\":\"" + new string('p', i * 100) + "\"}", false));
			}
			// Fed as the receive thread does, in reads that cut frames anywhere
			byte[] bytes = wire.ToArray();
			for (int at = 0; at < bytes.Length; at += 777)
			{
				byte[] read = new byte[4096];
				int len = Math.Min(777, bytes.Length - at);
				Array.Copy(bytes, at, read, 0, len);
				// False while the bytes parse, including partial frames left for the next read.
				Assert.False(_socket.OnResponse(new SocketStream { srcBuf = read, position = len }));
			}
			// At most 30 replies are dispatched a frame.
			_socket.DispatchResponse();
			Assert.Equal(30, got.Count);
			_socket.DispatchResponse();
			Assert.Equal(35, got.Count);
			Assert.Equal(34, got[34]);
			// Twelve zero bytes hold no marker, so OnResponse reports a parse error with true.
			Assert.True(_socket.OnResponse(new SocketStream { srcBuf = new byte[4096], position = 12 }));
		}

		[Fact]
		public void SendErrorFromLuaReachesTheHandlerAndIsDroppedAfterClearEvent()
		{
			LuaManager.luaSvr.luaState.doString("GameFrameWork.SocketConnection.instance:SocketSendError(-1003)");
			Assert.Equal(new[] { "SEND_ERROR -1003" }, _events);
			// After ClearEvent (restart, quit) there is no handler: the call must not throw into Lua.
			_socket.ClearEvent();
			// pcall returns true only if the call raised no Lua error.
			Assert.Equal(true, LuaManager.luaSvr.luaState.doString("return (pcall(function() GameFrameWork.SocketConnection.instance:SocketSendError(-1003) end))"));
		}
	}
}
