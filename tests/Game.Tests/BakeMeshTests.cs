using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>DynamicBakeMesh and the one worker thread of ThreadMonoBehavior (G4 J14, J15).</summary>
	public class BakeMeshTests : IDisposable
	{
		// An army whose Animation has a 3 s looping "stand", a 2 s "attack" and a "blink" and looping "flap" too short for one mesh, baked at one mesh a second
		private const string ARMY = @"{""name"": ""army"",
	""components"": [
		{""type"": ""Animation"", ""fields"": {""_clips"": [{""name"": ""stand"", ""length"": 3, ""wrapMode"": ""Loop""}, {""name"": ""attack"", ""length"": 2, ""wrapMode"": ""Once""}, {""name"": ""blink"", ""length"": 0.5}, {""name"": ""flap"", ""length"": 0.5, ""wrapMode"": ""Loop""}]}},
		{""type"": ""DynamicBakeMesh"", ""fields"": {""curAnimationName"": ""tdataArmy"", ""bakeOneFrameTime"": 1}}],
	""children"": [{""name"": ""body"", ""components"": [{""type"": ""SkinnedMeshRenderer"", ""fields"": {""_materials"": [{""name"": ""armyMat""}]}}]}]}";

		// The same army turned a quarter round, with a flag that follows its hand, which is turned a quarter round on the army
		private const string FLAG_ARMY = @"{""name"": ""flagArmy"", ""rotation"": [0, 90, 0],
	""components"": [
		{""type"": ""Animation"", ""fields"": {""_clips"": [{""name"": ""stand"", ""length"": 3, ""wrapMode"": ""Loop""}]}},
		{""type"": ""DynamicBakeMesh"", ""fields"": {""curAnimationName"": ""tdataArmy"", ""bakeOneFrameTime"": 1,
			""_bindBoneNode"": {""keys"": [{""$ref"": ""flag""}], ""values"": [{""$ref"": ""hand""}]}}}],
	""children"": [{""name"": ""body"", ""components"": [{""type"": ""SkinnedMeshRenderer"", ""fields"": {""_materials"": [{""name"": ""armyMat""}]}}]},
		{""name"": ""hand"", ""rotation"": [0, 90, 0]}, {""name"": ""flag""}]}";

		private static readonly FieldInfo ThreadField = typeof(ThreadMonoBehavior).GetField("_thread", BindingFlags.NonPublic | BindingFlags.Static);

		private static Thread Worker
		{
			get { return (Thread)ThreadField.GetValue(null); }
		}

		public BakeMeshTests()
		{
			StopWorker();
			DynamicBakeMesh.ClearBakeMeshCache();
			string root = Engine.NewWorld();
			Directory.CreateDirectory(Path.Combine(root, "Data", "Resources", "tdata"));
			File.WriteAllText(Path.Combine(root, "Data", "Resources", "tdata", "army.prefab"), ARMY);
			File.WriteAllText(Path.Combine(root, "Data", "Resources", "tdata", "flagArmy.prefab"), FLAG_ARMY);
		}

		public void Dispose()
		{
			EngineLoop.Reset("GameStart");
			StopWorker();
			DynamicBakeMesh.ClearBakeMeshCache();
		}

		private static void StopWorker()
		{
			Thread old = Worker;
			ThreadMonoBehavior.DestroyThread();
			Assert.True(old == null || old.Join(5000));
		}

		private static GameObject NewArmy(string prefab = "tdata/army")
		{
			return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
		}

		private static Mesh Shown(GameObject army)
		{
			return army.GetComponentInChildren<MeshFilter>().sharedMesh;
		}

		// GameStart.Update's share for these components, frame by frame, paced so that the worker (it polls every 33 ms) keeps up
		private static bool Pump(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				if (watch.ElapsedMilliseconds > 8000)
				{
					return false;
				}
				EngineLoop.Frame();
				ThreadMonoBehavior.StaticUpdate();
				Thread.Sleep(5);
			}
			return true;
		}

		// The first army's Awake starts the worker before the army is enabled: it ends at once or, if it
		// looked after the army's OnEnable, keeps polling. A second army then starts one that keeps running.
		private static GameObject[] ArmiesWithAWorker()
		{
			GameObject first = NewArmy();
			Assert.True(SpinWait.SpinUntil(() => Worker == null || (Worker.ThreadState & System.Threading.ThreadState.WaitSleepJoin) != 0, 5000));
			return new[] { first, NewArmy() };
		}

		[Fact]
		public void WorkerEndsWhenNothingIsRegisteredAndAnEnabledComponentStartsAFreshOne()
		{
			GameObject[] armies = ArmiesWithAWorker();
			Thread worker = Worker;
			Assert.True(Pump(() => Shown(armies[0]) != null && Shown(armies[0]).name == "BakedFrame1"));
			// Both unregister: the worker's loop returns and the process goes on.
			armies[0].SetActive(false);
			armies[1].SetActive(false);
			Assert.True(worker.Join(5000));
			Assert.Null(Worker);
			// Enabled again, the lone army's own update starts a fresh worker.
			armies[0].SetActive(true);
			Mesh still = Shown(armies[0]);
			Assert.True(Pump(() => Shown(armies[0]) != still));
			Thread fresh = Worker;
			Assert.NotSame(worker, fresh);
			Assert.True(fresh.IsAlive);
			// GameStart.OnDestroy stops it while armies are still enabled.
			ThreadMonoBehavior.DestroyThread();
			Assert.True(fresh.Join(5000));
		}

		[Fact]
		public void ArmyShowsItsFirstFrameAtOnceAndTheNewClipRightAfterAMotionChange()
		{
			GameObject army = ArmiesWithAWorker()[1];
			DynamicBakeMesh bake = army.GetComponent<DynamicBakeMesh>();
			bake.ChangeMotion("attack", true);
			ThreadMonoBehavior.StaticUpdate();
			Mesh stand = Shown(army);
			Assert.Equal("BakedFrame0", stand != null ? stand.name : null);
			// The attack clip starts on the same frame index as the stand clip was on.
			Assert.True(Pump(() => Shown(army) != stand));
			Assert.Equal("BakedFrame0", Shown(army).name);
		}

		[Fact]
		public void AnUpdateThatThrowsOnTheWorkerIsLoggedAndTheWorkerGoesOn()
		{
			GameObject[] armies = ArmiesWithAWorker();
			Thread worker = Worker;
			string logged = null;
			Application.LogCallback hook = (text, trace, type) =>
			{
				if (text.StartsWith("ThreadMonoBehavior异常"))
				{
					logged = text;
				}
			};
			GameFrameWork.LogManager.instance.OpenAllLog = true;
			Application.logMessageReceivedThreaded += hook;
			try
			{
				// The blink clip has no baked mesh: its update throws on the worker.
				armies[1].GetComponent<DynamicBakeMesh>().ChangeMotion("blink", true);
				Mesh before = Shown(armies[0]);
				Assert.True(Pump(() => logged != null && Shown(armies[0]) != before));
				Assert.Same(worker, Worker);
				Assert.True(worker.IsAlive);
			}
			finally
			{
				Application.logMessageReceivedThreaded -= hook;
				GameFrameWork.LogManager.instance.OpenAllLog = false;
			}
		}

		[Fact]
		public void ALoopingClipTooShortForOneMeshLeavesTheWorkerRunning()
		{
			GameObject[] armies = ArmiesWithAWorker();
			Thread worker = Worker;
			// A worker stuck in an update fails the test instead of keeping the test run alive.
			worker.IsBackground = true;
			armies[1].GetComponent<DynamicBakeMesh>().ChangeMotion("flap", true);
			Assert.True(Pump(() => Shown(armies[0]) != null && Shown(armies[0]).name == "BakedFrame1"));
			Assert.Same(worker, Worker);
		}

		[Fact]
		public void BoundFlagTakesItsHandsTurnOnATurnedArmy()
		{
			GameObject army = NewArmy("tdata/flagArmy");
			ThreadMonoBehavior.StaticUpdate();
			Assert.Equal(0, Quaternion.Angle(army.transform.Find("hand").localRotation, army.transform.Find("flag").localRotation), 1);
		}

		[Fact]
		public void ArmyWithABoundFlagStartsAfterOneOfTheSameNameWithout()
		{
			NewArmy();
			GameObject flagged = NewArmy("tdata/flagArmy");
			ThreadMonoBehavior.StaticUpdate();
			MeshFilter shown = flagged.GetComponentInChildren<MeshFilter>();
			Assert.Equal("BakedFrame0", shown != null ? shown.sharedMesh.name : null);
		}
	}
}
