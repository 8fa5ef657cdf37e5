/*
 * Drives hot update in three steps that share _updateList. CheckVersionTime stores the server
 * version time and reports GameVersion.isNeedServerDown, CheckVersion replaces _updateList with
 * the server's list, and StartDown hands that list to DownQueuest. StartDown uses whatever
 * CheckVersion last stored, or an empty list after Init.
 */
using System;
using System.Collections.Generic;

namespace GameFrameWork
{
	/// <summary>
	/// 资源热更新管理（供Lua调用）
	/// 流程：CheckVersionTime(服务器版本时间) -> CheckVersion(服务器版本文件 得到更新列表) -> StartDown(下载、解压、保存版本)
	/// 失败时ResUpdate发送GAME_UPDATE_ERROR事件
	/// </summary>
	public class ResManager
	{
		public static readonly ResManager instance = new ResManager();

		private DownQueuest _downQueuest = new DownQueuest();
		//需要更新的资源列表
		private Dictionary<string, ResVO> _updateList = new Dictionary<string, ResVO>();

		public void Init()
		{
			_downQueuest = new DownQueuest();
			_updateList = new Dictionary<string, ResVO>();
		}

		//获取服务器版本时间 回调是否需要热更新
		public void CheckVersionTime(string url, Action<bool> complete)
		{
			ResUpdate.instance.GetServerVersionTime(url, (string versionTime) =>
			{
				if (!string.IsNullOrEmpty(versionTime))
				{
					// A null or empty reply keeps the previous serverVersionTime, but complete
					// still runs.
					GameVersion.instance.serverVersionTime = versionTime.Trim();
				}
				if (complete != null)
				{
					complete(GameVersion.instance.isNeedServerDown);
				}
			});
		}

		//获取服务器版本文件并比对 回调需要下载的资源个数
		public void CheckVersion(string url, Action<int> complete)
		{
			ResUpdate.instance.GetServerVersion(url, (Dictionary<string, ResVO> list) =>
			{
				// A null list becomes empty, so complete receives 0.
				_updateList = list ?? new Dictionary<string, ResVO>();
				if (complete != null)
				{
					complete(_updateList.Count);
				}
			});
		}

		//下载更新列表中的资源 ip为资源服务器地址
		//每个资源解压后记入版本并保存 全部完成后ResUpdate.HotUpdateEnd
		public void StartDown(string ip, Action<ResCompleteVO> complete, Action<float, int> progress = null, Action<string> error = null)
		{
			_downQueuest.OnStartDownAssets(ip, _updateList, (ResCompleteVO vo, DownRequest request) =>
			{
				// Each finished resource is recorded in ResUpdate or GameVersion according to
				// isCustomAsset, and the version file is saved right away; when request or resVO
				// is null only the end handling runs.
				if (request != null && request.resVO != null)
				{
					if (request.resVO.isCustomAsset)
					{
						ResUpdate.instance.AddNotABResVO(request.resVO);
					}
					else
					{
						GameVersion.instance.AddDeCompressPackageResVO(request.resVO);
					}
					ResUpdate.instance.SaveVersionFile();
				}
				if (vo.isEnd)
				{
					// HotUpdateEnd runs before complete, so the caller's final callback comes
					// after it.
					ResUpdate.instance.HotUpdateEnd();
				}
				if (complete != null)
				{
					complete(vo);
				}
			}, progress, (DownRequest request) =>
			{
				if (error != null)
				{
					error(request.requestURL);
				}
			});
		}
	}
}
