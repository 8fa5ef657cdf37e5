/*
 * Wraps DOTween's callback and settings extension methods as instance methods on one shared
 * object, so calling code can configure tweens without calling the extensions directly. Each
 * wrapper passes its arguments through unchanged and returns the tween DOTween gives back, so one
 * result can be fed into the next call. The class stores no state; every setting lives on the
 * tweens passed in.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace GameFrameWork
{
    public class TweenSettingManager
    {
        /// <summary>
        /// Shared instance, created once when the class is first used; since nothing is stored, any
        /// extra instance would behave the same.
        /// </summary>
        public static readonly TweenSettingManager instance = new TweenSettingManager();

        public Tween OnComplete(Tween tween, TweenCallback action)
        {
            return tween.OnComplete(action);
        }

        public Tween OnKill(Tween tween, TweenCallback action)
        {
            return tween.OnKill(action);
        }

        public Tween OnPause(Tween tween, TweenCallback action)
        {
            return tween.OnPause(action);

        }

        public Tween OnPlay(Tween tween, TweenCallback action)
        {
            return tween.OnPlay(action);
        }

        public Tween OnRewind(Tween tween, TweenCallback action)
        {
            return tween.OnRewind(action);
        }
        public Tween OnStart(Tween tween, TweenCallback action)
        {
            return tween.OnStart(action);
        }
        public Tween OnStepComplete(Tween tween, TweenCallback action)
        {
            return tween.OnStepComplete(action);
        }
        public Tween OnUpdate(Tween tween, TweenCallback action)
        {
            return tween.OnUpdate(action);
        }
        public Tween OnWaypointChange(Tween tween, TweenCallback action)
        {
            // DOTween passes the new waypoint index to this callback, but the lambda drops it, so
            // the action learns only that a waypoint changed, not which one.
            return tween.OnWaypointChange(index => action());
        }
        public Tween SetAs(Tween t, TweenParams tweenParams)
        {
            return t.SetAs(tweenParams);
        }
        public Tween SetAs(Tween t, Tween asTween)
        {
            return t.SetAs(asTween);
        }
        /// <summary>
        /// With no flag, DOTween turns auto-kill on, so the tween is killed once it completes.
        /// </summary>
        public Tween SetAutoKill(Tween t)
        {
            return t.SetAutoKill();
        }
        public Tween SetAutoKill(Tween t, bool autoKillOnCompletion)
        {
            return t.SetAutoKill(autoKillOnCompletion);
        }
        public Tween SetDelay(Tween t, float delay)
        {
            return t.SetDelay(delay);
        }
        public Tween SetEase(Tween t, Ease ease)
        {
            return t.SetEase(ease);
        }

        public Tween SetEase(Tween t, EaseFunction customEase)
        {
            return t.SetEase(customEase);
        }

        public Tween SetEase(Tween t, AnimationCurve animCurve)
        {
            return t.SetEase(animCurve);
        }

        public Tween SetEase(Tween t, Ease ease, float overshoot)
        {
            return t.SetEase(ease, overshoot);
        }

        public Tween SetEase(Tween t, Ease ease, float amplitude, float period)
        {
            return t.SetEase(ease, amplitude, period);
        }

        public Tween SetId(Tween t, object id)
        {
            return t.SetId(id);
        }
        /// <summary>
        /// A loops value of -1 makes the tween repeat without end, using DOTween's default loop
        /// type.
        /// </summary>
        public Tween SetLoops(Tween t, int loops)
        {
            return t.SetLoops(loops);
        }

        /// <summary>
        /// Also picks how each loop runs; for example, LoopType.Yoyo plays forward and then back.
        /// </summary>
        public Tween SetLoop(Tween t, int loops, LoopType loopType)
        {
            return t.SetLoops(loops, loopType);
        }
        /// <summary>
        /// The no-argument overloads of SetRecyclable, SetRelative and SetSpeedBased all turn their
        /// option on.
        /// </summary>
        public Tween SetRecyclable(Tween t)
        {
            return t.SetRecyclable();
        }
        public Tween SetRecyclable(Tween t, bool recyclable)
        {
            return t.SetRecyclable(recyclable);
        }
        public Tween SetRelative(Tween t)
        {
            return t.SetRelative();
        }
        public Tween SetRelative(Tween t, bool isRelative)
        {
            return t.SetRelative(isRelative);
        }

        /// <summary>
        /// When speed-based is on, DOTween reads the tween's duration as units per second instead
        /// of seconds.
        /// </summary>
        public Tween SetSpeedBased(Tween t)
        {
            return t.SetSpeedBased();
        }
        public Tween SetSpeedBased(Tween t, bool isSpeedBased)
        {
            return t.SetSpeedBased(isSpeedBased);
        }

        public Tween SetTarget(Tween t, object target)
        {
            return t.SetTarget(target);
        }

        /// <summary>
        /// This overload keeps the normal update type and only decides whether the tween ignores
        /// Time.timeScale.
        /// </summary>
        public Tween SetUpdate(Tween t, bool isIndependentUpdate)
        {
            return t.SetUpdate(isIndependentUpdate);
        }

        public Tween SetUpdate(Tween t, UpdateType updateType)
        {
            return t.SetUpdate(updateType);
        }

        public Tween SetUpdate(Tween t, UpdateType updateType, bool isIndependentUpdate)
        {
            return t.SetUpdate(updateType, isIndependentUpdate);
        }

        /// <summary>
        /// Starts a local-space path tween through the waypoints, by default a linear path in full
        /// 3D with resolution 10, and returns the tween's id object rather than the tween.
        /// </summary>
        public object DOLocalPath(Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            TweenerCore<Vector3, Path, PathOptions> _result = target.DOLocalPath(path,duration,pathType,pathMode,resolution);
            return _result.id;
        }

    }
}
