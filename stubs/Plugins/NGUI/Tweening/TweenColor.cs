// Stands in for NGUI's TweenColor: fades the colour of the widget on its object from one colour to another.
using UnityEngine;

public class TweenColor : UITweener
{
	internal Color from = Color.white;
	internal Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w == null) return;
		w.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}
}
