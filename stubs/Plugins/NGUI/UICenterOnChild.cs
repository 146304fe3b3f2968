// Stands in for NGUI's UICenterOnChild: when enabled, scrolls the scroll view above so that the child nearest the clip centre is centred.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	protected void OnEnable()
	{
		Recenter();
	}

	void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null) return;
		UIPanel panel = sv.GetComponent<UIPanel>();
		if (panel == null) return;

		// Children's positions in the panel's space: this object's offset under the panel plus
		// each child's own position (this object is expected to sit directly under the panel).
		Vector2 co = panel.clipOffset;
		Vector4 cr = panel.baseClipRegion;
		float cx = co.x + cr.x;
		float cy = co.y + cr.y;
		Vector3 origin = (transform == panel.transform) ? new Vector3(0f, 0f, 0f) : transform.localPosition;

		bool found = false;
		float bestDist = float.MaxValue;
		float bx = 0f, by = 0f;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			Vector3 p = child.localPosition;
			float x = origin.x + p.x;
			float y = origin.y + p.y;
			float d = (x - cx) * (x - cx) + (y - cy) * (y - cy);
			if (d < bestDist)
			{
				bestDist = d;
				bx = x;
				by = y;
				found = true;
			}
		}
		if (found) sv.MoveRelative(new Vector3(cx - bx, cy - by, 0f));
	}
}
