/*
 * Loads an asset directly from Resources, hands it to the callback within the same call, then
 * returns it.
 */
using System;
using System.IO;
using UnityEngine;

namespace GameMain
{
	/// <summary>
	/// 资源放在Resources里发版时（IS_RESOURCES 且 IS_RELEASE）的加载：
	/// Assets/ResourcesData/ 下的路径去掉前缀和扩展名后用Resources.Load读取，当场回调
	/// </summary>
	public class LoadResources
	{
		public UnityEngine.Object LoadResource(string path, Action<UnityEngine.Object, object> action, object parm)
		{
			UnityEngine.Object asset = null;
			// 场景没有可读取的资源，只回调null
			if (Path.GetExtension(path) != ".unity")
			{
				string resPath = path.Replace(PathData.PC_URL_RESOURCES + "/", string.Empty);
				// Example: "<PC_URL_RESOURCES>/ui/a.prefab" becomes "ui/a", since Resources.Load
				// takes paths without an extension.
				resPath = resPath.Substring(0, resPath.Length - Path.GetExtension(resPath).Length);
				asset = Resources.Load(resPath);
			}
			if (action != null)
			{
				action(asset, parm);
			}
			return asset;
		}
	}
}
