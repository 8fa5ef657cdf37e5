// Stand-in for DOTween's Tween, Tweener, TweenerCore and Sequence (DG.Tweening, library not shipped): the tween clock, loops and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public abstract class Tween
	{
		public object id;
		public object target;
		public float timeScale = 1;
		public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
		public TweenCallback<int> onWaypointChange;
		internal TweenCallback onStart;
		internal float delay, duration, elapsedDelay, elapsed, sequenceStart;
		internal int loops = 1, completedLoops;
		internal LoopType loopType = DOTween.defaultLoopType;
		internal Ease easeType = DOTween.defaultEaseType;
		internal EaseFunction customEase;
		internal AnimationCurve easeCurve;
		internal float easeOvershootOrAmplitude = 1.70158f, easePeriod;
		/// <summary>
		/// isRecyclable is only stored here, and no tween is ever pooled. DOTween reuses killed
		/// recyclable tweens, so a reference kept after a kill may point to a different tween
		/// there.
		/// </summary>
		internal bool autoKill = DOTween.defaultAutoKill, isRelative, isSpeedBased, isIndependentUpdate, isRecyclable;
		internal UpdateType updateType;
		internal bool active = true, isPlaying = true, startupDone, playFired, startFired, isComplete;
		internal Sequence sequenceParent;

		internal float FullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
		}

		internal virtual void Startup()
		{
		}

		internal abstract void Apply(int loop, float position, float loopDuration);

		internal void Advance(float dt)
		{
			if (!active || !isPlaying)
			{
				return;
			}
			if (!playFired)
			{
				playFired = true;
				onPlay?.Invoke();
			}
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay)
				{
					return;
				}
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			Goto(elapsed + dt);
		}

		// Moves the tween to t seconds after its delay, applying the value and firing the callbacks passed on the way.
		internal void Goto(float t)
		{
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			if (!startFired)
			{
				startFired = true;
				onStart?.Invoke();
			}
			float d = Math.Max(duration, 0.0001f);
			float full = loops < 0 ? float.PositiveInfinity : d * loops;
			t = Math.Clamp(t, 0f, full);
			int prev = completedLoops, loop;
			float pos;
			elapsed = t;
			if (t >= full)
			{
				completedLoops = loops;
				loop = loops - 1;
				pos = d;
			}
			else
			{
				completedLoops = (int)(t / d);
				loop = completedLoops;
				pos = t - loop * d;
				isComplete = false;
			}
			Apply(loop, pos, d);
			onUpdate?.Invoke();
			for (int i = prev; i < completedLoops && active; i++)
			{
				onStepComplete?.Invoke();
			}
			if (t >= full && !isComplete && active)
			{
				isComplete = true;
				onComplete?.Invoke();
				if (autoKill && sequenceParent == null)
				{
					DoKill();
				}
			}
		}

		internal void DoRewind(bool includeDelay)
		{
			elapsed = 0;
			completedLoops = 0;
			isComplete = false;
			if (includeDelay)
			{
				elapsedDelay = 0;
			}
			onRewind?.Invoke();
			Reset();
		}

		// Puts the target back to the start values (only once they have been captured).
		internal virtual void Reset()
		{
			if (startupDone)
			{
				Apply(0, 0, Math.Max(duration, 0.0001f));
			}
		}

		internal virtual void DoKill()
		{
			if (!active)
			{
				return;
			}
			active = false;
			isPlaying = false;
			onKill?.Invoke();
		}
	}

	public abstract class Tweener : Tween
	{
	}

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		public T2 startValue, endValue, changeValue;
		public TPlugOptions plugOptions;
		public DOGetter<T1> getter;
		public DOSetter<T1> setter;
		internal Action<TweenerCore<T1, T2, TPlugOptions>> setup;
		internal Func<TweenerCore<T1, T2, TPlugOptions>, float, T1> evaluate;
		internal float length, speed;

		internal override void Startup()
		{
			setup(this);
			if (isSpeedBased)
			{
				if (speed == 0)
				{
					speed = duration;
				}
				duration = speed > 0 ? length / speed : 0;
			}
		}

		internal override void Apply(int loop, float position, float loopDuration)
		{
			bool back = loopType == LoopType.Yoyo && (loop & 1) == 1;
			float e = EaseManager.Evaluate(this, back ? loopDuration - position : position, loopDuration);
			setter(evaluate(this, loopType == LoopType.Incremental ? loop + e : e));
		}
	}

	public sealed class Sequence : Tween
	{
		internal readonly List<Tween> children = new List<Tween>();
		internal readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
		internal float lastStart;
		int lastLoop = -1;
		float lastTime = -1;

		internal Sequence()
		{
			easeType = Ease.Linear;
		}

		internal void Add(float at, Tween t)
		{
			DOTween.tweens.Remove(t);
			t.sequenceParent = this;
			t.sequenceStart = lastStart = at;
			children.Add(t);
			duration = Math.Max(duration, at + t.delay + (t.loops < 0 ? t.duration : t.FullDuration));
		}

		internal void AddCallback(float at, TweenCallback callback)
		{
			callbacks.Add(new KeyValuePair<float, TweenCallback>(at, callback));
			duration = Math.Max(duration, at);
		}

		internal override void Apply(int loop, float position, float loopDuration)
		{
			if (loop != lastLoop)
			{
				if (lastLoop >= 0)
				{
					Run(TimeAt(lastLoop, loopDuration, loopDuration));
					if (loopType != LoopType.Yoyo)
					{
						lastTime = -1;
					}
				}
				lastLoop = loop;
			}
			Run(TimeAt(loop, position, loopDuration));
		}

		float TimeAt(int loop, float position, float loopDuration)
		{
			bool back = loopType == LoopType.Yoyo && (loop & 1) == 1;
			return EaseManager.Evaluate(this, back ? loopDuration - position : position, loopDuration) * loopDuration;
		}

		void Run(float time)
		{
			foreach (Tween c in children)
			{
				float local = time - c.sequenceStart - c.delay;
				if (c.active && (local >= 0 || c.elapsed > 0))
				{
					c.Goto(local);
				}
			}
			foreach (KeyValuePair<float, TweenCallback> c in callbacks)
			{
				if ((lastTime < c.Key && c.Key <= time) || (time <= c.Key && c.Key < lastTime))
				{
					c.Value?.Invoke();
				}
			}
			lastTime = time;
		}

		internal override void Reset()
		{
			lastLoop = -1;
			lastTime = -1;
			for (int i = children.Count - 1; i >= 0; i--)
			{
				children[i].DoRewind(true);
			}
		}

		internal override void DoKill()
		{
			base.DoKill();
			foreach (Tween c in children)
			{
				c.DoKill();
			}
		}
	}
}
