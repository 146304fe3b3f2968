// Stands in for NGUI's UIPanel: the container of widgets with its alpha, depth and clip region.
using UnityEngine;

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	// Called whenever clipOffset changes.
	public OnClippingMoved onClipMove;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector2 mClipOffset = new Vector2(0f, 0f);
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// Offset of the clip region from its base, as scrolling moves it.
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	// Clip region: x, y = centre, z, w = width and height.
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public float width
	{
		get { return mClipRange.z; }
	}
}
