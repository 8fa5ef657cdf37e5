/*
 * Runs the hot-update version check through a shared instance. GetServerVersionTime downloads the
 * server's version-time text. GetServerVersion then downloads the manifest named after
 * GameVersion's serverVersionTime. CheckHotUpdateRes compares that manifest with the current and
 * stream manifests by abHashStr to build the download list (_resList) and the deletion list
 * (_delList). ResVO entries gathered with AddResVO and AddNotABResVO form _resText, whose text
 * becomes the saved version file. Failed downloads are reported through the GAME_UPDATE_ERROR
 * event, not the callbacks.
 */
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;
using System.Collections;

namespace GameFrameWork
{
    // 资源更新基类，用于管理资源更新过程中需要的资源、版本数据、版本更新逻辑等数据
    public class ResUpdate
    {
        // 版本时间地址
        private string _serverVersionTimeUrl;
        private Action<string> _completeServerVersion;

        // 版本数据地址
        private string _serverVersionPath;
        private Action<Dictionary<string, ResVO>> _serverVersionPathBack;

        // 供更新的资源列表
        private Dictionary<string, ResVO> _resList = new Dictionary<string, ResVO>();
        // 供删除的资源列表
        private Dictionary<string, ResVO> _delList = new Dictionary<string, ResVO>();

        // 用于记录解压后的所有资源数据
        private ResText _resText = new ResText();

        public static readonly ResUpdate instance = new ResUpdate();

        public ResUpdate()
        {

        }
        // 更新初始化逻辑
        public void Init()
        {
            // Clears both lists and the collected version text. URLs and callbacks from earlier
            // requests are kept.
            _resList.Clear();
            _delList.Clear();
            _resText = new ResText();
        }
        // 初始化用于写到磁盘上的版本数据
        public void InitPersistentVersionData(string versionStr)
        {
            _resText.SetData(versionStr);
        }
        // 版本更新结束后更新当前版本
        public void UpdateCurVersioConfig()
        {
            GameVersion.instance.InitCurVersionVO(_resText.text);
        }
        // 热更新后续工作（删除本地无用版本内容、保存版本信息等内容）
        public void HotUpdateEnd()
        {
            // Every file named by a ResVO in _delList is removed from the uncompressed folder,
            // then the compressed location is deleted.
            if ((_delList != null) && (_delList.Count > 0))
            {
                foreach (string key in _delList.Keys)
                {
                    ResVO value = _delList[key];

                    if (value != null)
                    {
                        PersistentFileUtil.DeleteFile(PathData.URL_UNCOMPRESS_ASSET + "/" + value.guidName);
                    }
                }
            }
            PersistentFileUtil.DeleteFile(PathData.URL_COMPRESS_ASSET);
			
            // 保存版本文件
            SaveVersionFile(true);
            // Reloading the current version after the save makes GameVersion match what was just
            // written.
            UpdateCurVersioConfig();
            // 保存服务器版本时间数据，用于下次快速判断时候发生版本更新
            PersistentFileUtil.WriteFile(PathData.URL_UNCOMPRESS_ASSET + "/" + GameVersion.VERSION_TIME_NAME, GameVersion.instance.serverVersionTime);
            Debug.Log("热更新完毕");
        }

        //添加资源数据
        public void AddResVO(ResVO resVO)
        {
            _resText.AddResVO(resVO);
        }

        //添加非AB资源数据
        public void AddNotABResVO(ResVO resVO)
        {
            _resText.AddNotABResVO(resVO);
        }
        //保存版本文件
        public void SaveVersionFile(bool isRightNow = false)
        {
            if ((_resText != null))
            {
                string sql = _resText.text;
                // Empty version text writes nothing. Otherwise isRightNow writes the file at once,
                // and false hands it to DecompressionAndWriteFileUtil's queue.
                if (string.IsNullOrEmpty(sql)) return;
                if (isRightNow)
                {
                    PersistentFileUtil.WriteFile(PathData.URL_UNCOMPRESS_ASSET + "/" + GameVersion.VERSION_NAME, sql);
                }
                else
                {
                    DecompressionAndWriteFileUtil.instance.AddVersionSave(sql);
                }
                
            }
        }

        // 获取服务器上有关版本信息的文件数据
        public void GetServerVersionTime(string url, Action<string> completeFunc)
        {
            _completeServerVersion = completeFunc;
            _serverVersionTimeUrl = url;
            // With no URL, the callback receives null synchronously and nothing is downloaded.
            if (!string.IsNullOrEmpty(_serverVersionTimeUrl))
            {
                AssetManager.gameStartMono.StartCoroutine(WWWVersionTime());
            }
            else
            {
                if (_completeServerVersion != null)
                {
                    _completeServerVersion(null);
                }
            }
        }

        private IEnumerator WWWVersionTime()
        {
            // DateTime.Now.Ticks adds a query value that differs on each request, so an HTTP cache
            // cannot return an older copy.
            WWW www = new WWW(_serverVersionTimeUrl + "?version=" + DateTime.Now.Ticks);
            yield return www;
            // Success needs no error and a non-empty body. An empty body with no error is reported
            // as an error event with an empty message.
            if (string.IsNullOrEmpty(www.error) && www.bytes.Length > 0)
            {
                byte[] bytes = www.bytes;
                string content = Encoding.UTF8.GetString(www.bytes);
                www.Dispose();
                www = null;
                if (_completeServerVersion != null)
                {
                    _completeServerVersion(content);
                }
            }
            else
            {
                string error = www.error;
                if (error == null || error == string.Empty)
                {
                    error = string.Empty;
                }
                else
                {
                    error = "version:" + error;
                }
                // The prefix does not stop the substring tests: "version:Unable to resolve host"
                // still becomes "-10", and a connection timeout becomes "-9". Other messages are
                // sent as prefixed text, and the completion callback is not called.
                if (error.IndexOf("Unable to resolve host") >= 0)
                {
                    error = "-10";
                }
                else if (error.IndexOf("Connection time out") >= 0)
                {
                    error = "-9";
                }
                www.Dispose();
                www = null;
                EventManager.instance.SendEvent("GAME_UPDATE_ERROR", null, error);
            }
        }

        //获取服务器文件数据
        public void GetServerVersion(string serverVersionPath, Action<Dictionary<string, ResVO>> serverVersionPathBack)
        {
            _serverVersionPath = serverVersionPath;
            _serverVersionPathBack = serverVersionPathBack;
            // This checks the version-time URL, not serverVersionPath, so GetServerVersionTime
            // must have been given a non-empty URL first. Otherwise the callback gets null without
            // a download.
            if (!string.IsNullOrEmpty(_serverVersionTimeUrl))
            {
                AssetManager.gameStartMono.StartCoroutine(WWWServerVersion());
            }
            else
            {
                if (_serverVersionPathBack != null)
                    _serverVersionPathBack(null);
            }
        }

        private IEnumerator WWWServerVersion()
        {
            // Every ".txt" in the path is replaced by "_" plus vesionForNum of the server version
            // time, then ".txt". For example, "ver.txt" becomes "ver_N.txt", where N is that
            // method's result.
            string serverVersionZip = _serverVersionPath.Replace(".txt", "_" + GameVersion.instance.vesionForNum(GameVersion.instance.serverVersionTime) + ".txt");
            WWW resWWW = new WWW(serverVersionZip + "?version=" + DateTime.Now.Ticks);
            yield return resWWW;
            if (string.IsNullOrEmpty(resWWW.error) && resWWW.bytes.Length > 0)
            {
                // Order matters here. The server manifest is set, the current version is rebuilt
                // from _resText, and only then are they compared. The callback receives the
                // resulting _resList.
                GameVersion.instance.InitServerVersionVO(resWWW.text);
                UpdateCurVersioConfig();
                CheckHotUpdateRes();
                resWWW.Dispose();
                resWWW = null;

                if (_serverVersionPathBack != null)
                    _serverVersionPathBack(_resList);
            }
            else
            {
                string error = resWWW.error;
                if (error == null || error == string.Empty)
                {
                    error = string.Empty;
                }
                else
                {
                    error = "versionTime:" + error;
                }
                resWWW.Dispose();
                resWWW = null;
                // Only host-resolution failures get a code here ("-11"); timeouts are sent as the
                // prefixed message.
                if (error.IndexOf("Unable to resolve host") >= 0)
                {
                    error = "-11";
                }
                EventManager.instance.SendEvent("GAME_UPDATE_ERROR", null, error);
            }
        }

        // 检查需要更新的版本数据
        private void CheckHotUpdateRes()
        {
            // Each server key is compared with the current manifest if it has the key, otherwise
            // with the stream manifest. Example: current hash a and server hash b, so the key is
            // listed. No current entry and a matching stream hash, so it is skipped. In neither
            // manifest, so it is listed.
            _resList = new Dictionary<string, ResVO>();
            foreach (string key in GameVersion.instance.GetServerResVOKeys())
            {
                ResVO _curResVO = GameVersion.instance.GetCurResVO(key);
                ResVO _serverResVO = GameVersion.instance.GetServerResVO(key);
                if (_curResVO != null)
                {
                    if (_serverResVO.abHashStr != _curResVO.abHashStr)
                    {
                        _resList[key] = _serverResVO;                       
                    }
                }
                else
                {
                    ResVO _streamResVO = GameVersion.instance.GetStreamResVO(key);
                    if (_streamResVO == null || _serverResVO.abHashStr != _streamResVO.abHashStr)
                    {
                        _resList[key] = _serverResVO;
                    }
                }
            }
            // Non-AB entries follow the same rule and go into the same dictionary.
            foreach (string key in GameVersion.instance.GetServerNotABResVOKeys())
            {
                ResVO _curResVO = GameVersion.instance.GetCurNotABResVO(key);
                ResVO _serverResVO = GameVersion.instance.GetServerNotABResVO(key);
                if (_curResVO != null)
                {
                    if (_serverResVO.abHashStr != _curResVO.abHashStr)
                    {
                        _resList[key] = _serverResVO;
                    }
                }
                else
                {
                    ResVO _streamResVO = GameVersion.instance.GetStreamNotABResVO(key);
                    if (_streamResVO == null || _serverResVO.abHashStr != _streamResVO.abHashStr)
                    {
                        _resList[key] = _serverResVO;
                    }
                }
            }

            // 根据更新列表，重新整理本地多余数据
            ResetDeleteFile();
        }

        // 根据更新列表，重新整理本地多余数据
        private void ResetDeleteFile()
        {
            // Only AB keys present locally but absent on the server are marked, and HotUpdateEnd
            // deletes their files. Non-AB entries are never added here.
            _delList = new Dictionary<string, ResVO>();
            foreach (string key in GameVersion.instance.GetCurResVOKeys())
            {
                if (GameVersion.instance.GetServerResVO(key) == null)
                {
                    _delList[key] = GameVersion.instance.GetCurResVO(key);
                }
            }
        }
    }
}
