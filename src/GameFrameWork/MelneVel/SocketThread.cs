/*
 * Runs one background receive thread and one background send thread over the socket given to Init,
 * both gated on the shared _state. The main thread enqueues packets under a lock and pulses the
 * send thread; the receive thread passes each received chunk to SocketConnection.OnResponse. Send,
 * receive and parse failures go through Stop, which moves _state from RUNNING to DESTROY at most
 * once and asks SocketConnection to disconnect, while Destroy sets DESTROY directly and wakes the
 * sender.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace GameFrameWork.MelneVel
{
	/// <summary>
	/// Socket 收发线程：发送线程按顺序写出主线程排入的数据包，接收线程把收到的数据交给 SocketConnection.OnResponse
	/// </summary>
	public class SocketThread
	{
		// 接收缓存长度
		private const int STREAM_BUF_LEN = 4096;
		// 服务器关闭连接
		public const int ERROR_SERVER_CLOSED = -1002;
		// 接收异常
		public const int ERROR_RECEIVE = -1004;
		// 解析数据包错误
		public const int ERROR_PARSE = -1005;
		// 发送异常
		public const int ERROR_SEND = -1006;

		private Socket _socket;
		private int _state = SocketThreadState.INIT;
		private Queue<SocketSendState> _sendQueue = new Queue<SocketSendState>();

		public void Init(Socket socket)
		{
			_socket = socket;
			_state = SocketThreadState.INIT;
		}

		public void Start()
		{
			_state = SocketThreadState.RUNNING;
			Thread receive = new Thread(ReceiveThreadHandler);
			receive.IsBackground = true;
			receive.Start();
			Thread send = new Thread(SenddThreadHandler);
			send.IsBackground = true;
			send.Start();
		}

		//可在任意线程（包括收发线程自身）调用，不等待线程结束
		public void Destroy()
		{
			_state = SocketThreadState.DESTROY;
			lock (_sendQueue)
			{
				_sendQueue.Clear();
				// PulseAll wakes a sender blocked in Monitor.Wait so it sees DESTROY and exits.
				Monitor.PulseAll(_sendQueue);
			}
			try
			{
				// Shutdown makes a blocked Receive return or throw; Stop then finds _state not
				// RUNNING and dispatches nothing. Its own exceptions, as on an already closed
				// socket, are ignored.
				_socket.Shutdown(SocketShutdown.Both);
			}
			catch (Exception)
			{
			}
		}

		public void SendToSocketByMainThread(SocketSendState state)
		{
			lock (_sendQueue)
			{
				_sendQueue.Enqueue(state);
				Monitor.Pulse(_sendQueue);
			}
		}

		private void SenddThreadHandler()
		{
			try
			{
				while (true)
				{
					SocketSendState state;
					lock (_sendQueue)
					{
						while (_sendQueue.Count == 0 && _state == SocketThreadState.RUNNING)
						{
							Monitor.Wait(_sendQueue);
						}
						// Exits even with packets still queued once the state has left RUNNING.
						if (_state != SocketThreadState.RUNNING)
						{
							return;
						}
						state = _sendQueue.Dequeue();
					}
					byte[] data = state.bytes.srcBuf;
					int sent = 0;
					// Send may write fewer bytes than asked, so it loops until the whole packet is
					// out.
					while (sent < data.Length)
					{
						sent += _socket.Send(data, sent, data.Length - sent, SocketFlags.None);
					}
				}
			}
			catch (Exception e)
			{
				Stop(ERROR_SEND, "Socket发送线程错误: " + e.Message);
			}
		}

		private void ReceiveThreadHandler()
		{
			byte[] buffer = new byte[STREAM_BUF_LEN];
			SocketStream stream = new SocketStream();
			try
			{
				while (_state == SocketThreadState.RUNNING)
				{
					int len = _socket.Receive(buffer);
					// Receive returns 0 when the peer closes the connection.
					if (len <= 0)
					{
						Stop(ERROR_SERVER_CLOSED, "服务器关闭连接");
						return;
					}
					// The buffer is reused on every pass; position tells OnResponse how many bytes
					// this read filled.
					stream.srcBuf = buffer;
					stream.position = len;
					//解析出错则断开
					if (SocketConnection.instance.OnResponse(stream))
					{
						Stop(ERROR_PARSE, "数据包解析错误");
						return;
					}
				}
			}
			catch (Exception e)
			{
				Stop(ERROR_RECEIVE, "Socket接收线程错误: " + e.Message);
			}
		}

		//仅第一次出错时断开连接并派发 DISCONNECT（已排队的返回保留）
		private void Stop(int errorId, string message)
		{
			if (Interlocked.CompareExchange(ref _state, SocketThreadState.DESTROY, SocketThreadState.RUNNING) != SocketThreadState.RUNNING)
			{
				return;
			}
			LogManager.instance.Log(message, "WARNING");
			SocketConnection.instance.Disconnect(true, false, errorId);
		}
	}
}
