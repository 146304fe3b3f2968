// Stands in for FXMaker's NcEffectAniBehaviour: an effect animation that, when it ends, sends a message to a chosen object.
using UnityEngine;

public abstract class NcEffectAniBehaviour : MonoBehaviour
{
	GameObject mCallBackObject;
	string mCallBackFunction;

	// When the animation ends, functionName is sent to the object (SendMessage).
	public void SetCallBackEndAnimation(GameObject callBackObject, string functionName)
	{
		mCallBackObject = callBackObject;
		mCallBackFunction = functionName;
	}

	// Plays the animation again from its start.
	public abstract void ResetAnimation();

	protected void OnEndAnimation()
	{
		if (mCallBackObject != null && !string.IsNullOrEmpty(mCallBackFunction))
		{
			mCallBackObject.SendMessage(mCallBackFunction);
		}
	}
}
