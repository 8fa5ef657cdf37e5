/*
 * On first run, copies package files from StreamingAssets into persistent storage, LZMA-decodes
 * each one into an intermediate file, then splits that file into single asset files named by guid
 * and registers them with GameVersion. DoDecompress checks disk space, picks a job count and
 * schedules the first copies. Update then drives a state machine on the main thread. Thread-pool
 * workers report back through the synchronized _lzmaQueue and _errorQueue and through shared
 * LzmaProgress objects. Workers also write _state and _diskFull directly when they fail, and
 * Update turns error states into alerts whose button quits the game.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System.Security.Cryptography;
using System.Text;
using SevenZip.Compression.LZMA;
using SevenZip;
namespace GameFrameWork{

	/// <summary>
	/// Awake must run before DoDecompress, because _lzmaQueue is created there and workers enqueue
	/// into it.
	/// </summary>
	public class DecompressPackage : MonoBehaviour {

		public static DecompressPackage instance;

		/// <summary>
		/// The normal states go NONE, then COPY_STREAMING_BEGIN, COPY_STREAMING_END, LZMA_BEGIN and
		/// LZMA_END in that order. The negative values are error states; Update has no path out of
		/// them and shows an alert for them.
		/// </summary>
		public static readonly int STATE_NONE = -1;

		public static readonly int STATE_COPY_STREAMING_ERROR = -11;
		public static readonly int STATE_LZMA_ERROR = -21;
		public static readonly int STATE_DECOMPRESS_ERROR = -31;

		public static readonly int STATE_COPY_STREAMING_BEGIN = 0;
		public static readonly int STATE_COPY_STREAMING_END = 1;

		public static readonly int STATE_LZMA_BEGIN = 2;
		public static readonly int STATE_LZMA_END = 3;

		public static readonly string LZMA_NAME = "ABAsset.pkglzma";
		/// <summary>
		/// The intermediate decoded file for a package is named PACKAGE_NAME plus "_" plus its
		/// index in persistentDataPath, for example "ABAsset.pkg_3".
		/// </summary>
		public static readonly string PACKAGE_NAME = "ABAsset.pkg";
		private Action _callBack;
		private int _state = STATE_NONE;
		/// <summary>
		/// Counts copy retries across all packages together, against _tryMaxCount. It is reset to 0
		/// when the copy stage ends and is not reused by the decode stage.
		/// </summary>
		private int _tryCount = 0;
		/// <summary>
		/// _copyList holds copies not yet started; _copyNowList holds copies already started, and
		/// its entries are never removed, so progress sums include finished copies.
		/// </summary>
		private List<DecompressPackageBigInfo> _copyList = new List<DecompressPackageBigInfo>();
		private List<DecompressPackageBigInfo> _copyNowList = new List<DecompressPackageBigInfo>();

		/// <summary>
		/// The total number of packages, used both to detect completion and as the 1/_packageCount
		/// weight in the progress sums.
		/// </summary>
		private int _packageCount = 0;
		private int _tryMaxCount;
		private int _hasCopyCount = 0;
		private int _hasLzmaCount = 0;
		/// <summary>
		/// Worker threads enqueue one Hashtable per finished package, holding info, resVOList and
		/// state; Update dequeues at most one per frame.
		/// </summary>
		private Queue _lzmaQueue;

		/// <summary>
		/// Limits how many decode jobs run at once; DoDecompress sets it from free disk space and
		/// CPU count.
		/// </summary>
		private int _maxThread = 4;

		private List<DecompressPackageBigInfo> _lzmaList = new List<DecompressPackageBigInfo> ();
		private List<DecompressPackageBigInfo> _lzmaNowList = new List<DecompressPackageBigInfo> ();
		/// <summary>
		/// Each entry is an LzmaProgress that a worker updates while Update reads it to compute
		/// stage 7 progress.
		/// </summary>
		private ArrayList _lzmaProgressList = ArrayList.Synchronized(new ArrayList());

		/// <summary>
		/// Maps a file name inside a package to its ResVO, whose guidName becomes the name of the
		/// split file on disk.
		/// </summary>
		private Dictionary<string,ResVO> _versionDic;

		private long _startTime;

		/// <summary>
		/// Set from any thread when an error message or stack trace contains "Disk full". It stops
		/// decode retries and appends extra text to alerts.
		/// </summary>
		private bool _diskFull = false;

		public bool diskFull {
			get{ return _diskFull;}
		}
		/// <summary>
		/// Both threads enqueue messages here; Update drains them and uploads them only on the main
		/// thread.
		/// </summary>
		Queue _errorQueue = Queue.Synchronized(new Queue());
		void Awake()
		{
			instance = this;
			_lzmaQueue = Queue.Synchronized (new Queue());
			_state = STATE_NONE;
		}

/// <summary>
/// Deletes leftover intermediate files for indices 0 to 99. One try block wraps the whole loop, so
/// the first exception ends the loop and is only logged.
/// </summary>
public static void  DelAllCopyFile()
{
try
{
for(int i = 0; i < 100; i ++ )
{
	string outFile = Application.persistentDataPath + "/" + PACKAGE_NAME + "_" + i ;
	if(File.Exists(outFile))
	{
		File.Delete(outFile);
	}
}
}catch(Exception e1)
{
Debug.Log("DecompressPackage.DelAllCopyFile"+ e1.Message+","+e1.StackTrace);
}
}

static Dictionary<string,int> im;

/**
 * 解压包
 * */
public void DoDecompress( Action callBack)
		{
			// The callback is stored before the early exits so that both resources mode and "no
			// decompress needed" still reach it through AllDoComplete. A repeat call while the
			// state is not NONE only replaces the callback and returns.
			_callBack = callBack;
			if (PredefineUtil.IS_RESOURCES) {
				AllDoComplete ();
				return;
			}
			if (_state != STATE_NONE) {
				return;
			}
			// InitFileInfo must run first, because GetNeedDecompressPackage and the package lists
			// below read the data it fills.
			DecompressPackageFileManager.instance.InitFileInfo ();

			_callBack = callBack;
			bool needDecompress = GameVersion.instance.GetNeedDecompressPackage (DecompressPackageFileManager.instance.data);
			if (!needDecompress) {
				AllDoComplete ();
				return;
			}
			_copyList = DecompressPackageFileManager.instance.GetPackageStreamingList ();
			_packageCount = _copyList.Count;
			// Sets the shared copy retry budget; for example, 5 packages give 15.
			_tryMaxCount = 3 * _packageCount;

			DelAllCopyFile ();

			// The split output folder is deleted and recreated so every run starts it empty.
			String uncompressPath = Application.persistentDataPath + "/" + PathData.URL_UNCOMPRESS_ASSET;
			if (System.IO.Directory.Exists (uncompressPath)) {
				DirectoryUtil.DeleteFileOrFolder (uncompressPath);
			}
			System.IO.Directory.CreateDirectory (uncompressPath);
			if (_versionDic != null) {
				_versionDic.Clear ();
			}
			_versionDic = GameVersion.instance.GetResourceByVersionTxt ();
			_state = STATE_COPY_STREAMING_BEGIN;
			long version1GBDiskSpace = (long)(1024*1024*1024*1.2);
			long version0_93GBDiskSpace = 900*1024*1024;
			long lowDiskSpace = 600*1024*1024;
			long lowLowDiskSpace = 450*1024*1024;//450M
			long AvailableSize = 0;
			AvailableSize = AndroidFrameWorkManager.instance.getSDAvailableSize();
			Debug.Log("可用的内存空间："+AvailableSize);
			int cpuCount = SystemInfo.processorCount;

			Hashtable map = new Hashtable ();
			map.Add ("model",SystemInfo.deviceModel);
			map.Add ("deviceName",SystemInfo.deviceName);
			map.Add ("cpu",SystemInfo.processorType);
			map.Add ("cpuCount",cpuCount);
			map.Add ("cpuFrequency",SystemInfo.processorFrequency);
			map.Add ("system",SystemInfo.operatingSystem);
			map.Add ("gpu",SystemInfo.graphicsDeviceVersion);
			// Rounds memory up to a multiple of 512 MB; for example, 3000 gives ceil(5.86) = 6, so
			// 3072.
			float situation = Mathf.Ceil(SystemInfo.systemMemorySize/512.0f)*512.0f;
			map.Add ("memory",situation);
			map.Add ("AvailableSize",AvailableSize);
				if (AvailableSize< lowLowDiskSpace) {
					map.Add ("lowSDCardUse", 0);
				}
			UpLoadInfo (map,BigDataType.DEVICE_INFO);
			// Below 450 MB the alert is shown and no copy is ever scheduled; its button quits the
			// game.
			if (AvailableSize< lowLowDiskSpace) {
				string content = GetLanguageText ("loading4");
				content = content.Replace ("[&0&]", "450MB");
				string clickParam = "SDCardNotEnough";
				CallAlertWindow (content, null,clickParam);
				return;
			} else if (AvailableSize>= lowLowDiskSpace&& AvailableSize< lowDiskSpace) {
				_maxThread = 1;
			} else if (AvailableSize>= lowDiskSpace && AvailableSize< version0_93GBDiskSpace) {
				_maxThread = 2;
			} else {
				if(cpuCount>4){//最多四线程，防抓扣
					_maxThread = 4;
				}else{
					_maxThread = cpuCount;
				}
				if(_maxThread<2){
					_maxThread =2;
				}
			}


			UpLoadInfo ("DecompressStart",0,BigDataType.DECOMPRESS_START);
			// Stored in ticks; at the end they are divided by 10,000,000 to give seconds.
			_startTime = System.DateTime.Now.Ticks;
            // After 0.3 s, StartPackage starts two copies at once.
            vp_Timer.In(0.3f,StartPackage);
		}

		void StartPackage(){
			LoadPackage (2);
		}

		/// <summary>
		/// Every known parameter closes the alert and quits the game; any other parameter does
		/// nothing.
		/// </summary>
		void ClickAlertBtn(object param)
		{
			string clickParam = param as string;
			if (clickParam == "SDCardNotEnough") {
				WinsManager.instance.CloseWin ("UI/Alert/GameAlert.prefab", true);
				GameManager.instance.QuitGame ();
			} else if (clickParam == "lzma" ) {
				WinsManager.instance.CloseWin ("UI/Alert/GameAlert.prefab", true);
				GameManager.instance.QuitGame ();
			} else if (clickParam == "streaming") {
				WinsManager.instance.CloseWin ("UI/Alert/GameAlert.prefab", true);
				GameManager.instance.QuitGame ();
			} else if (clickParam == "decompress") {
				WinsManager.instance.CloseWin ("UI/Alert/GameAlert.prefab", true);
				GameManager.instance.QuitGame ();
			}
		}
		void CallAlertWindow(string content,string btnContent=null,string clickParam = null)
		{
			if (btnContent == null)
			{
				btnContent = GetLanguageText("loading5");
			}
			Action<object> func = ClickAlertBtn;
			// When _diskFull is set, an extra localized line is appended to every alert text.
			if (_diskFull) {
				content += GetLanguageText ("loading13");
			}
			GameAlert.CallAlertWindow(content, btnContent, func ,clickParam);
		}

		/// <summary>
		/// Runs the callback on every completion path, including early exits, then removes any
		/// alert that is still open.
		/// </summary>
		void AllDoComplete(){
			if (_callBack != null) {
				_callBack ();
			}
			GameAlert.DestoryAlertWindow ();
		}
		#region 多语言相关
		string GetCurrentLanguage(){
			// language starts empty, so the system language is always used. Chinese is mapped to
			// the simplified form, and any unlisted language falls back to "en".
			string language = string.Empty;
			if (string.IsNullOrEmpty (language)) {
				language = Application.systemLanguage.ToString();
				if (language == SystemLanguage.Chinese.ToString()) {
					language = SystemLanguage.ChineseSimplified.ToString();
				}
			}
			string languageName = string.Empty;
			switch (language) {
			case "English":
				languageName = "en";
				break;
			case "ChineseSimplified":
				languageName = "zh-CN";
				break;
			case "ChineseTraditional":
				languageName = "zh-TW";
				break;
			case "French":
				languageName = "fr";
				break;
			case "German":
				languageName = "de";
				break;
			case "Russian":
				languageName = "ru";
				break;
			case "Spanish":
				languageName = "es";
				break;
			case "Indonesian":
				languageName = "id";
				break;
			case "Turkish":
				languageName = "tr";
				break;
			case "ไทย":
				languageName = "th";
				break;
			case "Portuguese":
				languageName = "pt";
				break;
			case "한국어":
				languageName = "ko";
				break;
			case "Arabic":
				languageName = "ar";
				break;
			default:
				languageName = "en";
				break;

			}

			return languageName;
		}
		//APK 对应的多语言LuaByte
		byte[] LoadLanguageFunction(string path) {
			// Returns the raw bytes of a TextAsset from Resources, or null when it is missing.
			TextAsset luaFile = Resources.Load<TextAsset>(path);
			if (luaFile == null) {
				Debug.Log (path + ",文件不存在 DecompressPackage.LoadFunction");
				return null;
			}
			return luaFile.bytes;
		}

		string GetLanguageText(string key)
		{
			return XLocalizationManager.instance.GetResourcesLanguage (key);
		}
		#endregion

		public void LoadPackage(int threadCount = 1)
		{
			// Starts up to threadCount copies from the head of _copyList. Each result comes back
			// later as a JSON string in StreamingAssetsCopyUtil.queue, which Update reads.
			while (threadCount > 0) {
				threadCount--;
				if (_copyList.Count > 0) {
						DecompressPackageBigInfo info = _copyList [0];
						_copyList.RemoveAt (0);
						_copyNowList.Add (info);
						string fileName = info.fileName;
						string targetFileName = Application.persistentDataPath + "/" + info.fileName;
						StreamingAssetsCopyUtil.CopyFile (fileName, targetFileName);
				}
			}
		}
		private void ReLoadPackge(string fileName,string targetFileName)
		{
			// _tryCount has already been incremented by the caller. With a budget of 15, the
			// fifteenth failure sets the error state instead of copying again.
			if (_tryCount >= _tryMaxCount) {
				_state = STATE_COPY_STREAMING_ERROR;
				return;
			}
			StreamingAssetsCopyUtil.CopyFile (fileName, targetFileName);
		}


		#region Update

		void Update () {
			if (_errorQueue.Count > 0)
			{
				// Uploads at most 10 messages per frame, joined by newlines; for example, 25
				// queued messages go out over three frames as 10, 10 and 5.
				var errorCount = _errorQueue.Count;
				var count = errorCount;
				if(count > 10)
				{
					count = 10;
				}
				string content = string.Empty;
				while (count > 0)
				{
					count--;
					if(_errorQueue.Count > 0)
					{
						content += (_errorQueue.Dequeue() as string) + "\n";
					}
				}
				UploadErrorMessageInMainThread(content);
			}
			if (_state == STATE_COPY_STREAMING_BEGIN) {
				// Handles one copy result per frame. The frames in between only refresh the
				// progress display.
				if (StreamingAssetsCopyUtil.queue.Count > 0) {
					string info = StreamingAssetsCopyUtil.queue.Dequeue () as string;
					Hashtable obj = LuaManager.GetJsonData (info) as Hashtable;
					string targetFileName = obj ["targetFileName"] as string;
					string fileName = obj ["fileName"] as string;
					string errorMessage = obj ["errorMessage"] as string;
					if (errorMessage == null) {
						errorMessage = string.Empty;
					}
					string errorStack = obj ["errorStack"] as string;
					if (errorStack == null) {
						errorStack = string.Empty;
					}
					// Disk full is detected by text alone, in either the message or the stack
					// trace.
					if (errorMessage.IndexOf ("Disk full") >= 0 || errorStack.IndexOf ("Disk full") >= 0) {
						_diskFull = true;
					}
					DecompressPackageBigInfo bigPackageInfo = DecompressPackageFileManager.instance.GetPackageInfo (fileName);
					// This opens the copied file to read its length. If the target does not exist,
					// the length stays -1, so the retry logic runs.
					long length = -1;
					if (File.Exists (targetFileName)) {
						FileStream fileStreamLength = new FileStream (targetFileName, System.IO.FileMode.Open);
						length = fileStreamLength.Length;
						fileStreamLength.Close ();
					}
					//copyFile
					if (length != bigPackageInfo.length || !string.IsNullOrEmpty (errorMessage) || !string.IsNullOrEmpty (errorStack)) {
						_tryCount++;
						if (File.Exists (targetFileName)) {
							File.Delete (targetFileName);
						}
						UpLoadErrorMessage ("StreamingCopy 长度 比对不一致 进行尝试 第: " + _tryCount + "次重试 目标的length是：" + length + ",库的length：" + bigPackageInfo.length + "错误信息" + errorMessage + ",堆栈 " + errorStack);
						ReLoadPackge (fileName, targetFileName);
					} else {
						LogManager.instance.LogNormal ("SteamingAsset拷贝成功：" + fileName);
						_hasCopyCount++;
						// Each success starts exactly one more copy, so the two copies started at
						// first stay the number in flight.
						if (_copyList.Count > 0) {
							LoadPackage (1);
						} else {
							// Finishes only when the successful copies reach the total. The stage
							// change itself happens on the next branch in a later frame.
							if (_hasCopyCount >= _packageCount) {
								EventManager.instance.SendEvent ("UPDATE_GAME_START_PROGRESS", null, 6, 1, 1.0F, false);
								EventManager.instance.SendEvent ("UPDATE_GAME_START_PROGRESS", null, 7, 0, 1.0F,true);
								string proText = GetLanguageText ("loading2");
								if (_maxThread == 1) {
									proText += "," + GetLanguageText ("loading12");
								}
								EventManager.instance.SendEvent ("UPDATE_GAME_START_PROGRESS_TIPS", null, proText);
								_state = STATE_COPY_STREAMING_END;
							}
						}
					}
				} else {
					// For example, with 4 packages and two started copies at 0.5 and 1.0, the
					// progress is 0.5×0.25 + 1.0×0.25 = 0.375.
					int length = _copyNowList.Count;
					float progress = 0;
					for (int i = 0; i < length; i++) {
						DecompressPackageBigInfo data = _copyNowList [i];
						float progressTemp = StreamingAssetsCopyUtil.GetCopyFileProgress (data.fileName);
						progress += progressTemp * (1.0f / _packageCount);
					}
					EventManager.instance.SendEvent ("UPDATE_GAME_START_PROGRESS", null, 6, progress, 1.0F,false);
					EventManager.instance.SendEvent ("UPDATE_GAME_START_PROGRESS_TIPS", null, GetLanguageText ("loading1") + _hasCopyCount);
				}
			} else if (_state == STATE_COPY_STREAMING_END) {
				// Runs for a single frame: it fetches the package list again and starts up to
				// _maxThread decode jobs.
				_state = STATE_LZMA_BEGIN;

				string proText = GetLanguageText ("loading2");
				if (_maxThread == 1) {
					proText += "," + GetLanguageText ("loading12");
				}
				EventManager.instance.SendEvent ("UPDATE_GAME_START_PROGRESS_TIPS", null, proText);
				_tryCount = 0;
				_lzmaProgressList.Clear ();
				_lzmaList = DecompressPackageFileManager.instance.GetPackageStreamingList ();
				int count = _maxThread;
				while (count > 0) {
					count--;
					if (_lzmaList.Count > 0) {
						LzmaPackage (); 
					}
				}
			} else if (_state == STATE_LZMA_BEGIN) {
				if (_lzmaQueue.Count > 0) {
					Hashtable table = _lzmaQueue.Dequeue () as Hashtable;
					// A result counts toward _hasLzmaCount whatever its state is. A negative state
					// is only reported, not retried here.
					int state = (int)table ["state"];
					DecompressPackageBigInfo info = table ["info"] as DecompressPackageBigInfo;
					if (state >= 0) {
						List<ResVO> list = table ["resVOList"] as List<ResVO>;
						int length = list.Count;
						for (int i = 0; i < length; i++) {
							GameVersion.instance.AddDeCompressPackageResVO (list [i]);
						}
						LogManager.instance.LogNormal ("lzma解压成功：" + info.fileName);
					} else {
						UpLoadErrorMessage ("lzma解压失败！！！：" + info.fileName + ",错误信息：" + state);
					}
					_hasLzmaCount++;
					// Each finished job starts the next one, keeping up to _maxThread jobs running
					// until the list is empty.
					if (_lzmaList.Count > 0) {
						LzmaPackage (); 
					} else {
						if (_hasLzmaCount >= _packageCount) {
							_state = STATE_LZMA_END;
						}
					}
				}
			} else if (_state == STATE_LZMA_END) {
				EventManager.instance.SendEvent ("UPDATE_GAME_START_PROGRESS", null, 7, 0.01f, 1.0F,true);
				EventManager.instance.SendEvent ("UPDATE_GAME_START_PROGRESS_TIPS", null, " ");
				// The version file is saved before the callback runs. The component then destroys
				// itself, so Update stops.
				ResUpdate.instance.SaveVersionFile (true);
				AllDoComplete ();

				// For example, 453,000,000 ticks divide to 45 seconds.
				long useTime = System.DateTime.Now.Ticks - _startTime;
				useTime = useTime / (10000000);

				UpLoadInfo ("DecompressFinish",useTime,BigDataType.DECOMPRESS_END);
				UnityEngine.Object.Destroy (this);
			} else if (_state == STATE_LZMA_ERROR) {
					string lzmaContent = GetLanguageText ("loading7");
					CallAlertWindow (lzmaContent,null,"lzma");
			} else if (_state == STATE_COPY_STREAMING_ERROR) {

					string stramContent = GetLanguageText ("loading6");
					CallAlertWindow (stramContent,null,"streaming");

			} else if (_state == STATE_DECOMPRESS_ERROR) {
				string decompress = GetLanguageText ("loading8");
				CallAlertWindow (decompress, null, "decompress");
			}

			if (_state == STATE_LZMA_BEGIN) {
				// Starts at 0.01 and adds each job's two-phase progress weighted by
				// 1/_packageCount.
				float progress = 0.01f;
				if (_lzmaProgressList != null) {
					ArrayList list = _lzmaProgressList;
					int length = list.Count;
					for (int i = 0; i < length; i++) {
						LzmaProgress p = list [i] as LzmaProgress;
						progress += p.progress * (1.0f / _packageCount);
					}
				}
				EventManager.instance.SendEvent ("UPDATE_GAME_START_PROGRESS", null, 7, progress, 1.0F,false);
			}
		}
		#endregion
		#region 解压

		void LzmaPackage()
		{
			// Packs everything the worker needs into one Hashtable: the copied compressed file,
			// the intermediate output path, the output folder, the entry record, the version map,
			// a new progress object and a retry count of 0.
			DecompressPackageBigInfo info = _lzmaList [0];
			_lzmaList.RemoveAt (0);
			_lzmaNowList.Add (info);
			Hashtable msg = new Hashtable ();
			string inFile = Application.persistentDataPath + "/" + info.fileName;
			string outPath = Application.persistentDataPath + "/" + PACKAGE_NAME+"_"+info.index;
			msg.Add("inFile",inFile);
			msg.Add("outPath",outPath);
			msg.Add("data",info);
			string outNewFilePath = Application.persistentDataPath + "/" + PathData.URL_UNCOMPRESS_ASSET;
			msg.Add("outNewFilePath",outNewFilePath);

			DecompressPackageBigInfo packageInfo = DecompressPackageFileManager.instance.GetPackageRecompressInfos (info.index);
			msg.Add("packageInfo",packageInfo);
			msg.Add("dic",_versionDic);
			LzmaProgress lzmaProgress = new LzmaProgress ();
			msg.Add ("progress",lzmaProgress);

			msg.Add ("tryCount", 0);
			if (!_lzmaProgressList.Contains (lzmaProgress)) {
				_lzmaProgressList.Add (lzmaProgress);
			}
			Debug.Log ("开始解压文件：" + inFile);
			// Runs on a thread-pool thread, so the worker touches shared state only through the
			// synchronized collections and the _state and _diskFull fields.
			ThreadPool.QueueUserWorkItem (new WaitCallback (DecompressLZMAFile), msg);
		}
	

		/// <summary>
		/// Runs on a pool thread. It decodes inFile into outPath, checks the length against the
		/// record for PACKAGE_NAME plus "_" plus the index, deletes the compressed input and then
		/// splits outPath with DecompressOneFile.
		/// </summary>
		void DecompressLZMAFile(object obj)
		{
			Hashtable table = obj as Hashtable;
			string inFile = table ["inFile"] as string;
			string outPath = table ["outPath"] as string;
			DecompressPackageBigInfo info = table ["data"] as DecompressPackageBigInfo;
			long length = 0;

			LzmaProgress lzmaProgress = table ["progress"] as LzmaProgress;
			int tryCount = (int)table ["tryCount"];
			// Setting state to 0 resets progress and selects the decode phase, which fills 70% of
			// the bar.
			lzmaProgress.state = 0;
			DecompressPackageBigInfo correctInfo = DecompressPackageFileManager.instance.GetPackageInfo (PACKAGE_NAME+"_"+ info.index);
			string message = string.Empty;
			try {
				if (File.Exists (outPath)) {
					File.Delete (outPath);
				}
				SevenZip.Compression.LZMA.Decoder coder = new SevenZip.Compression.LZMA.Decoder ();
				FileStream input = new FileStream (inFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				FileStream output = new FileStream (outPath, System.IO.FileMode.Create);

				// 读取解码器属性
				byte[] properties = new byte[5];
				// Reads the standard LZMA header: 5 property bytes, then an 8-byte uncompressed
				// size that is passed to the decoder as outSize.
				input.Read (properties, 0, 5);
				byte[] fileLengthBytes = new byte[8];
				input.Read (fileLengthBytes, 0, 8);
				long outSize = BitConverter.ToInt64 (fileLengthBytes, 0);
				lzmaProgress.info = info;
				lzmaProgress.totalInSzie = input.Length;
				coder.SetDecoderProperties (properties);
				coder.Code (input, output, input.Length, outSize, lzmaProgress);
				output.Flush ();

				length = output.Length;
				output.Close ();
				input.Close ();
			} catch (Exception ex1) {
				if (ex1.Message.IndexOf ("Disk full") >= 0 || ex1.StackTrace.IndexOf ("Disk full") >= 0) {
					_diskFull = true;
				}
				message = "DecompressLZMAFile error : tryCount: "+tryCount +"," + ex1.Message + "," + ex1.StackTrace+",inFile:"+inFile;
				// During retries the error is uploaded only on tries 3, 6 and 9, so a repeating
				// error is not reported on every attempt.
				if (tryCount == 3 || tryCount == 6 || tryCount == 9) {
					UpLoadErrorMessage (message);
				}
			}
			int DecompressFileError = 0;
				// length stays 0 when decoding throws, so a failed decode fails this check unless
				// the expected length is 0.
				if (correctInfo.length == length) {
				if (File.Exists (inFile)) {
					File.Delete (inFile);
				}
				DecompressFileError = DecompressOneFile (table,lzmaProgress);
			}
			if (correctInfo.length != length || DecompressFileError<0) {
				// A retry calls this method again on the same thread after 200 ms. A split failure
				// or a full disk goes straight to an error state without retrying.
				if (tryCount <= _tryMaxCount && DecompressFileError>=0 && !_diskFull) {
					tryCount++;
					table ["tryCount"] = tryCount;
					Thread.Sleep (200);
					DecompressLZMAFile (table);
				} else {
					// The full error text is uploaded only once the retry count has passed
					// _tryMaxCount.
					if (tryCount > _tryMaxCount) {
						if (!string.IsNullOrEmpty (message)) {
							UpLoadErrorMessage (message);
						}

						if (correctInfo.length != length) {
						UpLoadErrorMessage (PACKAGE_NAME+ "_" + info.index + "解压之后结果错误 长度 比对不一致 进行尝试 第: " + tryCount + "次重试 目标的长度是：" + length + ",库的长度：" + correctInfo.length);
						} else {
							UpLoadErrorMessage (PACKAGE_NAME + "_" + info.index + "解压散文件出现错误  进行尝试 第: " + tryCount + "次重试");
						}
					}
					// The error state is written from the worker thread, and Update acts on it in
					// its next frame.
					if (DecompressFileError < 0) {
						_state = STATE_DECOMPRESS_ERROR;
					} else {
						_state = STATE_LZMA_ERROR;
					}
				}
			}
		}

		int DecompressOneFile(object obj,LzmaProgress lzmaProgress)
		{
			Hashtable table = obj as Hashtable;
			// The intermediate file holds the entries back to back. Each entry is copied to
			// outPath/guidName, and stream position must equal each entry's startIndex, so the
			// entries must come in ascending startIndex order with no gaps.
			string inFile = table ["outPath"] as string;
			string outPath = table ["outNewFilePath"] as string;
			DecompressPackageBigInfo info = table ["data"] as DecompressPackageBigInfo;
			DecompressPackageBigInfo packageInfo = table ["packageInfo"] as DecompressPackageBigInfo;
			Dictionary<string,ResVO> dic = (obj as Hashtable) ["dic"] as Dictionary<string,ResVO>;

			byte[] buffer = new byte[1024 * 1024];
			System.DateTime now = System.DateTime.Now;
			int decompressCount = 0;

			List<DecompressPackageFileInfo> _fileInfos = 	DecompressPackageFileManager.instance.GetFileInfoByParentFile (packageInfo.fileName);
			int fileInfoCount = _fileInfos.Count;
			FileStream inStrem = new FileStream (inFile, FileMode.Open);
			int readSize = 0;
			List<ResVO> decompressList = new List<ResVO> ();
			// Switches to the split phase. totalInSzie is reused as the entry count; for example,
			// after 10 of 40 entries progress is 0.7 + 0.25×0.3 = 0.775.
			lzmaProgress.state = 1;
			lzmaProgress.totalInSzie = fileInfoCount;
			int returnValue = 0;
			int tryCount = 0;
			int tryMaxCount = 10;
			string errorMessage = string.Empty;
			for (int i = 0; i < fileInfoCount; i++) {
				try{
					// tryCount is shared by all entries of this package. After more than 10 failed
					// file creations the whole package fails.
					if(tryCount > tryMaxCount)
					{
						UpLoadErrorMessage("DecompressOneFile: 创建失败的次数过多 " + tryCount + ",errorMessage:" + errorMessage);
						returnValue = STATE_DECOMPRESS_ERROR;
						break;
					}
				DecompressPackageFileInfo fInfo = _fileInfos [i];
				// A name missing from dic throws here. The outer catch marks the package as failed
				// but does not break, so the loop goes on to the next entry.
				ResVO resVO = dic [fInfo.fileName];
				string newFilePath = outPath+"/" + resVO.guidName;
				if (File.Exists (newFilePath)) {
					File.Delete (newFilePath);
				}
				FileStream weiteF;
				try {
						weiteF= new FileStream (newFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
				} catch (Exception e) {
					if (e.Message.IndexOf ("Disk full") >= 0 || e.StackTrace.IndexOf ("Disk full") >= 0) {
						_diskFull = true;
					}
					errorMessage += "DecompressOneFile: 创建" + e.Message + "," + e.StackTrace + "    ---end";
					Thread.Sleep(200);
					tryCount++;
					// i-- together with continue repeats the same entry after the 200 ms pause.
					i--;
					continue;
				}
					long length = fInfo.length;
				readSize = 0;
				int needLength = (int)length - readSize;
				if (inStrem.Position != fInfo.startIndex ) {
					UpLoadErrorMessage (  "fileName:" + fInfo.fileName + ",读取对应的头信息文件错误,所属的文件：" + inFile);
					returnValue = STATE_DECOMPRESS_ERROR;
					break;
				}
				decompressCount++;
				lzmaProgress.SetProgress (decompressCount, 0);
				// Copies in pieces of at most 1 MB; for example, a 2.5 MB entry is read as 1 MB, 1
				// MB and 0.5 MB.
				while (needLength > 0) {
					if (needLength > 1024 * 1024) {
						readSize = inStrem.Read (buffer, 0, 1024 * 1024);
					} else {
						readSize = inStrem.Read (buffer, 0, needLength);
					}
					weiteF.Write (buffer, 0, readSize);
					needLength -= readSize;
					// A stream that ends before the entry does (Read returns 0) or overshoots it is
					// an error.
					if (needLength < 0 || readSize == 0) {
						UpLoadErrorMessage ("fileName:" + fInfo.fileName + ",读取流文件错误,所属的文件：" + inFile);
						returnValue = STATE_DECOMPRESS_ERROR;
						// This break leaves only the read loop. The length check below then sees
						// the short file and ends the package.
						break;
					}
				}
				weiteF.Flush ();
				int newFileLength = (int)weiteF.Length;
				weiteF.Close ();
				if (newFileLength != fInfo.length) {
					UpLoadErrorMessage ("length not Fit: fileName:" + fInfo.fileName + ",ori length:" + fInfo.length + ",now length:" + newFileLength + ",所属的文件：" + inFile);
					returnValue = STATE_DECOMPRESS_ERROR;
					break;
				}
				decompressList.Add (resVO);
				}catch(Exception e)
				{
					if (e.Message.IndexOf ("Disk full") >= 0 || e.StackTrace.IndexOf ("Disk full") >= 0) {
						_diskFull = true;
					}
					UpLoadErrorMessage("DecompressOneFile:"+ e.Message+"," + e.StackTrace);
					returnValue = STATE_DECOMPRESS_ERROR;
				}

			}
			inStrem.Close ();
			// Only success deletes the intermediate file and enqueues a result for Update. On
			// failure the negative return value makes the caller set the error state.
			if (returnValue >= 0) {
				if (File.Exists (inFile)) {
					File.Delete (inFile);
				}
				Hashtable lcObj = new Hashtable();
				lcObj.Add ("info", info);
				lcObj.Add ("resVOList", decompressList);
				lcObj.Add("state",0);
				_lzmaQueue.Enqueue (lcObj);
			}
			return returnValue;
		}
			

		/// <summary>
		/// Returns the MD5 digest as uppercase hex. On any exception it queues an error and returns
		/// an empty string.
		/// </summary>
		public string GetFileMd5( string path )
		{

			StringBuilder md5L = new StringBuilder();
			try
			{
				FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open);
				var md5 = new MD5CryptoServiceProvider();
				var result = md5.ComputeHash(fileStream);
				for(int i = 0; i < result.Length; i ++ )
				{
					md5L.Append(result[i].ToString("x2"));
				}
				fileStream.Close();
			}catch(Exception e)
			{
				UpLoadErrorMessage("获取md5文件出现异常： path= "+path+","+ e.Message+"," + e.StackTrace);
				return string.Empty;
			}
			return md5L.ToString().ToUpper();
		}
	
		/// <summary>
		/// Hashes from the stream's current position to its end and leaves the stream open for the
		/// caller.
		/// </summary>
		public string GetFileMd5( FileStream  fileStream)
		{

			var md5 = new MD5CryptoServiceProvider();
			var result = md5.ComputeHash(fileStream);
			StringBuilder md5L = new StringBuilder();
			for(int i = 0; i < result.Length; i ++ )
			{
				md5L.Append(result[i].ToString("x2"));
			}
			return md5L.ToString().ToUpper();
		}
		#endregion

		#region 日志
		public void UpLoadInfo(string key,long value,string gameInfoUpType)
		{
			// Nothing is sent when loginType is 2 or in non-release builds.
			if(PlatformManager.instance.loginType == 2 || !PredefineUtil.IS_RELEASE)	return;
			Hashtable deviceInfo = new Hashtable();
			deviceInfo.Add(key,value);
			string jsonStr = LuaManager.ObjectToJsonString(deviceInfo);
			var form = new WWWForm();
			form.AddField("deviceInfo", jsonStr);
			LogUpLoadManager.instance.UpLoadInfo(LogUpLoadManager.instance.infoUrl, form);

			Hashtable logInfo = new Hashtable();
			logInfo.Add(key,value);
			logInfo.Add("type",gameInfoUpType);
			BigDataManager.instance.Send(logInfo);

		}
		public void UpLoadInfo (Hashtable map,string gameInfoUpType)
		{
			if(PlatformManager.instance.loginType == 2 || !PredefineUtil.IS_RELEASE)	return;
			string jsonStr = LuaManager.ObjectToJsonString(map);
			var form = new WWWForm();
			form.AddField("deviceInfo", jsonStr);
			LogUpLoadManager.instance.UpLoadInfo(LogUpLoadManager.instance.infoUrl, form);

			// "type" is added after the form upload, so only the BigDataManager copy carries it.
			// The caller's map is also changed.
			map.Add("type",gameInfoUpType);
			BigDataManager.instance.Send(map);
		}

		public void UpLoadErrorMessage(string message)
		{
			// Only enqueues, so workers can call it safely; the upload happens later in Update.
			_errorQueue.Enqueue(message);
		}
		private void UploadErrorMessageInMainThread(string message)
		{
			// The message is always logged locally, even when the upload is skipped.
			Debug.Log (message);
			if(PlatformManager.instance.loginType == 2 || !PredefineUtil.IS_RELEASE)	return;
			var form = "version:"+GameVersion.instance.curVersionTime + ",ERROR:"+  message;
			LogUpLoadManager.instance. UpLoadLog(LogUpLoadManager.instance.logUrl, PlatformManager.instance.getHardWareUniqueCode,System.DateTime.Now.ToShortDateString(),form, string.Empty);
		}
		#endregion

		/// <summary>
		/// Receives decoder callbacks as an ICodeProgress. Phase 0 maps to 0–0.7 and phase 1 to
		/// 0.7–1.0; for example, 50 MB read of a 100 MB input gives 0.5×0.7 = 0.35.
		/// </summary>
		public class LzmaProgress : ICodeProgress
		{
			public long totalInSzie;
			public DecompressPackageBigInfo info;
			private int _state;
			public float _progress;

			public float progress {
				get {
					if (_state == 0) {
						return _progress * 0.7f;
					}
					return 0.7f + _progress * 0.3f;
				}
			}

			public int state {
				get { return _state; }
				set {
					// Every change of phase resets _progress to 0, so the new phase starts at its
					// base value.
					_state = value;
					_progress = 0f;
				}
			}

			public void SetProgress(long inSize, long outSize)
			{
				// In phase 0 the decoder passes bytes read against the compressed length; in phase
				// 1 it is entries done against the entry count.
				_progress = (float)inSize / (float)totalInSzie;
			}

			public void DoFinish()
			{
			}
		}
	}

	/// <summary>
	/// One entry inside an intermediate file: startIndex is its byte offset, length its size, and
	/// parentName the package it belongs to.
	/// </summary>
	public class DecompressPackageFileInfo{
				public string fileName= string.Empty;
				public string md5= string.Empty;
				public long startIndex;
				public long length;
		public string parentName = string.Empty;
	}
	/// <summary>
	/// One package file; index links it to its intermediate file name and to its entry record.
	/// </summary>
	public class DecompressPackageBigInfo{
		public string fileName= string.Empty;
		public string md5= string.Empty;
		public long length;
		public int index = 0;
	}

	/// <summary>
	/// 文件比较
	/// </summary>
	public class SortFileStartIndex : IComparer<DecompressPackageFileInfo>
	{
		#region IComparer Members
		/// <summary>
		/// Orders entries by ascending startIndex, the order DecompressOneFile needs.
		/// </summary>
		public int Compare(DecompressPackageFileInfo a1,DecompressPackageFileInfo a2)
		{
			if(a1.startIndex>a2.startIndex)
			{
				return 1;
			}
			else if(a1.startIndex==a2.startIndex)
			{
				return 0;
			}
			else 
			{
				return -1;
			}
		}
		#endregion
	}
}
