/*
 * Keeps one TCP connection to a game server, frames outgoing requests, and turns incoming bytes
 * into queued Response and event objects that are handled later. Connect starts an asynchronous
 * connect, and its callback OnConnect starts a SocketThread. OnResponse takes raw bytes, and
 * ParseResponse splits them into packets, keeps any partial tail in _buf, decodes each payload and
 * enqueues a Response. Connect failures, disconnects and protocol errors go onto the same
 * synchronized queue as SocketEvent or ProtocolEvent objects. DispatchResponse drains that queue
 * in batches, while SendMsg numbers each request, remembers its client data by that number and
 * hands a framed packet to the socket thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using GameFrameWork.GameResourceManage;
using UnityEngine;
using zlib;

namespace GameFrameWork.MelneVel
{
    /// <summary>
    ///     SocketConnection是以Singleton的方式设计的，在整个应用里只有一个实例，是一种非常常用的方式
    /// </summary>
    public class SocketConnection
    {
        /// <summary>
        /// 每次派发socket消息的最大数量
        /// </summary>
        private const int MAX_RESPONSE_HANDLE_NUM = 30;

        /// <summary>
        /// 发送数据包报头
        /// </summary>
        private const int SEND_SOCKET_DATA_HEAD = -1860168940;

        /// <summary>
        /// 接收数据包缓存长度
        /// </summary>
        private const int STREAM_BUF_LEN = 4096;

        /// <summary>
        /// 是否回调类型由CallBack变为协程的回调
        /// </summary>
        private volatile  bool _backType = false;

        /// <summary>
        /// Number of consecutive connect failures that switches the report from CONNECT_FAIL to
        /// RE_CONECT_FAIL: with 3, the first and second failures queue CONNECT_FAIL, and the third
        /// queues RE_CONECT_FAIL and resets the count to 0.
        /// </summary>
        private readonly int _connectMaxTimes = 3;
        /// <summary>
        /// Holds the bytes of a packet that had not fully arrived when ParseResponse last ran; they
        /// are put in front of the next batch, and OnDisconnect replaces this with an empty stream.
        /// </summary>
        private SocketStream _buf;
        /// <summary>
        /// Failure counter shared by the synchronous catch in Connect and the callback catch in
        /// OnConnect; a successful EndConnect sets it back to 0.
        /// </summary>
        private int _currentConnectedTime;
        /// <summary>
        /// Maps a request sn (boxed int) to the SocketClientVO passed with it in SendMsg;
        /// ParseResponse takes out and removes the entry for the sn echoed by the server.
        /// </summary>
        private Hashtable _clientDataTable;
        /// <summary>
        /// Last request sn handed out by GetMessageSN; OnDisconnect sets it to 0, so the first
        /// request of a new connection gets 1.
        /// </summary>
        private int _messageSn;
        /// <summary>
        /// Counter behind GetSocketSendSN that numbers SocketSendState packets; unlike _messageSn,
        /// OnDisconnect does not reset it.
        /// </summary>
        private int _sendMessgeSnId;
        /// <summary>
        /// Created for each successful connect in OnConnect and destroyed in OnDisconnect;
        /// WriteToSocket hands finished packets to it.
        /// </summary>
        private SocketThread _socketThread;
        
        /// <summary>
        /// 是否连接均在主线程
        /// </summary>
        private int mainThread;
        
        /// <summary>
        ///     构造方法
        /// </summary>
        public SocketConnection()
        {
            _clientDataTable = new Hashtable();
            _connected = false;
            _buf = new SocketStream();
            // Starts with an empty carry-over buffer, so the first ParseResponse has no leftover
            // bytes to put in front.
            _buf.InitStream(0);
            // Connect callbacks and parsing add items here, and DispatchResponse removes them;
            // Queue.Synchronized makes each single Enqueue, Dequeue and Count call take the
            // queue's lock.
            _responses = Queue.Synchronized(new Queue());
            // Records the managed thread id of the thread that builds the object, which for the
            // static instance is the thread running the type's static initialization; isMainThread
            // compares against it.
            mainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        ///     Event handler delegate signature for the socket Events. <see cref="SocketEvent" />
        /// </summary>
        public delegate void SocketEventHandler(SocketEvent evt);

        /// <summary>
        ///     Event handler delegate signature for the <see cref="ProtocolEvent" />.
        /// </summary>
        public delegate void ProtocolEventHandler(ProtocolEvent evt);

        /// <summary>
        /// 消息事件抛出函数
        /// </summary>
        private SocketEventHandler _socketEventHandler;
        public SocketEventHandler socketEventHandler
        {
            get { return _socketEventHandler; }
            set { _socketEventHandler = value; }
        }

        /// <summary>
        /// 超时事件抛出函数
        /// </summary>
        public ProtocolEventHandler protocolEventHandler;

        /// <summary>
        /// socket 对象
        /// </summary>
        private TcpClient _socket;
        public TcpClient socket
        {
            get { return _socket; }
        }

        /// <summary>
        /// 连接是否存认为
        /// </summary>
        private volatile  bool _connected;
        public bool connected
        {
            get { return _connected; }
        }

        /// <summary>
        /// 将要被主调函数发送的队列
        /// </summary>
        private Queue _responses;
        /// <summary>
        /// Exposes the live queue itself, not a copy, so callers work on the same items
        /// DispatchResponse drains.
        /// </summary>
        public Queue responese
        {
            get { return _responses; }
        }
        /// <summary>
        /// Returns 0 instead of throwing when the queue is null.
        /// </summary>
        public int GetResponsesCount
        {
            get
            {
                if (_responses == null)
                {
                    return 0;
                }
                return _responses.Count;
            }
        }
        /// <summary>
        /// 服务器ip 
        /// </summary>
        private string _serverIp;

        /// <summary>
        /// 服务器端口
        /// </summary>
        private int _serverPort;

        /// <summary>
        /// 回调方法类型
        /// </summary>
        public bool backType
        {
            get { return _backType; }
            set
                {  _backType = value; }
        }

        /// <summary>
        /// 判断当前是否是主线程
        /// </summary>
        public bool isMainThread()
        {
            return Thread.CurrentThread.ManagedThreadId == mainThread;
        }

        /// <summary>
        /// With both handlers null, Connect, OnConnect and OnDisconnect skip the events they guard
        /// with a handler check, and DispatchResponse drops any events it dequeues after still
        /// calling ClearWait.
        /// </summary>
        public void ClearEvent()
        {
            this.socketEventHandler = null;
            this.protocolEventHandler = null;
        }

        /// <summary>
        ///     Connects (asynchronous) to a TCP socket on the specified host and port number. Any existing connection is
        ///     discconnected without dispatching any events.
        /// </summary>
        /// <param name="serIp"> Host name IP </param>
        /// <param name="serPort"> 端口 </param>
        public void Connect(string serIp, int serPort)
        {
            // The address is stored first so that OnConnect can log it.
            _serverIp = serIp;
            _serverPort = serPort;
            // Connecting while already connected first tears down the old session with
            // isDispathEvent false and isClearBufResponses true, which empties the queue and adds
            // nothing back, so no event from the old session is dispatched.
            if (_connected)
            {
                Disconnect(false, true, -1001);
            }

            Debug.Log("CONNECTING [" + _serverIp + ":" + _serverPort + "] ...");
            try
            {
                // An existing socket is reused; after a disconnect _socket is null, so a fresh
                // TcpClient is built with Nagle's algorithm off, 65000-byte send and receive
                // buffers and a 5000 ms send timeout.
                if (_socket == null)
                {
                    _socket = new TcpClient();
                    _socket.NoDelay = true;
                    _socket.Client.SendBufferSize = 65000;
                    _socket.ReceiveBufferSize = 65000;
                    _socket.SendTimeout = 5000;
                }
                // OnConnect runs as the completion callback, usually on a thread-pool thread, and
                // reports only through _responses, which DispatchResponse later drains on its own
                // caller's thread.
                _socket.BeginConnect(_serverIp, _serverPort, OnConnect, _socket);
            }
            catch (Exception e)
            {
                // Reached only when starting the connect throws synchronously; the counting is the
                // same as for failures caught in OnConnect.
                _currentConnectedTime++;
                if (_currentConnectedTime >= _connectMaxTimes)
                {
                    _currentConnectedTime = 0;
                    if (socketEventHandler != null)
                    {
                        SocketEvent new_e = new SocketEvent("RE_CONECT_FAIL");
                        // The error code is copied only from a SocketException; any other
                        // exception leaves errorCodeId at the SocketEvent's own default.
                        if (e is SocketException)
                        {
                            new_e.errorCodeId = ((SocketException)e).ErrorCode;
                        }
                        // The handler check only decides whether the event is queued; the handler
                        // itself is not called here.
                        _responses.Enqueue(new_e);
                    }
                }
                else
                {
                    if (socketEventHandler != null)
                    {
                        SocketEvent new_e = new SocketEvent("CONNECT_FAIL");
                        if (e is SocketException)
                        {
                            new_e.errorCodeId = ((SocketException)e).ErrorCode;
                        }
                        _responses.Enqueue(new_e);
                    }
                }
                LogManager.instance.Log("Socket开始Connect错误: " + e.Message+e.StackTrace, "NORMAL");
            }
        }

        /// <summary>
        /// Socket连接回调
        /// </summary>
        /// <param name="ar"></param>
        private void OnConnect(IAsyncResult ar)
        {
            try
            {
                // EndConnect rethrows a failed connect at this point, so the catch below treats it
                // like a synchronous failure.
                _socket.EndConnect(ar);
                _currentConnectedTime = 0;
                // Each connection gets a new SocketThread built over the underlying Socket;
                // OnDisconnect destroys it.
                _socketThread = new SocketThread();
                _socketThread.Init(_socket.Client);
                _socketThread.Start();

                UnityEngine.Debug.Log("SERVER [" + _serverIp + ":" + _serverPort + "] CONNECTED SUCCESS...");
                // _connected becomes true only after EndConnect has succeeded and the thread is
                // running; SendMsg checks this flag before building any packet.
                _connected = true;
                if (socketEventHandler != null)
                {
                    SocketEvent e = new SocketEvent("CONNECT");
                    _responses.Enqueue(e);
                }
            }
            catch (Exception e)
            {
                // Uses the same three-strikes counting as the catch in Connect.
                _currentConnectedTime++;
                if (_currentConnectedTime >= _connectMaxTimes)
                {
                    _currentConnectedTime = 0;
                    if (socketEventHandler != null)
                    {
                        SocketEvent new_e = new SocketEvent("RE_CONECT_FAIL");
                        if (e is SocketException)
                        {
                            new_e.errorCodeId = ((SocketException)e).ErrorCode;
                        }
                        _responses.Enqueue(new_e);
                    }
                }
                else
                {
                    if (socketEventHandler != null)
                    {
                        SocketEvent new_e = new SocketEvent("CONNECT_FAIL");
                        if (e is SocketException)
                        {
                            new_e.errorCodeId = ((SocketException)e).ErrorCode;
                        }
                        _responses.Enqueue(new_e);
                    }
                }
                LogManager.instance.Log("Socket回调Connect后错误: " + e.Message+e.StackTrace, "NORMAL");
            }
        }

        /// <summary>
        /// 接收到返回数据时最原始的回调
        /// </summary>
        /// <param name="stream"></param>
        public bool OnResponse(SocketStream stream)
        {
            // These stay 0 if parsing fails before any packet header is read.
            int dest = 0;
            int cmd = 0;
            int allLength = 0;
            bool isCatch = false;
            try
            {
                // The stream's position serves as the count of valid bytes in srcBuf, that is, how
                // far the receiver has written into it.
                allLength= stream.position;
                // dest and cmd are out parameters, so the values ParseResponse stored before
                // throwing are visible in the log below.
                ParseResponse(stream.srcBuf,allLength, out dest, out cmd);
            }
            catch (Exception e)
            {
                //是否抛出异常   若抛出异常 则关闭Socket 重连
                isCatch = true;
                LogManager.instance.Log("Socket解析发送过来的数据包错误  包大小="+allLength+"  dest="+dest+"  cmd="+cmd+" : " + e.Message+","+e.StackTrace, "WARNING");
            }
            // True means the batch could not be parsed; packets decoded before the failure are
            // already queued.
            return isCatch;
        }
      
        /// <summary>
        /// 接收到服务器发送数据的解析处理
        /// </summary>
        private void ParseResponse(byte[] srcBytes,int dataAvailable, out int outDest, out int outCmd)
        {
            // Joins the leftover bytes from _buf with the new bytes, then reads every whole packet
            // present: a 4-byte header marker, a 4-byte body length and a body of that length.
            // Each whole packet becomes one Response on _responses, and a trailing partial packet
            // is saved back into _buf.
            outDest = 0;
            outCmd = 0;
            SocketStream stream = new SocketStream();
            // With leftovers, the joined stream is sized for both, the old bytes are copied in
            // first, and _buf is emptied because its contents now live in stream; the new bytes
            // are then copied at stream.position, right after them.
            if (_buf.srcBuf == null)
            {
                stream.InitStream(dataAvailable);
            }
            else
            {
                stream.InitStream((_buf.Length + dataAvailable));
                stream.CopyIn(_buf.srcBuf, 0);
                _buf.InitStream(0);
            }
            stream.CopyIn(srcBytes, stream.position);
            // Rewinds to read from the first byte of the joined data.
            stream.position = 0;
            // Eight bytes is the minimum needed to read a marker and a length; anything shorter
            // waits in _buf for the next call.
            while (stream.Length - stream.position >= 8)
            {
                int headcmd = stream.ReadInt();
                // Resynchronisation: on a mismatch the read steps back 3 of the 4 bytes just
                // consumed, so the 4-byte window slides forward one byte at a time. For example,
                // with one stray byte before the marker, the read at offset 0 fails and the read
                // at offset 1 matches; once fewer than 8 bytes remain, the whole batch fails.
                while (headcmd != SEND_SOCKET_DATA_HEAD)
                {
                    stream.position -= 3;
                    if (stream.Length - stream.position >= 8)
                    {
                        headcmd = stream.ReadInt();
                    }
                    else
                    {
                        LogManager.instance.Log("读取不到数据头", "WARNING");
                        throw new Exception("读取不到数据头");
                    }
                }
                // Body length, which does not count the 8 bytes of marker and length; a negative
                // value fails the batch.
                int length = stream.ReadInt();
                if (length < 0)
                {
                    LogManager.instance.Log("数据包长度错误 length=" + length, "WARNING");
                    throw new Exception("数据包长度错误");
                }
                // The body has not fully arrived, so the position steps back over marker and
                // length and _buf keeps the packet from its start; the next call reads it again
                // whole. For example, length 40 with 30 body bytes present saves 38 bytes.
                if (stream.Length - stream.position < length)
                {
                    stream.position -= 8;
                    _buf.InitStream((stream.Length - stream.position));
                    _buf.CopyIn(stream.GetData(stream.position, _buf.Length), 0);
                    return;
                }
                // The body is copied into its own stream ss, bounded by length, and the outer
                // position moves past it before any field is read.
                SocketStream ss = new SocketStream();
                ss.InitStream(length);
                ss.CopyIn(stream.GetData(stream.position, length), 0);
                ss.position = 0;
                stream.position += length;
                // Body fields in read order: a leading int, the request sn, dest, cmd, a type
                // byte, a signed state code, request and server times as doubles, a zip flag, the
                // value length and then the value bytes.
                int srcMessageSn = ss.ReadInt();
                int sn = ss.ReadInt();
                int dest = ss.ReadInt();
                outDest = dest;
                int cmd = ss.ReadInt();
                outCmd = cmd;
                byte type = ss.ReadByte(); //0 表明是 jsonobject 格式  
                sbyte stateCode = ss.ReadSByte(); //状态返回
                double requestServerTime = ss.ReadDoubld(); //请求发送时间
                double serverDoTime = ss.ReadDoubld(); //返回的时间
                bool isZip = ss.ReadBoolean(); //是否压缩
                int valueLength = ss.ReadInt();


                // Every received packet clears the pending entry that SendMsg registered for the
                // same sn, dest and cmd, whatever its state code.
                SocketRequestManager.instance.RemoveRequest(sn, dest, cmd);

                object value = null;
                // Every packet yields one Response, but only state codes 0 and 5 get a decoded
                // value and an Instruction; other codes leave instruction null for DoResponse.
                Response response = new Response();
                response.dest = dest;
                response.cmd = cmd;
                response.sn = sn;
                response.stateCode = stateCode;
                switch (response.stateCode)
                {
                    //正常返回
                    case 0:
                    case 5:
                        // A zero length, or a value longer than the rest of the body, leaves value
                        // null, and the Instruction is still built.
                        if (valueLength > 0)
                        {
                            if (ss.Length - ss.position >= valueLength)
                            {
                                // The value starts right after the fixed fields, and ss.position
                                // moves past it.
                                byte[] bytes = ss.GetData(ss.position, valueLength);
                                ss.position += bytes.Length;
                                // Compressed values are inflated: a ZOutputStream built without a
                                // compression level decompresses whatever is written to it into
                                // bm, and bm's bytes replace the raw ones.
                                if (isZip)
                                {
                                    //是否压缩
                                    MemoryStream bm = new MemoryStream();
                                    Stream s = new ZOutputStream(bm);
                                    s.Write(bytes, 0, bytes.Length);
                                    s.Close();
                                    byte[] compressBytes = bm.ToArray();
                                    bm.Flush();
                                    bm.Close();
                                    bytes = compressBytes;
                                }
                                SocketStream valueSs = new SocketStream();
                                valueSs.InitStream(bytes.Length);
                                valueSs.CopyIn(bytes, 0);
                                valueSs.position = 0;
                                //json格式
                                if (type == 0)
                                {
                                    // The whole value buffer is read as one string and kept as
                                    // oriString so DispatchResponse can quote it in error logs.
                                    string jsonStr = valueSs.ReadString(valueSs.Length);
                                    response.oriString = jsonStr;
                                    // Empty text leaves value null.
                                    if (string.IsNullOrEmpty(jsonStr))
                                    {
                                    }
                                    else if (!jsonStr.StartsWith("{") && !jsonStr.StartsWith("["))
                                    {
                                        // Text that is not an object or array is a scalar; each
                                        // pass strips the first and last character while the text
                                        // starts with a quote, so "ok", quotes included, becomes
                                        // ok and is kept as a string.
                                        bool isStr = false;
                                        //去除字符串引号
                                        while (jsonStr.StartsWith("\""))
                                        {
                                            isStr = true;
                                            jsonStr = jsonStr.Substring(1, jsonStr.Length - 2);
                                        }
                                        // isBool is only the out target of TryParse; unquoted text
                                        // becomes a bool if TryParse accepts it, a double if it
                                        // contains a dot, and a long otherwise, so true, 2.5 and
                                        // 42 give a bool, a double and the long 42.
                                        bool isBool = true;
                                        if (isStr)
                                        {
                                            value = jsonStr;
                                        }
                                        else if (bool.TryParse(jsonStr, out isBool))
                                        {
                                            value = isBool;
                                        }
                                        else if (jsonStr.IndexOf(".") >= 0)
                                        {
                                            value = Convert.ToDouble(jsonStr);
                                        }
                                        else
                                        {
                                            // Text that is neither bool nor number, such as null,
                                            // makes Convert throw FormatException, which ends this
                                            // batch and makes OnResponse return true.
                                            value = Convert.ToInt64(jsonStr);
                                        }
                                    }
                                    else
                                    {
                                        // Objects and arrays become a Hashtable or ArrayList, and
                                        // per-command rules may then decompress part or all of the
                                        // result.
                                        value = ParseJsonString(jsonStr, dest, cmd);
                                        // A null list means this dest and cmd have no custom
                                        // decompression, and value is used as parsed.
                                        ArrayList decompressMarks = CommandBase.getCustomDecompress(dest, cmd);
                                        if (decompressMarks != null)
                                        {
                                            // Defaults to base64 plus zlib; a flag found through
                                            // decodeMarks can switch the target to base64-encoded
                                            // JSON without zlib.
                                            bool isBase64Encode = true;
                                            //压缩标识key
                                            ArrayList decodeMarks = CommandBase.customDecompressMarks(dest, cmd);
                                            if (decodeMarks != null && decodeMarks.Count > 0)
                                            {
                                                object obj = null;
                                                object tempObj = value;
                                                object mObj = null;
                                                for (int k = 0; k < decodeMarks.Count; k++)
                                                {
                                                    object mark = decodeMarks[k];
                                                    obj = mark;
                                                    if (tempObj is Hashtable)
                                                    {
                                                        mObj = (tempObj as Hashtable)[obj];
                                                    }
                                                    else if (tempObj is ArrayList)
                                                    {
                                                        mObj = (tempObj as ArrayList)[(int) obj];
                                                    }
                                                    // tempObj advances for every mark except the last
                                                    // one.
                                                    if (k < decodeMarks.Count - 1)
                                                    {
                                                        tempObj = mObj;
                                                    }
                                                }

                                                if (mObj != null)
                                                {
                                                    // A non-bool element here throws
                                                    // InvalidCastException.
                                                    isBase64Encode = (bool) mObj;
                                                }
                                            }


                                            //需要解压子集合对象
                                            if (decompressMarks.Count > 0)
                                            {
                                                object obj = null;
                                                object tempObj = value;
                                                object mObj = null;
                                                // Walks decompressMarks the same way; afterwards obj
                                                // is the last key, tempObj is the container of the
                                                // target element and mObj is the encoded string that
                                                // gets replaced in place.
                                                for (int k = 0; k < decompressMarks.Count; k++)
                                                {
                                                    object mark = decompressMarks[k];
                                                    obj = mark;
                                                    if (tempObj is Hashtable)
                                                    {
                                                        mObj = (tempObj as Hashtable)[obj];
                                                    }
                                                    else if (tempObj is ArrayList)
                                                    {
                                                        mObj = (tempObj as ArrayList)[(int) obj];
                                                    }
                                                    if (k < decompressMarks.Count - 1)
                                                    {
                                                        tempObj = mObj;
                                                    }
                                                }

                                                if (mObj != null)
                                                {
                                                    // true means base64, then zlib inflate, then JSON;
                                                    // false means base64 decode, then JSON.
                                                    if (isBase64Encode)
                                                    {
                                                        mObj = DecompressCustomObjectByString((string) mObj, dest, cmd);
                                                    }
                                                    else
                                                    {
                                                        string temp = Base64.DecodeBase64((string) mObj);
                                                        mObj = ParseJsonString(temp, dest,
                                                            cmd);
                                                    }
                                                    // The decoded object is written back under the same
                                                    // key or index, so value now holds it in place of
                                                    // the encoded string.
                                                    if (tempObj is Hashtable)
                                                    {
                                                        (tempObj as Hashtable)[obj] = mObj;
                                                    }
                                                    else if (tempObj is ArrayList)
                                                    {
                                                        (tempObj as ArrayList)[(int) obj] = mObj;
                                                    }
                                                }
                                            }
                                            //如果解压标识为空 则解压主体
                                            else
                                            {
                                                // With an empty path, the whole value is treated as
                                                // the encoded string.
                                                value = DecompressCustomObjectByString((string) value, dest, cmd);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The Hashtable indexer gives null for an sn with no stored
                        // SocketClientVO; the entry is removed, so each request's client data is
                        // attached once.
                        SocketClientVO socketVO = (_clientDataTable[sn] as SocketClientVO);
                        _clientDataTable.Remove(sn);
                        Instruction instruction;
                        if (socketVO!=null)
                        {
                            // A matched request carries its client data, loading flag and client
                            // send time into the Instruction.
                            instruction = new Instruction(dest, cmd, value, "1", 0, socketVO.clientData,
                            socketVO.isShowLoading,-1,string.Empty);
                            instruction.clientSendTime = socketVO.clientSendTime;
                        }
                        else
                        {
                            instruction = new Instruction(dest, cmd, value, "1", 0, null,
                            false,-1,string.Empty);
                        }
                     
                        instruction.serverDoTime = serverDoTime;
                        instruction.requestServerTime = requestServerTime;
                        // The flag is read from the static instance, not from this object.
                        instruction.backType = instance.backType;
                        response.instruction = instruction;
                        break;
                    default:
                        break;
                }
                // Responses for every state code are queued, and DoResponse decides what each code
                // does.
                _responses.Enqueue(response);
            }
            //说明剩下的数据不够一个数据包
            if (stream.Length - stream.position > 0)
            {
                // Any tail shorter than a whole packet, including one of fewer than 8 bytes, is
                // saved for the next call.
                _buf.InitStream((stream.Length - stream.position));
                _buf.CopyIn(stream.GetData(stream.position, _buf.Length), 0);
            }
        }


        /// <summary>
        /// 使用Base64解压成二进制流数据
        /// </summary>
        public object DecompressCustomObjectByString(string targetString, int dest, int cmd)
        {
            // Undoes base64 plus zlib: decodes the base64, inflates through ZOutputStream as
            // ParseResponse does, reads the bytes as one string and parses it as JSON; invalid
            // base64 throws FormatException.
            byte[] bytes = Convert.FromBase64String(targetString);
            MemoryStream bm = new MemoryStream();
            Stream s = new ZOutputStream(bm);
            s.Write(bytes, 0, bytes.Length);
            s.Close();
            byte[] compressBytes = bm.ToArray();
            bm.Flush();
            bm.Close();
            SocketStream valueSs = new SocketStream();
            valueSs.InitStream(compressBytes.Length);
            valueSs.CopyIn(compressBytes, 0);
            valueSs.position = 0;
            string jsonStr = valueSs.ReadString(valueSs.Length);
            return ParseJsonString(jsonStr, dest, cmd);
        }

        /// <summary>
        /// 将接受到的jsonStr 解析出本地数据
        /// </summary>
        /// <param name="jsonStr"></param>
        public object ParseJsonString(string jsonStr, int dest, int cmd)
        {
            object value = null;
            // When parsing returns null, a warning is logged and null is returned.
            JSONNode result = JSON.Parse(jsonStr);
            if (result != null)
            {
                JSONClass obj = result.AsObject;
                JSONArray array = result.AsArray;

                // Checks run in the order object, array, bool, int, long, with the node's string
                // value as the fallback; objects and arrays are copied into a Hashtable or
                // ArrayList.
                if (obj != null)
                {
                    value = new Hashtable();
                    SamePropertyObjectUtil.CopyJsonToHashtable(result, (Hashtable)value, true);
                }
                    //value为数组类型
                else if (array != null)
                {
                    value = new ArrayList();
                    SamePropertyObjectUtil.CopyJsonValue(result, (ArrayList)value,true);
                }
                    //value时Boolean类型
                else if (result.isBool)
                {
                    value = result.AsBool;
                }
                    //value int类型
                else if (result.isInt)
                {
                    value = result.AsInt;
                }
                    //value long类型
                else if (result.isLong)
                {
                    value = result.AsLong;
                }
                    //其它
                else
                {
                    value = result.Value;
                }
            }
            else
            {
                LogManager.instance.LogWarning("命令返回的JSON结构体异常 dest :" + dest + "  cmd :" + cmd+"  json :"+jsonStr);
            }
            return value;
        }


        /// <summary>
        ///     Dispatches (broadcasts) pending socket messages.
        /// </summary>
        public void DispatchResponse()
        {
            // Declared outside the loop so that the catch can name the last Response taken in this
            // call.
            Response response = null;
            try
            {
                // At most MAX_RESPONSE_HANDLE_NUM (30) items leave the queue per call, and the
                // rest wait for the next call; with 45 queued, one call handles 30 and the next
                // 15. ProtocolEvents that DoResponse enqueues during the loop join the same queue
                // and count toward the limit.
                int dispathTimes = 0;
                while (_responses.Count > 0)
                {
                    if (dispathTimes >= MAX_RESPONSE_HANDLE_NUM)
                    {
                        break;
                    }
                    dispathTimes++;
                    object e = _responses.Dequeue();
                    if (e is Response)
                    {
                        response = e as Response;
                        if (response != null)
                        {
                            DoResponse(response);
                        }

                    }
                    else if (e is SocketEvent)
                    {
                        //消息和错误中断
                        GameCommandBase.ClearWait();
                        // Events are dequeued even when no handler is set; they are then dropped,
                        // although ClearWait has already run.
                        if (socketEventHandler != null)
                        {
                            SocketEvent realEvent = e as SocketEvent;
                            socketEventHandler(realEvent);
                        }
                    }
                    else if (e is ProtocolEvent)
                    {
                        //消息和错误中断
                        GameCommandBase.ClearWait();
                        if (protocolEventHandler != null)
                        {
                            ProtocolEvent realEvent = e as ProtocolEvent;
                            protocolEventHandler(realEvent);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception ends this call, and any items still queued wait for the next call;
                // the log names the last Response taken, which is the failing one when DoResponse
                // threw.
                if (response != null && response!=null)
                {
                    Instruction instructions = response.instruction;
                    if (instructions!=null)
                    {
                        string mes = "【Socket 派发消息错误】:" + instructions.moduleId + "_" +instructions.cmd + ",解析出现问题 请检查";
                        if (response.oriString != string.Empty && response.oriString != null)
                        {
                            mes += "【" + response.oriString + "】";
                        }
                        mes +=e.Message + "," + e.StackTrace;
                        LogManager.instance.Log(mes,"WARNING");
                    }
                }
                else
                {
                    LogManager.instance.Log("Socket 派发消息错误: " + e.Message+","+e.StackTrace, "WARNING");
                }
              
            }
        }

        /// <summary>
        ///     根据状态码处理单条返回消息.
        /// </summary>
        private void DoResponse(Response response)
        {
            // Runs once for each Response that DispatchResponse dequeues.
            sbyte stateCode = response.stateCode;
            int dest = response.dest;
            int cmd = response.cmd;
            int sn = response.sn;
            // For commands received in Lua, server data becomes a LuaTable if it is a Hashtable or
            // ArrayList, or a string if it is a long, before it is routed.
            if (response.instruction!=null&&response.instruction.serverData!=null&&CommandBase.isLuaReceive(dest,cmd))
            {
                if (response.instruction.serverData is Hashtable || response.instruction.serverData is ArrayList) {
                    SLua.LuaTable luaTable = LuaSamePropertyObjectUtil.CopyObjToLuaTable(response.instruction.serverData);
                    response.instruction.serverData = luaTable;
                } else if (response.instruction.serverData is long) {
                    response.instruction.serverData = response.instruction.serverData.ToString();
                }
            }
            // State 0 hands the instruction to AppFrame. Each listed error code becomes a
            // PROTOCOL_STATE_ERROR ProtocolEvent, queued only when protocolEventHandler is set and
            // handled in a later pass, and any other code is dropped.
            switch (stateCode)
            {
                // 正常
                case 0:
                    AppFrame.instance.SendSocketInstruction(response.instruction);
                    break;
                // 命令解析错误
                case 2:
                    if (protocolEventHandler != null)
                    {
                        _responses.Enqueue(new ProtocolEvent("PROTOCOL_STATE_ERROR", stateCode, "命令解析错误", response));
                    }
                    break;
                // 没有权限
                case 3:
                    if (protocolEventHandler != null)
                    {
                        _responses.Enqueue(new ProtocolEvent("PROTOCOL_STATE_ERROR", stateCode, "没有权限", response));
                    }
                    break;
                // 验证码错
                case 4:
                    if (protocolEventHandler != null)
                    {
                        _responses.Enqueue(new ProtocolEvent("PROTOCOL_STATE_ERROR", stateCode, "验证码错", response));
                    }
                    break;
                // 被顶号
                case 5:
                    if (protocolEventHandler != null)
                    {
                        _responses.Enqueue(new ProtocolEvent("PROTOCOL_STATE_ERROR", stateCode, "服务器维护", response));
                    }
                    break;
                // 程序异常
                case -1:
                    if (protocolEventHandler != null)
                    {
                        _responses.Enqueue(new ProtocolEvent("PROTOCOL_STATE_ERROR", stateCode, "ERROR(程序异常)", response));
                    }
                    break;
                // 超时
                case 6:
                    if (protocolEventHandler != null)
                    {
                        _responses.Enqueue(new ProtocolEvent("PROTOCOL_STATE_ERROR", stateCode, "超时", response));
                    }
                    break;
                // 命令未定义
                case 7:
                    if (protocolEventHandler != null)
                    {
                        _responses.Enqueue(new ProtocolEvent("PROTOCOL_STATE_ERROR", stateCode, "命令未定义", response));
                    }
                    break;
                // 找不到服务器
                case 8:
                    if (protocolEventHandler != null)
                    {
                        _responses.Enqueue(new ProtocolEvent("PROTOCOL_STATE_ERROR", stateCode, "找不到服务器", response));
                    }
                    break;
                // 网络异常
                case 9:
                    if (protocolEventHandler != null)
                    {
                        _responses.Enqueue(new ProtocolEvent("PROTOCOL_STATE_ERROR", stateCode, "网络异常", response));
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        ///     发送指令数据到服务器，未连接时不发送.
        /// </summary>
        /// <param name="instruction"> 指令数据对象 </param>
        public void SendMsg(Instruction instruction)
        {
            // While disconnected or without a socket, nothing is sent and no sn is used up.
            if (!_connected || _socket == null)
            {
                return;
            }
            //在这里创建的sn 值
            int sn = GetMessageSN();
            // The sn is the only link between this request and its reply: the server echoes it
            // back, and ParseResponse uses it to find the client data and clear the pending
            // request.
            Request request = new Request();
            request.sn = sn;
            request.dest = instruction.moduleId;
            request.cmd = instruction.cmd;
            request.sendSysTime = ServerTimeManager.instance.curTime;
            request.value = instruction.serverData;
          
            // Client data is stored only when supplied; Hashtable.Add throws if the sn is already
            // present.
            if (instruction.socketClientVO != null)
                _clientDataTable.Add(sn, instruction.socketClientVO);
            // Registers the request with SocketRequestManager using the client data's duration;
            // ParseResponse removes it when the reply arrives.
            SocketRequestManager.instance.AddRequest(sn, instruction.moduleId, instruction.cmd, instruction.socketClientVO.duration);



            if (_connected)
            {
                // Builds the packet and hands it to the socket thread.
                WriteToSocket( request);
            }
        }


        /// <summary>
        /// 序列化请求数据并交由发送线程发送
        /// </summary>
        /// <param name="request"></param>
        private void WriteToSocket(Request request)
        {
            // If the socket cannot give a stream, GetStream throws; this is reported as a queued
            // DISCONNECT with code -1007, and nothing is sent.
            NetworkStream nStream=null;
            try
            {
                nStream = _socket.GetStream();
            }
            catch (Exception)
            {  
                SocketEvent new_e = new SocketEvent("DISCONNECT");
                new_e.errorCodeId = -1007;
                _responses.Enqueue(new_e);
                return;
            }
            if (nStream != null && nStream.CanWrite)
            {
                try
                {
                    // The 17 fixed header bytes are sn, dest and cmd as 4-byte ints, one type byte
                    // of 0 and the 4-byte value length, and the JSON value follows them.
                    int headDataLength = 17;
                    int valueBytesLength = 0;
                    byte[] valueBytes = null;
                    if (request.value != null)
                    {
                        // A non-null value is turned into JSON text and sent as UTF-8; a null
                        // value sends length 0 and no value bytes.
                        JSONNode json = SamePropertyObjectUtil.CopyObjToJson(request.value);
                        string jsonStr = json.ToString();
                        valueBytes = System.Text.Encoding.UTF8.GetBytes(jsonStr);
                        valueBytesLength = valueBytes.Length;
                        headDataLength += valueBytesLength;
                    }
                    //序列化消息头数据
                    SocketStream headDataBytes = new SocketStream();
                    headDataBytes.InitStream(headDataLength);
                    headDataBytes.WriteInt(request.sn);
                    headDataBytes.WriteInt(request.dest);
                    headDataBytes.WriteInt(request.cmd);
                    headDataBytes.WriteByte(0);
                    headDataBytes.WriteInt(valueBytesLength);
                    if (valueBytes != null)
                    {
                        headDataBytes.CopyIn(valueBytes, headDataBytes.position);
                    }
                    // The checksum covers the whole header-plus-value buffer and is computed
                    // before framing.
                    int check = HashAlgorithms.fnvHash(headDataBytes.srcBuf);
                    //总大小
                    //上述 报头（4byte） + 总大小（4byte） + 校验码（4byte )
                    int allLength = 12 + headDataLength;
                    //最终发送数据
                    SocketStream outStream = new SocketStream();
                    // The frame is marker, length, checksum, then the header buffer, and the
                    // length field leaves out the marker and itself. With no value, headDataLength
                    // is 17, allLength 29 and the length field 21; with a 10-byte JSON value they
                    // are 27, 39 and 31.
                    outStream.InitStream(allLength);
                    outStream.WriteInt(SEND_SOCKET_DATA_HEAD);
                    outStream.WriteInt(allLength - 8);
                    outStream.WriteInt(check);
                    outStream.CopyIn(headDataBytes.srcBuf, outStream.position);
                     
                    CheckSendState();
                    // Each packet gets its own send number from GetSocketSendSN, separate from the
                    // request sn.
                    SocketSendState socketSendState = new SocketSendState(request, GetSocketSendSN());  //socket发送的数据包
                    socketSendState.bytes = outStream;
                    // Failures while handing the packet to the socket thread are only logged; no
                    // event is queued.
                    try
                    {
                        _socketThread.SendToSocketByMainThread(socketSendState);
                    }
                    catch (Exception e)
                    {

                        LogManager.instance.Log("Socket  _socketThread 执行发送出现异常: " + e.Message+e.StackTrace, "WARNING");
                    }
                

                }
                catch (Exception e)
                {
                    LogManager.instance.Log("Socket 发送消息错误: " + e.Message+e.StackTrace, "WARNING");
                }
          
            }
        }

        /// <summary>
        /// Raises SEND_ERROR directly on the calling thread instead of going through _responses
        /// like the other events.
        /// </summary>
        public void SocketSendError(int errorId)
        {
		   SocketEvent e =new SocketEvent("SEND_ERROR");
			e.errorCodeId = errorId;
			socketEventHandler?.Invoke(e);
        }

        public void CheckSendState()
        {
        }

        private void OnSend(IAsyncResult ar)
        {
            try
            {
                SocketSendState socketSendState = (SocketSendState)ar.AsyncState;

                // A failed EndSend disconnects with events dispatched and error -1003, and
                // buffered responses are kept.
                _socket.Client.EndSend(ar);

            }
            catch (Exception e)
            {
                LogManager.instance.Log("Socket发送成功返回信息错误: " + e.Message+e.StackTrace, "WARNING");
                Disconnect(true, false, -1003);
            }

        }

        /// <summary>
        ///     Disconnects and cleans up the socket objects.
        /// </summary>
        public void OnDisconnect(bool isDispathEvent, bool isClearBufResponses, int errorId)
        {
            // Set when an old disconnect event is put back, so that no second DISCONNECT is added
            // below.
            bool isRemoveDisconnectEvent = false;
            // With isClearBufResponses, the queue is emptied except for the first ProtocolEvent
            // and the first SocketEvent whose IsDisconnect is true. Draining stops once both are
            // found, and Clear then drops the rest, Responses included.
            if (isClearBufResponses)
            {
                object disconnectEvent = null;
                object protocolEvent = null;
                object resEvent = null;
                while (_responses.Count > 0)
                {
                    try
                    {
                        resEvent = _responses.Dequeue();
                        if (resEvent is ProtocolEvent)
                        {
                            if (protocolEvent == null)
                            {
                                protocolEvent = resEvent;
                            }
                        }
                        else if (resEvent is SocketEvent)
                        {
                            SocketEvent realEvent = resEvent as SocketEvent;
                            bool isCheck = realEvent.IsDisconnect();
                            if (isCheck && disconnectEvent == null)
                            {
                                disconnectEvent = resEvent;
                            }
                        }

                        if (protocolEvent != null && disconnectEvent != null)
                        {
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                _responses.Clear();
                // The kept events go back only when isDispathEvent is true, the protocol event
                // first and the disconnect event second; otherwise the queue ends up empty.
                if (protocolEvent != null && isDispathEvent)
                {
                    _responses.Enqueue(protocolEvent);
                }
                if (disconnectEvent != null && isDispathEvent)
                {
                    isRemoveDisconnectEvent = true;
                    _responses.Enqueue(disconnectEvent);
                }
            }
            if (_connected)
            {
                LogManager.instance.Log("Socket连接断开 errorId:" + errorId, "NORMAL");
            }
            // Resets the session: sn numbering restarts, and pending client data and any partial
            // packet are dropped.
            _connected = false;
            _messageSn = 0;
            _clientDataTable = new Hashtable();
            _buf = new SocketStream();
            _buf.InitStream(0);
            try
            {
                // A new DISCONNECT carrying errorId is queued only when dispatching, a handler is
                // set and no old disconnect event was put back; without isClearBufResponses it
                // goes behind whatever is still queued.
                if (isDispathEvent && socketEventHandler != null && !isRemoveDisconnectEvent)
                {
                    SocketEvent e = new SocketEvent("DISCONNECT");
                    e.errorCodeId = errorId;
                    _responses.Enqueue(e);
                }
                // Errors from Destroy are swallowed, and the finally still closes and clears the
                // socket, so the next Connect builds a new TcpClient.
                if (_socketThread != null)
                {
                    _socketThread.Destroy();
                    _socketThread = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (_socket != null)
                {
                    _socket.Close();
                    _socket = null;
                }
            }
        }


        /// <summary>
        ///     Disconnects and cleans up the socket objects.
        /// </summary>
        public void Disconnect(bool isDispathEvent, bool isClearBufResponses,int errorId=0)
        {
            // Public entry point with errorId defaulting to 0; it forwards unchanged to
            // OnDisconnect.
            OnDisconnect(isDispathEvent, isClearBufResponses, errorId);
        }

        /// <summary>
        ///     Creates an unique messageSN for each message.
        /// </summary>
        /// <returns></returns>
        private int GetMessageSN()
        {
            // Increments and wraps to 1 instead of reaching int.MaxValue, so values run from 1 to
            // 2147483646; after a disconnect the first call returns 1.
            _messageSn++;
            if (_messageSn == 2147483647)
            {
                _messageSn = 1;
            }
            return _messageSn;
        }

        private int GetSocketSendSN()
        {
            // Wraps the same way as GetMessageSN, but on an independent counter.
            _sendMessgeSnId++;
            if (_sendMessgeSnId == 2147483647)
            {
                _sendMessgeSnId = 1;
            }
            return _sendMessgeSnId;
        }

        /// <summary>
        /// The shared single instance, which ParseResponse and SocketJsonVO use directly.
        /// </summary>
        public static readonly SocketConnection instance = new SocketConnection();
    }


 
}
