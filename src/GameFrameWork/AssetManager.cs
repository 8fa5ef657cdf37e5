/*
 * Static facade that loads assets in one of three modes chosen by PredefineUtil flags: editor
 * Resources loading, published AssetBundle loading, or a simulated release that loads from a PC
 * resource folder. Each load entry point adds the mode's root to the caller's relative path and
 * converts backslashes before passing it to the matching loader. In bundle mode, LoadAllManifest
 * must run first. Until then, async, sync and text loads log an error and return nothing, and
 * DestroyAll drops the manifest again. Bundle bookkeeping (presence, lookup, stop, release) goes
 * through one shared ABAdapter.
 */
using UnityEngine;

using System.Collections.Generic;
using System.IO;
using System;
using GameMain;
namespace GameFrameWork{
	public class AssetManager{
		static private ABAdapter _abAdapter = new ABAdapter();//ab管理器
		public static ABAdapter abAdapter{
			get{ return _abAdapter;}
		}
		public static bool isSyncLoadAB {
			get{ return _abAdapter.isSyncLoadAB;}
			set{ _abAdapter.isSyncLoadAB = value;}
		}
		/// <summary>
		/// Both bundle loaders are built on the same adapter instance that HasAB, GetAB,
		/// StopLoadAsset and DestroyAsset query.
		/// </summary>
		static private LoadAsynAB _loadAsynAB= new LoadAsynAB(_abAdapter);
		static private LoadSyncAB _loadSyncAB= new LoadSyncAB(_abAdapter);
		static private LoadResources _loadResources = new LoadResources();
		static private EditorLoadResources _editorLoadResources = new EditorLoadResources();

		/// <summary>
		/// Host whose StartCoroutine runs CSUpdateManager's version and DLL downloads; it must be
		/// assigned before those calls, or they throw a NullReferenceException.
		/// </summary>
		public static MonoBehaviour gameStartMono;

		/// <summary>
		/// 启动更新（引用ABAdapter）
		/// </summary>
		public static void Update()
		{
			if (_abAdapter != null)
				_abAdapter.Update();
		}

		/// <summary>
		/// AssetBundle主配置文件
		/// </summary>
		private static AssetBundleManifest _mainAllfest = null;
		
		/// <summary>
		/// 加载主配置文件
		/// </summary>
		/// <param name="action"></param>
		public static void LoadAllManifest(Action<AssetBundleManifest> action) 
		{
			// In Resources mode there is no manifest to read, so the action receives whatever the
			// field holds, which is null unless a bundle-mode load happened earlier.
			if(!PredefineUtil.IS_RESOURCES)
			{
				Caching.CleanCache();
				//加载AssetBundle资源描述文件
				var abPath = PathData.URL_UNCOMPRESS_ASSET + "/" + PathData.MAIN_FEAST_NAME;
				string url ;
                // A copy in persistent storage takes priority over the one shipped in
                // StreamingAssets.
                if (PersistentFileUtil.IsExistFile(abPath))
                {
                    url = PersistentFileUtil.GetPersistentFilePath(abPath);
                }
                else
                {
                    url = StreamingFileUtil.GetWWWStreamFilePath(abPath);
                }
                AssetBundle ab = AssetBundle.LoadFromFile(url);
                AssetBundleManifest manifest = (AssetBundleManifest)ab.LoadAsset("assetbundlemanifest");
                // Unload(false) frees the bundle's file data but keeps the loaded manifest object.
                // The field is set before the action runs, so GetAllDependencies already works
                // inside the callback.
                ab.Unload(false);
                _mainAllfest = manifest;
				action(_mainAllfest);
			}
			else
			{
				action(_mainAllfest);
			}
		}

        public static string[] GetAllDependencies(string assetBundleName)
        {
            // Returns null, not an empty array, while no manifest is loaded (Resources mode or
            // after DestroyAll).
            if (_mainAllfest == null)
            {
                return null;
            }
            return _mainAllfest.GetAllDependencies(assetBundleName);
        }
		
		/// <summary>
		/// 是否包含AB
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool HasAB(string path){
			return _abAdapter.HasAB(path);
		}
		
		/// <summary>
		/// 获取AB
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static ABAsset GetAB(string path){
			if(_abAdapter.HasAB(path)) {
                return _abAdapter.GetAB(path);
            }
            else
            {
                return null;
            }
		}

		/// <summary>
		/// 加载资源（通过actionParm返回参数给action）
		/// </summary>
		/// <param name="path"></param>
		/// <param name="action"></param>
		/// <param name="actionParm"></param>
		public static void LoadAsset(string path, Action<UnityEngine.Object, object> action, object parm){
			// Editor Resources mode. A path that already contains the root is used as is;
			// otherwise the root is combined in front, e.g. "UI/Bag.prefab" becomes root +
			// "/UI/Bag.prefab".
			if(!PredefineUtil.IS_RELEASE && PredefineUtil.IS_RESOURCES){
				if(!path.Contains(PathData.EDITOR_URL_RESROUCES)) path = Path.Combine(PathData.EDITOR_URL_RESROUCES, path);
				
				path = path.Replace("\\", "/");
				_editorLoadResources.LoadResource(path, action, parm);
			}
			//已发版
			else if(!PredefineUtil.IS_RESOURCES){
				
				// Published bundle mode. The load is queued only once the manifest is loaded;
				// otherwise the error is logged and the action is never invoked.
				if(!path.Contains(PathData.URL_RESOURCES)) path = Path.Combine(PathData.URL_RESOURCES, path);
				
				path = path.Replace("\\", "/");
				if (null != _mainAllfest)
				{
					_loadAsynAB.JLoadAsynFromFile(path, action, parm);
				}
				else
				{
					LogManager.instance.LogError("AB配置文件Manifest还没加载！  "+path);
				}
				
			}
			//编辑器下模拟发版
			else{
				
				// Release build with IS_RESOURCES set, which loads through LoadResources from the
				// PC resource root.
				if(!path.Contains(PathData.PC_URL_RESOURCES)) path = Path.Combine(PathData.PC_URL_RESOURCES, path);
				path = path.Replace("\\", "/");
				_loadResources.LoadResource(path, action, parm);
			} 
		}

		/// <summary>
		/// 加载多个资源（分别回调，全部加载完成回调）
		/// </summary>
		/// <param name="paths"></param>
		/// <param name="allAction"></param>
		/// <param name="oneAction"></param>
		/// <param name="parm"></param>
		public static void LoadAssets(string[] paths, Action<object> allAction, Action<UnityEngine.Object, object> oneAction, object parm){
			// Null or empty input only logs a warning; allAction is not called.
			if(paths == null || paths.Length <= 0){
				LogManager.instance.LogWarning("LoadAssets需要加载的资源为空");
				return;
			}
			// Holds the paths still outstanding. Paths must be distinct, because Dictionary.Add
			// throws on a repeated key.
			Dictionary<string, bool> loadPathMap = new Dictionary<string, bool>();
			for (int i = 0; i < paths.Length; i++)
			{
				loadPathMap.Add(paths[i], true);
			}
			for (int i = 0; i < paths.Length; i++)
			{
				string path = paths[i];
				// The original path is passed as LoadAsset's parm, so curPath tells which entry to
				// remove, while oneAction and allAction receive the caller's parm. allAction fires
				// on the callback that empties the map. For example, with three paths it runs on
				// the third completion, whatever the arrival order. If any load never calls back,
				// as in bundle mode before the manifest loads, allAction is not called.
				Action<UnityEngine.Object,object> loadAction = (go, curPath)=>{
					loadPathMap.Remove((string)curPath);
					if(oneAction != null) oneAction(go, parm);
					
					if(loadPathMap.Count<=0){
						allAction(parm);
					}
				};
				LoadAsset(path, loadAction, path);
			}
		}
		
		/// <summary>
		/// 来自AB或编辑器下的resources下的物体和音乐、图片等
		/// 只在prefab工场和特效编辑器工场中使用
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static UnityEngine.Object LoadAssetSync(string path){
			//编辑器下
			if(!PredefineUtil.IS_RELEASE && PredefineUtil.IS_RESOURCES){
				// Unlike LoadAsset, the root is always added in front without a Contains check, so
				// pass a path relative to it.
				path = Path.Combine(PathData.EDITOR_URL_RESROUCES, path).Replace("\\", "/");
				return _editorLoadResources.LoadResource(path, null, null);
			}
			//已发布
			else if(!PredefineUtil.IS_RESOURCES){
				path = Path.Combine(PathData.URL_RESOURCES, path).Replace("\\", "/");
				if (null != _mainAllfest)
				{
					// Returns null with an error log until LoadAllManifest has run.
					return _loadSyncAB.JLoadSyncFromFile(path);
				}
				else
				{
					LogManager.instance.LogError("AB配置文件Manifest还没加载！  "+path);
					return null;
				}
			}
			//编辑器下模拟发版
			else{
				path = Path.Combine(PathData.PC_URL_RESOURCES, path).Replace("\\", "/");
				return _loadResources.LoadResource(path, null, null);
			}
		}
		
		/// <summary>
		/// 读取AB或编辑器下的resources下的文件
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static byte[] LoadTextFileByteSync(string path){
			//已发布
			if(!PredefineUtil.IS_RESOURCES && !PredefineUtil.IS_SCRIPT_RESOURCE && UnityEngine.Application.isPlaying
				&& UnityEngine.Application.platform != RuntimePlatform.OSXEditor){
				// This branch runs only while playing and not in the macOS editor; every other
				// case reads loose files below.
				if (null != _mainAllfest)
				{
                    path = Path.Combine(PathData.URL_RESOURCES, path);
                    path = path.Replace("\\", "/");
                    // Inside bundles, .lua files under LuaScript are requested as .bytes and other
                    // .lua paths as .txt, e.g. "LuaScript/main.lua" becomes root +
                    // "/LuaScript/main.bytes".
                    if(path.IndexOf("LuaScript") >= 0 && path.IndexOf(".lua") >= 0)
                    {
                        path = path.Replace(".lua", ".bytes");
                    }else{
                        path = path.Replace(".lua",".txt");
                    }
					TextAsset textAsset = _loadSyncAB.JLoadSyncFromFile(path) as TextAsset;
					// A missing asset, or one that is not a TextAsset, yields null.
					return null != textAsset? textAsset.bytes:null;
				}
				else
				{
					LogManager.instance.LogError("AB配置文件Manifest还没加载！  "+path);
					return null;
				}
			}
			//编辑器下或其它平台（从StreamingAssets读取）
			else
			{
				string url;
				// The editor reads from the project's Assets folder: .lua files from Script,
				// everything else from ResourcesData. File.ReadAllBytes throws here when the file
				// is absent, whereas the other-platform path returns null.
				if(UnityEngine.Application.platform == RuntimePlatform.WindowsEditor
					|| UnityEngine.Application.platform == RuntimePlatform.OSXEditor) 
				{
					if(path.LastIndexOf(".lua") > 0 ){
						url = "/Script/";
					}else if(path.IndexOf("basedata_jit") >= 0){
						url = "/ResourcesData/";
						path = path.Replace("basedata_jit", "basedata");
						path = path.Replace(".bytes", ".txt");
					}else{
						url = "/ResourcesData/";
					}
					url = UnityEngine.Application.dataPath + url + path;
					return File.ReadAllBytes(url);
				}
				// Other platforms read StreamingAssets directly, with .lua mapped to .txt.
				url = UnityEngine.Application.streamingAssetsPath + "/" + path;
				url = url.Replace(".lua", ".txt");
				if(File.Exists(url))
				{
					return File.ReadAllBytes(url);
				}
				return null;
			}
		}
		
		/// <summary>
		/// 读取AB或编辑器下的resources下的文件
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string LoadTextFileStringSync(string path){
			//已发布
			if(!PredefineUtil.IS_RESOURCES && !PredefineUtil.IS_SCRIPT_RESOURCE && UnityEngine.Application.isPlaying){
				// Uses the same rules as LoadTextFileByteSync, except the macOS editor is not
				// excluded from the bundle branch and there is no basedata_jit redirect. The
				// result is the TextAsset's text.
				if (null != _mainAllfest)
				{
                    path = Path.Combine(PathData.URL_RESOURCES, path);
                    path = path.Replace("\\", "/");
                    if(path.IndexOf("LuaScript") >= 0 && path.IndexOf(".lua") >= 0)
                    {
                        path = path.Replace(".lua", ".bytes");
                    }else{
                        path = path.Replace(".lua",".txt");
                    }
					TextAsset textAsset = _loadSyncAB.JLoadSyncFromFile(path) as TextAsset;
					return null != textAsset? textAsset.text:null;
				}
				else
				{
					LogManager.instance.LogError("AB配置文件Manifest还没加载！  "+path);
					return null;
				}
			}
			//编辑器下或其它平台（从StreamingAssets读取）
			else
			{
				string url;
				if(UnityEngine.Application.platform == RuntimePlatform.WindowsEditor
					|| UnityEngine.Application.platform == RuntimePlatform.OSXEditor)
				{
					if(path.LastIndexOf(".lua") > 0){
						url = "/Script/";
					}else{
						url = "/ResourcesData/";
					}
					url = UnityEngine.Application.dataPath + url + path;
				}
				else
				{
					url = UnityEngine.Application.streamingAssetsPath + "/" + path;
					url = url.Replace(".lua", ".txt");
				}
					
				// Existence is checked on every platform here, so a missing file yields null
				// instead of an exception.
				if(File.Exists(url))
				{
					return File.ReadAllText(url);
				}
				else
				{
					return null;
				}
			}
		}
		
		/// <summary>
		/// 是否有这个资源
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool HasAsset(string path){
			//已发布
			if(!PredefineUtil.IS_RESOURCES && !PredefineUtil.IS_SCRIPT_RESOURCE && UnityEngine.Application.isPlaying){
				// Nothing is loaded in bundle mode: the asset counts as present when GameVersion
				// has a name for its bundle path.
				if (null != _mainAllfest)
				{
                    path = Path.Combine(PathData.URL_RESOURCES, path);
                    path = path.Replace("\\", "/");
                    string abPath;
                    if(path.IndexOf("LuaScript") >= 0 && path.IndexOf(".lua") >= 0)
                    {
                        path = path.Replace(".lua", ".bytes");
                    }else{
                        path = path.Replace(".lua",".txt");
                    }
                    // isOneFile decides whether the file is its own bundle or lives in the bundle
                    // whose path GetFileABPath returns; that bundle path is the lookup key.
                    var isOneFile = TypeAB.isOneFile(path);

                    abPath = path;
                    if(!isOneFile){
                        abPath = TypeAB.GetFileABPath(path);
                    }
                    var vo = GameVersion.instance.GetGuidName(abPath);
                    if(string.IsNullOrEmpty(vo))
                    {
                        return false;
                    }
				    return true;
                }
				else
				{
					LogManager.instance.LogError("AB配置文件Manifest还没加载！  "+path);
				    return false;
				}
			}
			//编辑器下或其它平台（从StreamingAssets读取）
			else
			{
				string url;
				if(UnityEngine.Application.platform == RuntimePlatform.WindowsEditor
					|| UnityEngine.Application.platform == RuntimePlatform.OSXEditor)
				{
					if(path.LastIndexOf(".lua") > 0){
						url = "/Script/";
					}else{
						url = "/ResourcesData/";
					}
					url = UnityEngine.Application.dataPath + url + path;
				}
				else
				{
					url = UnityEngine.Application.streamingAssetsPath + "/" + path;
					url = url.Replace(".lua", ".txt");
				}
				// Outside bundle mode, this uses the same path mapping as LoadTextFileStringSync
				// and checks it with File.Exists.
				return File.Exists(url);
			}
		}
		
		/// <summary>
		/// 结束下载资源
		/// </summary>
		/// <param name="path"></param>
		public static void StopLoadAsset(string path){
			_abAdapter.StopLoadAsset(path);
		}
		
		/// <summary>
		/// 释放AB包
		/// </summary>
		/// <param name="path"></param>
		public static void DestroyAsset(string path){
			// Null or empty paths are ignored rather than passed to the adapter.
			if(string.IsNullOrEmpty(path)) return;
			_abAdapter.DestroyAsset(path);
		}

		public static void ClearAsset(string path) {
		}

		/// <summary>
		/// 释放所有AB资源，并清空主配置文件
		/// </summary>
		public static void DestroyAll()
		{
			// Once the manifest is cleared, bundle-mode loads log errors until LoadAllManifest
			// runs again.
			_abAdapter.DestroyAll();
			_abAdapter.Init();
			_mainAllfest = null;
		}
	}
}
