/*
 * Unpacks bundled asset archives from streaming assets into the writable folder, one archive at a
 * time per component. InitNeedDecompressList reads the CompressConfig text asset into three
 * things: a start list, a full load list and a chunk count for each path. StarDo and SecondDo then
 * queue every chunk archive of those paths on a new component. For each archive, a coroutine reads
 * the file with WWW, the component's worker thread decompresses it and writes each packed bundle
 * to disk, and Update on the main thread registers the results and starts the next archive. The
 * coroutine, the thread and Update hand work over through _doVO and the flags done and doComplete,
 * and the component destroys itself when its queue is empty, which ends the thread's loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

// 多线程实现资源解压  当阻塞极限因素：硬盘读写性能，压缩数据大小，单线程的硬盘读取，硬盘写入速度
// 当前优化思路：解压使用其他线程，下一流程运算放在加载线程另一个对象里多线程运算
//               加载前置处理流程：移动位置
namespace GameFrameWork
{
    public class MulDecompressUtil : MonoBehaviour
    {
        /// <summary>
        /// Maps each configured path to its highest chunk index: a count of 2 means archives
        /// name_0, name_1 and name_2 are queued for that path.
        /// </summary>
        public static Dictionary<string, int> fileCountDic = new Dictionary<string, int>();
        //进游戏前需要加载的界面数据
        public static ArrayList gameList = new ArrayList();
        //需要加载的资源列表
        public static ArrayList loadList = new ArrayList();
        /// <summary>
        /// Gets a path's source entry once for each of its archives that unpacked without error, so
        /// a path split into several archives can appear more than once.
        /// </summary>
        public static ArrayList completeList = new ArrayList();
        /// <summary>
        /// The archive in flight, shared by the loading coroutine, the worker thread and Update; it
        /// stays set from the start of its load until Update has handled its result.
        /// </summary>
        private MFileVO _doVO;

        //是否结束
        private bool _end;
        //线程
        private Thread _thread;
        private List<MFileVO> _list = new List<MFileVO>();
        /// <summary>
        /// Set by the worker thread once the current archive is unpacked or has failed; while it is
        /// set the thread waits, and Update clears it after passing the results on.
        /// </summary>
        private bool doComplete = false;
        private bool readComplete = false;
        /// <summary>
        /// Set only by StarDo; it makes Update register results with ResUpdate directly instead of
        /// passing them to DecompressionAndWriteFileUtil.
        /// </summary>
        private bool isStart = false;

		public MulDecompressUtil()
		{
		}

        /// <summary>
        /// Each call creates a new GameObject; AddComponent runs Awake, so the worker thread is
        /// already running when the component is returned. An empty name becomes MulDecompress.
        /// </summary>
        public static MulDecompressUtil CreatUtil(string name = "")
        {
            var utilName = name;
            if (utilName == string.Empty)
            {
                utilName = "MulDecompress";
            }
            var go = new GameObject(utilName);
            return go.AddComponent<MulDecompressUtil>();
        }

        /// <summary>
        /// 初始化进游戏前需要加载的列表
        /// </summary>
        public static void InitNeedDecompressList()
        {
            // The dictionary is cleared first, but Add still throws on a path listed twice in one
            // config.
            fileCountDic.Clear();
            var needList = new ArrayList();
            var needStartList = new ArrayList();
            string configName = "CompressConfig/CompressConfig";
            TextAsset asset = Resources.Load(configName) as TextAsset;
            if(asset != null)
            {
                string limitConfig = asset.text;
                // Line breaks are removed anywhere in the text, so only ';' separates entries and
                // a newline on its own does not end one.
                limitConfig = limitConfig.Trim().Replace("\r\n", string.Empty);
                limitConfig = limitConfig.Trim().Replace("\n", string.Empty);

                // Each entry is path,state,count, for example UI/Main,0,2; an empty entry, such as
                // the one after a trailing ';', is skipped, while an entry with fewer than three
                // fields or a non-numeric number throws.
                string[] array = limitConfig.Split(new [] { ';' });
                for(int i = 0; i < array.Length; i++)
                {
                    string fileName = array[i];
                    if(string.IsNullOrEmpty(fileName))
                    {
                        continue;
                    }
                    bool isStart = false;
                    //0 结束 1 主界面 2 关卡选择 
                    string[] childArray = fileName.Split(new [] { ',' });
                    int fewState = int.Parse(childArray[1]);
                    // A state of zero or below marks a path needed before entering the game:
                    // UI/Main,0,2 goes to the start list and the full list, UI/Main,1,2 only to
                    // the full list.
                    if(fewState <= 0)
                    {

                        isStart = true;
                    }
                    fileName = childArray[0];
                    MulDecompressUtil.fileCountDic.Add(fileName,int.Parse(childArray[2]));
                    // Paths that GameVersion reports as not needing unpacking are left out of both
                    // lists but keep their count in fileCountDic.
                    var isNeedLoad = GetNeedLoad(fileName);
                    if(isNeedLoad)
                    {
                        if (isStart)
                        {
                            needStartList.Add(fileName);
                        }
                        needList.Add(fileName);
                    }
                }
            }
            // Both lists are replaced, not merged; with no config asset both become empty.
            MulDecompressUtil.gameList = needStartList;
            MulDecompressUtil.loadList = needList;
            
        }
        /// <summary>
        /// 资源解压
        /// </summary>
        /// <param name="pathName"></param>
        /// <returns></returns>
        public static bool GetNeedLoad(string pathName)
        {
            return GameVersion.instance.GetNeedCompressResByPath(pathName);
        }
        /// <summary>
        /// 字典PC类的需要资源解压，并且保证整个初始游戏资料预加载完成后调用
        /// </summary>
        public static void StarDo(Action callBack)
        {
            // When PredefineUtil.IS_RESOURCES is set, nothing is unpacked and callBack runs at
            // once, as it also does when no start path needs unpacking.
            if (PredefineUtil.IS_RESOURCES)
            {
                callBack();
                return;
            }
            InitNeedDecompressList();
            //最初阶段加载
            if(MulDecompressUtil.gameList.Count <= 0)
            {
                callBack();
                return;
            }
            ArrayList childAry = MulDecompressUtil.gameList;
            var gUitl = CreatUtil("MulStartDo");
            for(int i = 0; i < childAry.Count;i++)
            {
                string str = childAry[i] as string;
                string[] split = str.Split(new char[]
                    {
                        '/'
                    });
                // Only the last path segment names the archives: UI/Main with a count of 2 queues
                // Main_0, Main_1 and Main_2, all tagged with UI/Main as their source path.
                string fileName = split[split.Length - 1];
                int fileCount = fileCountDic[str];
                // Only the highest-numbered archive of each start path carries callBack; Update
                // runs it once the last start path has been removed from gameList.
                for(int j = 0; j <= fileCount;j++)
                {
                    if(j == fileCount)
                    {
                        //加载最后一个的时候才执行回调
                        gUitl.AddFileDecompress(fileName + "_" + j,str,callBack);
                    }
                    else
                    {
                        gUitl.AddFileDecompress(fileName + "_" + j,str);
                    }
                }

            }
            gUitl.isStart = true;
            // Starts the first load; each later archive is started from Update after the previous
            // one is handled.
            gUitl.StartLoadHandler();
        }
        /// <summary>
        /// 字典PC类的需要资源解压，并且保证整个初始游戏资料预加载完成后调用
        /// </summary>
        public static void SecondDo()
        {
            if(PredefineUtil.IS_RESOURCES)
            {
                return;
            }
            // Reads loadList at call time; Update removes a start path from it after a successful
            // archive, so such a path is not queued again here.
            ArrayList childAry = MulDecompressUtil.loadList;
            if (childAry.Count <= 0)
            {
                return;
            }
            // No callback is passed and isStart stays false, so Update hands each result to
            // DecompressionAndWriteFileUtil.
            var gUitl = CreatUtil("MulSecondDo");
            for (int i = 0; i < childAry.Count; i++)
            {
                string str = childAry[i] as string;
                string[] split = str.Split(new char[]
                    {
                        '/'
                    });
                string fileName = split[split.Length - 1];
                int fileCount = fileCountDic[str];
                for (int j = 0; j <= fileCount; j++)
                {
                    if (j == fileCount)
                    {
                        gUitl.AddFileDecompress(fileName + "_" + j, str);
                    }
                    else
                    {
                        gUitl.AddFileDecompress(fileName + "_" + j, str);
                    }
                }
            }
            gUitl.StartLoadHandler();
        }

        /// <summary>
        /// Returns false while any pending path contains resName as a substring, and otherwise true.
        /// </summary>
        public static bool GetResLoadComplete(string resName)
        {
            bool isCompelte = true;
            ArrayList childAry = MulDecompressUtil.loadList;
            for(int i = 0;i < childAry.Count;i++)
            {
                string str = childAry[i] as string;
                // The test is a substring match: resName Main matches UI/Main and also
                // UI/MainMenu.
                if(str.IndexOf(resName) >= 0)
                    return false;
            }
            return isCompelte;
        }
        //销毁自己
        private void DestoryUtilObj()
        {
            // Destroy(this) removes the component, and its OnDestroy sets _end so the worker
            // thread's loop returns.
            UnityEngine.Object.Destroy(this);
        }
        /// <summary>
        /// Builds the read URL the same way StreamingFileUtil.GetStreamFileReadPath does, so
        /// StreamingFileUtil.InitStreamPath must have run first; the name Main_0 becomes
        /// MulABAsset/Main_0.bigzip under the streaming folder.
        /// </summary>
        public void AddFileDecompress(string fileName,string oriPathName,Action callBack = null)
        {
            var mVO = new MFileVO();
            mVO.oriPath = oriPathName;
            mVO.callBack = callBack;
            mVO.streamingFilePath = PathData.URL_MUL_COMPRESS_ASSET + "/" + fileName + ".bigzip";
            mVO.fileName = fileName;
            string filePath = string.Empty;
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                filePath = "file:///" + StreamingFileUtil.GetWWWStreamFilePath(mVO.streamingFilePath);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                filePath = "file://" + Application.streamingAssetsPath + "/" + mVO.streamingFilePath;
            }
            else
            {
                filePath = StreamingFileUtil.GetWWWStreamFilePath(mVO.streamingFilePath);
            }

            mVO.filePath = filePath;
            _list.Add(mVO);
        }

        /// <summary>
        /// Static, so once any instance sees the application quit it holds for all of them; the
        /// worker uses it to tell an expected abort from a real error.
        /// </summary>
        private static bool _isSelfStop = false;

        //加载处理
        private void StartLoadHandler()
        {
            if (_list.Count > 0)
            {
                // While an archive is in flight this does nothing, which keeps loading to one
                // archive at a time.
                if (_doVO == null)
                {
                    _doVO = _list[0];
                    _list.RemoveAt(0);
                    AssetManager.gameStartMono.StartCoroutine(DoLoadHandler());
                }
            }else
            {
                // An empty queue ends the component, including when Update calls this after the
                // last archive is handled.
                DestoryUtilObj();
            }
        }
        //加载
        private IEnumerator DoLoadHandler()
        {
            if(_doVO.www == null)
            {
                _doVO.www = new WWW(_doVO.filePath);
            }
            // Yielding the WWW suspends the coroutine until the read finishes, with or without an
            // error.
            yield return _doVO.www;

            // A failed read is only logged; isDone is still true, so empty bytes reach the thread,
            // which fails on them and skips the archive.
            if(_doVO.www != null && _doVO.www.error != null)
            {
                LogManager.instance.LogWarning("StreamingAsset不存在：" + _doVO.filePath + "!!!!!!!!!!");
            }
            if(_doVO.www.isDone)
            {
                // done is set last because the worker thread polls it and then reads bytes; only
                // the bytes are kept, so the WWW is disposed here.
                byte[] results = _doVO.www.bytes;
                _doVO.bytes = results;
                _doVO.www.Dispose();
                _doVO.www = null;
                _doVO.done = true;
            }
        }

        //线程开始
        private void StartThread()
        {
            // Runs on the worker thread for the component's whole life, polling every 100 ms
            // rather than waiting on a signal.
            try
            {
                //正常的线程死循环
                while (!_end) 
                {
                    // Idle while Update has not yet taken the last result, while no archive is in
                    // flight, or while its bytes are still loading.
                    if (doComplete || _doVO == null || !_doVO.done)
                    {
                        Thread.Sleep(100);
                    }
                    else
                    {
                        try
                        {
                            if (_doVO.childList != null)
                            {
                                _doVO.childList = new ArrayList();
                            }
                            // Decompressed layout: a 4-byte length, that many bytes of serialized
                            // CompressData[], then each entry's bytes back to back in array order.
                            byte[] bytes = LZCompresser.DecompressForByte(_doVO.bytes);
                            #region test code
                            _doVO.bytes = null;
                            #endregion
                            // BitConverter reads the length in the machine's byte order; with a
                            // length of 100 the table is bytes 4 to 103 and the first payload
                            // starts at 104.
                            int configLen = BitConverter.ToInt32(bytes, 0);
                            byte[] configBytes = new byte[configLen];
                            Array.Copy(bytes, 4, configBytes, 0, configLen);
                            int startIndex = 4 + configLen;
                            CompressData[] infoArray = LZCompresser.BytesToObject(configBytes) as CompressData[];
                            foreach (var item in infoArray)
                            {
                                string writePath = PathData.URL_UNCOMPRESS_ASSET + "/" + item.path + ".assetbundles";
                                // Each payload goes to ABAsset/<path>.assetbundles under the
                                // writable root; entries of 50 and 30 bytes are read from offsets
                                // 104 and 154.
                                PersistentFileUtil.WriteFileStream(writePath, bytes, startIndex, item.byteLen);
                                _doVO.resVOList.Add(item.resVO);
                                startIndex += item.byteLen;
                            }
                            #region test code
                            bytes = null;
                            #endregion
                        }
                        catch (Exception e)
                        {
                            // A missing or broken archive is logged and skipped, so the archives after it
                            // are still unpacked.
                            _doVO.error = e.Message;
                            LogManager.instance.LogWarning("MulDecompressUtil:" + e.ToString() + ",errorVOPath:" + _doVO.oriPath);
                        }
                        // Set after a failure too, so Update always moves on to the next archive.
                        doComplete = true;
                    }
                }
            }
            catch (Exception e)
            {
                string errorVOPath = "null";
                if (_doVO != null)
                {
                    errorVOPath = "errorVOPath:" + _doVO.oriPath;
                }
                // Aborts on quit are expected and logged quietly; an archive's own failure is caught
                // inside the loop, so only other exceptions end the thread.
                if (e is System.Threading.ThreadAbortException && _isSelfStop)
                {
                    LogManager.instance.LogNormal("系统结束 必抛的线程结束 异常 无需理会------MulDecompressUtil:" + e.ToString() + "," + errorVOPath);
                }
                else
                {
                    LogManager.instance.LogWarning("MulDecompressUtil:" + e.ToString() + "," + errorVOPath);
                }
            }
        }
        // Update is called once per frame
        void Update()
        {
            // Handles a finished archive on the main thread; nothing happens here until the worker
            // sets doComplete.
            if (doComplete)
            {
               
                List<ResVO> list = _doVO.resVOList;
                // Start-phase results register each ResVO and then save the version file once per
                // archive.
                if (isStart)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        ResUpdate.instance.AddResVO(list[i]);
                    }
                    ResUpdate.instance.SaveVersionFile(false);
                    ResUpdate.instance.UpdateCurVersioConfig();
                }
                else
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Only the last entry asks to write the version and refresh the config, so
                        // that happens once per archive; an archive with no entries flags none.
                        if (i >= list.Count - 1)
                        {
                            list[i].writeVersionNow = true;
                            list[i].isUpdateCurVersioConfig = true;
                        }
                        DecompressionAndWriteFileUtil.instance.AddResVOAndWriteFile(list[i]);
                    }
                }
                // A failed archive leaves its path pending, so GetResLoadComplete does not report it.
                if (_doVO.error == null)
                {
                    ////完成的列表
                    MulDecompressUtil.completeList.Add(_doVO.oriPath);
                    ////需要资源加载的列表
                    MulDecompressUtil.loadList.Remove(_doVO.oriPath);
                }
                // Only archives carrying callBack remove their path from gameList, and the
                // callback runs only when the list empties; this happens whether or not the
                // archive failed.
                if (MulDecompressUtil.gameList.IndexOf(_doVO.oriPath) >= 0 && _doVO.callBack != null)
                {
                    MulDecompressUtil.gameList.Remove(_doVO.oriPath);
                    if(MulDecompressUtil.gameList.Count <= 0 && _doVO.callBack != null)
                        _doVO.callBack();
                }
                // Resetting both lets the worker wait for the next archive, which StartLoadHandler
                // starts, or the component is destroyed if none remain.
                _doVO = null;
                doComplete = false;
                StartLoadHandler();
            }
        }

        //退出
        private void Exit()
        {
            _end = true;
        }
        // Use this for initialization
        void Awake()
        {
            if (_thread == null)
            {
                _thread = new Thread(this.StartThread);

                _end = false;
                _thread.Start();
            }
        }
        void OnDestroy()
        {
            Exit();
        }
        void OnApplicationQuit()
        {
            // Set before Exit so that an abort raised during shutdown is logged as normal.
            _isSelfStop = true;
            // Exit sets _end, so the worker's loop returns.
            Exit();
            _thread = null;

        }
    }

    /// <summary>
    /// Record for one archive, passed from AddFileDecompress through the coroutine and worker
    /// thread to Update.
    /// </summary>
    class MFileVO
    {
        public string fileName = string.Empty;
        public string streamingFilePath = string.Empty;
        public string filePath = string.Empty;
        public string oriPath = string.Empty;
        public List<ResVO> resVOList = new List<ResVO>();

        /// <summary>
        /// Set by StarDo only on the last archive of a start path.
        /// </summary>
        public System.Action callBack;
        public System.Collections.ArrayList childList;
        public WWW www;
        /// <summary>
        /// Set by the coroutine after bytes is filled; the worker reads bytes only once this is
        /// true.
        /// </summary>
        public bool done;
        /// <summary>
        /// Compressed contents of the archive, cleared by the worker after decompressing.
        /// </summary>
        public byte[] bytes;
        /// <summary>
        /// Non-null when unpacking threw; Update then leaves the path in loadList and out of
        /// completeList.
        /// </summary>
        public string error;
	}
}
