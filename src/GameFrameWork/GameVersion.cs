/*
 * Tracks three versions of the game's asset manifest: the one packaged in the build, the one
 * installed in persistent storage and one supplied by the server. Each version is held as
 * dictionaries of ResVO keyed by path, with separate dictionaries for AssetBundle and
 * non-AssetBundle entries. InitGameVersionConfig must run first. It compares the packaged and
 * persisted version times, wipes persisted assets when a full reinstall is needed, and fills the
 * packaged and current dictionaries that the lookups search, usually current first with packaged
 * as fallback. Version strings are compared by turning their dot-separated parts into one number,
 * and a second section picks the C# assembly version and removes a persisted DLL the packaged one
 * has overtaken.
 */
using GameFrameWork;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameFrameWork
{
    public class GameVersion
    {
        /// <summary>
        /// The .txt extension is stripped before each Resources.Load call, which takes names
        /// without extension, while persistent-storage paths append the full name.
        /// </summary>
        public static string VERSION_TIME_NAME = "VersionTime.txt";
        public static string VERSION_NAME = "Version.txt";


        /// <summary>
        /// Shared instance that the code below goes through; its dictionaries and version strings
        /// carry state from InitGameVersionConfig into every later lookup.
        /// </summary>
        public static readonly GameVersion instance = new GameVersion();
        /// <summary>
        /// Set to true by InitGameVersionConfig only when it chooses a full reinstall, reset to
        /// false at the start of each call, and read through IsNewApp.
        /// </summary>
        private bool _isNewApp = false;

        /// <summary>
        /// Set by InitCSVersion to the result of CheckAndDelDLL, which is true when a persisted
        /// hot-update DLL was found and deleted.
        /// </summary>
        public bool restart = false;

        /// <summary>
        /// Assigned only while still empty, so after repeated InitGameVersionConfig calls it keeps
        /// the first current version time seen in the process.
        /// </summary>
        public string oldVersionTime = string.Empty;

        /// <summary>
        /// Compared against curVersionTime by isNeedServerDown; this class reads it but never
        /// assigns it.
        /// </summary>
        public string serverVersionTime = string.Empty;

        public string curVersionTime = string.Empty;

        /// <summary>
        /// Raw text of the packaged VersionTime file, refreshed each time that file is loaded; the
        /// reinstall check compares it against curVersionTime.
        /// </summary>
        public string resVersionTime = string.Empty;
        /// <summary>
        /// An entry in the current dictionary counts as already installed: the "need compress"
        /// methods return only packaged entries whose key is missing here.
        /// </summary>
        Dictionary<string, ResVO> _curVersionConfigDic = new Dictionary<string, ResVO>();//ResVO 配置
        Dictionary<string, ResVO> _resVersionConfigDic = new Dictionary<string, ResVO>();//version.txt ResVO 配置
        Dictionary<string, ResVO> _serverVersionConfigDic = new Dictionary<string, ResVO>();//serverversion.txt ResVO 配置
        Dictionary<string, ResVO> _curNotABVersionConfigDic = new Dictionary<string, ResVO>();//ResVO 非AB包资源 配置
        Dictionary<string, ResVO> _resNotABVersionConfigDic = new Dictionary<string, ResVO>();//version.txt ResVO  非AB包资源 配置
        Dictionary<string, ResVO> _serverNotABVersionConfigDic = new Dictionary<string, ResVO>();//serverversion.txt ResVO  非AB包资源 配置

        /// <summary>
        /// Each Get*NotABVOList method copies the dictionary values into a new array, so the caller
        /// gets a snapshot that later changes to the dictionary do not alter; an empty dictionary
        /// gives an empty array.
        /// </summary>
        public ResVO[] GetResNotABVOList()
        {
            ResVO[] resVOList = new ResVO[_resNotABVersionConfigDic.Count];
            _resNotABVersionConfigDic.Values.CopyTo(resVOList, 0);
            return resVOList;
        }

        public ResVO[] GetCurNotABVOList()
        {
            ResVO[] resVOList = new ResVO[_curNotABVersionConfigDic.Count];
            _curNotABVersionConfigDic.Values.CopyTo(resVOList, 0);
            return resVOList;
        }

        public ResVO[] GetServerNotABVOList()
        {
            ResVO[] resVOList = new ResVO[_serverNotABVersionConfigDic.Count];
            _serverNotABVersionConfigDic.Values.CopyTo(resVOList, 0);
            return resVOList;
        }

        public bool isNeedServerDown
        {
            get
            {
                // False when either time is missing; otherwise true only when the server number is
                // strictly larger, so equal versions need no download.
                if (string.IsNullOrEmpty(serverVersionTime) || string.IsNullOrEmpty(curVersionTime))
                {
                    return false;
                }
                else
                {
                    return (VesionForLong(serverVersionTime) > VesionForLong(curVersionTime));
                }
            }
        }

        public bool GetNeedServerDown(string nowVersionTime)
        {
            // Same test as isNeedServerDown, but with a caller-supplied time in place of
            // serverVersionTime.
            if (string.IsNullOrEmpty(nowVersionTime) || string.IsNullOrEmpty(curVersionTime))
            {
                return false;
            }
            else
            {
                return (VesionForLong(nowVersionTime) > VesionForLong(curVersionTime));
            }
        }

        /// <summary>
        /// Turns a dotted version into an int where each part is a base-10000 digit with the first
        /// part most significant, so "1.2" gives 1*10000 + 2 = 10002. The order of results follows
        /// the order of the parts only while each part stays below 10000.
        /// </summary>
        public int vesionForNum(string verString)
        {
            int num = 0;
            if (!string.IsNullOrEmpty(verString))
            {
                verString = verString.Trim();
                // Splits on '.', and whitespace around each part is trimmed before
                // Convert.ToInt32.
                string[] values = verString.Split(".".ToCharArray());
                for (int i = values.Length, j = 0; j < i; j++)
                {
		            string verStringItem = values[j];
                    int num1 = 0;
                    try
                    {
                        num1 = Convert.ToInt32(verStringItem.Trim());
                    }
                    catch (Exception ex)
                    {
                        // Resetting num discards the parts already added, so one bad part anywhere
                        // makes the whole result 0.
                        num = 0;
                        LogManager.instance.LogInfo("GameVersion.vesionForNum版本号解析出现错误：" + verString + "," + ex.Message + "," + ex.StackTrace);
                        break;
                    }
                    // The weight is 10000 raised to the number of parts after this one, so with
                    // three parts the first is multiplied by 10000^2.
                    num = ((int)Math.Pow(10000, i - j - 1)) * num1 + num;
                }
            }
            if (num == 0)
            {
                return 0;
            }
            return num;
        }

        /// <summary>
        /// Long version of vesionForNum, used for every comparison in this class: "1.2.3" gives
        /// 1*10000^2 + 2*10000 + 3 = 100020003. Null or empty gives 0, and a part that is not an
        /// integer logs and returns 0, so an unparseable version compares below any version with a
        /// positive part.
        /// </summary>
        private long VesionForLong(string verString)
        {
            long num = 0;
            if (!string.IsNullOrEmpty(verString))
            {
                string[] values = verString.Trim().Split(".".ToCharArray());
                for (int i = values.Length, j = 0; j < i; j++)
                {
                    int num1 = 0;
                    try
                    {
                        num1 = Convert.ToInt32(values[j].Trim());
                    }
                    catch (Exception ex)
                    {
                        LogManager.instance.LogInfo("GameVersion.vesionForNum版本号解析出现错误：" + verString + "," + ex.Message + "," + ex.StackTrace);
                        return 0;
                    }
                    num = ((long)Math.Pow(10000, i - j - 1)) * num1 + num;
                }
            }
            return num;
        }

        public bool IsNewApp()
        {
            return _isNewApp;
        }

        /// <summary>
        /// Reloads the packaged VersionTime text into resVersionTime and returns it in int form; if
        /// the file is missing, the previous resVersionTime is converted instead, which gives 0
        /// while it is still empty.
        /// </summary>
        public int GetResourceVersionTime()
        {
            #region
            string noTypeString = VERSION_TIME_NAME.Replace(".txt", string.Empty);
            TextAsset TxtFile = Resources.Load(noTypeString) as TextAsset;
            if (TxtFile != null)
            {
                this.resVersionTime = TxtFile.text;
            }
            return vesionForNum(this.resVersionTime);
            #endregion
        }

        /// <summary>
        /// 获取资源版本号（带版本号文本）
        /// </summary>
        /// <returns></returns>
        public string GetResourceVersion()
        {
            #region
            // Same load as GetResourceVersionTime; when the file is missing, the previous
            // resVersionTime is returned unchanged.
            string noTypeString = VERSION_TIME_NAME.Replace(".txt", string.Empty);
            TextAsset TxtFile = Resources.Load(noTypeString) as TextAsset;
            if (TxtFile != null)
            {
                this.resVersionTime = TxtFile.text;
            }
            return this.resVersionTime;
            #endregion
        }

        /// <summary>
        /// Parses the packaged Version file into a fresh dictionary without touching the stored
        /// dictionaries; a missing file or bad JSON yields an empty dictionary, because
        /// ConvertGameVersionString returns null on failure and ConvertResVO maps null to empty.
        /// </summary>
        public Dictionary<string, ResVO> GetResourceByVersionTxt()
        {
            #region version.txt
            string noTypeString = VERSION_NAME.Replace(".txt", string.Empty);
            TextAsset versionTxtFile = Resources.Load(noTypeString) as TextAsset;
            string versionTxt = string.Empty;
            if (versionTxtFile != null)
            {
                versionTxt = versionTxtFile.text;
            }
            else
            {
                Debug.LogWarning("资源文件中没有Version 版本更新文件");
            }

            Serialization resVersionData = GameVersion.instance.ConvertGameVersionString(versionTxt);
            Dictionary<string, ResVO> result = GameVersion.instance.ConvertResVO(resVersionData);
            return result;
            #endregion
        }

        public void InitServerVersionVO(string serverVersion)
        {
            #region  serverVersion.txt
            // Replaces both server dictionaries with newly parsed ones rather than merging into
            // them, and bad JSON leaves them empty; key collections taken earlier from
            // GetServer*Keys stay bound to the old dictionaries.
            Serialization serverVersionData = ConvertGameVersionString(serverVersion);
            _serverVersionConfigDic = ConvertResVO(serverVersionData);
            _serverNotABVersionConfigDic = ConvertNotABResVO(serverVersionData);
            #endregion
        }

        public void InitCurVersionVO(string curVersion)
        {
            #region  curversion.txt
            // Same replacement for the current dictionaries, so entries added earlier by
            // AddDeCompressPackageResVO or by InitGameVersionConfig are dropped.
            Serialization curVersionData = ConvertGameVersionString(curVersion);
            _curVersionConfigDic = ConvertResVO(curVersionData);
            _curNotABVersionConfigDic = ConvertNotABResVO(curVersionData);
            #endregion
        }

        public void AddDeCompressPackageResVO(ResVO resVO)
        {
            // Inserts or overwrites the current entry keyed by resVO.name and then registers it
            // with ResUpdate, so a repeated name replaces the earlier entry.
            if (!this._curVersionConfigDic.ContainsKey(resVO.name))
            {
                this._curVersionConfigDic.Add(resVO.name, resVO);
            }
            else
            {
                this._curVersionConfigDic[resVO.name] = resVO;
            }
            ResUpdate.instance.AddResVO(resVO);
        }

        /// <summary>
        /// Rebuilds all version state from scratch and must run before the lookups. It picks the
        /// current version time, chooses between a full reinstall and an incremental update, and
        /// loads the packaged manifest. It then either rebuilds the current manifest from the
        /// packaged one and saves it through ResUpdate, or parses the persisted manifest; isEditor
        /// only suppresses the rebuild.
        /// </summary>
        public void InitGameVersionConfig(bool isEditor = false)
        {
            this._isNewApp = false;
            ResUpdate.instance.Init();
            // Cleared first so a second call keeps nothing from an earlier one; several of these
            // dictionaries are later replaced outright by parsed ones.
            this._curVersionConfigDic.Clear();
            this._curNotABVersionConfigDic.Clear();
            #region version.txt
            this._resVersionConfigDic.Clear();
            this._resNotABVersionConfigDic.Clear();
            #endregion
            #region serverVersion.txt 
            this._serverVersionConfigDic.Clear();
            this._serverNotABVersionConfigDic.Clear();
            #endregion

            // Must be initialized before any ConvertResVO call, because ConvertResVO asks
            // UnCompressFile.IsNoCompressFile for each entry's isZip.
            UnCompressFile.instance.InitData();

            #region versiontime.txt 比对
            string noTypeString = VERSION_TIME_NAME.Replace(".txt", string.Empty);
            TextAsset TxtFile = Resources.Load(noTypeString) as TextAsset;
            if (TxtFile != null)
            {
                this.resVersionTime = TxtFile.text.ToString();             
            }
            else
            {
                Debug.Log("资源文件中没有VersionTime 版本文件");
                LogManager.instance.LogWarning("资源文件中没有VersionTime 版本文件");
            }

            bool isExistVersionTimeInPersistent = this.IsExistVersionTimeInPersistent();
            // The persisted version time is used only outside IS_RESOURCES mode; otherwise, or
            // when the file is absent, the current time equals the packaged one.
            if (isExistVersionTimeInPersistent && !PredefineUtil.IS_RESOURCES)
            {
                // The persisted text is stored as-is; VesionForLong trims it when comparing.
                this.curVersionTime = PersistentFileUtil.ReadFile(PathData.URL_UNCOMPRESS_ASSET + "/" + GameVersion.VERSION_TIME_NAME);
            }
            else
            {
                this.curVersionTime = this.resVersionTime;
            }
            if (string.IsNullOrEmpty(this.oldVersionTime))
            {
                this.oldVersionTime = this.curVersionTime;
            }


            bool isExistVersionInPersistent = this.IsExistVersionInPersistent();

            // The FIXGAME marker file is checked and deleted at once, so it forces a reinstall on
            // this start only.
            bool isExistisFixFile = PersistentFileUtil.IsExistFile(PathData.URL_FIXGAME_FILE);
            PersistentFileUtil.DeleteFile(PathData.URL_FIXGAME_FILE);
            Debug.Log("安装包版本：" + this.resVersionTime + "  当前游戏版本：" + this.curVersionTime + "  修复游戏的标识：" + isExistisFixFile);
            // Holds whether the persisted VersionTime file exists; IS_RESOURCES forces it to true,
            // so in that mode a missing file does not by itself trigger a reinstall.
            bool isFirstNoVersionTime = isExistVersionTimeInPersistent;
            if (PredefineUtil.IS_RESOURCES)
            {
                isFirstNoVersionTime = true;
            }

            // A full reinstall happens when any of these holds: the packaged time is newer
            // (packaged "1.0.5" = 100000005 against current "1.0.3" = 100000003), the persisted
            // VersionTime or Version file is missing, or the FIXGAME marker was present. Equal
            // times with both files present take the incremental branch.
            if (VesionForLong(this.resVersionTime) > VesionForLong(this.curVersionTime) || !isFirstNoVersionTime
                || !isExistVersionInPersistent || isExistisFixFile)
            {//进行大包装载  比较 资源中和持久化中的vc
                #region 新装包
                AssetManager.isSyncLoadAB = false;
                Debug.Log("新安装大包APP");
                this._isNewApp = true;

                // Deletes the persisted uncompressed, compressed and custom asset folders and
                // recreates the directory layout; forcing isExistVersionInPersistent to false then
                // keeps curVersion empty, so the current manifest is rebuilt from the packaged one
                // below.
                PersistentFileUtil.DeleteFile(PathData.URL_UNCOMPRESS_ASSET);
                PersistentFileUtil.DeleteFile(PathData.URL_COMPRESS_ASSET);
                PersistentFileUtil.DeleteFile(PathData.URL_CUSTOM_ASSET);
                PersistentFileUtil.InitDirectory();

                isExistVersionInPersistent = false;

                curVersionTime = resVersionTime;
                #endregion
            }
            else
            {//进行小包更新
                // The AssetManager flag is true only on the incremental branch and false after a
                // reinstall.
                AssetManager.isSyncLoadAB = true;
            }

            #endregion


            string curVersion = string.Empty;
            // As with the version time, the persisted manifest is read only outside IS_RESOURCES
            // mode.
            if (isExistVersionInPersistent && !PredefineUtil.IS_RESOURCES)
            {
                curVersion = PersistentFileUtil.ReadFile(PathData.URL_UNCOMPRESS_ASSET + "/" + GameVersion.VERSION_NAME);
            }

            //原版本
            #region version.txt
            string versionTxt = string.Empty;
            string noTypeSstring = VERSION_NAME.Replace(".txt", string.Empty);
            TextAsset versionTxtFile = Resources.Load(noTypeSstring) as TextAsset;
            if (versionTxtFile != null)
            {
                versionTxt = versionTxtFile.text;
            }
            else
            {
                Debug.Log("资源文件中没有Version 版本更新文件");
                LogManager.instance.LogWarning("资源文件中没有Version 版本更新文件");
            }

            // The packaged manifest fills the res dictionaries on every call; they serve as the
            // fallback for lookups and as the source for the "need compress" methods.
            Serialization resVersionData = ConvertGameVersionString(versionTxt);
            _resVersionConfigDic = ConvertResVO(resVersionData);
            _resNotABVersionConfigDic = ConvertNotABResVO(resVersionData);
            #endregion

            // Taken when there is no usable persisted manifest, which includes every reinstall and
            // IS_RESOURCES mode, unless isEditor is set.
            if (string.IsNullOrEmpty(curVersion) && !isEditor)
            {
                #region 重新生成缓存txt
                // A second ConvertResVO call creates separate ResVO objects, so changes to current
                // entries do not alter the packaged ones.
                Dictionary<string, ResVO> versionDic = this.ConvertResVO(resVersionData);
                DecompressPackageFileManager.instance.InitFileInfo();
                Hashtable fileInfoData = DecompressPackageFileManager.instance.data;
                foreach (KeyValuePair<string, ResVO> item in versionDic)
                {
                    ResVO resVO = item.Value;
                    // Entries named in the decompress-package file info (outside IS_RESOURCES) and
                    // entries marked isZip are not recorded as current, so they later appear in
                    // GetNeedCompressResVOList and the other "need compress" methods.
                    if ((!PredefineUtil.IS_RESOURCES && fileInfoData.ContainsKey(resVO.name)))
                    {
                        continue;
                    }
                    if (resVO.isZip)
                    {
                        continue;
                    }
                    this._curVersionConfigDic.Add(item.Key, resVO);
                    ResUpdate.instance.AddResVO(resVO);
                }
                // All non-AB entries, zip ones included, become current, but only the non-zip ones
                // are passed to ResUpdate.
                _curNotABVersionConfigDic = ConvertNotABResVO(resVersionData);
                foreach (KeyValuePair<string, ResVO> item in _curNotABVersionConfigDic)
                {
                    ResVO resVO = item.Value;
                    if (resVO.isZip)
                    {
                    	continue;
                    }
                    ResUpdate.instance.AddNotABResVO(resVO);
                }
                ResUpdate.instance.SaveVersionFile(true);
                #endregion
            }
            else
            {
                if (string.IsNullOrEmpty(curVersion))
                {
                    // In the editor with no persisted manifest, the packaged text is used as the
                    // current manifest.
                    curVersion = versionTxt;
                }
                Serialization curVersionData = ConvertGameVersionString(curVersion);
                _curVersionConfigDic = ConvertResVO(curVersionData);
                _curNotABVersionConfigDic = ConvertNotABResVO(curVersionData);
                // If ResUpdate cannot load the persisted manifest, the stack trace and the
                // manifest text are logged and FixGame(true) is called instead of letting the
                // exception escape.
                try
                {
                    ResUpdate.instance.InitPersistentVersionData(curVersion);
                }
                catch (Exception e)
                {
                    LogManager.instance.LogWarning("Version初始化报错堆栈：" + e.StackTrace + "!!message:" + e.Message);
                    LogManager.instance.LogWarning("Version初始化报错：" + curVersion);
                    GameManager.instance.FixGame(true);
                }
            }
        }

        /// <summary>
        /// Returns null instead of throwing when JsonUtility fails, after logging and flushing the
        /// log; the Convert methods treat null as an empty manifest.
        /// </summary>
        public Serialization ConvertGameVersionString(string txt)
        {
            Serialization versionJsonObj = null;

            try
            {
                versionJsonObj = JsonUtility.FromJson<Serialization>(txt);
            }
            catch (Exception e)
            {
                LogManager.instance.LogWarning("GameVersion.ConvertResVO() json数据解析错误 请检查 ：" + e.Message);
                LogManager.instance.LogWarning("GameVersion.ConvertResVO() json数据解析错误 请检查 ：" + e.StackTrace);
                LogManager.instance.WriteLog(true);
            }
            return versionJsonObj;
        }

        /// <summary>
        /// Turns the AssetBundle list into a dictionary keyed by pathName, and a later duplicate
        /// pathName overwrites the earlier entry. Null input or an empty list gives an empty
        /// dictionary, and a single null item discards everything parsed so far and returns an
        /// empty one.
        /// </summary>
        public Dictionary<string, ResVO> ConvertResVO(Serialization versionJsonObj)
        {
            Dictionary<string, ResVO> resVODic = new Dictionary<string, ResVO>();
            if (versionJsonObj == null)
            {
                return resVODic;
            }
            var readObj = versionJsonObj.ToABList();
            if (readObj == null || readObj.Count <= 0)
            {
                return resVODic;
            }

            for (int i = 0, count = readObj.Count; i < count; i++)
            {
                GameVersionABVO gvos = readObj[i];
                if (null != gvos)
                {
                    string wwwPath = gvos.pathName;
                    ResVO resVO = new ResVO();
                    resVO.isCustomAsset = false;
                    resVO.SetResData(wwwPath, gvos.guidName, wwwPath);
                    resVO.abHashStr = gvos.abHash;
                    resVO.md5 = gvos.md5;
                    resVO.size = gvos.size;
                    // isZip is the inverse of UnCompressFile's no-compress check, which is why
                    // UnCompressFile must already be initialized.
                    resVO.isZip = !UnCompressFile.instance.IsNoCompressFile(resVO.name);
                    resVODic[wwwPath] = resVO;
                }
                else
                {
                    LogManager.instance.LogWarning("GameVersion.ConvertResVO() json数据解析错误 上传有问题的Json字符串：" + JsonUtility.ToJson(versionJsonObj));
                    LogManager.instance.WriteLog(true);
                    resVODic = new Dictionary<string, ResVO>();
                    break;
                }
            }
            return resVODic;
        }

        /// <summary>
        /// Works like ConvertResVO for the non-AB list: entries are flagged isCustomAsset, the path
        /// is passed for all three SetResData arguments, and md5 also fills abHashStr because these
        /// entries carry no bundle hash.
        /// </summary>
        public Dictionary<string, ResVO> ConvertNotABResVO(Serialization versionJsonObj)
        {
            Dictionary<string, ResVO> resVODic = new Dictionary<string, ResVO>();
            if (versionJsonObj == null)
            {
                return resVODic;
            }
            var readObj = versionJsonObj.ToNotABList();
            if (readObj == null || readObj.Count <= 0)
            {
                return resVODic;
            }

            for (int i = 0, count = readObj.Count; i < count; i++)
            {
                GameVersionNotABVO gvos = readObj[i];
                if (null != gvos)
                {
                    string wwwPath = gvos.pathName;
                    ResVO resVO = new ResVO();
                    resVO.isCustomAsset = true;
                    resVO.SetResData(wwwPath, wwwPath, wwwPath);
                    resVO.abHashStr = gvos.md5;
                    resVO.md5 = gvos.md5;
                    resVO.size = gvos.size;
                    resVO.isZip = !UnCompressFile.instance.IsNoCompressFile(resVO.name);
                    resVODic[wwwPath] = resVO;
                }
                else
                {
                    LogManager.instance.LogWarning("GameVersion.ConvertNotABResVO() json数据解析错误 上传有问题的Json字符串：" + JsonUtility.ToJson(versionJsonObj));
                    LogManager.instance.WriteLog(true);
                    resVODic = new Dictionary<string, ResVO>();
                    break;
                }
            }
            return resVODic;
        }

        /// <summary>
        /// Returns true as soon as any key in the given table has no entry in the current manifest;
        /// null or empty input gives false.
        /// </summary>
        public bool GetNeedDecompressPackage(Hashtable data)
        {
            if (data == null || data.Count <= 0)
            {
                return false;
            }
            bool isNeed = false;

            ArrayList mainKeys = new ArrayList(data.Keys);
            for (int i = 0, count = mainKeys.Count; i < count; i++)
            {
                string name = mainKeys[i] as string;
                DecompressPackageFileInfo item = data[name] as DecompressPackageFileInfo;
                if (!_curVersionConfigDic.ContainsKey(name))
                {
                    //算作需要新装游戏包
                    isNeed = true;
                    break;
                }
            }

            return isNeed;
        }

        /// <summary>
        /// Looks for packaged entries that are not yet current and whose key contains resName
        /// anywhere, so "ui" matches both "ui/main" and "build/ui_icons", and an empty resName
        /// matches any such entry.
        /// </summary>
        public bool GetNeedCompressResByPath(string resName)
        {
            Dictionary<string, ResVO> newResDic = this._resVersionConfigDic;
            foreach (var keyPair in newResDic)
            {
                string key = keyPair.Key;
                if (this._curVersionConfigDic.ContainsKey(key))
                {
                    continue;
                }
                if (key.IndexOf(resName) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same substring test as GetNeedCompressResByPath, but returns every match in
        /// dictionary enumeration order instead of a flag.
        /// </summary>
        public ResVO[] GetNeedCompressResVOByName(string resName)
        {
            List<ResVO> needList = new List<ResVO>();
            Dictionary<string, ResVO> newResDic = this._resVersionConfigDic;
            foreach (var keyPair in newResDic)
            {
                string key = keyPair.Key;
                ResVO resVO = keyPair.Value;
                if (this._curVersionConfigDic.ContainsKey(key))
                {
                    continue;
                }
                if (key.IndexOf(resName) >= 0)
                {
                    needList.Add(resVO);
                }
            }
            ResVO[] list = needList.ToArray();
            return list;
        }

        /// <summary>
        /// Finds the first packaged entry whose wwwPath equals abName exactly and returns it only
        /// if its key is not current; if that entry is already current the result is null, even
        /// when another entry shares the wwwPath.
        /// </summary>
        public ResVO GetNeedCompressResVOByABName(string abName)
        {
            Dictionary<string, ResVO> newResDic = this._resVersionConfigDic;
            foreach (var keyPair in newResDic)
            {
                string key = keyPair.Key;
                ResVO resVO = keyPair.Value;
                if (string.Equals(resVO.wwwPath, abName))
                {
                    if (this._curVersionConfigDic.ContainsKey(key))
                    {
                        return null;
                    }
                    return resVO;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取资源的www路径
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <returns></returns>
        public string GetWWWPath(string resourcePath)
        {
            // The result is an empty string, not null, when neither manifest has the path or the
            // stored entry is null.
            string wwwPath = this.GetCurResVOWWWPath(resourcePath);
            if (string.IsNullOrEmpty(wwwPath))
            {//当前游戏资源没找到，去原包内资源找
                if (this._resVersionConfigDic != null && this._resVersionConfigDic.ContainsKey(resourcePath))
                {
                    ResVO item = this._resVersionConfigDic[resourcePath];
                    if (item != null)
                    {
                        wwwPath = item.wwwPath;
                    }
                }
            }
            return wwwPath;
        }
        /// <summary>
        /// 获取资源的guidName
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <returns></returns>
        public string GetGuidName(string resourcePath)
        {
            // Falls through to the packaged manifest only when the current lookup gives null or
            // empty, and returns empty when both miss.
            string guidName = this.GetGameResVOGuidName(resourcePath);
            if (string.IsNullOrEmpty(guidName))
            {//当前游戏资源没找到，去原包内资源找
                if (this._resVersionConfigDic != null && this._resVersionConfigDic.ContainsKey(resourcePath))
                {
                    ResVO item = this._resVersionConfigDic[resourcePath];
                    if (item != null)
                    {
                        guidName = item.guidName;
                    }
                }
            }
            return guidName;
        }

        /// <summary>
        /// Unlike GetWWWPath, this falls back only when the key is absent from the current
        /// manifest, so a current entry stored as null is returned as null.
        /// </summary>
        public ResVO GetResVOByResourcePath(string resourcePath)
        {
            ResVO resVo = null;
            if (this._curVersionConfigDic != null && this._curVersionConfigDic.ContainsKey(resourcePath))
            {
                resVo = this._curVersionConfigDic[resourcePath];
            }
            else if (this._resVersionConfigDic != null && this._resVersionConfigDic.ContainsKey(resourcePath))
            {
                resVo = this._resVersionConfigDic[resourcePath];
            }
            return resVo;
        }

        /// <summary>
        /// Reads the packaged manifest only and ignores what is current; returns null when the path
        /// is absent.
        /// </summary>
        public ResVO GetStreamResVO(string resourcePath)
        {
            if (!_resVersionConfigDic.ContainsKey(resourcePath))
            {
                return null;
            }
            return _resVersionConfigDic[resourcePath];
        }

        public ResVO GetStreamNotABResVO(string resourcePath)
        {
            if (!_resNotABVersionConfigDic.ContainsKey(resourcePath))
            {
                return null;
            }
            return _resNotABVersionConfigDic[resourcePath];
        }

        public ResVO GetStreamResVOByWWWPath(string wwwPath)
        {
            // Linear scan of the packaged manifest for an exact wwwPath match.
            if (this._resVersionConfigDic != null)
            {
                foreach (var keyPair in _resVersionConfigDic)
                {
                    string key = keyPair.Key;
                    ResVO resVO = keyPair.Value;
                    if (string.Equals(resVO.wwwPath, wwwPath))
                    {
                        return resVO;
                    }
                }
            }
            return null;
        }

        public ResVO GetCurResVO(string resourcePath)
        {
            if (!_curVersionConfigDic.ContainsKey(resourcePath))
            {
                return null;
            }
            return _curVersionConfigDic[resourcePath];
        }

        public ResVO GetCurNotABResVO(string resourcePath)
        {
            if (!_curNotABVersionConfigDic.ContainsKey(resourcePath))
            {
                return null;
            }
            return _curNotABVersionConfigDic[resourcePath];
        }

        public ResVO GetServerResVO(string resourcePath)
        {
            if (!_serverVersionConfigDic.ContainsKey(resourcePath))
            {
                return null;
            }
            return _serverVersionConfigDic[resourcePath];
        }

        public ResVO GetServerNotABResVO(string resourcePath)
        {
            if (!_serverNotABVersionConfigDic.ContainsKey(resourcePath))
            {
                return null;
            }
            return _serverNotABVersionConfigDic[resourcePath];
        }

        /// <summary>
        /// Returns live key views that reflect later adds to the same dictionary, but the Init
        /// methods replace some dictionaries outright, which leaves an earlier view on the old
        /// dictionary.
        /// </summary>
        public Dictionary<string, ResVO>.KeyCollection GetServerNotABResVOKeys()
        {
            return _serverNotABVersionConfigDic.Keys;
        }

        public Dictionary<string, ResVO>.KeyCollection GetServerResVOKeys()
        {
            return _serverVersionConfigDic.Keys;
        }

        public Dictionary<string, ResVO>.KeyCollection GetCurResVOKeys()
        {
            return _curVersionConfigDic.Keys;
        }

        public string GetCurResVOWWWPath(string resourcePath)
        {
            // Empty when the path is not current or its entry is null; GetWWWPath uses that empty
            // result to decide on the fallback.
            string wwwPath = string.Empty;
            if (this._curVersionConfigDic != null && this._curVersionConfigDic.ContainsKey(resourcePath))
            {
                ResVO item = this._curVersionConfigDic[resourcePath];
                if (item != null)
                {
                    wwwPath = item.wwwPath;
                }
            }
            return wwwPath;
        }

        public ResVO GetGameResVOByGuid(string guidName)
        {
            // Linear scans by guidName, current manifest first, then the packaged one; returns
            // null when neither has a match.
            ResVO resVo = null;
            foreach (var keyPair in _curVersionConfigDic)
            {
                if (guidName == keyPair.Value.guidName)
                {
                    resVo = keyPair.Value;
                    break;
                }
            }
            if (resVo == null)
            {
                foreach (var keyPair in _resVersionConfigDic)
                {
                    if (guidName == keyPair.Value.guidName)
                    {
                        resVo = keyPair.Value;
                        break;
                    }
                }
            }
            return resVo;
        }

        private string GetGameResVOGuidName(string resourcePath)
        {
            string guidName = string.Empty;
            if (this._curVersionConfigDic != null && this._curVersionConfigDic.ContainsKey(resourcePath))
            {
                ResVO item = this._curVersionConfigDic[resourcePath];
                if (item != null)
                {
                    guidName = item.guidName;
                }
            }
            return guidName;
        }

        //添加根据路径名获取resVO的方法
        public ResVO GetGameResVOBywwwPath(string wwwPath)
        {
            // Same two-step scan as GetGameResVOByGuid, matching wwwPath instead.
            ResVO resVo = null;
            foreach (var keyPair in _curVersionConfigDic)
            {
                if (wwwPath == keyPair.Value.wwwPath)
                {
                    resVo = keyPair.Value;
                    break;
                }
            }
            if (resVo == null)
            {
                foreach (var keyPair in _resVersionConfigDic)
                {
                    if (wwwPath == keyPair.Value.wwwPath)
                    {
                        resVo = keyPair.Value;
                        break;
                    }
                }
            }
            return resVo;
        }

        public List<ResVO> GetNeedCompressResVOList()
        {
            // Collects every packaged entry whose key is not in the current manifest; after a
            // rebuild these are exactly the entries that were skipped there.
            List<ResVO> list = new List<ResVO>();
            foreach (var keyPair in this._resVersionConfigDic)
            {
                string key = keyPair.Key;
                ResVO resVO = keyPair.Value;
                if (!this._curVersionConfigDic.ContainsKey(key))
                {
                    list.Add(resVO);
                }
            }
            return list;
        }

        private bool IsExistVersionTimeInPersistent()
        {
            // Both persistence checks look in the uncompressed-asset folder, which a reinstall
            // deletes.
            return PersistentFileUtil.IsExistFile(PathData.URL_UNCOMPRESS_ASSET + "/" + GameVersion.VERSION_TIME_NAME);
        }

        private bool IsExistVersionInPersistent()
        {
            return PersistentFileUtil.IsExistFile(PathData.URL_UNCOMPRESS_ASSET + "/" + GameVersion.VERSION_NAME);
        }

        #region 热更cs代码
        /// <summary>
        /// Text file holding the C# assembly version; it is loaded from Resources without its
        /// extension and written under the same name beside the hot-update DLL.
        /// </summary>
        public static string CS_VERSION_TIME = "CSVersionTime.txt";
        /// <summary>
        /// _apkCsVesrion is the packaged version and _hotUpdateCsVersion the persisted one, empty
        /// when absent or unreadable; _curCsVersion is the one in effect, and _serverCsVersion is
        /// set from outside through serverCsVersion.
        /// </summary>
        string _apkCsVesrion = string.Empty;
        string _hotUpdateCsVersion = string.Empty;
        string _curCsVersion = string.Empty;
        string _serverCsVersion = string.Empty;
        public static string CS_DLL_NAME = "Assembly-CSharp.dll";

        public string curCsVersion
        {
            get
            {
                return _curCsVersion;
            }
        }

        public string serverCsVersion
        {
            get
            {
                return _serverCsVersion;
            }
            set
            {
                _serverCsVersion = value;
            }
        }

        /// <summary>
        /// Picks the C# version in effect: the persisted one, unless the packaged one is strictly
        /// newer. Packaged "1.0.5" against persisted "1.0.3" picks the packaged one, while equal
        /// versions keep the persisted one. It then stores the result of CheckAndDelDLL in restart.
        /// </summary>
        public void InitCSVersion()
        {
            string noTypeString = CS_VERSION_TIME.Replace(".txt", string.Empty);
            TextAsset TxtFile = Resources.Load(noTypeString) as TextAsset;
            if (TxtFile != null)
            {
                _apkCsVesrion = TxtFile.text.ToString();
            }
            else
            {
                LogManager.instance.LogWarning("资源文件中没有CSVersionTime 版本文件");
            }
            // Read only outside IS_RESOURCES mode; a read failure is logged and treated like a
            // missing file.
            if (GetCSVersionTimeInPersistent() && !PredefineUtil.IS_RESOURCES)
            {
                try
                {
                    _hotUpdateCsVersion = File.ReadAllText(GetCSVersionTimePath());
                }
                catch (Exception e)
                {
                    LogManager.instance.LogWarning("从缓存中加载csversion版本文件出现问题:" + GetCSVersionTimePath() + "," + e.Message);
                    _hotUpdateCsVersion = string.Empty;
                }
            }
            else
            {
                _hotUpdateCsVersion = string.Empty;
            }
            Debug.Log("apk-cs版本:" + _apkCsVesrion + ",hot-cs版本:" + _hotUpdateCsVersion);
            if (_hotUpdateCsVersion != string.Empty)
            {
                if (VesionForLong(_apkCsVesrion) > VesionForLong(_hotUpdateCsVersion))
                {
                    _curCsVersion = _apkCsVesrion;
                }
                else
                {
                    _curCsVersion = _hotUpdateCsVersion;
                }
            }
            else
            {
                _curCsVersion = _apkCsVesrion;
            }
            restart = CheckAndDelDLL();
        }

        private string GetCSVersionTimePath()
        {
            // Every hot-update file lives in one directory built from Application.identifier
            // rather than under Application.persistentDataPath.
            string path = "/data/data/" + Application.identifier + "/files/" + CS_VERSION_TIME;
            return path;
        }

        private string GetCSDllPath()
        {
            string path = "/data/data/" + Application.identifier + "/files/" + CS_DLL_NAME;
            return path;
        }
        private string GetCSDLLFilePath()
        {
            string path = "/data/data/" + Application.identifier + "/files/";
            return path;
        }
        private bool GetCSVersionTimeInPersistent()
        {
            string path = GetCSVersionTimePath();
            return File.Exists(path);
        }

        private bool GetCSDllInPersistent()
        {
            string path = GetCSDllPath();
            return File.Exists(path);
        }

        public void WriteCSDllInPersistent(byte[] bytes)
        {
            // Creates the directory if needed and overwrites any existing DLL; errors are logged
            // and swallowed, not thrown.
            try
            {
                string path = GetCSDLLFilePath();
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                File.WriteAllBytes(GetCSDllPath(), bytes);
            }
            catch (Exception E)
            {
                LogManager.instance.LogWarning("GameVersion.WriteCSDllInPersistent" + E);
                Debug.Log("GameVersion.WriteCSDllInPersistent" + E);
            }
        }

        public void WriteCSVersionTimeInPersistent(string txt)
        {
            try
            {
                string path = GetCSDLLFilePath();
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                File.WriteAllText(GetCSVersionTimePath(), txt);
            }
            catch (Exception E)
            {
                LogManager.instance.LogWarning("GameVersion.WriteCSVersionTimeInPersistent" + E);
                Debug.Log("GameVersion.WriteCSVersionTimeInPersistent" + E);
            }
        }

        public void DelCSDLLInPersistent()
        {
            string path = GetCSDllPath();
            // Removes whatever sits at the DLL path, a directory recursively or a plain file;
            // errors are logged and swallowed.
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                else if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception E)
            {
                LogManager.instance.LogWarning("GameVersion.DelCSDLLInPersistent" + E);
                Debug.Log("DelCSDLLInPersistent" + E);
            }
        }

        public void DelCSVersionInPersistent()
        {
            string path = GetCSVersionTimePath();
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                else if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception E)
            {
                LogManager.instance.LogWarning("GameVersion.DelCSVersionInPersistent" + E);
                Debug.Log("DelCSVersionInPersistent" + E);
            }
        }

        /// <summary>
        /// Deletes the persisted DLL and returns true when a DLL exists and either no persisted
        /// version was read or the packaged version is equal or newer; in the latter case the
        /// persisted version file is removed too, and equality counts here, unlike in
        /// InitCSVersion. Packaged "2.0" (20000) against persisted "1.9" (10009) with a DLL present
        /// deletes both files and returns true.
        /// </summary>
        private bool CheckAndDelDLL()
        {
            bool restart = false;
            if (_hotUpdateCsVersion != string.Empty && (VesionForLong(_apkCsVesrion) >= VesionForLong(_hotUpdateCsVersion)))
            {//表示热更的版本已经废弃
                restart = GetCSDllInPersistent();
                DelCSVersionInPersistent();
            }
            if (_hotUpdateCsVersion == string.Empty)
            {//表示没有热更的缓存文件
                restart = GetCSDllInPersistent();
            }
            if (restart)
            {
                DelCSDLLInPersistent();
            }
            return restart;
        }

        public bool CSDllNeedUpdate()
        {
            // True only when a server version is set and strictly newer than _curCsVersion; an
            // empty server version gives false.
            if (serverCsVersion != string.Empty)
            {
                if (VesionForLong(serverCsVersion) > VesionForLong(_curCsVersion))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public void GameStartAlertShow(object param)
        {
            // Only the string "checkDll" leads to an action, a restart through GameManager; any
            // other param, including one that is not a string, does nothing.
            string type = param as string;
            if (type == "checkDll")
            {
                GameManager.instance.DllUpdateRestartGame();
            }
            else if (type == "unSupportIphone")
            {

            }
        }

        #endregion
    }
}
