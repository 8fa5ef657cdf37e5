/*
 * Writes files in the order they are added. At most one pool thread at a time takes each task,
 * gets its bytes from memory or the shipped files, decompresses them through CompressAgent when
 * flagged, writes them under the persistent folder, then moves the task to a finished queue. A
 * hidden MainThreadPump calls Update each frame; Update drains that queue on the main thread,
 * registers each ResVO with ResUpdate and fires the callbacks. DecompressSync does the same work
 * at once on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace GameFrameWork
{
	/// <summary>
	/// 解压并写文件的顺序队列：工作线程按加入顺序取得数据（下载的数据、安装包内的文件或Resources文本），
	/// 需要时解压（LZ4，CompressAgent），写到可读写目录；之后在主线程登记版本（ResUpdate）并回调。
	/// 回调总在之后的帧里发出，不会在加入的调用里发出
	/// </summary>
	public class DecompressionAndWriteFileUtil
	{
		public static readonly DecompressionAndWriteFileUtil instance = new DecompressionAndWriteFileUtil();

		// 一项写文件任务
		private class WriteTask
		{
			public ResVO resVO;
			// 回调的第一个参数：ResVO的guidName，或目标文件名
			public string key;
			// 要写的数据，为空时读安装包内的srcPath
			public byte[] model;
			public string srcPath;
			// 可读写目录下的相对路径，为空时只登记版本
			public string targetPath;
			public bool isDecompress;
			public bool writeVersionNow;
			public Action<string, ResVO> completeBack;
			public Action<string, ResVO> errorBack;
			public string error;
		}

		// 主线程每帧取出完成的任务
		private class MainThreadPump : MonoBehaviour
		{
			void Update()
			{
				instance.Update();
			}
		}

		/// <summary>
		/// _taskQueue's lock also guards _isRunning; _completeQueue has its own lock, shared by the
		/// worker and Update.
		/// </summary>
		private Queue<WriteTask> _taskQueue = new Queue<WriteTask>();
		private Queue<WriteTask> _completeQueue = new Queue<WriteTask>();
		private bool _isRunning;
		private bool _isVersionDirty;
		private MainThreadPump _pump;

		/// <summary>
		/// 解压安装包内的文件（回调只在成功时发出）
		/// </summary>
		public void AddDecompressFile(ResVO resVO, Action<string, ResVO> completeBack)
		{
			WriteTask task = CreateResTask(resVO, null, false);
			task.writeVersionNow = true;
			task.completeBack = completeBack;
			AddTask(task);
		}

		/// <summary>
		/// 解压安装包内的文件，writeVersionNow：登记后保存版本文件。失败时回调errorBack，没有时也回调completeBack，调用方只计数
		/// </summary>
		public void AddDecompressFile(ResVO resVO, bool writeVersionNow, Action<string, ResVO> completeBack, Action<string, ResVO> errorBack = null)
		{
			WriteTask task = CreateResTask(resVO, null, false);
			task.writeVersionNow = writeVersionNow;
			task.completeBack = completeBack;
			// Without errorBack, failures also go to completeBack, so a caller that only counts
			// replies still reaches its total.
			task.errorBack = errorBack ?? completeBack;
			AddTask(task);
		}

		/// <summary>
		/// 把Resources里的文本写到可读写目录 ABAsset/targetFileName，回调 (targetFileName, resVO)
		/// </summary>
		public void AddDecompressFile(string resourcesName, string targetFileName, ResVO resVO, bool writeVersionNow, Action<string, ResVO> completeBack)
		{
			WriteTask task = new WriteTask();
			task.resVO = resVO;
			task.key = targetFileName;
			task.targetPath = PathData.URL_UNCOMPRESS_ASSET + "/" + targetFileName;
			// The text is loaded here, in the adding call; a missing asset becomes the task's
			// error, so DoTask skips it and Complete reports it on a later frame.
			TextAsset asset = Resources.Load(resourcesName) as TextAsset;
			if (asset != null)
			{
				task.model = asset.bytes;
			}
			else
			{
				task.error = "Resources中没有" + resourcesName;
			}
			task.writeVersionNow = writeVersionNow;
			task.completeBack = completeBack;
			task.errorBack = completeBack;
			AddTask(task);
		}

		/// <summary>
		/// 写下载的数据，不是自定义文件时（isZip 或 大包版本下载的是.zip）先解压
		/// </summary>
		public void AddDecompressFile(byte[] model, ResVO resVO, bool writeVersionNow, Action<string, ResVO> completeBack, Action<string, ResVO> errorBack, bool isBigPackageVer)
		{
			WriteTask task = CreateResTask(resVO, model, isBigPackageVer);
			task.writeVersionNow = writeVersionNow;
			task.completeBack = completeBack;
			task.errorBack = errorBack;
			AddTask(task);
		}

		/// <summary>
		/// 文件已经写好，按顺序登记版本（ResVO的writeVersionNow、isUpdateCurVersioConfig决定是否保存、刷新当前版本）
		/// </summary>
		public void AddResVOAndWriteFile(ResVO resVO)
		{
			WriteTask task = new WriteTask();
			task.resVO = resVO;
			task.key = resVO.guidName;
			// With no targetPath, DoTask returns at once, so this task only registers resVO, after
			// every task added before it has been written.
			AddTask(task);
		}

		/// <summary>
		/// 在排在前面的文件写完后保存版本文件
		/// </summary>
		public void AddVersionSave(string versionText)
		{
			WriteTask task = new WriteTask();
			task.targetPath = PathData.URL_UNCOMPRESS_ASSET + "/" + GameVersion.VERSION_NAME;
			task.model = Encoding.UTF8.GetBytes(versionText);
			AddTask(task);
		}

		/// <summary>
		/// 当场解压安装包内的文件并登记（同步加载用），返回是否成功
		/// </summary>
		internal bool DecompressSync(ResVO resVO)
		{
			WriteTask task = CreateResTask(resVO, null, false);
			task.writeVersionNow = true;
			CheckPump();
			// Runs on the calling thread, outside both queues; writeVersionNow only marks the
			// version dirty, so the version file is saved by the pump's next Update.
			DoTask(task);
			Complete(task);
			return task.error == null;
		}

		private WriteTask CreateResTask(ResVO resVO, byte[] model, bool isBigPackageVer)
		{
			WriteTask task = new WriteTask();
			task.resVO = resVO;
			task.key = resVO.guidName;
			task.model = model;
			if (resVO.isCustomAsset)
			{
				// 自定义文件写到可读写目录的同名路径；安装包内压缩的放在AB目录（pathGuid），不压缩的在同名路径，下载的没有压缩
				task.targetPath = resVO.name;
				// Example: a shipped custom asset with isZip is read from pathGuid and
				// decompressed, while the same asset downloaded arrives in model and is written as
				// is.
				task.srcPath = resVO.isZip ? resVO.pathGuid : resVO.name;
				task.isDecompress = model == null && resVO.isZip;
			}
			else
			{
				// AB包写到 ABAsset/guidName；安装包内的在 AB/guid.zip（压缩）或 ABAsset/guidName
				task.targetPath = PathData.URL_UNCOMPRESS_ASSET + "/" + resVO.guidName;
				task.srcPath = resVO.pathGuid;
				// A download from the big package version is decompressed even when isZip is
				// false; shipped bundles are decompressed only when isZip is set.
				task.isDecompress = resVO.isZip || (model != null && isBigPackageVer);
			}
			return task;
		}

		private void AddTask(WriteTask task)
		{
			CheckPump();
			lock (_taskQueue)
			{
				_taskQueue.Enqueue(task);
				// At most one worker runs: a running worker will pick this task up; otherwise the
				// flag is claimed under the lock and a worker is started just after.
				if (_isRunning)
				{
					return;
				}
				_isRunning = true;
			}
			ThreadPool.QueueUserWorkItem(DoTasks);
		}

		// 回调用的隐藏物体，场景切换不销毁，被销毁后再次加入任务时重建
		private void CheckPump()
		{
			// Unity's == is true for a destroyed component, so a pump removed by the engine is
			// rebuilt here.
			if (_pump == null)
			{
				GameObject go = new GameObject("DecompressionAndWriteFileUtil");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_pump = go.AddComponent<MainThreadPump>();
			}
		}

		// 工作线程：按顺序处理任务
		private void DoTasks(object state)
		{
			while (true)
			{
				WriteTask task;
				lock (_taskQueue)
				{
					if (_taskQueue.Count <= 0)
					{
						// Clearing _isRunning under the same lock as the empty check means an
						// AddTask that enqueues after this exit sees false and starts a new
						// worker.
						_isRunning = false;
						return;
					}
					task = _taskQueue.Dequeue();
				}
				DoTask(task);
				lock (_completeQueue)
				{
					_completeQueue.Enqueue(task);
				}
			}
		}

		// 取得数据、解压、写文件（先写临时文件再改名，写了一半的文件不会被当成已解压）
		private void DoTask(WriteTask task)
		{
			// Skips tasks that already failed (missing Resources text) and tasks that only
			// register a version.
			if (task.error != null || task.targetPath == null)
			{
				return;
			}
			try
			{
				byte[] bytes = task.model != null ? task.model : File.ReadAllBytes(StreamingAssetsCopyUtil.GetStreamingFilePath(task.srcPath));
				if (task.isDecompress)
				{
					bytes = CompressAgent.DecompressForByte(bytes);
				}
				string path = PersistentFileUtil.GetPersistentFilePath(task.targetPath);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				// The thread id keeps temporary names apart when DecompressSync and the worker
				// write the same target; the move then overwrites any older file.
				string tmpPath = path + "." + Thread.CurrentThread.ManagedThreadId + ".tmp";
				File.WriteAllBytes(tmpPath, bytes);
				File.Move(tmpPath, path, true);
			}
			catch (Exception e)
			{
				task.error = e.Message;
			}
			task.model = null;
		}

		// 主线程：登记版本并回调
		private void Update()
		{
			while (true)
			{
				WriteTask task;
				lock (_completeQueue)
				{
					if (_completeQueue.Count <= 0)
					{
						break;
					}
					task = _completeQueue.Dequeue();
				}
				Complete(task);
			}
			// 本帧登记过需要保存的数据时保存一次版本文件（排在之后的任务后面）
			if (_isVersionDirty)
			{
				_isVersionDirty = false;
				ResUpdate.instance.SaveVersionFile(false);
			}
		}

		private void Complete(WriteTask task)
		{
			if (task.error != null)
			{
				// A failed task registers nothing; AddVersionSave tasks have no key, so their
				// targetPath is logged instead.
				LogManager.instance.LogWarning("DecompressionAndWriteFileUtil>>写文件失败：" + (task.key ?? task.targetPath) + "," + task.error);
				if (task.errorBack != null)
				{
					task.errorBack(task.key, task.resVO);
				}
				return;
			}
			if (task.resVO != null)
			{
				if (task.resVO.isCustomAsset)
				{
					ResUpdate.instance.AddNotABResVO(task.resVO);
				}
				else
				{
					ResUpdate.instance.AddResVO(task.resVO);
				}
				// Either flag only marks the version dirty; the file is saved once at the end of
				// Update, after every task finished that frame.
				if (task.writeVersionNow || task.resVO.writeVersionNow)
				{
					_isVersionDirty = true;
				}
				if (task.resVO.isUpdateCurVersioConfig)
				{
					ResUpdate.instance.UpdateCurVersioConfig();
				}
			}
			if (task.completeBack != null)
			{
				task.completeBack(task.key, task.resVO);
			}
		}
	}
}
