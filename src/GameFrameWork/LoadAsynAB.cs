 /*
  * Turns a resource path into an ABAdapter load. The path is resolved through GameVersion to a
  * ResVO whose realPath keys the bundle, and dependencies are registered first. The bundle is then
  * either queued for opening directly or, when zipped and not persistent, sent through
  * DecompressionAndWriteFileUtil, with a CompressVO kept per GUID until DecompressCompeteBack
  * runs. A bundle already registered is reused according to its state. ABAdapter.Update then opens
  * queued bundles and delivers callbacks.
  */
 using System.Collections.Generic;
using System;
using UnityEngine;

namespace GameFrameWork
{
    // 处理具体的异步加载逻辑,包括ab、lua加载
    public class LoadAsynAB
    {
        // 等待压缩资源的具体数据
        private Dictionary<string, CompressVO> _compressvoList = new Dictionary<string, CompressVO>();
        private ABAdapter _abAdapter;

        // 构建，该功能用于处理具体的异步加载逻辑
        public LoadAsynAB(ABAdapter abAdapter)
        {
            _abAdapter = abAdapter;
        }
        // 加载物件
        public void JLoadAsynFromFile(string pathName, Action<UnityEngine.Object, object> action, object parm)
        {
            // assetStr is the object name inside the bundle. For resources that are not one-file,
            // retAssetUrl becomes the bundle path used by every lookup below.
            bool isoneFile = TypeAB.isOneFile(pathName);
            string assetStr = TypeAB.GetFileABName(pathName);
            string retAssetUrl = pathName;
            if (!isoneFile)
                retAssetUrl = TypeAB.GetFileABPath(pathName);
            string guidPath = GameVersion.instance.GetGuidName(retAssetUrl);
            // An unknown resource is answered at once with a null object.
            if (string.IsNullOrEmpty(guidPath))
            {
                LogManager.instance.LogWarning(pathName + "  == 找不到对应ab资源");
                if (action != null) action(null, parm);
                return;
            }
            ResVO resVO = GameVersion.instance.GetResVOByResourcePath(retAssetUrl);
            string retFileParentpath = resVO.realPath;
            if (!_abAdapter.HasAB(retFileParentpath))
            {
                // Dependencies are resolved before the bundle itself, so directly loadable ones
                // enter the ready queue ahead of it.
                string[] retList = LoadDependencies(resVO.wwwPath, retFileParentpath);
                if (resVO.isPersistentFile || !resVO.isZip)
                {
                    AddABAsset(retFileParentpath, retAssetUrl, assetStr, retList, action, parm);
                }
                else
                {
                    // A Decompress placeholder is registered under realPath at once. A second
                    // request for the same bundle finds it with HasAB and joins the CompressVO
                    // through the Decompress case below.
                    if (!_compressvoList.ContainsKey(guidPath))
                    {
                        _abAdapter.AddAB(retFileParentpath, new ABAsset(retFileParentpath));
                        CompressVO compressVO = new CompressVO(retFileParentpath, assetStr, retList, action, parm);
                        _compressvoList.Add(guidPath, compressVO);
                        LoadCompress(guidPath);
                    }
                    else
                    {
                        // In this branch the callback is neither queued nor called.
                        LogManager.instance.LogWarning("JLoadFromAllByName>>has been In compressList::" + guidPath);
                    }
                }
            }
            else
            {
                ABAsset retABAsset = _abAdapter.GetAB(retFileParentpath);
                // Reuse clears the discard mark so GetAssetByName serves the bundle again.
                retABAsset.isDiscard = false;
                if (retABAsset.childList == null)
                {
                    string[] dependenciesList = LoadDependencies(resVO.wwwPath, retFileParentpath);
                    retABAsset.childList = dependenciesList;
                }
                // Adds the request's wwwPath to the parent map, so HasDependencies stays true
                // while this requester holds it.
                retABAsset.AddParent(resVO.wwwPath);
                switch (retABAsset.abState)
                {
                    case ABAsset.ABState.Decompress:
                        // Decompression is still running. The request is added to the pending
                        // CompressVO and replayed into the ABAsset when it finishes.
                        if (!string.IsNullOrEmpty(guidPath) && _compressvoList.ContainsKey(guidPath))
                        {
                            CompressVO compressVO = _compressvoList[guidPath];
                            compressVO.AddAction(assetStr, action, parm);
                        }
                        else
                        {
                            LogManager.instance.LogWarning("LoadOneFile>> not In compressList => " + retFileParentpath);
                        }
                        break;
                    case ABAsset.ABState.Loading:
                        // The request is queued in the ABAsset, and the bundle enters the back
                        // list. ABAdapter delivers it once the bundle and its dependencies are
                        // loaded.
                        retABAsset.GetAssetByName(assetStr, action, parm);
                        _abAdapter.AddLoadAsset(retFileParentpath);
                        break;
                    case ABAsset.ABState.LoadOk:
                        retABAsset.GetAssetByName(assetStr, action, parm);
                        break;
                }
            }
        }
        // 读取ab依赖文件列表（内含递归到最底层结构的读取器）
        private string[] LoadDependencies(string guidPath, string parentUrl)
        {
            // Each entry is rewritten in place from a bundle name to its ResVO.realPath, so the
            // returned array, used as childList, holds ABAdapter keys. New dependencies get
            // parentUrl as their parent. Zipped ones also get a Decompress placeholder and a
            // CompressVO keyed by bundle name.
            string[] dependencies = AssetManager.GetAllDependencies(guidPath);
            for (int i = 0; i < dependencies.Length; i++)
            {
                
                string keyName = PathData.GetBundleName(dependencies[i]);
                ResVO resVO = GameVersion.instance.GetGameResVOByGuid(keyName);
                dependencies[i] = resVO.realPath;
                if (!_abAdapter.HasAB(dependencies[i]))
                {
                    if ((resVO.isPersistentFile || !resVO.isZip))
                    {
                        AddDependenciesAsset(dependencies[i], parentUrl);
                    }
                    else
                    {
                        if (!_compressvoList.ContainsKey(keyName))
                        {
                            _abAdapter.AddAB(dependencies[i], new ABAsset(dependencies[i]));
                            CompressVO compressVO = new CompressVO(dependencies[i], parentUrl, null);
                            _compressvoList.Add(keyName, compressVO);
                            LoadCompress(keyName);
                        }
                        else
                        {
                            LogManager.instance.LogWarning("has been In compress::" + keyName);
                        }
                    }
                }
                else
                {
                    ABAsset tABAsset = _abAdapter.GetAB(dependencies[i]);
                    // An already registered dependency is kept alive by clearing its discard mark
                    // and adding this parent.
                    tABAsset.isDiscard = false;
                    tABAsset.AddParent(parentUrl);
                }
            }
            return dependencies;
        }
        // 启动解压方式读取资源
        private void LoadCompress(string guidName)
        {
            ResVO resVO = GameVersion.instance.GetGameResVOByGuid(guidName);
            // A ResVO that is missing or has no name is only logged, and its CompressVO stays in
            // _compressvoList.
            if ((resVO != null) && (!string.IsNullOrEmpty(resVO.name)))
            {
                DecompressionAndWriteFileUtil.instance.AddDecompressFile(resVO, DecompressCompeteBack);
            }
            else
            {
                LogManager.instance.LogWarning("LoadAsynAB.LoadCompress>>load and compress is null ::" + guidName);
            }
        }
        // 保存解压好的资源
        private void DecompressCompeteBack(string srcFileName, ResVO resVO)
        {
            if (resVO == null)
            {
                LogManager.instance.LogWarning("LoadAsynAB.LoadCompeteBack>> ResVO is null");
            }
            else if (!_compressvoList.ContainsKey(resVO.guidName))
            {
                LogManager.instance.LogWarning("LoadAsynAB.LoadCompeteBack>>ResVO is not in compressList :: " + resVO.guidName);
            }
            else
            {
                CompressVO compressVO = _compressvoList[resVO.guidName];
                // Removing the entry first means a repeated completion for the same GUID is only
                // logged.
                _compressvoList.Remove(resVO.guidName);
                if (compressVO == null)
                {
                    LogManager.instance.LogWarning("LoadAsynAB.LoadCompeteBack>>_compressvoList.CompressVO is null :: " + resVO.guidName);
                }
                else
                {
                    if (!compressVO.isDependencies)
                    {
                        ABAsset tABAsset = _abAdapter.GetAB(compressVO.pathGUId);
                        // InitAssetData(null, null) moves the placeholder to Loading, so the
                        // replayed requests below are queued inside the ABAsset rather than
                        // delivered.
                        tABAsset.InitAssetData(null, null);
                        tABAsset.SetIsDependencies(compressVO.isDependencies);
                        tABAsset.childList = compressVO.childList;
                        for (int i = 0; i < compressVO.parms.Count; i++)
                        {
                            tABAsset.GetAssetByName(compressVO.names[i], compressVO.actions[i], compressVO.parms[i]);
                        }
                        // ABAdapter then opens the bundle and delivers the replayed requests.
                        _abAdapter.AddLoadAsset(compressVO.pathGUId);
                        _abAdapter.AddReadyStartAb(compressVO.pathGUId);
                    }
                    else
                    {
                        // A decompressed dependency is registered or reset, then queued for
                        // opening like an unzipped one.
                        AddDependenciesAsset(compressVO.pathGUId, compressVO.parentUrl);
                    }
                }
            }
        }
        //添加依赖文件到进行贮存
        private void AddDependenciesAsset(string pathGUId, string parentUrl)
        {
            ABAsset tABAsset;
            // An existing entry, such as a Decompress placeholder, is reset to Loading with its
            // discard mark cleared. SetIsDependencies(true) adds no self-parent, so only parentUrl
            // keeps it referenced.
            if (_abAdapter.HasAB(pathGUId))
            {
                tABAsset = _abAdapter.GetAB(pathGUId);
                tABAsset.isDiscard = false;
                tABAsset.InitAssetData(null, null);
                tABAsset.SetIsDependencies(true);
            }
            else
            {
                tABAsset = new ABAsset(pathGUId, true, null);
                _abAdapter.AddAB(pathGUId, tABAsset);
            }
            tABAsset.AddParent(parentUrl);
            _abAdapter.AddReadyStartAb(pathGUId);
        }
        //添加需要进行贮存的loadasset
        private void AddABAsset(string pathGUId, string assetName, string name, string[] list, Action<UnityEngine.Object, object> action, object parm)
        {
            // The new asset lists itself as parent and starts in Loading, so the request below is
            // queued rather than delivered. The back list and ready queue then let ABAdapter open
            // the bundle and deliver.
            ABAsset tABAsset = new ABAsset(pathGUId, false, null);
            tABAsset.childList = list;
            _abAdapter.AddAB(pathGUId, tABAsset);
            tABAsset.GetAssetByName(name, action, parm);
            _abAdapter.AddLoadAsset(pathGUId);
            _abAdapter.AddReadyStartAb(pathGUId);
        }
    }
}
