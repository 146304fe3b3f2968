// Stands in for FXMaker's NcCurveAnimation: an effect animation running for m_fDurationTime seconds from each start or reset.
using UnityEngine;

public class NcCurveAnimation : NcEffectAniBehaviour
{
	public float m_fDurationTime = 1f;

	float mElapsed;
	bool mPlaying;

	protected void OnEnable()
	{
		ResetAnimation();
	}

	public override void ResetAnimation()
	{
		mElapsed = 0f;
		mPlaying = true;
	}

	protected void Update()
	{
		if (!mPlaying) return;
		mElapsed += Time.deltaTime;
		if (mElapsed >= m_fDurationTime)
		{
			mPlaying = false;
			OnEndAnimation();
		}
	}
}
