/*
 * Builds a dimmed overlay for tutorial steps in one of two modes: a full-screen mask, or four
 * strips plus a centre piece that frame one button's box collider. Awake creates a click effect
 * once, sets its render queue target and widget depths, and starts with the collision object and
 * the effect hidden. CSTutorialScript picks full or button mode for each step and sets one alpha
 * for every piece.
 */
using System;
using UnityEngine;

[Serializable]
public class CSMaskCenter
{
    /// <summary>
    /// Sets how the centre piece over the highlighted button is drawn; Sliced is the default.
    /// </summary>
    public Shape m_Shape = Shape.Sliced;
    public enum Shape
    {
        Simple,
        Sliced
    }
}

public class CSTutorialMaskScript : MonoBehaviour
{
    public GameObject m_Object;
    public UITexture m_MaskTop;
    public UITexture m_MaskBottom;
    public UITexture m_MaskLeft;
    public UITexture m_MaskRight;
    public UITexture m_MaskCenter;
    public UISprite m_MaskFull;
    public GameObject m_EffectPrefab;

    private GameObject m_Effect;

    void Awake()
	{
        Init();
    }

	private void Init()
	{
		if (m_Effect == null)
		{
            // The null check means repeated Init calls create only one effect instance.
            m_Effect = GameObject.Instantiate (m_EffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            m_Effect.transform.parent = gameObject.transform;

			RenderQueueModifier[] RenderArray = m_Effect.gameObject.GetComponentsInChildren<RenderQueueModifier>();
			foreach (RenderQueueModifier NowRender in RenderArray)
			{
				NowRender.m_target = CSGestureManager.s_instance.m_TargetDepth;
			}

			UISprite[] SpriteArray = m_Effect.gameObject.GetComponentsInChildren<UISprite>();
			foreach (UISprite NowSprite in SpriteArray)
			{
				// Depth 100 puts the effect's widgets above NGUI widgets with lower depth in the
				// same panel.
				NowSprite.depth = 100;
			}

			UITexture[] TextureArray = m_Effect.gameObject.GetComponentsInChildren<UITexture>();
			foreach (UITexture NowTexture in TextureArray)
			{
				NowTexture.depth = 100;
			}

	        m_Object.SetActive(false);
		    m_Effect.SetActive(false);
		}
	}

    public void Hide()
    {
        ShowOrHide(false);
        SetFullMask(false);
    }

    public void SetFullMask(bool isshow)
    {
        m_MaskFull.gameObject.SetActive(isshow);
    }

    public void ShowOrHide(bool isshow)
    {
        m_MaskTop.gameObject.SetActive(isshow);
        m_MaskBottom.gameObject.SetActive(isshow);
        m_MaskLeft.gameObject.SetActive(isshow);
        m_MaskRight.gameObject.SetActive(isshow);
        m_MaskCenter.gameObject.SetActive(isshow);
		m_Effect.gameObject.SetActive(isshow);
    }

    public void SetCollisionActive(bool Active)
	{
        m_Object.SetActive(Active);
    }

    public void SetMaskAlpha(float Alpha)
	{
        // An alpha of exactly zero is raised to 0.01, so SetMaskAlpha(0) from a step without a
        // mask leaves every piece at 0.01.
        if (Alpha == 0)
            Alpha = 0.01f;

        m_MaskFull.alpha = Alpha;
        m_MaskTop.alpha = Alpha;
        m_MaskBottom.alpha = Alpha;
        m_MaskLeft.alpha = Alpha;
        m_MaskRight.alpha = Alpha;
        m_MaskCenter.alpha = Alpha;
    }

    /// <summary>
    /// Full mode: the solid overlay is on, and the strips, centre and effect are off.
    /// </summary>
    public void ShowFullMask()
    {
        SetFullMask(true);
        ShowOrHide(false);
    }

    public void ShowButtonMask(BoxCollider Box, UIAnchor Anchor, bool ShowClickEffect = true, CSMaskCenter MaskCenter = null)
	{
        SetFullMask(false);
        ShowOrHide(true);

        // The button's centre is the collider object's local position plus the anchor's; a box at
        // (100, 50) under an anchor at (0, -200) centres the frame at (100, -150).
        Vector3 Position = Box.gameObject.transform.localPosition + Anchor.transform.localPosition;
        
        // The top and bottom strips match the box width and sit half its height above and below
        // the centre; the left and right strips sit half its width to each side at y 0. A 200 by
        // 80 box puts them at x plus or minus 100 and the top strip 40 up.
        m_MaskTop.width = (int)Box.size.x;
        m_MaskBottom.width = (int)Box.size.x;
        float Horizontal = Box.size.x * 0.5f;
        float Vertical = Box.size.y * 0.5f;

        m_MaskTop.transform.localPosition = Position + new Vector3(0, Vertical, 0);
        m_MaskBottom.transform.localPosition = Position + new Vector3(0, -Vertical, 0);
        m_MaskLeft.transform.localPosition = new Vector3(Position.x - Horizontal, 0, 0);
        m_MaskRight.transform.localPosition = new Vector3(Position.x + Horizontal, 0, 0);

        m_Effect.SetActive(ShowClickEffect);
		// The effect position comes from the collider's parent plus the collider itself, not from
		// the anchor.
		m_Effect.transform.localPosition = new Vector3(Box.transform.parent.transform.localPosition.x + Box.transform.localPosition.x,
			Box.transform.parent.transform.localPosition.y + Box.transform.localPosition.y,
			Box.transform.parent.transform.localPosition.z + Box.transform.localPosition.z);

        m_MaskCenter.transform.localPosition = Position;
        m_MaskCenter.width = (int)Box.size.x;
        m_MaskCenter.height = (int)Box.size.y;

        // A null MaskCenter uses the default CSMaskCenter shape.
        switch ((MaskCenter ?? new CSMaskCenter()).m_Shape)
        {
            case CSMaskCenter.Shape.Simple:
                m_MaskCenter.type = UIBasicSprite.Type.Simple;
                break;
            case CSMaskCenter.Shape.Sliced:
                m_MaskCenter.type = UIBasicSprite.Type.Sliced;
                // A 16-pixel border on each side keeps the sliced centre's edges unstretched as
                // its size follows the box.
                m_MaskCenter.border = new Vector4(16, 16, 16, 16);
                break;
        }
    }
}
