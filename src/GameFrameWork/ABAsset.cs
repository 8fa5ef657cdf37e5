/*
 * Wraps one asset bundle through three states: Decompress while its archive is unpacked, Loading
 * until a bundle or finished request exists, and LoadOk. Objects taken from the bundle are cached
 * by name. Requests made before LoadOk wait in three parallel lists until ABAdapter calls
 * UpdateBack. A parent map and childList link bundles. Destory unloads a bundle only once its
 * cache is empty, then unlinks it from its dependencies, destroys those left without parents, and
 * destroys its still-registered parents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

namespace GameFrameWork
{
    // ab协程加载器utility.pak中的文件可读取、缓存
    public class ABAsset
    {
        internal enum ABState
        {
            Decompress,
            Loading,
            LoadOk
        }
        internal ABAsset.ABState abState;
        /// <summary>
        /// Set by Destory once the cache is empty. It blocks later lookups and makes ActionLoading
        /// destroy the bundle as soon as loading finishes. LoadAsynAB resets it when the bundle is
        /// requested again.
        /// </summary>
        internal bool isDiscard;

        // 处理异步加载资源的方式
        public ABAsset(string path)
        {
            // Placeholder registered while a zipped bundle is decompressed. It holds no bundle or
            // request until InitAssetData runs.
            _path = path;
            abState = ABAsset.ABState.Decompress;
        }
        public ABAsset(string path, bool isDependencies, AssetBundleCreateRequest request)
        {
            _path = path;
            InitAssetData(request, null);
            SetIsDependencies(isDependencies);
        }
        public ABAsset(string path, AssetBundle ab, bool isDependencies)
        {
            _path = path;
            InitAssetData(null, ab);
            SetIsDependencies(isDependencies);
        }
        /// <summary>
        /// A bundle loaded for its own sake lists itself in the parent map, so HasDependencies
        /// stays true after other parents are removed. Dependency bundles get their parents from
        /// callers through AddParent.
        /// </summary>
        public void SetIsDependencies(bool isDependencies)
        {
            if (!isDependencies)
            {
                AddParent(_path);
            }
        }
        /// <summary>
        /// The state follows only whether a bundle was given. InitAssetData(null, null) sets
        /// Loading, the state a bundle has while it waits in ABAdapter's ready queue.
        /// </summary>
        internal void InitAssetData(AssetBundleCreateRequest request, AssetBundle ab)
        {
            _assetbundle = ab;
            _abRequest = request;
            if (_assetbundle == null)
            {
                abState = ABAsset.ABState.Loading;
            }
            else
            {
                abState = ABAsset.ABState.LoadOk;
            }
        }
        private void InitAssetBundle()
        {
            if (_assetbundle == null && _abRequest != null)
            {
                if (_abRequest.isDone)
                {
                    _assetbundle = _abRequest.assetBundle;
                }
            }
        }
        internal void AddParent(string parentName)
        {
            _parentMap[parentName] = parentName;
        }
        internal void AddParentSelf(string wwwPath)
        {
            _parentMap[_path] = _path;

            if (childList == null)
            {
                // Dependency names are replaced in place by their ResVO.realPath, so childList
                // holds ABAdapter keys. Each already-registered dependency gets this bundle as a
                // parent. The list is built only once.
                string[] dependencies = AssetManager.GetAllDependencies(wwwPath);
                for (int i = 0; i < dependencies.Length; i++)
                {
                    string childName = PathData.GetBundleName(dependencies[i]);
                    ResVO resVO = GameVersion.instance.GetGameResVOByGuid(childName);
                    dependencies[i] = resVO.realPath;
                    if (AssetManager.HasAB(dependencies[i]))
                    {
                        ABAsset tABAsset = AssetManager.GetAB(dependencies[i]);
                        tABAsset.AddParent(_path);
                    }
                }
                childList = dependencies;
            }
        }
        private void RemoveParent(string parentName)
        {
            if (_parentMap.ContainsKey(parentName))
            {
                _parentMap.Remove(parentName);
            }
            // When the last parent goes, CommonAssetManager is told. Destory then checks
            // HasDependencies to decide whether this child is destroyed too.
            if (!HasDependencies())
            {
                CommonAssetManager.AbAssetFree(this);
            }
        }
        public bool HasDependencies()
        {
            return _parentMap.Count > 0;
        }
        internal void Update()
        {
            ActionLoading();
        }
        internal void UpdateBack()
        {
            if (abState != ABAsset.ABState.LoadOk)
            {
                return;
            }
            // The three lists are copied and cleared before any callback runs, so a callback that
            // queues a new request does not change the lists being walked. Index i in each copy
            // belongs to the same request.
            Action<UnityEngine.Object, object>[] actionBacks = _actionBacks.ToArray();
            _actionBacks.Clear();
            object[] parms = _parms.ToArray();
            _parms.Clear();
            string[] assetNames = _assetNames.ToArray();
            _assetNames.Clear();
            for (int i = 0; i < actionBacks.Length; i++)
            {
                Action<UnityEngine.Object, object> action = actionBacks[i];
                if (action == null)
                {
                    continue;
                }
                object parm = parms[i];
                string name = assetNames[i];
                action(GetAssetByName(name), parm);
            }
        }
        private void ActionLoading()
        {
            if (abState != ABAsset.ABState.Loading)
            {
                return;
            }
            // Loading ends when objects were already cached by another path, or when the async
            // request is done. With neither, as after InitAssetData(null, null), nothing changes
            // until ABAdapter's ready queue supplies a bundle or request.
            if (_assets.Count > 0)
            {
                // 已经从其他加载回调加载好了
                abState = ABAsset.ABState.LoadOk;
                CommonAssetManager.AbAssetLoad(this);
                if (isDiscard)
                {
                    Destory(null);
                }
            }
            else
            {
                if (_abRequest != null)
                {
                    if (_abRequest.isDone)
                    {
                        abState = ABAsset.ABState.LoadOk;
                        CommonAssetManager.AbAssetLoad(this);
                        if (isDiscard)
                        {
                            Destory(null);
                        }
                    }
                }
            }
        }

        internal IEnumerator GetAssetByNameAsync(string name, Action<UnityEngine.Object, object> action, object parm)
        {
            UnityEngine.Object backAsset = null;
            if (string.IsNullOrEmpty(name))
            {
                LogManager.instance.LogWarning("从ABAsset中获取的资源名称为空！");
                yield break;
            }
            if (_assets.ContainsKey(name))
            {
                backAsset = _assets[name];
            }
            if (isDiscard)
            {
                LogManager.instance.LogWarning("请不要重被废弃的ABAsset中获取资源：" + name);
                yield break;
            }
            InitAssetBundle();
            // Names containing .unity are not loaded from the bundle, so the callback gets only a
            // cached object or null.
            if (!name.Contains(".unity"))
            {
                AssetBundleRequest abRequest = _assetbundle.LoadAssetAsync(name);
                yield return abRequest;
                backAsset = abRequest.asset;
            }
            if (backAsset != null)
            {
                _assets[name] = backAsset;
            }
            action(backAsset, parm);
        }

        internal UnityEngine.Object GetAssetByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                LogManager.instance.LogWarning("从ABAsset中获取的资源名称为空！");
                return null;
            }
            UnityEngine.Object retAsset = null;
            // The cache is checked before isDiscard, so objects cached earlier are still returned
            // from a discarded asset.
            if (_assets.ContainsKey(name))
            {
                retAsset = _assets[name];
                return retAsset;
            }
            if (isDiscard)
            {
                LogManager.instance.LogWarning("请不要重被废弃的ABAsset中获取资源：" + name);
                return null;
            }
            InitAssetBundle();
            if (!name.Contains(".unity"))
            {
                retAsset = _assetbundle.LoadAsset(name);
            }
            // TextAsset results are returned without caching, so each request loads them from the
            // bundle again. Every other result, null included, is cached, and a cached null is
            // later returned without touching the bundle.
            if (retAsset is TextAsset)
            {
                return retAsset;
            }
            _assets.Add(name, retAsset);
            return retAsset;
        }
        internal void GetAssetByName(string name, Action<UnityEngine.Object, object> action, object parm)
        {
            if (abState == ABAsset.ABState.LoadOk)
            {
                if (action == null)
                {
                    return;
                }
                action(GetAssetByName(name), parm);
            }
            else
            {
                // Before LoadOk the request is queued, null callbacks included. ActionLoading may
                // switch the state to LoadOk but does not deliver; delivery waits for UpdateBack.
                _actionBacks.Add(action);
                _parms.Add(parm);
                _assetNames.Add(name);
                ActionLoading();
            }
        }
        internal void Destory(string assetPath)
        {
            // Null clears the whole cache. string.Empty, passed when a dependency loses its last
            // parent, removes nothing. Any other path removes the object named by
            // TypeAB.GetFileABName. Example: with two cached objects, the first named call stops
            // at the count check and the second goes on to teardown.
            if (assetPath == null)
            {
                _assets.Clear();
            }
            else
            {
                if (assetPath != string.Empty)
                {
                    string assetName = TypeAB.GetFileABName(assetPath);
                    _assets.Remove(assetName);
                }
            }
            if (_assets.Count > 0)
            {
                return;
            }
            isDiscard = true;

            // A bundle still waiting to be opened is dropped from the ready queue and set to
            // LoadOk, so teardown proceeds without ever opening it.
            if (AssetManager.abAdapter.isReadyStartAb(_path))
            {
                AssetManager.abAdapter.removeReadyStartAb(_path);
                abState = ABAsset.ABState.LoadOk;
            }
            // A bundle still loading is only marked discarded; ActionLoading calls Destory(null)
            // when it finishes.
            if (abState != ABAsset.ABState.LoadOk)
            {
                return;
            }

            InitAssetBundle();
            // The key is removed before recursing, so HasAB checks in children and parents skip
            // this bundle. Unload(true) also destroys objects already loaded from it.
            AssetManager.abAdapter.DestroyAB(_path);
            if (_assetbundle != null) { 
                _assetbundle.Unload(true);
                _assetbundle = null;
            }
            _abRequest = null;
            _actionBacks.Clear();
            _parms.Clear();
            _assetNames.Clear();
            if (childList != null && childList.Length > 0)
            {
                for (int i = 0; i < childList.Length; i++)
                {
                    string childPath = childList[i];
                    // A dependency that is no longer registered is skipped; the rest are still
                    // released.
                    if (!AssetManager.HasAB(childPath))
                    {
                        continue;
                    }
                    ABAsset childAsset = AssetManager.GetAB(childPath);
                    childAsset.RemoveParent(_path);
                    if (childAsset.HasDependencies())
                    {
                        continue;
                    }
                    childAsset.Destory(string.Empty);
                }
                childList = null;
            }
            // Keys are copied because a parent's Destory walks its children and calls RemoveParent
            // on this asset, which changes _parentMap. This bundle's own key is skipped because
            // DestroyAB has already removed it.
            string[] arrParm = _parentMap.Keys.ToArray();
            foreach (string parentPath in arrParm)
            {
                if (!AssetManager.HasAB(parentPath))
                {
                    continue;
                }
                ABAsset parentAsset = AssetManager.GetAB(parentPath);
                parentAsset.Destory(null);
                parentAsset = null;
            }
            _parentMap.Clear();
        }
        internal string[] childList
        {
            get
            {
                return _childList;
            }
            set
            {
                _childList = value;
            }
        }
        public string path
        {
            get
            {
                return _path;
            }
        }
        /// <summary>
        /// Reports the async request's progress. A bundle opened with LoadFromFile, or not yet
        /// started, reports 0.
        /// </summary>
        public float progress
        {
            get
            {
                if (_abRequest != null)
                {
                    return _abRequest.progress;
                }
                return 0f;
            }
        }

        private AssetBundle _assetbundle;
        private AssetBundleCreateRequest _abRequest;
        private string[] _childList;
        private Dictionary<string, UnityEngine.Object> _assets = new Dictionary<string, UnityEngine.Object>();
        private Dictionary<string, string> _parentMap = new Dictionary<string, string>();
        private string _path = string.Empty;
        private List<string> _assetNames = new List<string>();
        private List<Action<UnityEngine.Object, object>> _actionBacks = new List<Action<UnityEngine.Object, object>>();
        private List<object> _parms = new List<object>();
    }
}
