/*
 * Renders one invite milestone row: its title, a strip of reward item icons and a finished marker.
 * SetData is called with the row's data and builds the icons. UpdateState can be called again
 * later to recheck completion against CSDataCenter. A row with count 0 finishes when a code has
 * been entered; any other row finishes when that many invites are reached.
 */
using UnityEngine;
using System.Collections;

public class CSInterfaceSettingInviteReward : MonoBehaviour
{
    [SerializeField] private UILabel m_Title;
    [SerializeField] private UISprite m_FinishIcon;
    [SerializeField] private UISprite m_BG;
    [SerializeField] private GameObject m_Left;
    [SerializeField] private GameObject m_Right;
    [SerializeField] private GameObject m_ItemPrefab;
    [SerializeField] private GameObject m_ItmeScrollView;
    private CSInviteData m_InviteData;
    private string m_Color_Title;
    private ArrayList m_ItemArray = new ArrayList();
    
    private void Awake()
    {
        // Captures the designed title color as a BBCode tag and whitens the label, so the color
        // comes only from the text tags.
        m_Color_Title = CSColor.GetBBCode(m_Title.color);
        m_Title.color = Color.white;
    }
    private void OnDestroy()
    {
        // Skips hiding the item message while the application is quitting.
        if(!CSGameApplication.isQuitting)
        {
            CSMessageItem.s_instance.OnMessageHide();
        }
    }
    public void SetData(CSInviteData InviteData)
    {
        m_InviteData = InviteData;
        string text;
        if(m_InviteData.m_AccCount == 0)
        {
            text = Localization.Get("Setting_InviteInputReward");
        }
        else
        {
            text = Localization.Get("Setting_InviteCount");
            // The "##" marker in the localized text is replaced by the milestone count in the
            // message color.
            text = text.Replace("##" , CSMessage.s_Color + m_InviteData.m_AccCount.ToString() + "[-]");
        }
        m_Title.text = m_Color_Title + text + "[-]";
        // Arrows are shown only when there are more than 4 rewards, e.g. 5 rewards show them and 4
        // do not.
        if(m_InviteData.m_Reward.Count > 4)
        {
            m_Left.SetActive(true);
            m_Right.SetActive(true);
        }
        else
        {
            m_Left.SetActive(false);
            m_Right.SetActive(false);
        }
        UpdateState();
        foreach(CSDatabase.RewardInfo data in m_InviteData.m_Reward)
        {
            GameObject go = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = m_ItmeScrollView.transform;
            go.transform.localScale = Vector3.one;
            // Icons sit 105 units apart in creation order, starting at x = 0.
            go.transform.localPosition = new Vector3(105*(m_ItemArray.Count), 0 , 0);
            m_ItemArray.Add(go);
            CSItemObject Script = go.gameObject.GetComponentInChildren<CSItemObject>();
            Script.m_ShowInit = true;
            Script.SetData(data.m_ID, data.m_Amount,null,CSMessageItem.s_instance.OverItem,true,false,false);
            Script.SetDragEnable(true);
            Script.NotShowEquipAmount();
        }
    }
    public void UpdateState()
    {
        bool isFinish;
        // The count-0 row is finished once any code has been entered; other rows finish when the
        // invite count reaches the milestone, e.g. 5 invites complete a milestone of 5.
        if(m_InviteData.m_AccCount == 0)
        {
            if(CSDataCenter.s_instance.m_InputInviteCode != string.Empty)
            {
                isFinish = true;
            }
            else
            {
                isFinish = false;
            }
        }
        else
        {
            if(CSDataCenter.s_instance.m_InviteCount >= m_InviteData.m_AccCount)
            {
                isFinish = true;
            }
            else
            {
                isFinish = false;
            }
        }
        if(isFinish == false)
        {
            // The background sprite switches between act_bar and act_bar_y by finished state.
            m_BG.spriteName = "act_bar";
        }
        else
        {
            m_BG.spriteName = "act_bar_y";
        }
        m_FinishIcon.gameObject.SetActive(isFinish);
    }
}
