// Stands in for HOTween's HOTween class: creates tweens of a target's fields or properties and runs them on the engine's frame loop.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public class HOTween
	{
		static readonly List<Tweener> sTweens = new List<Tweener>();
		static HOTweenDriver sDriver;

		// Tweens the target's named fields or properties from their values when the tween starts
		// to the values in the parameters, over duration seconds.
		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			return Add(p_target, p_duration, p_parms, false, 0f, 0f);
		}

		// Shakes the named fields or properties: they start moved by the given values and settle
		// back on their current values in an elastic swing of the given amplitude and period
		// (seconds; 0 means 0.3 of the duration).
		public static Tweener Shake(object p_target, float p_duration, TweenParms p_parms, float p_shakeAmplitude, float p_shakePeriod)
		{
			return Add(p_target, p_duration, p_parms, true, p_shakeAmplitude, p_shakePeriod);
		}

		// Removes every tween of the target, leaving its values where they are. Returns how many.
		public static int Kill(object p_target)
		{
			int count = 0;
			for (int i = sTweens.Count - 1; i >= 0; --i)
			{
				Tweener tw = sTweens[i];
				if (ReferenceEquals(tw.target, p_target))
				{
					tw.isKilled = true;
					sTweens.RemoveAt(i);
					++count;
				}
			}
			return count;
		}

		static Tweener Add(object target, float duration, TweenParms parms, bool shake, float amplitude, float period)
		{
			if (target == null || (target is Object && (Object)target == null))
			{
				Debug.LogWarning("HOTween: a tween was asked for a null or destroyed target");
				return null;
			}
			Tweener tw = new Tweener(target, duration, parms, shake, amplitude, period);
			sTweens.Add(tw);
			EnsureDriver();
			return tw;
		}

		internal static void Remove(Tweener tw)
		{
			tw.isKilled = true;
			sTweens.Remove(tw);
		}

		// The hidden object whose Update drives the tweens; made again if a scene change took it.
		static void EnsureDriver()
		{
			if (sDriver != null) return;
			GameObject go = new GameObject("HOTween");
			sDriver = go.AddComponent<HOTweenDriver>();
			Object.DontDestroyOnLoad(go);
		}

		// One frame: every live tween advances by its clock's delta. Completed tweens call their
		// OnComplete after all values are written; those set to auto-kill are removed first.
		internal static void DoUpdate(float deltaTime, float unscaledDeltaTime)
		{
			Tweener[] current = sTweens.ToArray();
			List<Tweener> completed = null;
			for (int i = 0; i < current.Length; ++i)
			{
				Tweener tw = current[i];
				if (tw.isKilled) continue;
				if (tw.target is Object && (Object)tw.target == null)
				{
					Remove(tw);
					continue;
				}
				float dt = (tw.updateType == UpdateType.TimeScaleIndependentUpdate) ? unscaledDeltaTime : deltaTime;
				try
				{
					if (tw.Update(dt))
					{
						if (tw.autoKill) Remove(tw);
						if (completed == null) completed = new List<Tweener>();
						completed.Add(tw);
					}
				}
				catch (System.Exception ex)
				{
					Debug.LogError("HOTween: " + ex);
					Remove(tw);
				}
			}
			if (completed == null) return;
			for (int i = 0; i < completed.Count; ++i)
			{
				try
				{
					completed[i].CallOnComplete();
				}
				catch (System.Exception ex)
				{
					Debug.LogError("HOTween: OnComplete: " + ex);
				}
			}
		}
	}
}
