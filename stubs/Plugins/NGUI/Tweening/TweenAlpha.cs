// Stands in for NGUI's TweenAlpha: fades the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	internal float from = 1f;
	internal float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect r = GetComponent<UIRect>();
		if (r != null) r.alpha = Lerp(from, to, factor);
	}
}
