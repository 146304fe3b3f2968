/*
 * Scales the child camera's field of view by UIRoot.manualHeight over 640, then sets this object's
 * camera to cover the full viewport.
 */
using UnityEngine;

public class CSCameraFOV : MonoBehaviour 
{
	void Start()
	{
		Camera cam = gameObject.GetComponentInChildren<Camera>();
		cam.fieldOfView = getCameraFOV(cam.fieldOfView);

		gameObject.GetComponent<Camera>().rect = new Rect(0,0,1f,1f);
	}

	private float getCameraFOV(float currentFOV)
	{
		UIRoot mUIRoot = FindObjectOfType<UIRoot>();
		float ratio = mUIRoot.manualHeight / 640f;

		return currentFOV * ratio;
	}
}
