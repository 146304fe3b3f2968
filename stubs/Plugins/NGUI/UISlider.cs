// Stands in for NGUI's UISlider: a 0..1 value shown as the fill of its foreground widget.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public UIWidget foregroundWidget;

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			mValue = value < 0f ? 0f : (value > 1f ? 1f : value);
			UIBasicSprite fg = foregroundWidget as UIBasicSprite;
			if (fg != null) fg.fillAmount = mValue;
		}
	}
}
