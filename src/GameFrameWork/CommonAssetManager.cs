/*
 * Keeps a registry of shared assets that are unloaded only after staying unused for a set time.
 * InitGameCommonAssets maps each logical path to its real bundle path (or to itself in Resources
 * mode) and gives it the default lifetime. When a registered bundle is freed, AbAssetFree starts a
 * timer keyed by the logical path, and AbAssetLoad cancels it. Each time CheckAssetDestroy is
 * called, it destroys bundles whose timer has run past their lifetime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

namespace GameFrameWork{

    public class CommonAssetManager
    {
        /// <summary>
        /// 公共资源的默认释放时间
        /// </summary>
        public static int defaultAliveTime = 300;
        /// <summary>
        /// Maps logical path to real path. _commonAssetPathMap is its inverse, and
        /// _customAliveTimeMap is keyed by the real path.
        /// </summary>
        private static Dictionary<string, string> _commonAssetABPathMap = new Dictionary<string, string>();
        private static Dictionary<string, string> _commonAssetPathMap = new Dictionary<string, string>();
        private static Dictionary<string, int> _customAliveTimeMap = new Dictionary<string, int>();

        /// <summary>
        /// 资源实际路径、释放计时，没有注册的资源不能被释放
        /// </summary>
        private static Dictionary<string, float> _activeTimeMap  = new Dictionary<string, float>();
		
		/// <summary>
		/// gameStartDll加载资源接口,如载入键盘资源
		/// </summary>
		public static void InitGameCommonAssets(string[] commonAssets)
		{
			//重置生存时间
			_customAliveTimeMap.Clear();
			_commonAssetABPathMap.Clear();
			_commonAssetPathMap.Clear();

			for (int i = 0; i < commonAssets.Length; i++)
			{
				var assetPath = commonAssets[i];
				var asset = assetPath;
				if(!PredefineUtil.IS_RESOURCES){
					// In bundle mode the path gets the root added as in AssetManager.LoadAsset,
					// then is resolved through the bundle containing it to the versioned real
					// path.
					if(!asset.Contains(PathData.URL_RESOURCES)) asset = Path.Combine(PathData.URL_RESOURCES, asset);
					asset = asset.Replace("\\", "/");

                    var isOneFile = TypeAB.isOneFile(asset);
                    var assetAbPath = asset;
                    if(!isOneFile){
                        assetAbPath = TypeAB.GetFileABPath(asset);
                   }

                    var vo = GameVersion.instance.GetResVOByResourcePath(assetAbPath);
                    asset = vo.realPath;
				}
				_commonAssetABPathMap[assetPath] = asset;
				_commonAssetPathMap[asset] = assetPath;
				_customAliveTimeMap[asset] = defaultAliveTime;
			}
		}

        /// <summary>
        /// 协议设置公共资源的释放时间
        /// </summary>
        /// <param name="asset"></param>
        /// <param name="aliveTime"></param>
        public static void SetAssetAliveTime(string asset, int aliveTime)
        {
            // Takes the logical path and ignores unknown ones. Zero or a negative value keeps
            // CheckAssetDestroy from releasing the asset; a negative value also stops AbAssetFree
            // from starting a timer.
            if (!_commonAssetABPathMap.ContainsKey(asset))
            {
                return;
            }

            _customAliveTimeMap[_commonAssetABPathMap[asset]] = aliveTime;
        }

        public static bool IsCommonAsset(string assetPath){
			return _commonAssetABPathMap.ContainsKey(assetPath);
		}
		
		static bool IsCommonAbsAset(string abPath){
			return _commonAssetPathMap.ContainsKey(abPath);
		}

		public static void LoadCommonAsset(string assetPath, Action<UnityEngine.Object, object> action, object parm)
        {
            if (!_commonAssetABPathMap.ContainsKey(assetPath))
            {
                throw new Exception("你加载的资源" + assetPath + "不是公共资源");
            }
            // The logical path travels as LoadAsset's parm and is replaced by the caller's parm
            // before action runs.
            AssetManager.LoadAsset(assetPath, (go, dataParm) => {
                action(go, parm);
            }, assetPath);
        }

        public static void CheckAssetDestroy()
        {
            var now = Time.unscaledTime;
            // Keys are copied because the loop removes and rewrites entries.
            var dataList = new List<string>(_activeTimeMap.Keys);
            for (int i = 0; i < dataList.Count; i++)
            {
                var key = dataList[i];
                var time = _activeTimeMap[key];

                //一次操作完之后不允许释放
                if (time <= 0)
                {
                    continue;
                }
				
				var assetPath = _commonAssetABPathMap[key];
                var aliveTime = _customAliveTimeMap[assetPath];
                //永不释放
                if (aliveTime <= 0)
                {
                    continue;
                }

                var ab = AssetManager.GetAB(assetPath);
                if (ab == null)
                {
                    _activeTimeMap.Remove(key);
                    continue;
                }
                // While HasDependencies is true, the countdown restarts from now.
                if (ab.HasDependencies())
                {
                    _activeTimeMap[key] = Time.unscaledTime;
                    continue;
                }
                // Example: with the default lifetime of 300 and a free at time 100, the bundle is
                // destroyed on the first check at or after 400. DestroyAsset receives the logical
                // path.
                if (now - time >= aliveTime)
                {
                    AssetManager.DestroyAsset(key);
                }
            }

        }

        public static void DestroyAll()
        {
            // Only timers are cleared; the registry and lifetimes stay.
            _activeTimeMap.Clear();
        }

        /// <summary>
        /// 加载的时候，移除释放倒计时，不希望释放
        /// </summary>
        /// <param name="ab"></param>
        internal static void AbAssetLoad(ABAsset ab)
        {
            if (!IsCommonAbsAset(ab.path))
            {
                return;
            }
			var assePath = _commonAssetPathMap[ab.path];
			_activeTimeMap.Remove(assePath);
        }

        /// <summary>
        /// 释放的时候，增加释放开始倒计时，希望释放
        /// </summary>
        /// <param name="ab"></param>
        internal static void AbAssetFree(ABAsset ab)
        {
            if (!IsCommonAbsAset(ab.path))
            {
                return;
            }
            var assePath = _commonAssetPathMap[ab.path];
			_activeTimeMap.Remove(assePath);
			
			// A negative lifetime leaves the asset without a timer, so it is never released here.
			var aliveTime = _customAliveTimeMap[ab.path];
			if (aliveTime < 0)
			{
				return;
			}
			
			_activeTimeMap[assePath] = Time.unscaledTime;
        }

    }
}
