// Stands in for NGUI's UIRoot: the top of the UI, scaled so that the screen is manualHeight virtual pixels high.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight
	{
		get { return manualHeight; }
	}

	// Virtual UI pixels per screen pixel.
	public float pixelSizeAdjustment
	{
		get
		{
			int h = Screen.height;
			return (h > 0) ? (float)activeHeight / h : 1f;
		}
	}

	protected void Start()
	{
		UpdateScale();
	}

	protected void Update()
	{
		UpdateScale();
	}

	// The root's scale maps activeHeight virtual pixels onto 2 world units.
	void UpdateScale()
	{
		if (activeHeight <= 0) return;
		float size = 2f / activeHeight;
		Vector3 ls = transform.localScale;
		if (ls.x != size || ls.y != size || ls.z != size) transform.localScale = new Vector3(size, size, size);
	}
}
