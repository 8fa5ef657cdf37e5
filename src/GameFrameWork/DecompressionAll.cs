/*
 * Decompresses every resource that GameVersion lists as needing it, keeps the pending ones keyed
 * by guidName and reports progress after each callback. When none are left, it refreshes the
 * current version config and then calls the caller's completion. In IS_RESOURCES mode nothing is
 * decompressed and completion runs at once.
 */
namespace GameFrameWork
{
	using System.Collections.Generic;

	public class DecompressionAll
	{
		public static readonly DecompressionAll instance = new DecompressionAll ();

		private System.Action _completeBack;
		private System.Action<AsynProgressVO> _processBack;
		private System.Action<AsynErrorVO> _errorBack;
		private int _totalNum;
		private Dictionary<string, ResVO> _decompressList;

		public DecompressionAll ()
		{
		}

		/// <summary>
		/// Decompress the specified 
		/// </summary>
		/// <param name="completeBack">Complete back.</param>
		/// <param name="processBack">Process back.</param>
		/// <param name="errorBack">Error back.</param>
		public void Decompress (System.Action completeBack, System.Action<AsynProgressVO> processBack, System.Action<AsynErrorVO> errorBack)
		{
			_completeBack = completeBack;
			_processBack = processBack;
			_errorBack = errorBack;

			if (!PredefineUtil.IS_RESOURCES) {
				_decompressList = new Dictionary<string, ResVO> ();
				List<ResVO> resList = GameVersion.instance.GetNeedCompressResVOList ();
				_totalNum = resList.Count;
				foreach (ResVO resVO in resList) {
					// Dictionary.Add throws if two resources share a guidName, and the error
					// callback puts the failing name in msg.
					_decompressList.Add (resVO.guidName, resVO);
					// 将文件放在一个线程 解压
					DecompressionAndWriteFileUtil.instance.AddDecompressFile (resVO, true, DecompressCallBack, (name, vo) => { if (_errorBack != null) _errorBack (new AsynErrorVO { msg = name }); });
				}

				// With an empty list no decompression callback will ever arrive, so completion has
				// to be fired here.
				if (_totalNum <= 0) {
					CompleteBack ();
				}
			} else {
				// 数据在 resources 里面 	
				CompleteBack ();
			}
		}

		private void CompleteBack ()
		{
			ResUpdate.instance.UpdateCurVersioConfig ();

			if (_completeBack != null) {
				_completeBack ();
			}
		}

		private void DecompressCallBack (string srcFileName, ResVO resVO)
		{
			_decompressList.Remove (srcFileName);
			AsynProgressVO progressVO = new AsynProgressVO ();
			progressVO.allAsynNum = _totalNum;
			// The completed count is total minus pending; for example, with 4 queued and 3 still
			// pending, progress reports 1 of 4.
			progressVO.curCompleteAsynNum = _totalNum - _decompressList.Count;
			_processBack (progressVO);
			if (_decompressList.Count <= 0) {
				// 解压完成
				CompleteBack ();
			}
		}
	}
}
