// Stands in for NGUI's UIWidget: a sized, coloured, depth-sorted element of a panel.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	// Sizes are whole pixels and never below 2, as NGUI keeps them.
	public int width
	{
		get { return mWidth; }
		set { mWidth = value < 2 ? 2 : value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value < 2 ? 2 : value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// The draw call that renders this widget: set only when a panel batches it, which needs a
	// renderer; without one nothing is batched and it stays null.
	public UIDrawCall drawCall
	{
		get { return mDrawCall; }
	}
	UIDrawCall mDrawCall;

	// Snaps the widget's position to whole pixels; widgets with a native size also take that size.
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3((float)System.Math.Round(pos.x), (float)System.Math.Round(pos.y), (float)System.Math.Round(pos.z));
	}
}
