// Stand-in for DOTween's enums, delegates and plug-in option structs (DG.Tweening, library not shipped).

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);
	public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

	// Numbered as in DOTween, because Lua passes eases as numbers.
	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	public enum LoopType { Restart, Yoyo, Incremental }
	public enum UpdateType { Normal, Late, Fixed, Manual }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);
	public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale }
}

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions { public bool snapping; }
	public struct VectorOptions { public bool snapping; }
	public struct PathOptions { public PathMode mode; }
}
