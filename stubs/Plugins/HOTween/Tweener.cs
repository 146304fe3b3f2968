// Stands in for HOTween's Tweener: one running tween of a target's fields or properties.
using System.Collections.Generic;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	public class Tweener
	{
		internal readonly object target;
		readonly float mDuration;
		readonly TweenParms mParms;
		readonly bool mShake;
		readonly float mShakeAmplitude;
		readonly float mShakePeriod;
		readonly List<PropertyTween> mProps = new List<PropertyTween>();
		float mTime;
		bool mStarted;
		internal bool isComplete;
		internal bool isKilled;

		internal Tweener(object p_target, float p_duration, TweenParms p_parms, bool p_shake, float p_amplitude, float p_period)
		{
			target = p_target;
			mDuration = p_duration;
			mParms = p_parms ?? new TweenParms();
			mShake = p_shake;
			mShakeAmplitude = p_amplitude;
			mShakePeriod = p_period;
		}

		internal UpdateType updateType
		{
			get { return mParms.updateType; }
		}

		internal bool autoKill
		{
			get { return mParms.autoKill; }
		}

		// Removes the tween; its values stay where they are.
		public void Kill()
		{
			HOTween.Remove(this);
		}

		// Advances by elapsed seconds and writes the values. Returns true when the tween completed
		// in this step.
		internal bool Update(float elapsed)
		{
			if (isComplete || isKilled) return false;
			mTime += elapsed;
			if (mTime < mParms.delay) return false;
			if (!mStarted)
			{
				mStarted = true;
				foreach (TweenParms.PropSpec spec in mParms.props)
				{
					// A shake runs from the start value moved by the given offset back to it.
					PropertyTween pt = new PropertyTween(spec.name, spec.value, spec.isRelative || mShake, mShake);
					if (pt.Startup(target)) mProps.Add(pt);
				}
			}

			float t = mTime - mParms.delay;
			int loops = mParms.loops;
			bool done;
			int cycle;
			float local;
			if (mDuration <= 0f)
			{
				done = true;
				cycle = (loops > 0) ? loops - 1 : 0;
				local = 1f;
			}
			else
			{
				cycle = (int)(t / mDuration);
				local = (t - cycle * mDuration) / mDuration;
				done = loops >= 0 && cycle >= (loops < 1 ? 1 : loops);
				if (done)
				{
					cycle = (loops < 1 ? 1 : loops) - 1;
					local = 1f;
				}
			}

			float e = Progress(cycle, local);
			for (int i = 0; i < mProps.Count; ++i) mProps[i].Apply(target, e);
			if (mParms.onUpdate != null) mParms.onUpdate();
			if (done)
			{
				isComplete = true;
				return true;
			}
			return false;
		}

		internal void CallOnComplete()
		{
			if (mParms.onComplete != null) mParms.onComplete();
		}

		// Progress of the values in play number cycle at local time 0..1.
		float Progress(int cycle, float local)
		{
			bool backwards = (cycle % 2) == 1;
			if (mShake)
			{
				float s = EaseFunctions.ElasticOut(local * mDuration, mDuration, mShakeAmplitude, mShakePeriod);
				return backwards ? 1f - s : s;
			}
			if (!backwards) return EaseFunctions.Evaluate(mParms.easeType, local);
			if (mParms.loopType == LoopType.YoyoInverse) return 1f - EaseFunctions.Evaluate(mParms.easeType, local);
			return EaseFunctions.Evaluate(mParms.easeType, 1f - local);
		}
	}
}
