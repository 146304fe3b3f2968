// Stands in for HOTween's EaseType, UpdateType and LoopType enums.
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInSine,
		EaseOutSine,
		EaseOutQuad,
		EaseOutExpo,
		EaseOutCirc,
		EaseOutBounce,
		EaseInBack,
		EaseOutBack,
		EaseInOutBack,
	}

	// Which clock advances a tween: Update follows Time.timeScale, TimeScaleIndependentUpdate
	// runs in real time.
	public enum UpdateType
	{
		Update,
		TimeScaleIndependentUpdate,
	}

	// How a looping tween plays every second loop: Yoyo plays it backwards, YoyoInverse plays it
	// backwards with the easing mirrored too.
	public enum LoopType
	{
		Yoyo,
		YoyoInverse,
	}
}
