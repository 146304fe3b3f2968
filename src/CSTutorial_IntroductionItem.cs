/*
 * Plays one line of the introduction. Awake prepares the localized text and hides the object, and
 * Show starts the voice audio and a fade. FixedUpdate types the text out at m_TextSpeed characters
 * per second. Click either completes the text or fades out and hands over to the next item through
 * ShowNext. m_ShowState tracks these phases and gates both typing and clicks.
 */
using UnityEngine;

public class CSTutorial_IntroductionItem : MonoBehaviour
{
    [SerializeField]
    private CSTutorial_Introduction m_IntroductionScript = null;

    [SerializeField]
    private UILabel m_NameLabel = null;
    [SerializeField]
    private UISprite m_AlphaObject = null;

    [SerializeField]
    private GameObject m_ArrowObject = null;

    [SerializeField]
    private UILabel m_Text = null;
    [SerializeField]
    private UISprite m_TextBG = null;
    [SerializeField]
    private string m_TextId;

    private float m_FateTime = 0;
    private float m_TextSpeed= 0;

    private string m_TempText = null;
    private int m_TextIndex = 0;
    private float m_TextAccTime = 0;

    private string m_TalkRoleID;

    /// <summary>
    /// 0 不顯示
    /// 1 正在顯示
    /// 2 顯示結束 解開左鍵控制
    /// 3 正在關閉
    /// </summary>
    private int m_ShowState = 0;    

    void Awake()
    {
        if (m_NameLabel != null)
        {
            m_NameLabel.text = string.Empty;
        }

        if (m_Text != null)
        {
            m_Text.text = string.Empty;
        }

        // The text goes through two localization lookups, then each literal backslash-t pair is
        // replaced with a double quote.
        if (m_TextId != string.Empty && m_TextId != null)
        {
            m_TempText = Localization.Get(m_TextId);
            m_TempText = CSLocalization.Get(m_TempText);
            m_TempText = m_TempText.Replace(@"\t", "\"");
        }

        if (m_ArrowObject != null)
        {
            m_ArrowObject.SetActive(false);
        }

        // Kept hidden until Show activates it.
        gameObject.SetActive(false);
    }

    public void Show(string RoleID, bool IsDirect, float FateTime, float TextSpeed)
    {
        m_TalkRoleID = RoleID;

        m_FateTime = FateTime;
        m_TextSpeed = TextSpeed;

        this.gameObject.SetActive(true);

        if (m_TextId != string.Empty)
        {
            Debug.Log(Localization.Get(m_TextId) + " " + m_TalkRoleID);
            if(GetComponent<AudioSource>() == null)
                gameObject.AddComponent<AudioSource>();
            
            // The clip path is "Sound/Role/", the role id, "/intro/", then the localized value of
            // m_TextId; the same name is also played through CSRoleAudio.
            GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/Role/" + m_TalkRoleID + "/intro/" + Localization.Get(m_TextId));
            GetComponent<AudioSource>().Play();

            CSRoleAudio.s_instance.PlayAudio(Localization.Get(m_TextId), "Sound/Role/" + m_TalkRoleID + "/intro/");
        }

        // With IsDirect the overlay starts opaque and fades to transparent, and when that finishes
        // ShowEnd runs.
        if (IsDirect) // 直接顯示
        {
            m_AlphaObject.alpha = 1.0f;
            CSCommonFunctionScript.AlphaBlending(
                m_AlphaObject, m_FateTime, 0.0f, delegate ()
                {
                    ShowEnd();
                }, 
                0.0f,
                Holoville.HOTween.EaseType.EaseOutSine);
        }
        else // 淡入效果
        {
            // The overlay and the text background fade in together, and FadeInEnd runs once for
            // each finished fade.
            m_AlphaObject.alpha = 0.0f;
            m_TextBG.alpha = 0.0f;

            CSCommonFunctionScript.AlphaBlending(
                m_AlphaObject, m_FateTime, 1.0f, delegate ()
                {
                    FadeInEnd();
                },
                0.0f,
                Holoville.HOTween.EaseType.EaseInSine);

            CSCommonFunctionScript.AlphaBlending(
                m_TextBG, m_FateTime, 1.0f, delegate ()
                {
                    FadeInEnd();
                },
                0.0f,
                Holoville.HOTween.EaseType.EaseInSine);
        }
    }

    private void FadeInEnd()
    {
        if (m_NameLabel != null)
        {
            CSDatabase.RoleInfo _roleInfo = CSDatabase.instance.GetRoleInfoById(m_TalkRoleID);
            m_NameLabel.text = _roleInfo.m_name + ":";
        }

        // State 1 lets FixedUpdate start typing the text.
        m_ShowState = 1;
    }

    void FixedUpdate()
    {
        if (m_Text == null)
        {
            return;
        }

        if (m_ShowState != 1)
        {
            return;
        }

        m_TextAccTime += Time.deltaTime;

        // The target length is elapsed time times speed; at speed 20, after 0.5 seconds the target
        // index is 10. The loop appends characters up to that index, and once the source text runs
        // out ShowTextEnd stops typing.
        m_TextIndex = (int)(m_TextAccTime * m_TextSpeed);
        
        if (m_TextIndex <= m_Text.text.Length)
        {
            return;
        }

        for (int i = m_Text.text.Length; i <= m_TextIndex; ++i)
        {
            if (i < m_TempText.Length)
            {
                m_Text.text += m_TempText[i];
                m_TextIndex = i;
            }
            else
            {
                ShowTextEnd();
                return;
            }
        }
    }

    public void ShowTextEnd()
    {
        m_ShowState = 2;

        if (m_ArrowObject != null)
        {
            m_ArrowObject.SetActive(true);
        }
    }

    /// <summary>
    /// A click while typing shows the full text at once. A click after that stops the voice and
    /// fades out, then ShowEnd hides this item and asks the introduction for the next. Clicks in
    /// states 0 and 3 are ignored.
    /// </summary>
    public void Click()
    {
        if (m_ShowState == 1)
        {
            m_Text.text = m_TempText;
            ShowTextEnd();
        }
        else if (m_ShowState == 2)
        {
            m_ShowState = 3;

            CSRoleAudio.s_instance.Stop();
            if (gameObject.GetComponent<AudioSource>() != null)
                gameObject.GetComponent<AudioSource>().Stop();

            CSCommonFunctionScript.AlphaBlending(
                m_AlphaObject, m_FateTime, 0.0f, delegate ()
                {
                    ShowEnd();
                },
                0.0f,
                Holoville.HOTween.EaseType.EaseOutSine);
        }
    }

    private void ShowEnd()
    {
        this.gameObject.SetActive(false);
        m_IntroductionScript.ShowNext(false);
    }
}
