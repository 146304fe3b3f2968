// Stands in for HOTween's Core.Easing equations: maps a tween's 0..1 time to its 0..1 progress (Penner's easing curves).
using System;

namespace Holoville.HOTween.Core.Easing
{
	internal static class EaseFunctions
	{
		/// <summary>
		/// The Back eases here always use this fixed overshoot, the usual default, whereas HOTween
		/// lets a tween's parameters set its own overshoot.
		/// </summary>
		const float Overshoot = 1.70158f;

		public static float Evaluate(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseInSine: return 1f - (float)Math.Cos(t * Math.PI * 0.5);
				case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI * 0.5);
				case EaseType.EaseOutQuad: return -t * (t - 2f);
				case EaseType.EaseOutExpo: return (t >= 1f) ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case EaseType.EaseOutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
				case EaseType.EaseOutBounce: return Bounce(t);
				case EaseType.EaseInBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
				case EaseType.EaseOutBack:
				{
					float u = t - 1f;
					return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f;
				}
				case EaseType.EaseInOutBack:
				{
					float s = Overshoot * 1.525f;
					float u = t * 2f;
					if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
					u -= 2f;
					return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
				}
			}
			return t;
		}

		static float Bounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}

		// Elastic ease-out in seconds: time and duration in seconds; amplitude below 1 counts
		// as 1, and a period of 0 is 0.3 of the duration.
		public static float ElasticOut(float time, float duration, float amplitude, float period)
		{
			if (duration <= 0f || time >= duration) return 1f;
			if (time <= 0f) return 0f;
			float t = time / duration;
			float p = (period > 0f) ? period / duration : 0.3f;
			float a = amplitude;
			float s;
			if (a < 1f)
			{
				a = 1f;
				s = p / 4f;
			}
			else
			{
				s = p / (2f * (float)Math.PI) * (float)Math.Asin(1f / a);
			}
			return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * (2 * Math.PI) / p) + 1f;
		}
	}
}
