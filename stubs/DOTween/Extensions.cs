// Stand-in for DOTween's TweenSettingsExtensions, TweenExtensions and ShortcutExtensions (DG.Tweening, library not shipped).
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
		{
			t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			t.id = id;
			return t;
		}

		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			t.target = target;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			return t.SetLoops(loops, t.loopType);
		}

		// -1 loops forever.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.easeType = ease;
			t.customEase = null;
			t.easeCurve = null;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
		{
			t.easeOvershootOrAmplitude = overshoot;
			return t.SetEase(ease);
		}

		public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
		{
			t.easePeriod = period;
			return t.SetEase(ease, amplitude);
		}

		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
		{
			t.SetEase(Ease.Linear).easeCurve = animCurve;
			return t;
		}

		public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
		{
			t.SetEase(Ease.Linear).customEase = customEase;
			return t;
		}

		public static T SetRecyclable<T>(this T t, bool recyclable = true) where T : Tween
		{
			t.isRecyclable = recyclable;
			return t;
		}

		/// <summary>
		/// Only the independent-update flag changes and updateType is kept. DOTween's one-argument
		/// SetUpdate also resets the update type to its default.
		/// </summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
		{
			t.updateType = updateType;
			return t.SetUpdate(isIndependentUpdate);
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			t.isRelative = isRelative;
			return t;
		}

		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
		{
			t.isSpeedBased = isSpeedBased;
			return t;
		}

		public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
		{
			if (tweenParams.settings.target != null)
			{
				t.target = tweenParams.settings.target;
			}
			return t.SetAs(tweenParams.settings);
		}

		// Copies the settings, not the target.
		public static T SetAs<T>(this T t, Tween asTween) where T : Tween
		{
			t.id = asTween.id;
			t.timeScale = asTween.timeScale;
			t.onStart = asTween.onStart;
			t.onPlay = asTween.onPlay;
			t.onPause = asTween.onPause;
			t.onRewind = asTween.onRewind;
			t.onUpdate = asTween.onUpdate;
			t.onStepComplete = asTween.onStepComplete;
			t.onComplete = asTween.onComplete;
			t.onKill = asTween.onKill;
			t.onWaypointChange = asTween.onWaypointChange;
			t.delay = asTween.delay;
			t.loops = asTween.loops;
			t.loopType = asTween.loopType;
			t.easeType = asTween.easeType;
			t.customEase = asTween.customEase;
			t.easeCurve = asTween.easeCurve;
			t.easeOvershootOrAmplitude = asTween.easeOvershootOrAmplitude;
			t.easePeriod = asTween.easePeriod;
			t.autoKill = asTween.autoKill;
			t.isRelative = asTween.isRelative;
			t.isSpeedBased = asTween.isSpeedBased;
			t.isRecyclable = asTween.isRecyclable;
			t.updateType = asTween.updateType;
			t.isIndependentUpdate = asTween.isIndependentUpdate;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStart = action;
			return t;
		}

		public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onPlay = action;
			return t;
		}

		public static T OnPause<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onPause = action;
			return t;
		}

		public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onRewind = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStepComplete = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onKill = action;
			return t;
		}

		public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
		{
			t.onWaypointChange = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Add(s.duration, t);
			return s;
		}

		public static Sequence Join(this Sequence s, Tween t)
		{
			s.Add(s.lastStart, t);
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			s.Add(atPosition, t);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.duration += interval;
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.AddCallback(s.duration, callback);
			return s;
		}

		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
		{
			s.AddCallback(atPosition, callback);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (complete)
			{
				t.Complete();
			}
			t.DoKill();
		}

		// Jumps to the end (not for infinite loops): the final value is set and OnComplete fires.
		public static void Complete(this Tween t)
		{
			if (!t.active || t.loops < 0)
			{
				return;
			}
			t.elapsedDelay = t.delay;
			t.Goto(t.FullDuration);
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t.active && t.isPlaying)
			{
				t.isPlaying = false;
				t.onPause?.Invoke();
			}
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t.active && !t.isPlaying)
			{
				t.isPlaying = true;
				t.onPlay?.Invoke();
			}
			return t;
		}

		public static void Restart(this Tween t, bool includeDelay = true)
		{
			if (t.active)
			{
				t.DoRewind(includeDelay);
				t.Play();
			}
		}

		public static void Rewind(this Tween t, bool includeDelay = true)
		{
			if (t.active)
			{
				t.DoRewind(includeDelay);
				t.Pause();
			}
		}

		public static bool IsActive(this Tween t)
		{
			return t.active;
		}

		public static bool IsPlaying(this Tween t)
		{
			return t.active && t.isPlaying;
		}

		public static bool IsComplete(this Tween t)
		{
			return t.isComplete;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// The snapping argument is ignored here and in DOLocalMove and DOLocalMoveY, so values are
		/// never rounded. In DOTween, passing true snaps the tweened values to whole numbers.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => target.position, v => target.position = v, endValue, duration).SetTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration).SetTarget(target);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration).SetTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).SetTarget(target);
		}

		// Euler angles are tweened component by component.
		public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration)
		{
			// eulerAngles reads back in 0–360 and each component is interpolated, so a turn from
			// 350 to 10 degrees goes 340 degrees backwards. DOTween's default RotateMode.Fast
			// takes the shortest way.
			return DOTween.To(() => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration).SetTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration).SetTarget(target);
		}

		public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
		{
			return DOTween.ToPath(() => target.position, v => target.position = v, new Path(pathType, path, resolution), duration, pathMode).SetTarget(target);
		}

		public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
		{
			return DOTween.ToPath(() => target.localPosition, v => target.localPosition = v, new Path(pathType, path, resolution), duration, pathMode).SetTarget(target);
		}
	}
}
