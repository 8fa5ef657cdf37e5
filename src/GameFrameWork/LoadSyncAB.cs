/*
 * Loads one asset synchronously. The path is matched to its bundle's ResVO through GameVersion,
 * the bundle and its dependencies are opened or reused through ABAdapter, and the named asset is
 * taken from the main bundle. A packed shipped bundle is decompressed on the spot before
 * AssetBundle.LoadFromFile. A bundle that is still being decompressed asynchronously, or is not
 * fully loaded, yields null.
 */
using System.Collections.Generic;
using GameFrameWork;
using UnityEngine;

namespace GameMain
{
	/// <summary>
	/// 同步加载AB（LoadAsynAB的同步版本）：包和它的依赖当场用LoadFromFile读出并登记到ABAdapter，
	/// 还没有解压的安装包内压缩包当场解压
	/// </summary>
	public class LoadSyncAB
	{
		private ABAdapter _abAdapter;

		public LoadSyncAB(ABAdapter abAdapter)
		{
			_abAdapter = abAdapter;
		}

		// 同步加载物件
		public UnityEngine.Object JLoadSyncFromFile(string pathName)
		{
			string assetName = TypeAB.GetFileABName(pathName);
			string abPath = TypeAB.isOneFile(pathName) ? pathName : TypeAB.GetFileABPath(pathName);
			ResVO resVO = null;
			// A path without a guid name gets no ResVO, so the call returns null with a warning.
			if (!string.IsNullOrEmpty(GameVersion.instance.GetGuidName(abPath)))
			{
				resVO = GameVersion.instance.GetResVOByResourcePath(abPath);
			}
			if (resVO == null)
			{
				LogManager.instance.LogWarning(pathName + "  == 找不到对应ab资源");
				return null;
			}
			ABAsset abAsset = LoadAB(resVO, false);
			if (abAsset == null)
			{
				return null;
			}
			// 依赖包以本包为父，本包释放时一起释放
			string[] dependencies = AssetManager.GetAllDependencies(resVO.wwwPath);
			List<string> childList = new List<string>();
			for (int i = 0; dependencies != null && i < dependencies.Length; i++)
			{
				ResVO childVO = GameVersion.instance.GetGameResVOByGuid(PathData.GetBundleName(dependencies[i]));
				ABAsset childAsset = childVO != null ? LoadAB(childVO, true) : null;
				if (childAsset == null)
				{
					LogManager.instance.LogWarning(pathName + "的依赖资源加载失败：" + dependencies[i]);
					// A failed dependency is logged and skipped; the main asset is still returned.
					continue;
				}
				childAsset.AddParent(abAsset.path);
				childList.Add(childAsset.path);
			}
			// Set only the first time, so later loads of this bundle keep the first dependency
			// list.
			if (abAsset.childList == null)
			{
				abAsset.childList = childList.ToArray();
			}
			return abAsset.GetAssetByName(assetName);
		}

		// 同步读出一个包：已登记的补全加载，没有登记的当场加载并登记
		private ABAsset LoadAB(ResVO resVO, bool isDependencies)
		{
			string abRealPath = resVO.realPath;
			ABAsset abAsset = _abAdapter.GetAB(abRealPath);
			if (abAsset == null)
			{
				// Only a packed bundle not yet in the persistent folder needs decompressing; if
				// that fails, the load stops.
				if (resVO.isZip && !resVO.isPersistentFile && !DecompressionAndWriteFileUtil.instance.DecompressSync(resVO))
				{
					return null;
				}
				AssetBundle ab = AssetBundle.LoadFromFile(abRealPath);
				if (ab == null)
				{
					LogManager.instance.LogWarning("LoadSyncAB>>AB包加载失败：" + abRealPath);
					return null;
				}
				abAsset = new ABAsset(abRealPath, ab, isDependencies);
				_abAdapter.AddAB(abRealPath, abAsset);
				CommonAssetManager.AbAssetLoad(abAsset);
				return abAsset;
			}
			abAsset.isDiscard = false;
			if (abAsset.abState == ABAsset.ABState.Decompress)
			{
				LogManager.instance.LogWarning("LoadSyncAB>>AB包正在异步解压，不能同步读取：" + abRealPath);
				return null;
			}
			// 等待启动的异步加载改为当场加载，排队的回调仍由ABAdapter发出
			if (_abAdapter.isReadyStartAb(abRealPath))
			{
				_abAdapter.removeReadyStartAb(abRealPath);
				// The queued load is replaced by a bundle opened here, so the Update below can
				// bring it to LoadOk within this call.
				abAsset.InitAssetData(null, AssetBundle.LoadFromFile(abRealPath));
			}
			abAsset.Update();
			if (abAsset.abState != ABAsset.ABState.LoadOk)
			{
				LogManager.instance.LogWarning("LoadSyncAB>>AB包还没有加载完：" + abRealPath);
				return null;
			}
			abAsset.SetIsDependencies(isDependencies);
			return abAsset;
		}
	}
}
