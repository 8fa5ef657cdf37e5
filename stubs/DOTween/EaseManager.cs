// Stand-in for DOTween's easing (DG.Tweening, library not shipped): the standard Penner ease curves.
using System;

namespace DG.Tweening
{
	internal static class EaseManager
	{
		internal static float Evaluate(Tween t, float time, float duration)
		{
			if (t.customEase != null)
			{
				return t.customEase(time, duration, t.easeOvershootOrAmplitude, t.easePeriod);
			}
			float x = duration > 0 ? Math.Clamp(time / duration, 0f, 1f) : 1;
			if (t.easeCurve != null)
			{
				// The curve is read at x in 0–1, whatever the time of its last key. DOTween
				// instead scales x by the time of the curve's last key.
				return t.easeCurve.Evaluate(x);
			}
			Ease ease = t.easeType == Ease.Unset ? DOTween.defaultEaseType : t.easeType;
			if (ease <= Ease.Linear)
			{
				return x;
			}
			// Every family comes as In, Out, InOut; Out and InOut are built from In.
			int family = ((int)ease - 2) / 3, kind = ((int)ease - 2) % 3;
			float s = t.easeOvershootOrAmplitude, p = t.easePeriod;
			if (kind == 0)
			{
				return In(family, x, s, p);
			}
			if (kind == 1)
			{
				return 1 - In(family, 1 - x, s, p);
			}
			return x < 0.5f ? In(family, 2 * x, s, p) / 2 : 1 - In(family, 2 - 2 * x, s, p) / 2;
		}

		static float In(int family, float x, float s, float p)
		{
			switch (family)
			{
				case 0:
					return 1 - (float)Math.Cos(x * Math.PI / 2);
				case 1:
				case 2:
				case 3:
				case 4:
					return (float)Math.Pow(x, family + 1);
				case 5:
					return x <= 0 ? 0 : (float)Math.Pow(2, 10 * (x - 1));
				case 6:
					return 1 - (float)Math.Sqrt(Math.Max(0, 1 - x * x));
				case 7:
					if (x <= 0 || x >= 1)
					{
						return x;
					}
					if (p <= 0)
					{
						p = 0.3f;
					}
					double a = Math.Max(1, s), shift = p / (2 * Math.PI) * Math.Asin(1 / a);
					return (float)(-a * Math.Pow(2, 10 * (x - 1)) * Math.Sin((x - 1 - shift) * 2 * Math.PI / p));
				case 8:
					return x * x * ((s + 1) * x - s);
				default:
					return 1 - OutBounce(1 - x);
			}
		}

		static float OutBounce(float x)
		{
			if (x < 1 / 2.75f)
			{
				return 7.5625f * x * x;
			}
			if (x < 2 / 2.75f)
			{
				x -= 1.5f / 2.75f;
				return 7.5625f * x * x + 0.75f;
			}
			if (x < 2.5f / 2.75f)
			{
				x -= 2.25f / 2.75f;
				return 7.5625f * x * x + 0.9375f;
			}
			x -= 2.625f / 2.75f;
			return 7.5625f * x * x + 0.984375f;
		}
	}
}
