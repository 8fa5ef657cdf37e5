/*
 * Decides whether the expansion .obb file must be fetched and, if so, downloads it with resume,
 * retries and an MD5 check. NeedLoadObb shows the ObbContent window and calls DoObb. DoObb returns
 * false when the bundled version resource loads; otherwise it starts GetConfig, which reads the
 * cdn base, and GetObbConfig then looks up the expected hash and queues DowLoadFile on a
 * thread-pool thread. The worker reports through the volatile progress, speed, loadSuccess,
 * loadFail, errorString and exitGame fields, which other threads can read; exitGame also stops the
 * worker. LoadComplete verifies the temp file and moves it to its final path.
 */
using UnityEngine;
using System.Collections;
using GameFrameWork;
using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Collections.Generic;
public class ObbHttpManager
{
		public static readonly ObbHttpManager instance = new ObbHttpManager ();
		/// <summary>
		/// 进度
		/// </summary>
		/// <value>The progress.</value>
		public volatile float progress = 0;
		/// <summary>
		/// 速度 k/s
		/// </summary>
		public volatile int speed = 0;

		/// <summary>
		/// 退出游戏
		/// </summary>
		public volatile bool exitGame = false;

		/// <summary>
		/// 加载成功
		/// </summary>
		public volatile bool loadSuccess = false;

		/// <summary>
		/// 请求加载 失败
		/// </summary>
		public volatile bool loadFail = false;
		//下载的速度
		private long _startTime = 0;
		/// <summary>
		/// Counts the bytes received since the current request began; it is reset for each request
		/// and used only for the speed figure.
		/// </summary>
		private long _hasLoad = 0;
		/// <summary>
		/// 文件的总的大小
		/// </summary>
		public long size = 0;
	
		/// <summary>
		/// obb加载的场景
		/// </summary>
		public GameStart gameStart = null;
		/// <summary>
		/// obb下载显示的主界面
		/// </summary>
		public ObbDownWin obbWin = null;
		/// <summary>
		/// 界面组件
		/// </summary>
		public GameObject obbWinObject = null;
		/// <summary>
		/// 发生错误的时候 返回错误信息
		/// </summary>
		public volatile string errorString = string.Empty;
		/// <summary>
		/// 保存路径
		/// </summary>
		public string obbTempPath = string.Empty;
		/// <summary>
		/// 最终路径
		/// </summary>
		/// <value>The obb create path.</value>
		public string obbRealPath = string.Empty;
		/// <summary>
		///obb 的名字
		/// </summary>
		/// <value>The name of the obb.</value>
		public string obbName = string.Empty;
		/// <summary>
		/// 文件的Md5
		/// </summary>
		/// <value>The file md5.</value>
		public string fileMd5 = string.Empty;
		const int bytebuff = 1024 * 10;
		FileStream fs = null;
		/// <summary>
		/// These two values are applied as ReadWriteTimeout and Timeout to both the HEAD size
		/// request and the download request.
		/// </summary>
		const int ReadWriteTimeOut = 2000;//ms 服务器响应后，远程端的第一次读取操作完成所用的时间
		const int TimeOutWait = 5000;//ms  为封锁线程而调用的手机超时速度慢时候用这个
		/// <summary>
		/// After each failure a URL is retried until its count in TryNumDic passes this value:
		/// failures 1 to 121 are retried, and the 122nd reports an error.
		/// </summary>
		const  int MaxTryTime = 120;//最大失败尝试次数
		
		
		/// <summary>
		/// Counts consecutive failed size lookups. After more than 20 the download gives up, and
		/// the count is reset once a size is known.
		/// </summary>
		int _getFileTime = 0;
		/// <summary>
		/// 停止obb 的加载
		/// </summary>
		public void StopObb(){
			// Only sets the flag. DowLoadFile checks it between chunks, closes the file and
			// returns, leaving the temp file on disk for a later resume.
			exitGame = true;
		}
		/// <summary>
		/// 关闭obb
		/// </summary>
		public void CloseObbDown(){
			obbWinObject = null;
			if(obbWin != null){
				obbWin.CloseWin();
			}
			obbWin = null;

			gameStart = null;
		}
	
		public bool NeedLoadObb (GameStart mono)
		{
				gameStart = mono;
				GameObject ui_root = GameObject.Find ("UI Root");
				
				// ObbContent is optional: if it is missing, obbWin and obbWinObject keep whatever
				// values they already had.
				Transform t = ui_root.transform.Find ("ObbContent");
				if(t != null){
						obbWinObject = t.gameObject;
						if(obbWinObject)
						{
								obbWinObject.SetActive(true);
								obbWin = obbWinObject.GetComponent<ObbDownWin>();
						}
				}
		
				return  DoObb ();
		}
		/// <summary>
		/// 上传obb加载信息 用于监测
		/// </summary>
		public void DoHttpObbInfo(){
			string url = LogUpLoadManager.instance.infoUrl;
			WWWForm newForm = new WWWForm ();
			Hashtable deviceInfoHash = new Hashtable ();
			// Posts the JSON of {Obb: 1} as deviceInfo to the info endpoint; UpLoadInfo adds the
			// uuid field.
			deviceInfoHash.Add ("Obb", 1);
			string deviceInfo = LuaManager.ObjectToJsonString (deviceInfoHash);
			newForm.AddField ("deviceInfo", deviceInfo);
			LogUpLoadManager.instance.UpLoadInfo (url, newForm);
		}
		/// <summary>
		/// 做Obb的操作
		/// </summary>
		/// <returns><c>true</c>, 有obb 下载做显示控制与执行已存在obb的检测 否则返回<c>false</c>.</returns>
		public bool DoObb(){
				// Clears the outcome flags from any earlier attempt so a new run starts undecided;
				// fileMd5 and size are not reset.
				exitGame = false;
				loadSuccess = false;
				loadFail = false;
				errorString = string.Empty;

				int vc = 0;
				if(AndroidBright.instance == null){
						// Fallback version code, used when no AndroidBright instance exists.
						vc = 12;
				}else{
						vc = AndroidBright.instance.getVersionCode();
				}
				obbName =  "main." + vc + "." + Application.identifier+".obb";
				string obbPath = Application.persistentDataPath;
				string replaceFrontStr = "data/"+Application.identifier+"/files";
				string replaceBehindStr = "obb/"+Application.identifier;
				// Turns the app's files directory into its expansion directory:
				// .../Android/data/com.x/files becomes .../Android/obb/com.x, which gives paths
				// such as main.12.com.x.obb and main.12.com.x.obb.temp.
				obbPath = obbPath.Replace(replaceFrontStr,replaceBehindStr);
				obbTempPath = obbPath+"/"+obbName+".temp";

				if (!Directory.Exists (obbPath))
						Directory.CreateDirectory (obbPath);
		
				obbRealPath = obbPath + "/" + obbName;
				bool isResourcesFinish = false;
				try {
						// If the version text resource loads, the bundled resources count as
						// complete. A missing asset leaves _textAsset null, the .text access
						// throws, and the catch marks the resources incomplete.
						string resourcesPath = GameVersion.VERSION_TIME_NAME.Replace (".txt", string.Empty);
						TextAsset _textAsset = Resources.Load (resourcesPath) as TextAsset;
						string versionString = _textAsset.text;
						isResourcesFinish = true;

					
						UnityEngine.Debug.Log ("resources 资源 完整 不需要做任何处理");

				} catch (System.Exception) {
						isResourcesFinish = false;
				}
				if (isResourcesFinish) {
						loadSuccess = true;
						// False tells the caller that no download is needed; loadSuccess is
						// already true.
						return false;
				}
		
				UnityEngine.Debug.Log ("resources 资源 不完整 需要重新下载obb文件");
			
				DoHttpObbInfo ();
				string url = string.Empty;
			// Appends the current ticks so that each request URL differs.
			url = "https://config.example/server.json?" + DateTime.Now.Ticks;

						// Installed for the whole process before any download request;
						// HttpWebRequest then accepts a server certificate only when it has no SSL
						// policy errors.
						ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
					gameStart.StartCoroutine (GetConfig(url));
				// True means the config fetch has started, and the outcome will arrive later
				// through the volatile flags.
				return true;		
		}

			private IEnumerator GetConfig (string url) 
			{
					WWW www = new WWW(url);
				while (!www.isDone) {
						yield return new WaitForEndOfFrame();
				}

				if (www.error != null) {
						LoadError("Failed to acquire server json config. Please try again.");
						UnityEngine.Debug.Log("www获取obb的配置文件失败:" + www.error); 
				} else {
						string str = www.text;
						Hashtable ht = LuaManager.GetJsonData(str) as Hashtable;
						string cdn = ht["cdn"] as string;
		// Stored so that GetObbConfig builds both the obb.json URL and the file URL from the same
		// cdn base.
		obbCdn = cdn;
					string obbJsonUrl = obbCdn + "obb.json?" + DateTime.Now.Ticks;
					gameStart.StartCoroutine (GetObbConfig(obbJsonUrl));
				}

			}
	private string obbCdn = string.Empty;
		private IEnumerator GetObbConfig (string url) 
	{
					WWW www = new WWW(url);
			while (!www.isDone) {
						yield return new WaitForEndOfFrame();
				}

				if (www.error != null) {
						LoadError("Failed to acquire server json config. Please try again.");
						UnityEngine.Debug.Log("www获取obb的配置文件失败:" + www.error); 
				} else {
						string str = www.text;
					Hashtable ht = LuaManager.GetJsonData(str) as Hashtable;
					ArrayList md5Arr = ht["md5"] as ArrayList;
					// Takes the hash of the first md5 entry whose name equals obbName. With no
					// match, fileMd5 keeps its previous value, which is empty on a first run and
					// triggers the error below.
					for (int i = 0; i < md5Arr.Count; i++){
						Hashtable fileHt = md5Arr[i] as Hashtable;
						string name = fileHt["name"] as string;
						if (name == obbName) {
							fileMd5 = fileHt["hash"] as string;
							break;
						}
					}

					if (string.IsNullOrEmpty (fileMd5)) {
							LoadError("Failed to acquire MD5 info json config. Please try again.");
							UnityEngine.Debug.LogError ("obb目标文件的md5获取失败 请检查 是否配置错误: obbName:" + obbName);
					} else {

						string obbPath = obbCdn + obbName + "?" + DateTime.Now.Ticks;
					Hashtable ret = new Hashtable ();
					ret.Add ("url", obbPath);
					ret.Add ("path", obbTempPath);
					// The download runs on a thread-pool thread. The URL, with its ticks query, is
					// passed along and also becomes the key for the retry count in TryNumDic.
					ThreadPool.QueueUserWorkItem (new WaitCallback (StartDown), ret);
					}
					
				}
				
			}
			private void StartDown(object data){
					Hashtable ret = data as Hashtable;
					string freeObbUrl = ret["url"] as string;
				string obbSavePath = ret["path"] as string;
					DowLoadFile(freeObbUrl,obbSavePath);
			}

		/// <summary>
		/// 加载完成
		/// </summary>
		void LoadComplete(){
				try {
						MD5 md5 = new MD5CryptoServiceProvider ();
						FileStream file = File.OpenRead (obbTempPath);
						// Hashes the whole temp file. The hex digest is upper-cased, so the
						// configured hash must be upper-case hex to match.
						byte[] retVal = md5.ComputeHash (file);	
						file.Close ();
		
						StringBuilder sb = new StringBuilder ();
						for (int i = 0; i < retVal.Length; i++) {
								sb.Append (retVal [i].ToString ("x2"));
						}
						string compareStr = sb.ToString ().ToUpper ();
						if (fileMd5 == compareStr) {

								//md5 吻合的时候
								if (File.Exists (obbRealPath)) {
									// An existing final file is deleted first because File.Move
									// fails when the destination already exists.
									File.Delete (obbRealPath);
								}
								File.Move (obbTempPath, obbRealPath);
								if (File.Exists (obbTempPath)) {
										File.Delete (obbTempPath);
								}
								UnityEngine.Debug.Log ("下载成功 弹出提示");
								
				loadSuccess = true;

				exitGame = true;

						} else {
								//如果MD5 不同则删除
								if (File.Exists (obbTempPath)) {
										// A mismatched file is deleted, so the next attempt
										// downloads from zero instead of resuming.
										File.Delete (obbTempPath);
								}
								LoadError("MD5 doesn't match. Please try again.");
								UnityEngine.Debug.Log ("下载失败 弹出提示");
				
						}
		
				} catch (System.Exception ex) {
						// A failure here is only logged, and neither loadSuccess nor loadFail is
						// set.
						UnityEngine.Debug.LogWarning (ex);
				}
		}

		void LoadError(string message){
				loadFail = true;
				errorString = message;
				// Setting exitGame also stops the download loop if it is still running.
				exitGame = true;//关闭线程
		}
		#region 中转下载
		 void DowLoadFile(string url,string savepath)
		{  

				long lSize = 0;
				//闪退之后 直接关闭进程后 读取这个流就会发生错误
				if (fs != null) {
						//在这里增加try
					try {
							// fs is shared between calls, so a stream left open by an earlier,
							// interrupted call is closed before the file is reopened.
							fs.Close ();
					} catch (System.Exception ex) {

						UnityEngine.Debug.Log("关闭流文件失败 "+ex);
					}
				}
				
				if (File.Exists (savepath)) {
						fs = File.OpenWrite (savepath);
						lSize = fs.Length; //断点下载
						// Resume point: the stream moves to its end, lSize bytes in, so new data
						// is appended after what is already on disk.
						fs.Seek (lSize, SeekOrigin.Current);
				}
				else {
			
						string path = Path.GetDirectoryName (savepath);
						if (!Directory.Exists (path))
								Directory.CreateDirectory (path);
						fs = new FileStream (savepath, FileMode.Create);
						lSize = 0;
				}
				HttpWebRequest myHttpWebRequest = null;
		
				string errorString = string.Empty;
				//避免平台重连游戏的时候 再次获取导致文件大小出错
				if (size == 0) {
						// The HEAD lookup runs only while size is 0, so retries reuse the first
						// known total; a failed lookup leaves size at 0.
						size = GetFileContentLength (url,out errorString);
			
				}
				//当文件和总大小吻合的时候  
				if (size != 0 && size == lSize) {
						fs.Close ();
						LoadComplete ();
						return;
				}
		
				//如果获取文件长度错误
				if (size == 0) {
						fs.Close ();
						UnityEngine.Debug.Log ("重新进行文件长度获取");
						// Retries the size lookup by calling itself at once. The 21st consecutive
						// failure reports an error, with the exception text appended when there is
						// any.
						_getFileTime++;
						if (_getFileTime > 20) {
								string str = "Unable to acquire file info. Please try again.";
								if (errorString != string.Empty) {
										str += errorString;
								}
								LoadError (str);
								return;
						}
						DowLoadFile (url, savepath);
						return;
				}
				_getFileTime = 0;
				UnityEngine.Debug.Log ("开始执行下载了---");
				try {
						myHttpWebRequest = (HttpWebRequest)WebRequest.Create (url);
						
						myHttpWebRequest.UseDefaultCredentials = true;
						myHttpWebRequest.ReadWriteTimeout = ReadWriteTimeOut;
						myHttpWebRequest.Timeout = TimeOutWait;
						if (lSize > 0) //断点续传核心，设置本地文件流的起始位置
						{
								// Asks the server for bytes from lSize onward, so the response
								// body holds only the remainder.
								myHttpWebRequest.AddRange ((int)lSize);					 
						}				

						HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse ();
						
						// The ranged response's length covers only the remainder, so the local
						// bytes are added: 30 MB on disk plus 70 MB returned gives an lTotal of
						// 100 MB, and lCurrent starts at 30 MB.
						long lTotal = myHttpWebResponse.ContentLength + lSize;//总长度
			
						long lCurrent = lSize; // 现在的长度
						progress = lCurrent / lTotal;
						Stream stream = myHttpWebResponse.GetResponseStream ();
						byte[] btArray = new byte[bytebuff];  
					
						int length = 0;
						_startTime = DateTime.Now.Ticks;
						_hasLoad = 0;
						while (true) {
								// The first pass has length 0, so it only reads; each later pass
								// writes the previous chunk before reading the next.
								if (length > 0) {
										_hasLoad += (length);
									long _endTime = DateTime.Now.Ticks;
										// Elapsed time in whole seconds (10,000,000 ticks per
										// second), at least 1. For example, 3,145,728 bytes after
										// 2.6 s gives 3072 KB over 2 s, a speed of 1536.
										long _dis = (_endTime - _startTime)/10000000;
										if (_dis == 0) {
												_dis = 1;
										}
										speed = (int)(_hasLoad/1024f/_dis);
									fs.Write (btArray, 0, length);
								}
								lCurrent += length;
								length = stream.Read (btArray, 0, bytebuff);
								// Because the catch retries from the file length, the bytes
								// already written are kept and the download resumes.
								if (length == 0 && lCurrent < lTotal) {
										// The stream ended before the expected length; retry below.
										throw new Exception ();
								}
		
								progress = (float)lCurrent / (float)lTotal;
								if (lCurrent >= lTotal) {
										fs.Flush ();
										stream.Close ();
										fs.Close ();
										
					
										// Overshooting the expected total also takes the retry
										// path.
										if (lCurrent != lTotal) {
												
												throw new Exception ();
										} else {
												//如果正常下载完成
												if (myHttpWebRequest != null){
												myHttpWebRequest.Abort ();
												}
												// Removing the count lets a later run with the same
												// URL start its retries from zero.
												TryNumDic.Remove (url);
												//进入验证
												LoadComplete ();
										}
										
										break;
								}
								// Checked after every chunk, so StopObb or LoadError takes effect
								// within one read.
								if (exitGame) {
										UnityEngine.Debug.Log ("结束加载------------");
										fs.Flush ();
										stream.Close ();						
										fs.Close ();
										TryNumDic.Remove (url);
										if (myHttpWebRequest != null)
												myHttpWebRequest.Abort ();
										return;
								}
						}
				} catch (Exception e) {
						//如果是强制退出
						if (exitGame) {
								// A stop request ends the worker without counting a retry or
								// reporting an error.
								UnityEngine.Debug.Log ("结束加载------------");
								return;
						}
						if (myHttpWebRequest != null)
								myHttpWebRequest.Abort ();
						fs.Close ();
						// Failures are counted per URL, and the method calls itself again to
						// resume from the file. The counts are static, so they outlive a single
						// download run.
						if (TryNumDic.ContainsKey (url)) {
								if (TryNumDic [url] > MaxTryTime) {
										if (e != null){
											errorString = "Failed to load. Please try again. Error info: " + e.Message;
										} else {
											errorString = "Failed to load. Please try again. ";
										}
										LoadError(errorString);
										return;
								} else
										TryNumDic [url]++;
						} else
								TryNumDic.Add (url, 1);
						//重连处理
						DowLoadFile (url, savepath);
				}
		}
		#endregion
		/// <summary>
		/// 每个url的失败重试次数
		/// </summary>
		static Dictionary<string, int> TryNumDic = new Dictionary<string, int> ();
	
		/// <summary>
		/// 获取远程文件信息
		/// </summary>
		/// <returns>文件的真实大小</returns>
		/// <param name="url">URL.</param>
		/// <param name="errorString">Error string.</param>
		private long GetFileContentLength (string url, out string errorString)
		{
				HttpWebRequest myHttpWebRequest = null;
				errorString = string.Empty;
				try {
						UnityEngine.Debug.Log ("获取文件大小");
						myHttpWebRequest = (HttpWebRequest)WebRequest.Create (url);
						// A HEAD request returns headers only, so ContentLength is the full file
						// size and no body is downloaded.
						myHttpWebRequest.Method = "HEAD";
						myHttpWebRequest.UseDefaultCredentials = true;
						myHttpWebRequest.Timeout = TimeOutWait;
						myHttpWebRequest.ReadWriteTimeout = ReadWriteTimeOut;
						HttpWebResponse myHttpWebResponse;
						myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse ();
						myHttpWebRequest.Abort ();
						return  myHttpWebResponse.ContentLength;
				} catch (Exception ex) {
						// On any failure, the message and stack trace go back to DowLoadFile,
						// which appends them to its error text, and the 0 return triggers a retry.
						errorString = ex.Message + "," + ex.StackTrace;
						UnityEngine.Debug.Log ("获取文件大小失败" + ex);
						if (myHttpWebRequest != null)
								myHttpWebRequest.Abort ();
						return 0;
				}
		}

		/// <summary>
		/// ssl证书验证
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="certificate">Certificate.</param>
		/// <param name="chain">Chain.</param>
		/// <param name="errors">Errors.</param>
		private static bool CheckValidationResult (object sender, X509Certificate certificate, X509Chain chain,
		                                          SslPolicyErrors errors)
		{
				// Returning false for any policy error makes the request throw, which DowLoadFile
				// handles like other network errors.
				return errors == SslPolicyErrors.None;
		}
}
