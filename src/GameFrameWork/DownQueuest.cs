/*
 * Runs a download pipeline for a batch of resources. Each item moves from a wait list to a limited
 * set of active downloads, then to decompression, and finally to the complete or error list.
 * DownRequest fetches one URL with WWW in a coroutine, restarts a stalled transfer up to twice and
 * md5-checks custom assets. Items whose name contains GameStart are held after download until
 * ABAsset finishes decompressing, and ABAsset is sorted to download last. After every finished
 * decompression the next waiting download starts, and the caller is told whether every queue is
 * empty.
 */
namespace GameFrameWork
{
	using UnityEngine;
	using System.Collections.Generic;
	using System;
	using System.IO;
	using System.Security.Cryptography;
	using System.Linq;

	public class DownQueuest
	{
		/// <summary>
		/// allResTime is the number of resources in the current batch, and it is passed on in each
		/// ResCompleteVO.
		/// </summary>
		private int allResTime;			// 下载所有的资源数
		private Action<ResCompleteVO, DownRequest> _completeFunc;
		private Action<float, int> _progressFunc;
		private Action<DownRequest> _errorFunc;

		//最大下载协成个数
		public int MAX_LOAD_REQUEST = 1;
		//等待列表
		private Dictionary<string, DownRequest> _waitList = new Dictionary<string, DownRequest>();
		//现在正在下载的
		private Dictionary<string, DownRequest> _downList = new Dictionary<string, DownRequest>();
		//等待解压的列表
		private Dictionary<string, DownRequest> _waitDecompressList = new Dictionary<string, DownRequest>();
		//解压列表
		private Dictionary<string, DownRequest> _decompressList = new Dictionary<string, DownRequest>();

		//加载完成的列表
		private Dictionary<string, DownRequest> _completeList = new Dictionary<string, DownRequest>();

		//加载错误的列表
		private Dictionary<string, DownRequest> _errorList = new Dictionary<string, DownRequest>();

		public DownQueuest ()
		{
		}

		public bool isEnd {
			get {
				// The complete list is not checked, so finished items do not block the end, while
				// any entry in _errorList keeps isEnd false.
				return _downList.Count <= 0 && _waitList.Count <= 0 && _decompressList.Count <= 0 && _errorList.Count <= 0 && _waitDecompressList.Count <= 0;
			}
		}

		//开始下载
		public void OnStartDownAssets (string ip, Dictionary<string, ResVO> list, Action<ResCompleteVO, DownRequest> completeFunc, Action<float, int> progressFunc = null, Action<DownRequest> errorFunc = null)
		{
			_completeFunc = completeFunc;
			_progressFunc = progressFunc;
			_errorFunc = errorFunc;

			allResTime = 0;
			if (list.Count > 0) {
				allResTime = list.Count;

				List<ResVO> listTmp = new List<ResVO> (list.Values);
				// Sorting fixes the start order, because only MAX_LOAD_REQUEST downloads run at
				// once and the rest wait.
				listTmp.Sort (SortHandler);
				foreach (ResVO resVO in listTmp) {
					string od = null;
					string path = null;

					// A custom asset is fetched from ip plus its name, with no compressed or
					// uncompressed subfolder.
					if (resVO.isCustomAsset) {
						od = resVO.name;
						path = ip + od;
					} else {
						// 获取分包信息内的文件信息
						DecompressPackageFileManager.instance.InitFileInfo ();
						// When package file info exists, every normal asset is fetched from the
						// compressed folder, even if it is not marked isZip.
						bool isBigPackageVer = DecompressPackageFileManager.instance.data.Count > 0;
						// 获取单包内的文件信息
						if (isBigPackageVer || resVO.isZip) {
							// .zi.ab //sss wwwpath 带.ab 
							string extname = Path.GetExtension (resVO.guidName);
							if (!string.IsNullOrEmpty (extname)) {
								// For example, guidName "abc.ab" and wwwPath "ui/abc.ab" give
								// "ui/abc.zip". Replace changes every occurrence of the extension
								// in the path.
								od = resVO.wwwPath.Replace (extname, ".zip");
							} else {
								od = resVO.wwwPath + ".zip";
							}
							path = ip + PathData.URL_COMPRESS_ASSET + "/" + od;
						} else {
							od = resVO.wwwPath;
							path = ip + PathData.URL_UNCOMPRESS_ASSET + "/" + od;
						}
					}
					DownAsset (path, resVO);
				}
			} else {
				try {
					// An empty batch reports an immediate end with a null request, and exceptions
					// from the callback are only logged.
					completeFunc (new ResCompleteVO (true, allResTime), null);
				} catch (Exception e) {
					LogManager.instance.LogWarning ("exception:" + e.Message);
				}
			}
		}

		private int SortHandler (ResVO resVO1, ResVO resVO2)
		{
			// abasset 最后下载
			if (resVO1.name == "ABAsset") {
				// Returning 1 places resVO1 after resVO2. ABAsset goes after everything else, and
				// names containing GameStart go after the remaining resources.
				return 1;
			}
			if (resVO2.name == "ABAsset") {
				return -1;
			}

			if (resVO1.name.Contains ("GameStart")) {
				return 1;
			}
			if (resVO2.name.Contains ("GameStart")) {
				return -1;
			}
			// All other pairs compare equal, and List.Sort is not stable, so their relative order
			// is not kept.
			return 0;
		}

		//开始下载某个文件
		private void DownAsset (string url, ResVO resVO)
		{
			// An empty URL is not downloaded, and completion is reported with a null request.
			url = url.Trim ();
			if (string.IsNullOrEmpty (url)) {
				if (_completeFunc != null) {
					ResCompleteVO resCompent = new ResCompleteVO (isEnd, allResTime);
					_completeFunc (resCompent, null);
				}
			} else if (_completeList.ContainsKey (url)) {
				// A URL that already finished is reported again with its stored request instead of
				// being downloaded again.
				if (_completeFunc != null) {
					ResCompleteVO resCompent = new ResCompleteVO (isEnd, allResTime);
					_completeFunc (resCompent, _completeList [url]);
				}
			} else if (!_downList.ContainsKey (url) && !_waitList.ContainsKey (url)) {
				// A URL already active or waiting is ignored. Otherwise it starts now if a slot is
				// free, or it waits.
				if (_downList.Count < MAX_LOAD_REQUEST) {
					// The full constructor starts the coroutine immediately.
					DownRequest down = new DownRequest (url, resVO, RequestComplete, RequestError, RequestProgress);
					_downList.Add (url, down);
				} else {
					// The parameterless constructor does not start loading, and CheckStartDown
					// calls StartLoad later.
					DownRequest down = new DownRequest ();
					down.requestURL = url;
					down.resVO = resVO;
					down.completeFunction = RequestComplete;
					down.errorFunction = RequestError;
					down.processFunction = RequestProgress;
					_waitList.Add (url, down);
				}
			}
		}

		//检测开始下载
		private void CheckStartDown ()
		{
			// At most one waiting request is started per call, taking the first in the
			// dictionary's enumeration order.
			if (_downList.Count < MAX_LOAD_REQUEST && _waitList.Count > 0) {
				KeyValuePair<string, DownRequest> request = _waitList.ElementAt (0);
				DownRequest eq = request.Value;
				_waitList.Remove (request.Key);
				eq.StartLoad ();
				_downList [eq.requestURL] = eq;
			}
		}

		//解压失败回调
		private void DecompressErrorBack (string fileName, ResVO resVO)
		{
			// A failed LuaScript decompression triggers the repair-and-restart path, and the
			// request is left in _decompressList.
			if (resVO != null && resVO.name == "Assets/ResourcesData/LuaScript") {
				GameManager.instance.BtnFixGame ();
				GameManager.instance.RestartGame ();
				return;
			}
			// fileName is the guidName key the request was filed under when decompression was
			// queued.
			DownRequest dq = _decompressList [fileName];
			_decompressList.Remove (fileName);
			_errorList [dq.requestURL] = dq;

			if (_errorFunc != null) {
				_errorFunc (dq);
			}
		}

		//解压回调
		private void DecompressCallBack (string fileName, ResVO resVO)
		{
			DownRequest dq = _decompressList [fileName];
			_decompressList.Remove (fileName);
			// Finished requests are keyed by URL so that DownAsset can recognise a repeated URL.
			_completeList [dq.requestURL] = dq;
			// 解压abasset 之后再解压剩余需要直接解压的包
			if (resVO.name == "ABAsset") {
				// Once ABAsset is decompressed, the parked GameStart downloads are queued for
				// decompression, and the parked list is cleared after the loop.
				bool isBigPackageVer = DecompressPackageFileManager.instance.data.Count > 0;
				foreach (KeyValuePair<string, DownRequest> kvp in _waitDecompressList) {
					DownRequest request = kvp.Value;
					_decompressList [request.resVO.guidName] = request;
					DecompressionAndWriteFileUtil.instance.AddDecompressFile (request.model, request.resVO, true, DecompressCallBack, DecompressErrorBack, isBigPackageVer);
				}
				_waitDecompressList.Clear ();
			}
			// The next waiting download starts here, once a decompression has succeeded.
			CheckStartDown ();

			if (_completeFunc != null) {
				ResCompleteVO resCompent = new ResCompleteVO (isEnd, allResTime);
				_completeFunc (resCompent, dq);
			}
		}

		//一次加载完成
		private void RequestComplete (DownRequest eq)
		{
			_downList.Remove (eq.requestURL);

			// GameStart downloads are parked and not decompressed, and the freed slot goes
			// straight to the next waiting download.
			if (eq.resVO.name.Contains ("GameStart")) {
				_waitDecompressList [eq.resVO.guidName] = eq;
				CheckStartDown ();
			} else {
				_decompressList [eq.resVO.guidName] = eq;
				// 将文件放在一个线程 解压
				bool isBigPackageVer = DecompressPackageFileManager.instance.data.Count > 0;
				DecompressionAndWriteFileUtil.instance.AddDecompressFile (eq.model, eq.resVO, true, DecompressCallBack, DecompressErrorBack, isBigPackageVer);
			}
		}

		//加载失败
		private void RequestError (DownRequest eq)
		{
			// A failed download is filed by URL and its slot is freed before the caller is told.
			_errorList [eq.requestURL] = eq;
			_downList.Remove (eq.requestURL);
			CheckStartDown ();

			if (_errorFunc != null) {
				_errorFunc (eq);
			}
		}

		//加载进度
		private void RequestProgress (float processValue, int fileTotalSize = 0)
		{
			if (_progressFunc != null) {
				_progressFunc (processValue, fileTotalSize);
			}
		}
	}


	public class DownRequest
	{
		public Action<DownRequest> completeFunction;
		public Action<DownRequest> errorFunction;
		public Action<float, int> processFunction;
		/// <summary>
		/// These fields drive stall detection: the last seen progress, when it last changed and how
		/// many restarts have been used.
		/// </summary>
		private  float _lastUpdateTime = 0;
		private  float _lastProgress = 0;
		private int _restartTimeCount = 0;
		private Coroutine _curCoroutine;
		public string requestURL;
		public ResVO resVO;
		private byte[] _model;

		public DownRequest ()
		{
		}

		public DownRequest (string url, ResVO res, Action<DownRequest> completeFunc = null, Action<DownRequest> errorFunc = null, Action<float, int> processFunc = null)
		{
			requestURL = url;
			resVO = res;
			this.completeFunction = completeFunc;
			this.errorFunction = errorFunc;
			this.processFunction = processFunc;
			StartLoad ();
		}

		public byte[] model {
			get {
				return _model;
			}
		}

		public void StartLoad ()
		{
			// The download runs as a coroutine on AssetManager.gameStartMono.
			_curCoroutine = AssetManager.gameStartMono.StartCoroutine (WWWDown ());
		}

		private System.Collections.IEnumerator WWWDown ()
		{
			// The server version time is appended as a query string, so each server version gets
			// its own URL.
			WWW wwwObject = new WWW (requestURL + "?version=" + GameVersion.instance.serverVersionTime);
			while (!wwwObject.isDone) {
				//下载过程中是否出错
				float curProcess = wwwObject.progress;
				float curTime = Time.unscaledTime;
				bool isProcessChange = !(_lastProgress == curProcess);
				if (isProcessChange) {
					_lastProgress = curProcess;
				}
				if (_lastUpdateTime <= 0 || isProcessChange) {
					//以下几种情况会导致逻辑刷新
					//1.第一次
					//2.进度改变
					_lastUpdateTime = curTime;
				} 
				// If progress has not moved for more than 10 seconds of unscaled time, the
				// transfer is dropped. With at most two restarts a URL gets three attempts before
				// errorFunction is called.
				if (curTime - _lastUpdateTime > 10) {
					// 10 秒中进度没发生变化 
					AssetManager.gameStartMono.StopCoroutine (_curCoroutine);
					wwwObject.Dispose ();
					wwwObject = null;
					if (_restartTimeCount < 2) {
						_restartTimeCount++;
						// Resetting to 0 makes the new attempt start its stall timer from its own
						// first frame.
						_lastUpdateTime = 0;
						// 再重新发起一次
						_curCoroutine = AssetManager.gameStartMono.StartCoroutine (WWWDown ());
					} else {
						if (errorFunction != null) {
							errorFunction (this);
						}
					}
					break;
				}

				if (processFunction != null) {
					// The second progress argument is always 1 here.
					processFunction (wwwObject.progress, 1);
				}
				yield return 1;
			}

			// A stalled attempt left wwwObject null, and any retry runs in its own coroutine, so
			// this one just ends.
			if (wwwObject == null) {
				yield break;
			}

			// Success needs no WWW error and a non-empty body. The bytes are kept in _model for
			// the decompression step.
			if (string.IsNullOrEmpty (wwwObject.error) && wwwObject.bytes.Length > 0) {
				_model = wwwObject.bytes;
				wwwObject.Dispose ();
				wwwObject = null;

				bool cpFlag = false;
				if (resVO.isCustomAsset) {
					// 自定义文件 通过md5 做二次校验
					MD5 md5 = new MD5CryptoServiceProvider ();
					byte [] result = md5.ComputeHash (_model);
					System.Text.StringBuilder str = new System.Text.StringBuilder ();
					for (int i = 0; i < result.Length; i++) {
						str.Append (result [i].ToString ("x2"));
					}
					// The hash is written as lowercase hex and then upper-cased, so resVO.md5 must
					// be uppercase hex to match.
					string curMD5 = str.ToString ().ToUpper ();
					if (curMD5 != resVO.md5) {
						// md5 校验失败 走下载流程
						cpFlag = true;
					}
				}

				if (cpFlag) {
					if (errorFunction != null) {
						errorFunction (this);
					}
				} else {
					//完成加载
					if (completeFunction != null) {
						completeFunction (this);
					}
				}
			} else {
				// 失败
				wwwObject.Dispose ();
				wwwObject = null;

				if (errorFunction != null) {
					errorFunction (this);
				}
			}
		}
	}

	/// <summary>
	/// Res VO.
	/// </summary>
	public class ResCompleteVO
	{
		public int allRes = 0;

		public bool isEnd = false;

		public ResCompleteVO (bool end, int all)
		{
			this.isEnd = end;
			this.allRes = all;
		}
	}
}
