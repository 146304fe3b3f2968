/*
 * Skill list of the training screen. BringPanel activates the object, rebuilds one
 * CSUITrainingSuperSkillItem for each type 1 skill in a two-column grid, and slides the list in
 * from 650 units to the right. DropPanel slides it out and deactivates it. A purchase takes two
 * steps: WaitBuySkillCost and WaitBuySkillInfo are set before the request, and BuySkillResponse
 * applies them when the server answers, subscribed only while the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUITrainingSuperSkillContents : MonoBehaviour
{
    [SerializeField]
    private GameObject m_trainigItemSkill;
    [SerializeField]
    private UnityEngine.Transform m_contents;
    [SerializeField]
    private UIPanel m_listPanel;
    [SerializeField]
    private Vector3 m_basePos;
    [SerializeField]
    private Vector2 m_offset;
    [SerializeField]
    private CSUITrainingSuperSkillHintPanel m_UITrainingSuperSkillHintPanel;
    [SerializeField]
    private UIPanel m_hints;
    [SerializeField]
    private UnityEngine.Transform m_HintsContentTransform;

    private UIScrollView m_scrollView;
    private Vector3 m_orgPos;
    /// <summary>
    /// Gold to deduct when the pending purchase succeeds. It is cleared to 0 once applied.
    /// </summary>
    private int m_WaitBuySkillCost;
    /// <summary>
    /// Skill being bought. It must be set before a successful response arrives, because
    /// BuySkillResponse uses it without a null check.
    /// </summary>
    private CSDatabase.SkillInfo m_WaitBuySkillInfo;
    List<CSUITrainingSuperSkillItem> m_items = new List<CSUITrainingSuperSkillItem>();

    public int WaitBuySkillCost
    {
        get { return m_WaitBuySkillCost; }
        set { m_WaitBuySkillCost = value; }
    }

    public CSDatabase.SkillInfo WaitBuySkillInfo
    {
        get { return m_WaitBuySkillInfo; }
        set { m_WaitBuySkillInfo = value; }
    }

    public static CSUITrainingSuperSkillContents instance
    {
        get;
        private set;
    } 

    void Awake()
    {
        instance = this;
        m_orgPos = m_contents.localPosition;
        m_scrollView = m_listPanel.GetComponent<UIScrollView>();
        // Starts hidden. m_orgPos is captured first so the slide tweens return to the designed
        // position.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Subscribed only while active, so a response that arrives while the list is hidden is not
        // handled here.
        BuySkillS2C.onRespond += BuySkillResponse;
    }

    void OnDisable()
    {
        BuySkillS2C.onRespond -= BuySkillResponse;
    }

    void OnDestroy ()
    {
        m_WaitBuySkillInfo = null;
        if (instance == this)
        {
            instance = null;
        }
    }

    void CreateItems(CSUITrainingMenu.TrainingType trainingType)
    {
        //Destroy icon
        foreach (var item in m_items)
        {
            // Old rows are destroyed before the rebuild, so repeated BringPanel calls don't stack
            // rows.
            Destroy(item.gameObject);
        }
        m_items.Clear();
        Resources.UnloadUnusedAssets();

        int count = 0;
        CSDatabase.SkillTable skillTable = CSDatabase.instance.GetSkillTable();
        foreach (KeyValuePair<string, CSDatabase.SkillInfo> p in skillTable)
        {
            if (p.Value.m_type == 1)
            {
                GameObject go = Instantiate(m_trainigItemSkill) as GameObject;

                go.transform.parent = m_listPanel.transform;
                // Two columns: counts 0 and 1 share row 0, counts 2 and 3 row 1. For example,
                // count 5 gives offset (m_offset.x, 2 * m_offset.y).
                go.transform.localPosition = m_basePos + new Vector3((count % 2) * m_offset.x, (count / 2) * m_offset.y, 0);
                go.transform.localScale = Vector3.one;
                go.name = m_trainigItemSkill.name + count;

                m_items.Add(go.GetComponent<CSUITrainingSuperSkillItem>());
                // count equals the index of the row just added, since it only rises when a row is
                // added.
                m_items[count].Init(p.Value);

                ++count;
            }
        }

        m_scrollView.ResetPosition();

        // During a tutorial, scrolling stays locked until the finish callback re-enables it.
        if (CSTutorialManager.Instance.IsInTutorial())
        {
            CSTutorialManager.Instance.SetTutorialFinishCallback(TutorialFinishCallback);
            m_scrollView.enabled = false;
        }
    }

    public void ShowHints(CSDatabase.SkillInfo skillinfo)
    {
        m_UITrainingSuperSkillHintPanel.Init(skillinfo);
        m_UITrainingSuperSkillHintPanel.gameObject.SetActive(true);

        // Starts at 1% scale and kills any running tween so the new one grows it cleanly to full
        // size.
        m_HintsContentTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        Holoville.HOTween.HOTween.Kill(m_HintsContentTransform);
        Holoville.HOTween.HOTween.To(m_HintsContentTransform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localScale",
            Vector3.one).Ease(Holoville.HOTween.EaseType.EaseOutBack).AutoKill(true));
    }

    public void HideHints()
    {
        Holoville.HOTween.HOTween.Kill(m_HintsContentTransform);
        // The panel is deactivated only after the shrink completes.
        Holoville.HOTween.HOTween.To(m_HintsContentTransform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localScale",
            new Vector3(0.01f, 0.01f, 0.01f)).Ease(Holoville.HOTween.EaseType.EaseInBack).OnComplete(delegate()
            {
                m_UITrainingSuperSkillHintPanel.gameObject.SetActive(false);
            }).AutoKill(true));
    }

    public void RefreshSkillPoint()
    {
    }

    public void BringPanel(CSUITrainingMenu.TrainingType trainingType)
    {
        gameObject.SetActive(true);
        RefreshSkillPoint();
        CreateItems(trainingType);

        // Move into window
        m_contents.localPosition = new Vector3(m_orgPos.x + 650, m_orgPos.y, m_orgPos.z);
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", m_orgPos).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(delegate() {
            m_scrollView.MoveRelative(Vector3.up);
            CSTutorialManager.Instance.DoTutorial();
        }).AutoKill(true));
    }

    void TutorialFinishCallback()
    {
        m_scrollView.enabled = true;
    }

    public void DropPanel()
    {
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(m_orgPos.x + 650, m_orgPos.y, m_orgPos.z)).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(delegate()
        {
            gameObject.SetActive(false);
        }).AutoKill(true));
    }

    public void OnHintsClick()
    {
        HideHints();
    }

    /// <summary>
    /// Server reply to a skill purchase. The wait indicator, the tutorial click and the scroll lock
    /// are released for any result. A non-zero error shows a message and leaves gold and skill data
    /// unchanged.
    /// </summary>
    void BuySkillResponse(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial();
        m_scrollView.enabled = true;

        if (error != 0)
        {
            // These four codes have localization keys built as BuySkill_ plus the code, and any
            // other code is shown as a raw number.
            if (error == 1002 || error == 1003 || error == 1015 || error == 1019)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuySkill_" + error), 3f);
            }
            else
            {
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3f);
            }
            return;
        }

        if (CSTutorialManager.Instance != null)
        {
            CSTutorialManager.Instance.TutorialEndOther(TutorialType.TrainSkill);
        }

        CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.LearnSkill, 1, CSRoleInteractiveLoc.Null);
        // On success the gold is deducted here, not when the request is sent, and the pending cost
        // is then cleared.
        CSDataCenter.m_PKHallRoad.Coin_General -= m_WaitBuySkillCost;
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_WaitBuySkillCost);
        m_WaitBuySkillCost = 0;

        // Marks the skill as learned and sets each of its levelable effects to level 1. Effects
        // the database returns as null are skipped.
        m_WaitBuySkillInfo.skilllv = 1;
        for (int i = 0; i < m_WaitBuySkillInfo.m_CanLevelUpSkillEffects.Count; i++)
        {
            CSDatabase.SkillEffect effect = CSDatabase.instance.GetCanLevelUpAttribute(m_WaitBuySkillInfo.m_id, m_WaitBuySkillInfo.m_CanLevelUpSkillEffects[i]);
            if (effect != null)
            {
                effect.Lv = 1;
            }
        }

        // Only the first row with a matching skill id is redrawn.
        for (int i = 0; i < m_items.Count; i++)
        {
            if (m_items[i].skillInfo != null && m_items[i].skillInfo.m_id.Equals(m_WaitBuySkillInfo.m_id))
            {
                m_items[i].Init(m_WaitBuySkillInfo);
                return;
            }
        }
    }
}
