/*
 * Keeps every registered ABAsset keyed by bundle path and drives them from Update, which a caller
 * runs each frame. Paths queued with AddReadyStartAb are opened from file, either synchronously up
 * to MAX_START_AB_ONE_FRAME per frame or asynchronously one per frame, and the result goes to the
 * ABAsset already registered under that path. Paths queued with AddLoadAsset are then served one
 * at a time. The head entry waits until its asset and its registered dependencies are loaded, and
 * only then are its queued callbacks delivered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace GameFrameWork
{
    // 用于处理ab加载、释放等工作，内部有单例
    public class ABAdapter
    {
        // 一帧最多启动的异步加载数
        private const int MAX_START_AB_ONE_FRAME = 999;

        // 待启动的ab加载路径列表
        private List<string> _readyStartABAsync;
        // 已加载的ab列表
        private Dictionary<string, ABAsset> _abAssets;
        // 待加载的资源列表
        private List<string> _backListAsset;

        /// <summary>
        /// Chooses the branch in Update. True opens bundles with blocking LoadFromFile; false
        /// starts LoadFromFileAsync requests that ABAsset polls later.
        /// </summary>
        public bool isSyncLoadAB = true;
        public ABAdapter()
        {
            _abAssets = new Dictionary<string, ABAsset>();
            _backListAsset = new List<string>();
            _readyStartABAsync = new List<string>();
        }
        /// <summary>
        /// Replaces all three collections, dropping queued paths and registrations without calling
        /// Destory on any ABAsset, so bundles they hold are not unloaded here.
        /// </summary>
        public void Init() {
            _abAssets = new Dictionary<string, ABAsset>();
            _backListAsset = new List<string>();
            _readyStartABAsync = new List<string>();
        }

        // 加入需要启动的异步加载
        internal void AddReadyStartAb(string abPath)
        {
            if (!_readyStartABAsync.Contains(abPath))
                _readyStartABAsync.Add(abPath);
        }
        // 移除需要启动的异步加载
        internal void removeReadyStartAb(string abPath)
        {
            _readyStartABAsync.Remove(abPath);
        }
        // 检查该ab是否需要启东加载
        internal bool isReadyStartAb(string abPath)
        {
            return _readyStartABAsync.Contains(abPath);
        }

        public void Update()
        {
            // 判断加载是否启动
            if (isSyncLoadAB)
            {
                // 同步加载
                int startLoadAB = 0;
                while (_readyStartABAsync.Count > 0 && startLoadAB < MAX_START_AB_ONE_FRAME)
                {
                    // 如果低端机（内存4G）基本同时开启6以上的数量异步加载，会导致设备卡住
                    string wwwPath = _readyStartABAsync[0];
                    _readyStartABAsync.RemoveAt(0);
                    startLoadAB++;
                    // Relies on the path having been registered with AddAB before it was queued. A
                    // non-null bundle moves that ABAsset straight to LoadOk.
                    var ab = AssetBundle.LoadFromFile(wwwPath);
                    ABAsset abAsset = GetAB(wwwPath);
                    abAsset.InitAssetData(null, ab);
                }
            }
            else
            {
                // 异步加载
                if (_readyStartABAsync.Count > 0)
                {
                    // 如果低端机（内存4G）基本同时开启6以上的数量异步加载，会导致设备卡住
                    string wwwPath = _readyStartABAsync[0];
                    _readyStartABAsync.RemoveAt(0);
                    AssetBundleCreateRequest abRequest = AssetBundle.LoadFromFileAsync(wwwPath);
                    ABAsset abAsset = GetAB(wwwPath);
                    abAsset.InitAssetData(abRequest, null);
                }
            }

            // Only the head of the back list is examined each frame. It stays at the head until it
            // completes, so later entries wait behind it.
            if (_backListAsset.Count <= 0) return;
            string abName = _backListAsset[0].ToString();
            if (!_abAssets.ContainsKey(abName))
            {
                _backListAsset.RemoveAt(0);
                return;
            }
            ABAsset abAss = _abAssets[abName];
            if(abAss==null){
                _backListAsset.RemoveAt(0);
                return;
            }

            if (abAss.abState == ABAsset.ABState.Loading)
            {
                abAss.Update();
                return;
            }
            bool isHasParents = false;
            if (abAss.childList != null)
            {
                // The first registered dependency that is not yet LoadOk is advanced and holds
                // back delivery. Missing or null dependencies are only logged and are not waited
                // for.
                for (int i = 0; i < abAss.childList.Length; i++)
                {
                    string childAssetName = abAss.childList[i];
                    if (_abAssets.ContainsKey(childAssetName))
                    {
                        ABAsset aBAsset2 = _abAssets[childAssetName];
                        if (aBAsset2 == null) {
                            LogManager.instance.LogWarning(abAss.path+ "的依赖资源在加载过程中被置空了：：" + childAssetName);
                        }
                        else if (aBAsset2.abState != ABAsset.ABState.LoadOk)
                        {
                            aBAsset2.Update();
                            isHasParents = true;
                            break;
                        }
                    }
                    else
                    {
                        LogManager.instance.LogWarning(abAss.path + "的依赖资源在加载过程中被销毁了：：" + childAssetName);
                    }
                }
            }
            if (!isHasParents)
            {
                // UpdateBack hands each queued callback its object, but only when the asset is
                // LoadOk.
                abAss.UpdateBack();
                _backListAsset.RemoveAt(0);
            }
        }
        internal void AddLoadAsset(string assetPath)
        {
            // Null or empty paths are ignored, and a path already waiting is not added twice. One
            // entry therefore serves all callbacks queued on that asset.
            if (string.IsNullOrEmpty(assetPath)) return;
            if (_backListAsset == null)
            {
                _backListAsset = new List<string>();
            }
            if (!_backListAsset.Contains(assetPath))
                _backListAsset.Add(assetPath);
        }

        public bool HasAB(string path)
        {
            return _abAssets.ContainsKey(path);
        }

        public ABAsset GetAB(string path)
        {
            return _abAssets.ContainsKey(path) ? _abAssets[path] : null;
        }

        internal void AddAB(string allUrl, ABAsset aba)
        {
            _abAssets[allUrl] = aba;
        }

        /// <summary>
        /// Removes a resource's bundle from the back list so Update does not deliver its callbacks.
        /// The bundle stays registered, and any pending open in the ready queue is left in place.
        /// </summary>
        public void StopLoadAsset(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            // A Contains test, not a prefix test, decides whether the resources root is prepended.
            // Path.Combine may insert a backslash, which the next line turns into a forward slash
            // before the GUID lookup.
            if (!path.Contains(PathData.URL_RESOURCES))
                path = System.IO.Path.Combine(PathData.URL_RESOURCES, path);
            path = path.Replace("\\", "/");
            string keyName = GameVersion.instance.GetGuidName(path);
            if (string.IsNullOrEmpty(keyName))
                return;
            ResVO resVO = GameVersion.instance.GetGameResVOByGuid(keyName);
            if (resVO == null) return;
            string abKey = resVO.realPath;
            if (_abAssets.ContainsKey(abKey))
            {
                ABAsset aba = _abAssets[abKey];
                if (_backListAsset.Contains(abKey))
                    _backListAsset.Remove(abKey);
            }
        }
        internal void DestroyAB(string abPath)
        {
            if (_abAssets.ContainsKey(abPath))
            {
                _abAssets.Remove(abPath);
            }
        }
        public void DestroyAsset(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            if (!path.Contains(PathData.URL_RESOURCES))
                path = System.IO.Path.Combine(PathData.URL_RESOURCES, path);
            path = path.Replace("\\", "/");
            // For paths that are not one-file resources, the GUID lookup uses
            // TypeAB.GetFileABPath, the same mapping LoadAsynAB uses when loading.
            bool isoneFile = TypeAB.isOneFile(path);
            string assetStr = path;
            if (!isoneFile)
                assetStr = TypeAB.GetFileABPath(path);
            string keyName = GameVersion.instance.GetGuidName(assetStr);
            if (string.IsNullOrEmpty(keyName))
                return;
            ResVO resVO = GameVersion.instance.GetGameResVOByGuid(keyName);
            if (resVO == null) return;
            string abKey = resVO.realPath;
            ABAsset aba = null;
            if (_abAssets.ContainsKey(abKey))
            {
                aba = _abAssets[abKey];
            }
            if (aba != null)
            {
                // The ABAsset removes only the object named by this path, and unloads its bundle
                // once its cache is empty.
                aba.Destory(path);
                aba = null;
            }
        }
        public void DestroyAll()
        {
            _readyStartABAsync.Clear();
            // Values are copied to an array first because Destory calls DestroyAB. DestroyAB
            // removes entries from _abAssets, which would break a foreach over the dictionary.
            ABAsset[] abs = new ABAsset[_abAssets.Count];
            int i = 0;
            foreach (var item in _abAssets)
            {
                abs[i] = item.Value;
                i++;
            }
            foreach (ABAsset aba in abs)
            {
                if (aba == null) continue;

                // Assets already torn down through a parent or child earlier in this loop are
                // still in the snapshot and get Destory(null) again. The back list is not cleared;
                // Update drops its stale entries later.
                aba.Destory(null);
            }
            Resources.UnloadUnusedAssets();
        }
    }
}
