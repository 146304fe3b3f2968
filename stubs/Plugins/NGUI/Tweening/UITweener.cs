// Stands in for NGUI's UITweener: the base of NGUI's tweens, advancing a 0..1 factor over its duration on each frame.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	internal float mDuration = 1f;
	float mFactor;

	// Advances in real time (NGUI tweens ignore the time scale) and turns itself off at the end.
	protected void Update()
	{
		float delta = Time.unscaledDeltaTime;
		mFactor += (mDuration > 0f) ? delta / mDuration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			OnUpdate(1f);
			enabled = false;
		}
		else
		{
			OnUpdate(mFactor);
		}
	}

	// Back to the start value, ready to play again.
	public void ResetToBeginning()
	{
		mFactor = 0f;
		OnUpdate(0f);
	}

	protected abstract void OnUpdate(float factor);

	// Gets or adds the tween on the object and plays it from its start over the duration; a
	// duration of 0 jumps to the end at once.
	internal static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mDuration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		if (duration <= 0f)
		{
			comp.mFactor = 1f;
			comp.OnUpdate(1f);
			comp.enabled = false;
		}
		return comp;
	}

	internal static float Lerp(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	internal static Vector3 Lerp(Vector3 from, Vector3 to, float t)
	{
		return new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t));
	}
}
