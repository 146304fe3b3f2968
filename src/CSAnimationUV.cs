/*
 * Scrolls a UITexture's uvRect along U, V or both at scrollSpeed while keeping its width and
 * height; Show restarts the scroll from zero and activates the object.
 */
using UnityEngine;

public class CSAnimationUV : MonoBehaviour {

    public UITexture m_Texture;

    public bool u = false;
    public bool v = false;

    float offset = 0;
    public float scrollSpeed = 0.5f;

    public void Show()
    {
        offset = 0;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

	void FixedUpdate ()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the speed is in UV
        // units per second.
        offset += Time.deltaTime * scrollSpeed;
        // Wraps into 0 to 1: at the default 0.5 speed, 0.98 plus a 0.04 step gives 0.02; with
        // neither flag set the rect is left untouched.
        offset %= 1f;

        if (u && v)
        {
            m_Texture.uvRect = new Rect(offset, offset, m_Texture.uvRect.width, m_Texture.uvRect.height);
        }
        else if (u)
        {
            m_Texture.uvRect = new Rect(offset, 0, m_Texture.uvRect.width, m_Texture.uvRect.height);
        }
        else if (v)
        {
            m_Texture.uvRect = new Rect(0, offset,m_Texture.uvRect.width, m_Texture.uvRect.height);
        }
    }
}
