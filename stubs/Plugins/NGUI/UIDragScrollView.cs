// Stands in for NGUI's UIDragScrollView: drags on this object scroll the scroll view above it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	// NGUI sends OnDrag with the pointer's movement; it is ignored while the component is off.
	void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv != null) sv.MoveRelative(new Vector3(delta.x, delta.y, 0f));
	}
}
