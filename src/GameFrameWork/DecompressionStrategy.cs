/*
 * Reads a per-config list of resource names from DeCompressConfig, queues each zipped resource
 * matched to those names, plus its zipped dependencies, for decompression, and counts them. Each
 * decompression callback removes one entry and reports progress. When the pending set is empty it
 * saves the version file, refreshes the version config and calls the caller's completion. A
 * missing config or IS_RESOURCES mode completes immediately.
 */
namespace GameFrameWork
{
    using System.Collections.Generic;
    using UnityEngine;

    public class DecompressionStrategy
    {
        public static readonly DecompressionStrategy instance = new DecompressionStrategy ();

        private System.Action _completeBack;
        private System.Action<AsynProgressVO> _processBack;
        private System.Action<AsynErrorVO> _errorBack;
        private int _totalNum;
        private Dictionary<string, ResVO> _decompressList;

        public DecompressionStrategy ()
        {
        }

        /// <summary>
        /// Decompress the specified 
        /// </summary>
        /// <param name="completeBack">Complete back.</param>
        /// <param name="processBack">Process back.</param>
        /// <param name="errorBack">Error back.</param>
        public void Decompress (string configName, System.Action completeBack, System.Action<AsynProgressVO> processBack, System.Action<AsynErrorVO> errorBack)
        {
            _completeBack = completeBack;
            _processBack = processBack;
            _errorBack = errorBack;

            if (!PredefineUtil.IS_RESOURCES) {
                // For example, "Level1.txt" becomes the resource path "DeCompressConfig/Level1".
                configName = configName.Replace (".txt", string.Empty);
                string assetName = "DeCompressConfig/" + configName;
                TextAsset asset = Resources.Load (assetName) as TextAsset;
                if (asset != null) {
                    _decompressList = new Dictionary<string, ResVO> ();
                    string str = asset.text;
                    // Line breaks are removed before splitting, so "a;\r\nb;" becomes "a;b;" and
                    // splits into "a", "b" and an empty entry that the loop skips. Spaces inside
                    // the text are kept.
                    str = str.Trim ().Replace ("\r\n", string.Empty);
                    str = str.Trim ().Replace ("\n", string.Empty);
                    string[] names = str.Split (';');
                    _totalNum = 0;
                    for (int i = 0; i < names.Length; i++) {
                        string name = names [i];
                        if (string.IsNullOrEmpty (name)) {
                            continue;
                        }
                        // One name can map to several resources, and each one goes through the
                        // duplicate and dependency handling.
                        ResVO[] resVOs = GameVersion.instance.GetNeedCompressResVOByName (name);
                        // 解压 list 和依赖
                        DecompressResVOs (resVOs);
                    }

                    // Nothing zipped was queued, so no callback will come and completion is fired
                    // directly.
                    if (_totalNum <= 0) {
                        CompleteBack ();
                    }
                } else {
                    // A missing config file is only a warning, and the flow still completes.
                    LogManager.instance.LogWarning ("资源文件中没有" + assetName + "解压配置文件");
                    CompleteBack ();
                }
            } else {
                // 数据在 resources 里面 	
                CompleteBack ();
            }
        }

        private void DecompressResVOs (ResVO[] resVOs)
        {
            foreach (ResVO resVO in resVOs) {
                // This skip works only for zipped resources, because non-zipped ones are never
                // added to _decompressList.
                if (_decompressList.ContainsKey (resVO.guidName)) {
                    continue;
                }
                DecompressResVO (resVO);
                // 解压 依赖
                string[] resVORelyOns = AssetManager.GetAllDependencies (resVO.wwwPath);
                foreach (string name in resVORelyOns) {
                    ResVO relyResVO = GameVersion.instance.GetNeedCompressResVOByABName (name);
                    if (relyResVO == null || _decompressList.ContainsKey (relyResVO.guidName)) {
                        continue;
                    }
                    DecompressResVO (relyResVO);
                }
            }
        }

        private void DecompressResVO (ResVO resVO)
        {
            // Non-zipped resources are neither counted nor queued.
            if (!resVO.isZip) {
                return;
            }
            _decompressList.Add (resVO.guidName, resVO);
            _totalNum++;
            // 将文件放在一个线程 解压
            DecompressionAndWriteFileUtil.instance.AddDecompressFile (resVO, false, DecompressCallBack);
        }

        private void CompleteBack ()
        {
            // The version file is saved before the config is refreshed, and both happen before the
            // caller's callback.
            ResUpdate.instance.SaveVersionFile (false);
            ResUpdate.instance.UpdateCurVersioConfig ();

            if (_completeBack != null) {
                _completeBack ();
            }
        }

        private void DecompressCallBack (string fileName, ResVO resVO)
        {
            _decompressList.Remove (fileName);
            AsynProgressVO progressVO = new AsynProgressVO ();
            progressVO.allAsynNum = _totalNum;
            // The completed count is total minus pending, so the value rises by one per finished
            // resource.
            progressVO.curCompleteAsynNum = _totalNum - _decompressList.Count;
            _processBack (progressVO);
            if (_decompressList.Count <= 0) {
                // 解压完成
                CompleteBack ();
            }
        }
    }
}
