/*
 * Drives three NGUI widgets of an activity screen: a selectable list row, a row showing one
 * required item against the player's current amount, and a row listing the rewards for one
 * activity stage. The list row keeps a reference to its parent CSInterfaceActivity and compares
 * against that parent's current activity to decide its highlight and whether a click does
 * anything. It also polls the activity's open state in FixedUpdate and touches its labels and icon
 * colour only when that state changes. The other two rows are filled once through SetData and
 * build their item icons from a prefab.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween.Core;
using System;

//*******************************
//活動Item
//*******************************
public class CSInterfaceActivityItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_BG;
    [SerializeField]
    private UISprite m_Icon;
    [SerializeField]
    private UILabel m_Title;
    [SerializeField]
    private UILabel m_Time;
    [SerializeField]
    private UILabel m_Open;
    [SerializeField]
    private UISprite m_GetIcon;

    private CSInterfaceActivity m_InterfaceActivity;
    private CSActivityData m_Data;
    private CSActivityData.OpenState m_PreState = CSActivityData.OpenState.None;

    public void SetData(CSInterfaceActivity InterfaceActivity, CSActivityData Data)
    {
        m_InterfaceActivity = InterfaceActivity;
        m_Data = Data;

        m_Title.text = m_Data.m_Title;
        // A note of 1 or 2 selects one of two fixed sprites; any other value falls back to the
        // icon of the activity's type data.
        if(m_Data.m_Note == 1)
            m_Icon.spriteName = "bounsshow016";
        else if (m_Data.m_Note == 2)
            m_Icon.spriteName = "bounsshow015";
        else
            m_Icon.spriteName = m_Data.m_ActivityTypeData.m_Icon;

        //活動時間
        String TimeName = Localization.Get("ActivityTime_2");
        // The date template is applied twice, start then end. The start template has its
        // placeholders replaced before the end template is appended, so the second pair of Replace
        // calls only finds the end template's placeholders. Example: start 3/5 and end 4/1 yield
        // the template filled with 3 and 5, the "to" text, then the template filled with 4 and 1.
        DateTime TimeStart = CSCommonFunctionScript.GetTime(m_Data.m_TimeStart);
        TimeName = TimeName.Replace("##", TimeStart.Month.ToString());
        TimeName = TimeName.Replace("@@", TimeStart.Day.ToString());
        TimeName = TimeName + " " + Localization.Get("ActivityTime_To") + " ";

        TimeName += Localization.Get("ActivityTime_2");
        DateTime TimeEnd = CSCommonFunctionScript.GetTime(m_Data.m_TimeEnd);
        TimeName = TimeName.Replace("##", TimeEnd.Month.ToString());
        TimeName = TimeName.Replace("@@", TimeEnd.Day.ToString());

        m_Time.text = TimeName;
    }

    public void UpdateBG()
    {
        // Highlights this row when it holds the activity that the parent screen currently has
        // selected; other rows get the plain bar.
        if (m_InterfaceActivity.m_NowActivityData.m_ID == m_Data.m_ID)
            m_BG.spriteName = "act_bar_y";
        else
            m_BG.spriteName = "act_bar";
    }

    public void OnClick()
    {
        // Clicking the row that is already selected does nothing: no sound and no call to the
        // parent.
        if (m_InterfaceActivity.m_NowActivityData.m_ID == m_Data.m_ID)
            return;

        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        m_InterfaceActivity.ClickItem(m_Data);
    }

    void FixedUpdate()
    {
        // Polled on every physics step. m_PreState starts as None, so the first step always
        // applies the visuals for the current state. After that, colour and label are rewritten
        // only when the state changes.
        CSActivityData.OpenState State = m_Data.GetOpenState();
        if (State == CSActivityData.OpenState.NotOpen)
        {
            if (m_PreState != CSActivityData.OpenState.NotOpen)
            {
                m_Icon.color = Color.white;
                m_GetIcon.gameObject.SetActive(false);

                m_PreState = CSActivityData.OpenState.NotOpen;

                m_Open.text = Localization.Get("Activity_NotOpen");
            }
        }
        else if (State == CSActivityData.OpenState.Close)
        {
            if (m_PreState != CSActivityData.OpenState.Close)
            {
                // Closed activities get a black icon tint; the other states restore white.
                m_Icon.color = Color.black;
                m_GetIcon.gameObject.SetActive(false);

                m_PreState = CSActivityData.OpenState.Close;

                m_Open.text = Localization.Get("Activity_Close");
            }
        }
        else if (State == CSActivityData.OpenState.Doing)
        {
            if (m_PreState != CSActivityData.OpenState.Doing)
            {
                m_Icon.color = Color.white;
                m_PreState = CSActivityData.OpenState.Doing;
                m_Open.text = String.Empty;
            }

            // Sits outside the transition check because a reward can be claimed while the state
            // stays Doing. For TimeSign activities the claim marker shows while the first reward's
            // state is 0.
            if (m_Data.m_Type == ActivityType.TimeSign)
            {
                if (m_Data.m_Reward[0].m_State == 0)
                    m_GetIcon.gameObject.SetActive(true);
                else
                    m_GetIcon.gameObject.SetActive(false);
            }
            else
            {
                m_GetIcon.gameObject.SetActive(false);
            }
        }
    }
}

//*******************************
//活動資訊(需要的物品)
//*******************************
public class CSInterfaceActivityNeedInfo : MonoBehaviour
{
    [SerializeField]
    private UILabel m_Amount;
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private GameObject m_ItemAttach;

    private CSDatabase.RewardInfo m_RewardInfo;

    public void SetData(CSDatabase.RewardInfo RewardInfo)
    {
        m_RewardInfo = RewardInfo;

        // The item icon is created once per SetData call under m_ItemAttach and shown with amount
        // 0, because the required count is shown in m_Amount instead.
        GameObject Item = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
        Item.transform.parent = m_ItemAttach.transform;
        Item.transform.localScale = Vector3.one;
        Item.transform.localPosition = Vector3.zero;

        CSItemObject ItemObject = Item.gameObject.GetComponentInChildren<CSItemObject>();
        ItemObject.SetData(m_RewardInfo.m_ID, 0, null, CSMessageItem.s_instance.OverItem);

        UpdateInfo();
    }

    public void UpdateInfo()
    {
        // Shows "owned/required", for example "3/5" in red and "5/5" or "6/5" in the other colour.
        // Call again after inventory changes to refresh it.
        int NowAmount = CSDatabase.instance.GetItemAmount(m_RewardInfo.m_ID);

        m_Amount.text = NowAmount.ToString() + "/" + m_RewardInfo.m_Amount.ToString();

        if (NowAmount >= m_RewardInfo.m_Amount)
        {
            m_Amount.color = new Color(0, 255, 0);
        }
        else
        {
            m_Amount.color = Color.red;
        }
    }
}

//*******************************
//活動資訊(獎勵)
//*******************************
public class CSInterfaceActivityReward : MonoBehaviour
{
    [SerializeField]
    private UILabel m_Title;
    [SerializeField]
    private GameObject m_FinishIcon;
    [SerializeField]
    private UISprite m_BG;
    [SerializeField]
    private GameObject m_Left;
    [SerializeField]
    private GameObject m_Right;

    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private GameObject m_ItmeScrollView;

    private ArrayList m_ItemArray = new ArrayList();

    public void SetData(CSActivityReward RewardInfoList, CSActivityData ActivityData, Boolean IsShowFinishIcon)
    {
        // State 0 gives the plain bar and hides the finish mark. Any other state gives the
        // highlighted bar, and the mark follows IsShowFinishIcon. m_BG may be unassigned, so it is
        // null-checked.
        if (RewardInfoList.m_State == 0)
        {
            m_FinishIcon.SetActive(false);
            if (m_BG != null)
                m_BG.spriteName = "act_bar";
        }
        else
        {
            if (m_BG != null)
                m_BG.spriteName = "act_bar_y";

            if (IsShowFinishIcon == true)
                m_FinishIcon.SetActive(true);
            else
                m_FinishIcon.SetActive(false);
        }

        String ShowRewardText = Localization.Get(ActivityData.m_ActivityTypeData.m_ShowReward);

        // IAP_Item activities put the name of the IAP found by the reward's ID (looked up as a
        // note) into "##"; if no IAP is found the placeholder stays. Other types put the raw
        // reward ID into "##" and the target item's name into "@@", or remove "@@" when the item
        // is unknown.
        if (ActivityData.m_Type == ActivityType.IAP_Item)
        {
            CSIAP IAP = CSDataCenter.s_instance.GetIAPDataByNote(RewardInfoList.m_ID);
            if (IAP != null)
                ShowRewardText = ShowRewardText.Replace("##", "[00FF00]" + IAP.m_ItemName + "[-]");
        }
        else
        {
            ShowRewardText = ShowRewardText.Replace("##", "[00FF00]" + RewardInfoList.m_ID + "[-]");

            CSDatabase.ItemInfo ItemName = CSDatabase.instance.GetItemInfoById(ActivityData.m_TargetItem.ToString());
            if (ItemName != null)
                ShowRewardText = ShowRewardText.Replace("@@", "[FFC800]" + ItemName.m_name + "[-]");
            else
                ShowRewardText = ShowRewardText.Replace("@@", String.Empty);
        }

        m_Title.text = ShowRewardText;
        m_Title.color = Color.white;

        // Scroll arrows appear only when there are more than four rewards, for example five.
        if (RewardInfoList.m_Reward.Count > 4)
        {
            m_Left.SetActive(true);
            m_Right.SetActive(true);
        }
        else
        {
            m_Left.SetActive(false);
            m_Right.SetActive(false);
        }

        foreach (CSDatabase.RewardInfo Reward in RewardInfoList.m_Reward)
        {
            GameObject Item = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
            Item.transform.parent = m_ItmeScrollView.transform;
            Item.transform.localScale = Vector3.one;
            // Icons are laid out in one row 105 units apart, using the number already in
            // m_ItemArray: 0, 105, 210 and so on.
            Item.transform.localPosition = new Vector3(105*m_ItemArray.Count, 0, 0);
            m_ItemArray.Add(Item);

            CSItemObject ItemObject = Item.gameObject.GetComponentInChildren<CSItemObject>();
            ItemObject.m_ShowInit = true;
            ItemObject.SetData(Reward.m_ID, Reward.m_Amount, null, CSMessageItem.s_instance.OverItem, true);
            ItemObject.NotShowEquipAmount();
            ItemObject.SetPlugBuff(0);
        }
    }
}
