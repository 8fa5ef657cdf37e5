/*
 * Loads the PackageFileInfo text resource once and turns its JSON into two lookup tables: one for
 * files stored inside larger packages, with offset, length, md5 and parent package, and one for
 * the packages themselves. InitFileInfo must run before any getter; until then, or when the
 * resource is missing or empty, both tables are empty. Other classes read data.Count > 0 to decide
 * whether the big-package layout is in use. The list getters scan the package table by file-name
 * substring, and GetFileInfoByParentFile gathers and orders the files that share one parent
 * package.
 */
namespace GameFrameWork
{
    using System.Collections;
    using System.Linq;
    using UnityEngine;
    using System.Collections.Generic;
    using System;

    public class DecompressPackageFileManager
    {
        public static readonly DecompressPackageFileManager instance = new DecompressPackageFileManager ();

        public Hashtable data {
            get {
                return _data;
            }
        }

        public Hashtable bigFileData {
            get {
                return _bigFileData;
            }
        }

        /// <summary>
        /// _data maps a file name to its DecompressPackageFileInfo, and _bigFileData maps a package
        /// key to its DecompressPackageBigInfo. InitFileInfo replaces both tables wholesale with
        /// the parsed JSON objects.
        /// </summary>
        private Hashtable _data = new Hashtable ();
        private Hashtable _bigFileData = new Hashtable ();

        public DecompressPackageFileManager ()
        {
        }

        // 初始化
        public void InitFileInfo ()
        {
            // Any entry means the load already ran. If the resource is absent, _data stays empty,
            // so every later call tries the load again and logs again.
            if (_data.Count > 0) {
                return;
            }
            TextAsset text = Resources.Load<TextAsset> ("PackageFileInfo");
            if (text == null || string.IsNullOrEmpty(text.text)) {
                LogManager.instance.LogNormal ("PackageFileInfo 不存在 走散包的流程 ");
                _data.Clear ();
                return;
            }

            // The JSON must hold a "fileInfo" object and a "packgeInfo" object, each keyed by
            // name, and the keys are read exactly as spelled.
            Hashtable json = LuaManager.GetJsonData (text.text) as Hashtable;

            // 文件信息
            Hashtable fileInfo = json ["fileInfo"] as Hashtable;
            // The keys are copied first because the loop overwrites values in fileInfo; setting a
            // value in a Hashtable while enumerating its own Keys would throw.
            ArrayList keys = new ArrayList (fileInfo.Keys);
            for (int i = 0; i < keys.Count; ++i) {
                string key = keys [i] as string;
                Hashtable item = fileInfo [key] as Hashtable;

                DecompressPackageFileInfo info = new DecompressPackageFileInfo ();
                // Convert.ToInt64 accepts whatever numeric type the JSON parser produced, so a
                // parsed double 1024.0 becomes 1024.
                info.startIndex = Convert.ToInt64 (item ["startIndex"]);
                info.length = Convert.ToInt64 (item ["length"]);
                info.md5 = (string)item ["md5"];
                info.parentName = (string)item ["parentName"];
                info.fileName = key;
                // Each raw item is replaced in place by its typed info under the same key, so the
                // parsed table itself becomes _data.
                fileInfo [key] = info;
            }
            _data = fileInfo;

            // 散包内容
            Hashtable packageInfo = json ["packgeInfo"] as Hashtable;
            keys = new ArrayList (packageInfo.Keys);
            for (int i = 0; i < keys.Count; ++i) {
                string key = keys [i] as string;
                Hashtable item = packageInfo [key] as Hashtable;

                DecompressPackageBigInfo info = new DecompressPackageBigInfo ();
                info.length = Convert.ToInt64 (item ["length"]);
                info.md5 = (string)item ["md5"];
                info.fileName = (string)item ["fileName"];
                info.index = Convert.ToInt32 (item ["index"]);
                packageInfo [key] = info;
            }
            _bigFileData = packageInfo;
        }

        // 获取文件信息
        public DecompressPackageFileInfo GetInfo (string name)
        {
            // The Hashtable indexer returns null for an absent key, so an unknown name yields
            // null. A null name throws ArgumentNullException.
            DecompressPackageFileInfo info = _data [name] as DecompressPackageFileInfo;
            return info;
        }

        // 获取散包内容
        public DecompressPackageBigInfo GetPackageInfo (string name)
        {
            if (_bigFileData.Contains (name)) {
                DecompressPackageBigInfo info = _bigFileData [name] as DecompressPackageBigInfo;
                return info;
            }
            return null;
        }

        // 根据自定义格式 拆分后的 分块 合并包
        public List<DecompressPackageBigInfo> GetPackageStreamingList ()
        {
            List<DecompressPackageBigInfo> otherInfos = new List<DecompressPackageBigInfo> ();
            // Every package is scanned, and the result follows Hashtable enumeration order, which
            // is unordered.
            ArrayList values = new ArrayList (_bigFileData.Values);
            for (int i = 0; i < values.Count; ++i) {
                DecompressPackageBigInfo info = values [i] as DecompressPackageBigInfo;
                // The match is a plain substring test anywhere in fileName.
                if (info.fileName.IndexOf (DecompressPackage.LZMA_NAME) >= 0) {
                    otherInfos.Add (info);
                }
            }
            return otherInfos;
        }

        // 获取 重新压缩文件 包 列表
        public List<DecompressPackageBigInfo> GetPackageRecompressList ()
        {
            List<DecompressPackageBigInfo> otherInfos = new List<DecompressPackageBigInfo> ();
            ArrayList values = new ArrayList (_bigFileData.Values);
            for (int i = 0; i < values.Count; ++i) {
                DecompressPackageBigInfo info = values [i] as DecompressPackageBigInfo;
                // Only names containing PACKAGE_NAME followed by an underscore count as
                // recompressed packages.
                if (info.fileName.IndexOf (DecompressPackage.PACKAGE_NAME + "_") >= 0) {
                    otherInfos.Add (info);
                }
            }
            return otherInfos;
        }

        // 获取 重新压缩 第index 个的 包资源
        public DecompressPackageBigInfo GetPackageRecompressInfos (int index)
        {
            // The filtered list is rebuilt on every call. The first package whose index equals the
            // argument is returned, or null if none matches.
            List<DecompressPackageBigInfo> infos = GetPackageRecompressList ();
            for (int i = 0; i < infos.Count; i++) {
                if (infos [i].index == index) {
                    return infos [i];
                }
            }
            return null;
        }

        /// <summary>
        /// 根据主包路径 获取所有从包
        /// </summary>
        /// <returns>The file info by parent file.</returns>
        /// <param name="parentFile">Parent file.</param>
        public List<DecompressPackageFileInfo> GetFileInfoByParentFile (string parentFile)
        {
            List<DecompressPackageFileInfo> infos = new List<DecompressPackageFileInfo>();
            // Every file is checked, and a file is included only when its parentName equals
            // parentFile exactly.
            List<string> keys = _data.Keys.Cast<string> ().ToList ();
            for (int i = 0, len = keys.Count; i < len; ++i) {
                string key = keys [i];
                DecompressPackageFileInfo info = _data [key] as DecompressPackageFileInfo;
                if (info.parentName == parentFile) {
                    infos.Add (info);
                }
            }

            // The children are ordered with SortFileStartIndex. With no match the list is empty,
            // and with one match it is returned unsorted.
            if (infos.Count >= 2) {
                IComparer<DecompressPackageFileInfo> comparer = new SortFileStartIndex ();
                infos.Sort (comparer);
            }
            return infos;
        }

        public void AddInfo (string name, DecompressPackageFileInfo info)
        {
        }

        public void AddPackageBigInfo (string name, DecompressPackageBigInfo info)
        {
        }

        public void AddInfo (string name, long startIndex, long length, string md5)
        {
        }

        public void Write ()
        {
            Debug.LogError ("该方法是ediotr方法");
        }

        // 删除文件信息的文本
        public void DelFileInfoText ()
        {
            Debug.LogError ("该方法是ediotr方法");
        }
    }

}
