/*
 * Two timing tests run frame by frame. The first checks that the TweenSettingManager wrappers set
 * ease, a yoyo loop and callbacks on DOTween tweens, and the second checks that MapCellDataManager
 * holds waiting cells until its timer fires and then asks for them in one batch.
 */
using System.Collections.Generic;
using Assets.Script.Game.Scene.WorldMapScene;
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TimerAndTweenTests
	{
		[Fact]
		public void TweenSettingsShapeHowATweenRunsAndItsCallbacksFire()
		{
			Engine.NewWorld();
			TweenSettingManager m = TweenSettingManager.instance;
			Transform linear = new GameObject("linear").transform;
			Transform eased = new GameObject("eased").transform;
			int steps = 0, completes = 0;
			Tween t = m.SetEase(linear.DOLocalMove(new Vector3(10, 0, 0), 1f), Ease.Linear);
			m.SetLoop(t, 2, LoopType.Yoyo);
			m.OnStepComplete(t, () => steps++);
			m.OnComplete(t, () => completes++);
			m.SetEase(eased.DOLocalMove(new Vector3(10, 0, 0), 1f), Ease.InQuad);
			EngineLoop.Run(15);
			// Halfway through: linear gives 10 × 0.5 = 5 and InQuad gives 10 × 0.5² = 2.5.
			Assert.Equal(5, linear.localPosition.x, 1);
			Assert.Equal(2.5f, eased.localPosition.x, 1);
			EngineLoop.Run(20);
			// The first loop has ended; completion waits for the return leg.
			Assert.Equal(1, steps);
			Assert.Equal(0, completes);
			Assert.Equal(10, eased.localPosition.x, 3);
			// The yoyo loop runs back to the start, then the tween completes once.
			EngineLoop.Run(40);
			Assert.Equal(0, linear.localPosition.x, 3);
			Assert.Equal(2, steps);
			Assert.Equal(1, completes);
		}

		[Fact]
		public void MapCellBatchIsRequestedByTheTimerAfterItsDelay()
		{
			Engine.NewWorld();
			List<List<int>> requests = new List<List<int>>();
			MapCellDataManager cells = MapCellDataManager.GetInstance();
			cells.Init(keys => requests.Add(new List<int>(keys)));
			cells.addToWait(new List<int> { GeomUtil.ConvertPointToKey(1, 2), GeomUtil.ConvertPointToKey(3, 4) });
			EngineLoop.Run(20);
			// After 20 frames the delay has not run out.
			Assert.Empty(requests);
			EngineLoop.Run(15);
			Assert.Single(requests);
			Assert.Equal(2, requests[0].Count);
			// A cell fetched within the timeout is not asked for again; an invalidated one is.
			cells.UpdateCellTimeout(requests[0][0]);
			cells.InvaldateTimeout(requests[0][1]);
			cells.addToWait(requests[0]);
			// Only the invalidated key is asked for again, as a batch of its own.
			EngineLoop.Run(31);
			Assert.Equal(2, requests.Count);
			Assert.Equal(new List<int> { requests[0][1] }, requests[1]);
		}
	}
}
