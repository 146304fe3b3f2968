// Stands in for NGUI's UICamera: marks a camera as the one that handles UI input; the static members describe that input.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> sList = new List<UICamera>();

	// The object under the pointer. NGUI sets it from a raycast of the pointer; no UI raycast runs
	// here, so it stays null (nothing hovered) unless set.
	public static GameObject hoveredObject;

	// The camera of the UICamera that processed the latest input (the first UICamera until then).
	public static Camera currentCamera
	{
		get { return (sCurrentCamera != null) ? sCurrentCamera : mainCamera; }
	}
	static Camera sCurrentCamera;

	// The camera of the first enabled UICamera.
	public static Camera mainCamera
	{
		get
		{
			for (int i = 0; i < sList.Count; ++i)
			{
				if (sList[i] != null)
				{
					Camera cam = sList[i].GetComponent<Camera>();
					if (cam != null) return cam;
				}
			}
			return null;
		}
	}

	// Touches in progress plus mouse buttons held.
	public static int touchCount
	{
		get
		{
			int count = Input.touchCount;
			for (int b = 0; b < 3; ++b)
			{
				if (Input.GetMouseButton(b)) ++count;
			}
			return count;
		}
	}

	protected void OnEnable()
	{
		if (!sList.Contains(this)) sList.Add(this);
	}

	protected void OnDisable()
	{
		sList.Remove(this);
	}

	protected void Update()
	{
		if (sList.Count > 0 && sList[0] == this) sCurrentCamera = GetComponent<Camera>();
	}
}
