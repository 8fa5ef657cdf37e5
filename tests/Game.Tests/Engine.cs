using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A fresh engine world in a temporary folder: data, streaming and persistent folders, and no Lua.</summary>
	public static class Engine
	{
		public static string NewWorld()
		{
			string root = Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "Data", "Resources"));
			Directory.CreateDirectory(Path.Combine(root, "Data", "StreamingAssets"));
			EngineLoop.SetFolders(Path.Combine(root, "Data"), Path.Combine(root, "Data", "StreamingAssets"), Path.Combine(root, "Persistent"), Path.Combine(root, "Temp"));
			EngineLoop.Reset("GameStart");
			// No Lua state (or Lua global data) carries over from an earlier test.
			GameFrameWork.LuaManager.DestoryLua();
			return root;
		}
	}
}
