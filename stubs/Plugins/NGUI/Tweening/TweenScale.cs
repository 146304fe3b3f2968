// Stands in for NGUI's TweenScale: scales its object's local scale from one value to another.
using UnityEngine;

public class TweenScale : UITweener
{
	internal Vector3 from = new Vector3(1f, 1f, 1f);
	internal Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Lerp(from, to, factor);
	}

	// Scales the object from its scale now to scale over the duration.
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = go.GetComponent<TweenScale>();
		if (comp == null) comp = go.AddComponent<TweenScale>();
		comp.from = go.transform.localScale;
		comp.to = scale;
		return Begin<TweenScale>(go, duration);
	}
}
