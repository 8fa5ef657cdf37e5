/*
 * Checks whether the server has a newer C# DLL and downloads it into persistent storage, using
 * coroutines started on AssetManager.gameStartMono. HasServerResfresh fetches the server version
 * string, stores it in GameVersion and asks GameVersion whether the DLL is out of date.
 * StartDownLoad builds the DLL URL from that stored version, so the check must run first.
 * Callbacks and the URL are kept in fields, so a second check replaces the first one's callback.
 */
using UnityEngine;
using System;
using System.Collections;

namespace GameFrameWork{	
	public class CSUpdateManager
	{
		public static readonly CSUpdateManager instance = new CSUpdateManager();
		
		public void restartApplication( )
		{
			GameManager.instance.DllUpdateRestartGame();
		}

		private Action<string> _completeServerVersion;
		private string _serverVersionTimeUrl;
		
		/// <summary>
		/// 检测CS是否需要更新
		/// </summary>
		public void HasServerResfresh(string resIP, Action<bool,int> action){
			if(!PredefineUtil.IS_RESOURCES && !string.IsNullOrEmpty(resIP))	{
				var url = resIP + GameVersion.CS_VERSION_TIME;
				// The int given to action is 0 on every path. When the version request fails,
				// action is not invoked; the failure goes out as the GAME_UPDATE_ERROR event
				// instead.
				this.GetCSServerTime(url, delegate(string versionTxt)
                {
                    if (!string.IsNullOrEmpty(versionTxt))
                    {
                        GameVersion.instance.serverCsVersion = versionTxt;
                        if (GameVersion.instance.CSDllNeedUpdate())
                        {
                            action(true, 0);
                        }
                        else
                        {
                            action(false, 0);
                        }
                    }
                    else
                    {
                        action(false, 0);
                    }
				});
				return;
			}
			action(false, 0);
		}
		
		/// <summary>
		/// 获取服务器CsVersionTime
		/// </summary>
		void GetCSServerTime(string url, Action<string> completeFunc){
			_completeServerVersion = completeFunc;
			_serverVersionTimeUrl = url;
			if(!string.IsNullOrEmpty(_serverVersionTimeUrl)){
				AssetManager.gameStartMono.StartCoroutine(WWWCSVersionTime());
			}else{
				if(_completeServerVersion != null) _completeServerVersion(null);
			}
		}
		
		IEnumerator WWWCSVersionTime(){
			
			// Start a download of the given URL
			WWW www = new WWW(_serverVersionTimeUrl+ "?version=" + (DateTime.Now.Ticks) );
			// The tick-count query makes each URL unique, so a cached copy is not served.
			yield return www;
			if (string.IsNullOrEmpty(www.error) && www.bytes.Length > 0)
			{
				byte[] bytes = www.bytes;
				string versionName = System.Text.Encoding.UTF8.GetString(www.bytes);
				
				www.Dispose();
				www = null;

				if(_completeServerVersion != null) _completeServerVersion(versionName);
			}else{
				string errorStr = (www.error==null?string.Empty:"CSVersionError" + www.error);
				LogManager.instance.LogWarning("CSUpdateManager:获取CSversionTime版本号文件错误"+errorStr);

                // A host-resolution failure is sent as "-12". Other errors keep their message, and
                // an empty body without an error sends an empty string.
                if(errorStr.IndexOf("Unable to resolve host")>= 0 ){

                    errorStr = "-12";
                }		
				www.Dispose();
				www = null;	
                EventManager.instance.SendEvent("GAME_UPDATE_ERROR", null, errorStr);
			}
		}
									  
		private string _dllPath;
		private Action _completeBack;
		private Action<float> _processBack;
		private Action<string> _errorBack;
		/// <summary>
		/// 开始下载dll等资源
		/// </summary>
		public void StartDownLoad(string resIP, Action completeBack, Action<float> processBack, Action<string> errorBack){
			// _dllPath also serves as the in-progress flag and is cleared when the download ends,
			// whether it succeeded or not.
			if(_dllPath != null) return;//正在更新，不处理消息
			_completeBack = completeBack;
			_processBack = processBack;
			_errorBack = errorBack;
			if(!PredefineUtil.IS_RESOURCES && !string.IsNullOrEmpty(resIP))
			{
                //有dll更新
                if(GameVersion.instance.CSDllNeedUpdate()){
                    // The URL is resIP + serverCsVersion + "_" + platform id + "_" + DLL name,
                    // using the version stored by HasServerResfresh.
                    _dllPath = resIP + GameVersion.instance.serverCsVersion + "_" + PlatformManager.instance.GetPlatformIdForDll() + "_" + GameVersion.CS_DLL_NAME;
                    AssetManager.gameStartMono.StartCoroutine(WWWDllDown());
                }else{
                    _completeBack();
                }
			}
			else  _completeBack();
		}
		IEnumerator WWWDllDown(){
			// Start a download of the given URL
			WWW www = new WWW(_dllPath + "?version=" + (DateTime.Now.Ticks));
			while (!www.isDone)
            {
				// Progress is reported once per frame while the request runs.
				_processBack(www.progress);
				yield return 1;
			}
			// Wait for download to complete
			yield return www;
			_dllPath = null;
			byte[] bytes = www.bytes;
			if (www.isDone && www.error == null && bytes.Length > 0)
			{
				string versionName = GameVersion.instance.serverCsVersion;
				if(versionName != string.Empty)
				{
					GameVersion.instance.WriteCSDllInPersistent(bytes);
					GameVersion.instance.WriteCSVersionTimeInPersistent(versionName);
					_completeBack();			
				}
				else{
					_errorBack("csServerVersionTime = empty ");
				}
				
			}
			else{
				_errorBack(www.error);
			}
		}
		
    }
}
