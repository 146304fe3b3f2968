// Stands in for NGUI's TweenPosition: moves its object's local position from one value to another.
using UnityEngine;

public class TweenPosition : UITweener
{
	internal Vector3 from;
	internal Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Lerp(from, to, factor);
	}

	// Moves the object from where it is now to pos over the duration.
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = go.GetComponent<TweenPosition>();
		if (comp == null) comp = go.AddComponent<TweenPosition>();
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return Begin<TweenPosition>(go, duration);
	}
}
