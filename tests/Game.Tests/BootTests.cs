/*
 * Two end-to-end boot tests start the player from the shipped Data folder into a fresh persistent
 * folder and run the engine loop until a condition holds. The first waits for Lua's login state to
 * reach 1, then checks the progress bar, the unpacked version file and the English localization.
 * The second blocks the package copy and counts the logged copy attempts before the alert window
 * opens. Both first call EventManager.Init and set the system language.
 */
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
			// A new GUID folder under the temp path holds nothing from earlier runs, so the boot
			// has to unpack everything itself.
			string persistent = Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N"));
			Player.Start(Path.Combine(AppContext.BaseDirectory, "Data"), persistent);
			// getLuaData returns an object, and "as double?" gives null for anything that is not a
			// double, so the check stays false until Lua stores 1; RunUntil returns false if that
			// takes longer than the 60 limit.
			Assert.True(EngineLoop.RunUntil(() => (GameGlobalData.instance.getLuaData("LoginData.loginState") as double?) == 1.0, 60));
			Assert.Equal(1f, UnityEngine.Object.FindObjectOfType<GameStartProgress>().progress.value);
			// The shipped LZMA package and the zipped bundles are unpacked into the persistent folder.
			Assert.True(File.Exists(Path.Combine(persistent, "ABAsset", "Version.txt")));
			Assert.Equal("en", XLocalizationManager.instance.GetCurrentLg());
		}

		[Fact]
		public void AShippedPackageThatCannotBeCopiedIsTriedThreeTimesThenAnAlertOpens()
		{
			EventManager.instance.Init();
			EngineLoop.systemLanguage = SystemLanguage.English;
			string persistent = Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N"));
			// A folder where the copy of the shipped LZMA package goes: each copy fails before any file is written there
			Directory.CreateDirectory(Path.Combine(persistent, "ABAsset.pkglzma_0"));
			int tries = 0;
			bool alert = false;
			// Splitting on StreamingCopy gives one more piece than there are occurrences, so
			// Length - 1 counts them; for example, "StreamingCopy failed" splits into two pieces
			// and adds 1.
			Application.LogCallback log = (text, stack, type) => tries += text.Split("StreamingCopy").Length - 1;
			Application.logMessageReceived += log;
			// The flag is ORed, so it stays true once the alert prefab has opened, even if other
			// windows open later.
			EventManager.instance.AddHandler("WINDOW_OPEN", (self, type, args) => alert |= (string)args[0] == "UI/Alert/GameAlert.prefab");
			try
			{
				Player.Start(Path.Combine(AppContext.BaseDirectory, "Data"), persistent);
				Assert.True(EngineLoop.RunUntil(() => alert, 20));
			}
			finally
			{
				Application.logMessageReceived -= log;
			}
			// The count is checked after the loop has stopped, so it must come to exactly three
			// attempts, not at least three.
			Assert.Equal(3, tries);
		}
	}
}
