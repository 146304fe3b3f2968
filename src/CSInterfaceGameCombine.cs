/*
 * Drives a row of combo-step items plus a button sprite. Awake hands every item the same colors,
 * scales and effect time and then hides them. Show reveals one step, ShowSuccess and ShowError
 * mark it, and CombineSuccess fades the button out. Show restores the button's alpha and scale, so
 * a button faded by an earlier success reappears on the next combo.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class CSInterfaceGameCombine : MonoBehaviour
{
    [SerializeField]
    private CSInterfaceGamecombineItem[] m_Item;

    [SerializeField]
    private UISprite m_ButtonObject;

    [SerializeField]
    private GameObject m_TextAttachCombine;

    [SerializeField]
    private CSPlayEffect m_Text_Combine;

    [SerializeField]
    private Color m_ShowColor;

    [SerializeField]
    private Color m_SuccessColor;

    [SerializeField]
    private Color m_ErrorColor;

    [SerializeField]
    private float m_StateEffectTime;

    [SerializeField]
    private float m_NornalScale;

    [SerializeField]
    private float m_LastScale;

    [SerializeField]
    private float m_SuccessScale;

    [SerializeField]
    private float m_ErrorScale;

    private void Awake()
    {
        foreach (CSInterfaceGamecombineItem s in m_Item)
        {
            s.Init(m_ShowColor, m_ErrorColor, m_SuccessColor, m_NornalScale, m_LastScale, m_StateEffectTime, m_SuccessScale, m_ErrorScale);
        }
        Clear();
    }

    public void Show(int Index, CSDatabase.FISTTYPE Type, float EffectTime, bool IsLast)
    {
        // An index at or beyond the item count does nothing.
        if (Index >= m_Item.Length)
        {
            return;
        }
        m_ButtonObject.alpha = 1f;
        m_ButtonObject.transform.localScale = Vector3.one;
        m_Item[Index].Show(Type, EffectTime, IsLast);
    }

    public void ShowSuccess(int Index)
    {
        m_Item[Index].ShowSuccess();
    }

    public void ShowError(int Index)
    {
        m_Item[Index].ShowError();
    }

    public void Clear()
    {
        foreach (CSInterfaceGamecombineItem s in m_Item)
        {
            s.Hide();
        }
    }

    public void PlayEffect()
    {
        // Clones the combine text effect under m_TextAttachCombine when it is set, otherwise under
        // this object.
        if (m_TextAttachCombine != null)
        {
            m_Text_Combine.PlayClone(null, m_TextAttachCombine);
        }
        else
        {
            m_Text_Combine.PlayClone(null, gameObject);
        }
    }

    public void CombineSuccess()
    {
        // Invoke looks the method up by name, so renaming SuccessFadeOut breaks this without a
        // compile error. With m_StateEffectTime 0.6 the fade begins 0.3 s later.
        Invoke("SuccessFadeOut", m_StateEffectTime * 0.5f);
    }

    private void SuccessFadeOut()
    {
        // Scales the button to twice its size while fading its alpha to 0, both over
        // m_StateEffectTime.
        CSCommonFunctionScript.LocalScaleTo(m_ButtonObject.transform, new Vector3(2f, 2f, 2f), m_StateEffectTime, EaseType.EaseInSine);
        CSCommonFunctionScript.AlphaBlending(m_ButtonObject, m_StateEffectTime, 0f, null, 0f, EaseType.EaseOutSine);
    }
}
