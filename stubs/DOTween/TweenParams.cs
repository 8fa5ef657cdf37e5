// Stand-in for DOTween's TweenParams (DG.Tweening, library not shipped): a reusable set of settings applied with SetAs.
namespace DG.Tweening
{
	public class TweenParams
	{
		public static readonly TweenParams Params = new TweenParams();
		internal Tween settings = new SettingsHolder();

		public TweenParams Clear()
		{
			settings = new SettingsHolder();
			return this;
		}

		public TweenParams SetAutoKill(bool autoKillOnCompletion = true)
		{
			settings.SetAutoKill(autoKillOnCompletion);
			return this;
		}

		public TweenParams SetId(object id)
		{
			settings.SetId(id);
			return this;
		}

		public TweenParams SetTarget(object target)
		{
			settings.SetTarget(target);
			return this;
		}

		public TweenParams SetLoops(int loops, LoopType loopType = LoopType.Restart)
		{
			settings.SetLoops(loops, loopType);
			return this;
		}

		public TweenParams SetEase(Ease ease)
		{
			settings.SetEase(ease);
			return this;
		}

		public TweenParams SetDelay(float delay)
		{
			settings.SetDelay(delay);
			return this;
		}

		public TweenParams SetRelative(bool isRelative = true)
		{
			settings.SetRelative(isRelative);
			return this;
		}

		public TweenParams SetSpeedBased(bool isSpeedBased = true)
		{
			settings.SetSpeedBased(isSpeedBased);
			return this;
		}

		public TweenParams SetUpdate(bool isIndependentUpdate)
		{
			settings.SetUpdate(isIndependentUpdate);
			return this;
		}

		public TweenParams OnComplete(TweenCallback action)
		{
			settings.OnComplete(action);
			return this;
		}

		sealed class SettingsHolder : Tween
		{
			internal override void Apply(int loop, float position, float loopDuration)
			{
			}
		}
	}
}
