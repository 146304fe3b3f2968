// Stands in for NGUI's UIAnchor: when enabled, places its object at a side or corner of the screen (in the UI root's virtual pixels).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Side side = Side.Center;

	bool mPending;

	protected void OnEnable()
	{
		mPending = true;
	}

	// Places the object once after each enable, as NGUI's run-once anchors do.
	protected void Update()
	{
		if (!mPending) return;
		mPending = false;

		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float h = (root != null) ? root.activeHeight : Screen.height;
		float w = (Screen.height > 0) ? Screen.width * h / Screen.height : Screen.width;

		float fx = 0f, fy = 0f;
		switch (side)
		{
			case Side.BottomLeft: fx = -1f; fy = -1f; break;
			case Side.Left: fx = -1f; break;
			case Side.TopLeft: fx = -1f; fy = 1f; break;
			case Side.Top: fy = 1f; break;
			case Side.TopRight: fx = 1f; fy = 1f; break;
			case Side.Right: fx = 1f; break;
			case Side.BottomRight: fx = 1f; fy = -1f; break;
			case Side.Bottom: fy = -1f; break;
		}
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(fx * w * 0.5f, fy * h * 0.5f, pos.z);
	}
}
