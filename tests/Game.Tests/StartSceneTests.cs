using System;
using System.IO;
using System.Linq;
using GameFrameWork;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start scene that the player builds and the data it ships, from the player's start.</summary>
	public class StartSceneTests
	{
		// The player's start on its own data, in a new persistent folder, up to Lua's login state
		static void Boot()
		{
			EventManager.instance.Init();
			EngineLoop.systemLanguage = SystemLanguage.English;
			Player.Start(Path.Combine(AppContext.BaseDirectory, "Data"), Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N")));
			Assert.True(EngineLoop.RunUntil(() => (GameGlobalData.instance.getLuaData("LoginData.loginState") as double?) == 1.0, 60));
		}

		[Fact]
		public void AfterARestartNoRestartOverlayIsActive()
		{
			Boot();
			GameManager.instance.RestartGame();
			// The reloaded scene's copy of ResetGameObject_System sits beside the kept one
			Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "ResetGameObject_System") == 2));
			Assert.True(EngineLoop.RunUntil(() => (GameGlobalData.instance.getLuaData("LoginData.loginState") as double?) == 1.0, 60));
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "ChildGameObject" || t.name == "ResetGameObject_System_Camera");
		}
	}
}
