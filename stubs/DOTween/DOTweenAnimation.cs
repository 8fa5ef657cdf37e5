// Stand-in for DOTween Pro's DOTweenAnimation and ABSAnimationComponent (library not shipped): a component that tweens its own transform as its fields say.
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
	public abstract class ABSAnimationComponent : MonoBehaviour
	{
		public UpdateType updateType;
		public bool isSpeedBased;
		public Tween tween;

		public abstract void DOPlay();
		public abstract void DOPause();
		public abstract void DORestart(bool fromHere = false);
		public abstract void DOKill();
	}
}

namespace DG.Tweening
{
	// The tween is made in Awake. When it completes, onCompleteMethod is sent to onCompleteTarget (a SendMessage).
	public class DOTweenAnimation : ABSAnimationComponent
	{
		public DOTweenAnimationType animationType = DOTweenAnimationType.LocalMove;
		public float delay;
		public float duration = 1;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType;
		public string id = "";
		public bool isRelative;
		public bool isIndependentUpdate;
		public bool autoKill = true;
		public bool autoPlay = true;
		public Vector3 endValueV3;
		public GameObject onCompleteTarget;
		public string onCompleteMethod;

		void Awake()
		{
			Transform t = transform;
			switch (animationType)
			{
				case DOTweenAnimationType.Move:
					tween = t.DOMove(endValueV3, duration);
					break;
				case DOTweenAnimationType.LocalMove:
					tween = t.DOLocalMove(endValueV3, duration);
					break;
				case DOTweenAnimationType.Rotate:
					tween = t.DORotate(endValueV3, duration);
					break;
				case DOTweenAnimationType.LocalRotate:
					tween = t.DOLocalRotate(endValueV3, duration);
					break;
				case DOTweenAnimationType.Scale:
					tween = t.DOScale(endValueV3, duration);
					break;
				// Any type other than these five leaves tween null, so DOPlay, DOPause, DORestart
				// and DOKill do nothing. DOTween Pro, unlike this stub, builds a tween for each of
				// its animation types.
				default:
					return;
			}
			tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill).SetRelative(isRelative)
				.SetSpeedBased(isSpeedBased).SetUpdate(updateType, isIndependentUpdate);
			if (!string.IsNullOrEmpty(id))
			{
				tween.SetId(id);
			}
			if (onCompleteTarget != null && !string.IsNullOrEmpty(onCompleteMethod))
			{
				tween.OnComplete(() => onCompleteTarget.SendMessage(onCompleteMethod));
			}
			if (!autoPlay)
			{
				tween.Pause();
			}
		}

		void OnDestroy()
		{
			DOKill();
		}

		public override void DOPlay()
		{
			tween?.Play();
		}

		public override void DOPause()
		{
			tween?.Pause();
		}

		// fromHere: the tween starts again from the current value, towards endValueV3 (as read now).
		public override void DORestart(bool fromHere = false)
		{
			if (tween == null)
			{
				return;
			}
			if (!tween.active)
			{
				tween.active = true;
				DOTween.Add(tween);
			}
			if (fromHere && tween is TweenerCore<Vector3, Vector3, VectorOptions> c)
			{
				c.endValue = endValueV3;
				c.startupDone = false;
			}
			tween.Restart();
		}

		public override void DOKill()
		{
			tween?.Kill();
		}
	}
}
