/*
 * Builds a pikeman prefab whose body plays GPU-skinned stand and attack clips. The soldier joins a
 * troop and attacks, and the test counts SiegeEventType_1 events sent for the soldier while
 * checking which clip is playing. The speed settings are chosen so the clip event falls on a known
 * frame.
 */
using System.IO;
using GameFrameWork;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GpuSkinningTests
	{
		[Fact]
		public void GpuSoldierRelaysItsAttackClipsEventAndGoesBackToStand()
		{
			SiegeTests.NewBattle();
			string root = Path.Combine(Application.dataPath, "Resources", "Siege");
			// The Siege folder must exist under Resources before the prefab is written, so that
			// Resources.Load("Siege/pikeman") finds it.
			Directory.CreateDirectory(root);
			// Attack: 4 frames at 4 a second, event 1 on frame 2 (0.5 s into the clip).
			File.WriteAllText(Path.Combine(root, "pikeman.prefab"), @"{ ""name"": ""pikeman"", ""components"": [ { ""type"": ""SiegeArmyBehavior"" } ],
				""children"": [ { ""name"": ""body"", ""components"": [ { ""type"": ""GPUSkinningPlayerMono"", ""fields"": { ""isDispathEvent"": true, ""clips"": [
					{ ""name"": ""stand"", ""frameCount"": 8, ""fps"": 4, ""loop"": true },
					{ ""name"": ""attack"", ""frameCount"": 4, ""fps"": 4, ""loop"": false, ""events"": [ { ""frame"": 2, ""eventId"": 1 } ] } ] } } ] } ] }");
			SiegeNormalTroop troop = SiegeTests.Troop<SiegeNormalTroop>("troop", Vector3.zero);
			SiegeArmyBehavior soldier = GameObject.Instantiate(Resources.Load<GameObject>("Siege/pikeman")).GetComponent<SiegeArmyBehavior>();
			troop.armyList.Add(soldier);
			soldier.InitTroop(troop, Vector3.zero);
			GPUSkinningPlayer player = soldier.GetComponentInChildren<GPUSkinningPlayerMono>().Player;
			int seen = 0;
			// Registering with the soldier's GameObject as owner means only events sent for this
			// soldier are counted.
			EventData listen = EventManager.instance.AddHandler("SiegeEventType_1", (self, type, args) => seen++, soldier.gameObject);
			try
			{
				// Game time at 3x and the clip at 2x: 0.2 s of clip a frame, so frame 2 is passed on the third frame.
				Time.timeScale = 3;
				soldier.moviePlaySpeed = 2;
				soldier.Attack(false);
				// At 0.2 s of clip per frame, two frames reach 0.4 s, which is short of the
				// event's 0.5 s, so nothing has fired and attack is still playing.
				EngineLoop.Run(2);
				Assert.Equal(0, seen);
				Assert.Equal("attack", player.PlayingClipName);
				// The third frame reaches 0.6 s and passes 0.5 s; that same frame already shows
				// stand, as asserted below.
				EngineLoop.Run(1);
				Assert.Equal(1, seen);
				Assert.Equal("stand", player.PlayingClipName);
				// Ten more frames without a second event show the non-looping attack's event is
				// sent only once per attack.
				EngineLoop.Run(10);
				Assert.Equal(1, seen);
			}
			finally
			{
				EventManager.instance.DelHandler("SiegeEventType_1", listen);
			}
		}
	}
}
