/*
 * On a new app install outside IS_RESOURCES mode, reads the "Down" resource list, queues every
 * zipped resource matched to its names for decompression, and then queues the writing of the
 * version time file. Each callback removes one pending entry and reports progress, and completion
 * refreshes the version config before calling the caller. If free storage is too low, the error
 * callback fires instead and nothing is queued.
 */
namespace GameFrameWork
{
	using System.Collections.Generic;
	using UnityEngine;

	public class GameStartDecompression
	{
		public static readonly GameStartDecompression instance = new GameStartDecompression ();

		private const string DOWN_FILE_NAME = "Down.txt";

		private System.Action _completeBack;
		private System.Action<AsynProgressVO> _processBack;
		private System.Action<AsynErrorVO> _errorBack;

		private int _totalNum;
		private Dictionary<string, ResVO> _decompressList;

		public GameStartDecompression ()
		{
		}

		public void GameStartDecompress (System.Action completeBack, System.Action<AsynProgressVO> processBack, System.Action<AsynErrorVO> errorBack)
		{
			_completeBack = completeBack;
			_processBack = processBack;
			_errorBack = errorBack;

			if (!PredefineUtil.IS_RESOURCES && GameVersion.instance.IsNewApp ()) {
				// "Down.txt" is loaded as the resource "Down", and the file is parsed like the
				// other config lists: line breaks removed, then split on ';'.
				string assetName = DOWN_FILE_NAME.Replace (".txt", string.Empty);
				//判断是否已经存在。
				TextAsset asset = Resources.Load (assetName) as TextAsset;
				if (asset != null) {
					_decompressList = new Dictionary<string, ResVO> ();
					string str = asset.text;
					str = str.Trim ().Replace ("\r\n", string.Empty);
					str = str.Trim ().Replace ("\n", string.Empty);
					string[] names = str.Split (';');
					_totalNum = 0;
					// The storage check runs once before the loop. If it fails, the first resource
					// found triggers the error callback and the method returns before anything is
					// queued.
					bool isOut = isRamOut ();
					for (int i = 0; i < names.Length; i++) {
						string name = names [i];
						if (string.IsNullOrEmpty (name)) {
							continue;
						}
						ResVO[] resVOs = GameVersion.instance.GetNeedCompressResVOByName (name);

						foreach (ResVO resVO in resVOs) {
							if (!isOut) {
								if (resVO.isZip) {
									_decompressList.Add (resVO.guidName, resVO);
									_totalNum++;
									// 顺序解压
									DecompressionAndWriteFileUtil.instance.AddDecompressFile (resVO, true, DecompressCallBack);
								}
							} else {
								if (_errorBack != null) _errorBack (new AsynErrorVO ());
								return;
							}
						}
					}

					string tmp = GameVersion.VERSION_TIME_NAME.Replace (".txt", string.Empty);
					// The version time file is queued after all resources.
					DecompressionAndWriteFileUtil.instance.AddDecompressFile (tmp, GameVersion.VERSION_TIME_NAME, null, false, DecompressCallBack); //写入最新的版本
					// This entry has a null value but counts toward _totalNum, so at least one
					// callback is always expected and no zero-count check is needed. With no
					// zipped resources the total is 1.
					_decompressList.Add (GameVersion.VERSION_TIME_NAME, null);
					_totalNum++;
				} else {
					LogManager.instance.LogWarning ("资源文件中没有Down 版本更新文件");
					CompleteBack ();
				}
			} else {
				// 数据在 resources 里面 	
				CompleteBack ();
			}
		}

		public bool isRamOut ()
		{
			bool isOut = false;
			// 314572800 is 300 × 1024 × 1024, in whatever unit getSDAvailableSize returns. The
			// check applies only to release builds with RELEASE_ID 1.
			if (PredefineUtil.IS_RELEASE && PredefineUtil.RELEASE_ID == 1 && PlatformManager.instance.getSDAvailableSize () < 314572800) {
				LogManager.instance.LogWarning ("SD out of memory : " + PlatformManager.instance.getSDAvailableSize ().ToString ());
				LogManager.instance.WriteLog (true);
				isOut = true;
			}
			return isOut;
		}

		private void CompleteBack ()
		{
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
			// The completed count is total minus pending, and it includes the version file entry.
			progressVO.curCompleteAsynNum = _totalNum - _decompressList.Count;
			_processBack (progressVO);
			if (_decompressList.Count <= 0) {
				// 解压完成
				CompleteBack ();
			}
		}
	}
}
