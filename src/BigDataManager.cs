/*
 * Sends report records to a fixed HTTPS endpoint from one background thread. Send stamps a shared
 * header built from the device, app, game version and package name, queues the table, and starts
 * or restarts the worker, which posts one queued table per pass. Posting is fire-and-forget:
 * failures are swallowed and the response is never read. StopThread ends the loop and aborts the
 * worker.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net;
using System.Threading;
using GameFrameWork;

public class BigDataManager
{
    /// <summary>
    /// Created at type initialization, so the first use of the class reads platform data and
    /// changes process-wide ServicePointManager settings.
    /// </summary>
    public static readonly BigDataManager instance = new BigDataManager();
    Thread _thread;
	Queue _sendQueue;
	bool _isEnd = true;
	
	string _methName = "POST";
	string _contentType = "application/x-www-form-urlencoded";
	
	string _deviceId = string.Empty;
	string _appVersionCode = string.Empty;
	string _gameVersionCode = string.Empty;
	string _headInfo = string.Empty;
	string _packageName = string.Empty;
	
	string _url = "https://telemetry.example/log/";
	public  BigDataManager()
    {
        _isEnd = false;
        // Synchronized because Send enqueues on the caller's thread while the worker dequeues.
        _sendQueue = Queue.Synchronized(new Queue());
        
       _deviceId = PlatformManager.instance.getHardWareUniqueCode;
       
       _appVersionCode = PlatformManager.instance.GetAppPackageVersion();
       
       
       System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(BigDataManagerCheckValidationResult);
       System.Net.ServicePointManager.DefaultConnectionLimit = 20;
       
       _packageName = PlatformManager.instance.GetAppPackageName();
	}
	
	/// <summary>
	/// Accepts a server certificate only when no SSL policy errors are reported; it is installed
	/// globally, so it applies to every web request in the process.
	/// </summary>
	static bool BigDataManagerCheckValidationResult( object sender, 
                                                System.Security.Cryptography.X509Certificates.X509Certificate certificate, 
                                                System.Security.Cryptography.X509Certificates.X509Chain chain, 
                                                System.Net.Security.SslPolicyErrors errors)
	{
	    return errors == System.Net.Security.SslPolicyErrors.None;
	}
	  void AbortThread ()
    {    
        if( _thread == null)
            return;
        try {
            _thread.Abort();	
 		}
        catch(Exception)
        { }
		_thread = null;
	}
	
    /// <summary>
	/// 上报
	/// </summary>
	public void Send( Hashtable map)
	{
		bool needUpdateHeadInfo = false;
		// The game version may not be known at construction, so the first Send that finds it
		// rebuilds the header once; later calls reuse _headInfo.
		if(string.IsNullOrEmpty(_gameVersionCode))
		{
		    needUpdateHeadInfo = true;
		    _gameVersionCode = GameVersion.instance.curCsVersion;
		    
		}
		if(string.IsNullOrEmpty(_headInfo) || needUpdateHeadInfo)
		{
			Hashtable headTable = new Hashtable();
			headTable.Add("deviceId",_deviceId);
			headTable.Add("appVersion",_appVersionCode);
			headTable.Add("gameVersion",_gameVersionCode);
			headTable.Add("packageName",_packageName);
			
			_headInfo = "headInfo="+ LuaManager.ObjectToJsonString(headTable) + "&" ;
		}
		_sendQueue.Enqueue(map);
		if(_thread != null)
		{
		     // WaitSleepJoin and other states not tested in CheckThreadState count as Running, so
		     // a worker sleeping between posts is kept.
		     ThreadState threadState =this.CheckThreadState(_thread);
		    if(!_thread.IsAlive || threadState != ThreadState.Running)
		    {
		    	AbortThread();
		    }
		}
		if(_thread == null)
		{
           _thread = new Thread (ThreadHandler) ;
           _thread.Start();
        }
	}
	void ThreadHandler()
	{
		// Handles one table per pass, then pauses 100 ms while more remain and 800 ms when the
		// queue is empty. After StopThread sets _isEnd, a later Send starts a thread that exits at
		// once.
		while(!_isEnd)
		{
			try{
			if(_sendQueue.Count > 0)
			{
			   Hashtable table = _sendQueue.Dequeue() as Hashtable;
			   CreatePostHttpResponse(_url,table);
			}}catch(Exception){}
			if(_sendQueue.Count <= 0)
			{
			   Thread.Sleep(800);
			}
			else
			{
			   Thread.Sleep(100);
			}
		}
	
	}
	void CreatePostHttpResponse(string url, Hashtable parameters)
	{
       HttpWebRequest request = null;

        request = WebRequest.Create(url)as HttpWebRequest;
        request.AllowWriteStreamBuffering = false;
       
       request.ProtocolVersion =System.Net.HttpVersion.Version10 ;
       request.Method = _methName;
       request.ContentType = _contentType;
       
       string dataType = parameters["type"] as string;
       // Removes type from the caller's own table, so it travels as dataType rather than inside
       // the info JSON.
       parameters.Remove("type");
       string infoStr = LuaManager.ObjectToJsonString(parameters);
       // The body becomes headInfo=<json>&dataType=<type>&info=<json>, and the header's trailing &
       // serves as the first separator.
       string postDataStr = _headInfo + "dataType="+ dataType + "&info=" + infoStr;
       byte[] postData = System.Text.Encoding.UTF8.GetBytes(postDataStr);
       request.ContentLength = postData.Length;
       
       try
       {
	       System.IO.Stream s = request.GetRequestStream();
	       s.Write(postData, 0, postData.Length);
	       s.Flush();
	       s.Close();
       }
       catch(Exception)
       {
             request.Abort();
             request = null;
       }
       // After the write the request is aborted without calling GetResponse, so the server's
       // answer is never read.
       if( request != null)
       {
	       try{
	        request.Abort();
	       }
	       catch(Exception){}
      }
 }
public void StopThread()
	{
		_isEnd = true;
		try{
		    AbortThread();
		}
		catch(Exception){}	
	
	}
 

ThreadState CheckThreadState (Thread thread)
    {
        // Flags are tested in priority order, Aborted first; any state carrying none of these six
        // flags is reported as Running.
        ThreadState checkState = ThreadState.Running;
        if ((thread.ThreadState & ThreadState.Aborted) == ThreadState.Aborted)
        {
            checkState = ThreadState.Aborted;
        }
        else if ((thread.ThreadState & ThreadState.AbortRequested) == ThreadState.AbortRequested)
        {
            checkState = ThreadState.AbortRequested;
        }
        else if ((thread.ThreadState & ThreadState.Stopped) == ThreadState.Stopped)
        {
            checkState = ThreadState.Stopped;
        }
        else if ((thread.ThreadState & ThreadState.StopRequested) == ThreadState.StopRequested)
        {
            checkState = ThreadState.StopRequested;
        }
        else if ((thread.ThreadState & ThreadState.Suspended) == ThreadState.Suspended)
        {
            checkState = ThreadState.Suspended;
        }
        else if ((thread.ThreadState & ThreadState.SuspendRequested) == ThreadState.SuspendRequested)
        {
            checkState = ThreadState.SuspendRequested;
        }
 
        return checkState;
    }
}
