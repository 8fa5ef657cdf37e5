using System;
using System.IO;
using GameFrameWork;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void PlayerBootsThroughUnpackingAndLuaToTheFullBar()
		{
			EventManager.instance.Init();
			EngineLoop.systemLanguage = SystemLanguage.English;
			string persistent = Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N"));
			Player.Start(Path.Combine(AppContext.BaseDirectory, "Data"), persistent);
			Assert.True(EngineLoop.RunUntil(() => (GameGlobalData.instance.getLuaData("LoginData.loginState") as double?) == 1.0, 60));
			Assert.Equal(1f, UnityEngine.Object.FindObjectOfType<GameStartProgress>().progress.value);
			// The shipped LZMA package and the zipped bundles are unpacked into the persistent folder.
			Assert.True(File.Exists(Path.Combine(persistent, "ABAsset", "Version.txt")));
			Assert.Equal("en", XLocalizationManager.instance.GetCurrentLg());
		}
	}
}
