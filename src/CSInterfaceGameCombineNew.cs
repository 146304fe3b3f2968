/*
 * Lays out one combo sequence from CombineData. InitData stops any running button tweens, restores
 * the button, enables one item per command and gives each a start delay and a last-step flag.
 * Begin, ShowSuccess and ShowError then drive single items by index, and CombineSuccess fades the
 * button out after half of m_StateEffectTime. The object hides itself in Start and InitData
 * reactivates it. Hide, Show and IsShow act on m_Object rather than on this object.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class CSInterfaceGameCombineNew : MonoBehaviour
{
    [SerializeField]
    private CSInterfaceGamecombineItemNew[] m_Item;

    [SerializeField]
    private GameObject m_Object;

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
        foreach (CSInterfaceGamecombineItemNew s in m_Item)
        {
            s.Init(m_ShowColor, m_ErrorColor, m_SuccessColor, m_NornalScale, m_LastScale, m_StateEffectTime, m_SuccessScale, m_ErrorScale);
        }
    }

    private void Start()
    {
        gameObject.SetActive(false);
    }

    public void InitData(CSDatabase.CSCombineData CombineData)
    {
        // Killing the tweens first keeps a fade-out left over from an earlier CombineSuccess from
        // overwriting the alpha and scale reset below.
        HOTween.Kill(m_ButtonObject);
        HOTween.Kill(m_ButtonObject.transform);
        m_ButtonObject.alpha = 1f;
        m_ButtonObject.transform.localScale = Vector3.one;
        foreach (CSInterfaceGamecombineItemNew s in m_Item)
        {
            s.gameObject.SetActive(false);
        }
        // m_Item needs at least as many entries as there are commands, or this indexing throws.
        for (int i = 0; i < CombineData.m_Command.Count; i++)
        {
            m_Item[i].gameObject.SetActive(true);
            CSDatabase.FISTTYPE type = CombineData.m_Command[i];
            float second_start = 0f;
            if (i > 0)
            {
                // Each step waits for the interval of the previous command, indexed by that
                // command's enum value minus 1. For example, a previous command with value 2 reads
                // m_CombineIntervalTime[1]. The first step starts at 0.
                second_start = CSDataCenter.s_instance.m_CombineIntervalTime[(int)(CombineData.m_Command[i - 1] - 1)];
            }
            // Only the final command is flagged as last.
            if (i == CombineData.m_Command.Count - 1)
            {
                m_Item[i].InitData(type, second_start, true);
            }
            else
            {
                m_Item[i].InitData(type, second_start, false);
            }
        }
        gameObject.SetActive(true);
    }

    public void Begin(int Index)
    {
        if (Index >= m_Item.Length)
        {
            return;
        }
        m_Item[Index].Begin();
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
        foreach (CSInterfaceGamecombineItemNew s in m_Item)
        {
            s.Clear();
        }
    }

    public void PlayEffect()
    {
        if (m_TextAttachCombine != null)
        {
            m_Text_Combine.PlayClone(null, m_TextAttachCombine);
        }
        else if (gameObject != null)
        {
            m_Text_Combine.PlayClone(null, gameObject);
        }
    }

    public void CombineSuccess()
    {
        // Invoke is by method name, so SuccessFadeOut must keep its name.
        Invoke("SuccessFadeOut", m_StateEffectTime * 0.5f);
    }

    private void SuccessFadeOut()
    {
        CSCommonFunctionScript.LocalScaleTo(m_ButtonObject.transform, new Vector3(2f, 2f, 2f), m_StateEffectTime, EaseType.EaseInSine);
        CSCommonFunctionScript.AlphaBlending(m_ButtonObject, m_StateEffectTime, 0f, null, 0f, EaseType.EaseOutSine);
    }

    public void Hide()
    {
        m_Object.SetActive(false);
    }

    public void Show()
    {
        m_Object.SetActive(true);
    }

    public bool IsShow()
    {
        return m_Object.activeSelf;
    }
}
