// Stands in for NGUI's NGUITools: the helper functions the game calls.
using UnityEngine;

public static class NGUITools
{
	// Random integer from min to max, both included.
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	// The object's path from the top of its hierarchy, names joined by '/'.
	public static string GetHierarchy(GameObject obj)
	{
		if (obj == null) return "";
		string path = obj.name;
		Transform t = obj.transform.parent;
		while (t != null)
		{
			path = t.name + "/" + path;
			t = t.parent;
		}
		return path;
	}

	// True when the component is enabled and its object and all of its parents are active.
	public static bool GetActive(MonoBehaviour mb)
	{
		if (mb == null || !mb.enabled) return false;
		for (Transform t = mb.transform; t != null; t = t.parent)
		{
			if (!t.gameObject.activeSelf) return false;
		}
		return true;
	}

	// The component of the given type on the object or the nearest parent that has one.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
