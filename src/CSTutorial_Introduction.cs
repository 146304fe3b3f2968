/*
 * Runs the introduction. Start shows the battle-button tutorial, adds CSTutorialDream and hides
 * the loading screen, then ShowNext plays the items of m_ItemScript in order, and each item calls
 * ShowNext when it closes. After the last item, the loading screen returns, dream data is
 * initialised 0.2 seconds later, basic info loads and the fighting UI opens.
 */
using UnityEngine;

public class CSTutorial_Introduction : MonoBehaviour
{
    [SerializeField]
    private CSTutorial_IntroductionItem[] m_ItemScript = null;
    private int m_AccIndex = 0;
    
    [SerializeField]
    private float m_FateTime = 0.5f;
    [SerializeField]
    private float m_TextSpeed = 20;

	// Use this for initialization
	void Start ()
    {
        CSTutorialManager.Instance.ShowTutorial(TutorialType.BattleButton, null, true, 0);

        CSSceneManager.s_instance.gameObject.AddComponent<CSTutorialDream>();

        CSInterfaceBattleLoading.s_instance.SetVisible(false, string.Empty, false);

        ShowNext(true);
	}
	
	void OnDestroy ()
    {
        if (!CSGameApplication.isQuitting)
        {
            CSRoleAudio.s_instance.Stop();
        }
	}

    /// <summary>
    /// m_AccIndex counts from 1, so item k shows on the k-th call and the call after the last item
    /// ends the sequence. Only the first call, from Start, passes true.
    /// </summary>
    public void ShowNext(bool IsDirect)
    {
        ++m_AccIndex;
        if (m_AccIndex <= m_ItemScript.Length)
        {
            m_ItemScript[m_AccIndex - 1].Show("1100001", IsDirect, m_FateTime, m_TextSpeed);
        }
        else
        {
            ShowEnd();
        }
    }

    private void ShowEnd()
    { 
        CSInterfaceBattleLoading.s_instance.SetVisible(true, string.Empty, false);

        this.Invoke("InitDreamData", 0.2f);
    }

    private void InitDreamData()
    {
        CSTutorialDream.s_instance.InitData(() =>
        {
            InitDataFinish();
        });
    }

    private void InitDataFinish()
    {
        CSUIsManager.s_Load_BasicInfo(OnInstObj);
    }

    void OnInstObj(GameObject obj)
    {
        CSTutorialManager.Instance.Click(float.MaxValue);

        CSUIsManager.s_LoadMainUI(CSUIString.s_INTERFACE_FIGHTING, CSUIString.s_INTERFACE_MAP_GENERAL, null);
    }
}
