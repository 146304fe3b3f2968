// Stands in for NGUI's UIScrollView: scrolls its panel by moving it while shifting the clip region back.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	UIPanel mPanel;
	Vector3 mStartPosition;
	Vector2 mStartClipOffset;
	bool mInitDone;

	protected void Awake()
	{
		Init();
	}

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		mPanel = GetComponent<UIPanel>();
		mStartPosition = transform.localPosition;
		mStartClipOffset = (mPanel != null) ? mPanel.clipOffset : new Vector2(0f, 0f);
	}

	// Scrolls back to where the content started.
	public void ResetPosition()
	{
		Init();
		Vector3 pos = transform.localPosition;
		MoveRelative(new Vector3(mStartPosition.x - pos.x, mStartPosition.y - pos.y, 0f));
		if (mPanel != null) mPanel.clipOffset = mStartClipOffset;
	}

	// Moves the content by the given amount in the panel's local space.
	public void MoveRelative(Vector3 relative)
	{
		Init();
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x + relative.x, pos.y + relative.y, pos.z + relative.z);
		if (mPanel != null)
		{
			Vector2 co = mPanel.clipOffset;
			mPanel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
		}
	}
}
