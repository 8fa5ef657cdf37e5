// Stand-in for DOTween's DOTween class and its hidden updater (DG.Tweening, library not shipped): creates tweens and advances them on the engine loop.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static float timeScale = 1;
		public static Ease defaultEaseType = Ease.OutQuad;
		public static LoopType defaultLoopType = LoopType.Restart;
		public static bool defaultAutoKill = true;
		internal static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent runner;

		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Add(new TweenerCore<float, float, FloatOptions>
			{
				getter = getter, setter = setter, endValue = endValue, duration = duration,
				setup = c =>
				{
					c.startValue = c.getter();
					c.changeValue = c.isRelative ? c.endValue : c.endValue - c.startValue;
					c.length = System.Math.Abs(c.changeValue);
				},
				evaluate = (c, f) => c.startValue + c.changeValue * f
			});
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new TweenerCore<Vector3, Vector3, VectorOptions>
			{
				getter = getter, setter = setter, endValue = endValue, duration = duration,
				setup = c =>
				{
					c.startValue = c.getter();
					c.changeValue = c.isRelative ? c.endValue : c.endValue - c.startValue;
					c.length = c.changeValue.magnitude;
				},
				evaluate = (c, f) => c.startValue + c.changeValue * f
			});
		}

		internal static TweenerCore<Vector3, Path, PathOptions> ToPath(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Path path, float duration, PathMode mode)
		{
			return Add(new TweenerCore<Vector3, Path, PathOptions>
			{
				getter = getter, setter = setter, startValue = path, endValue = path, changeValue = path, duration = duration,
				plugOptions = new PathOptions { mode = mode }, easeType = Ease.Linear,
				setup = c =>
				{
					c.endValue.Build(c.getter(), c.isRelative);
					c.length = c.endValue.length;
				},
				evaluate = (c, f) => c.endValue.Evaluate(c, f)
			});
		}

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)))
				{
					t.Kill(complete);
					n++;
				}
			}
			return n;
		}

		public static int KillAll(bool complete = false)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active)
				{
					t.Kill(complete);
					n++;
				}
			}
			return n;
		}

		internal static T Add<T>(T t) where T : Tween
		{
			if (runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenComponent>();
			}
			if (!tweens.Contains(t))
			{
				tweens.Add(t);
			}
			return t;
		}

		internal static void Update(UpdateType type)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.updateType != type)
				{
					continue;
				}
				if (t.target is Object o && o == null)
				{
					t.DoKill();
				}
				else
				{
					t.Advance((t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * t.timeScale * timeScale);
				}
			}
			tweens.RemoveAll(t => !t.active);
		}

		// The updater is gone (scene reset or quit): its tweens go with it, without callbacks.
		internal static void Clear(DOTweenComponent c)
		{
			if (ReferenceEquals(c, runner))
			{
				foreach (Tween t in tweens)
				{
					t.active = false;
				}
				tweens.Clear();
				runner = null;
			}
		}
	}

	internal sealed class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(UpdateType.Normal);
		}

		void LateUpdate()
		{
			DOTween.Update(UpdateType.Late);
		}

		void FixedUpdate()
		{
			DOTween.Update(UpdateType.Fixed);
		}

		void OnDestroy()
		{
			DOTween.Clear(this);
		}
	}
}
