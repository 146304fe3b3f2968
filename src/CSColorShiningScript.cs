/*
 * Tweens a UISprite's color from a start color to a target color with a sine ease, looping forever
 * back and forth and starting as soon as the object starts.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSColorShiningScript : MonoBehaviour
{
    public float m_BlendingTime = 0.75f;
    public Color m_InitialColor = Color.white;
    public Color m_ToColor = Color.white;

    protected UISprite m_Sprite;

    void Start()
    {
        m_Sprite = this.GetComponent<UISprite>();
        m_Sprite.color = m_InitialColor;
        TweenParms Param = new TweenParms();
        Param.AutoKill(true);
        Param.Prop("color", m_ToColor);
        Param.Ease(EaseType.EaseOutSine);
        Param.Loops(-1, LoopType.Yoyo);
        HOTween.To(m_Sprite, m_BlendingTime, Param);
    }
}
