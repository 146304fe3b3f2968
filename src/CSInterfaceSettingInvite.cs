/*
 * Shows the player's own invite code, lets them enter another code once, and lists invite
 * milestone rewards with their progress. UpdateInfo rebuilds everything from CSDataCenter and the
 * database each time Show runs, destroying earlier rows first. ClickInvite sends the entered code.
 * CodeInviteResult, received only while the component is enabled, records the code, locks the
 * input and refreshes the count-0 row. The static s_instance points to the live component from
 * Awake until OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceSettingInvite : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static CSInterfaceSettingInvite s_instance;
    [SerializeField] private UIPanel m_Panel;
    [SerializeField] private UIInput m_ExchangeInput;
    [SerializeField] private UILabel m_SelfCode;
    [SerializeField] private UILabel m_InviteCount;
    [SerializeField] private GameObject m_OkButton;
    [SerializeField] private BoxCollider m_InputBox;
    /// <summary>
    /// The row with milestone count 0, which CodeInviteResult refreshes after a successful entry.
    /// </summary>
    private CSInterfaceSettingInviteReward m_SelfScript;
    /// <summary>
    /// BBCode color tag built from the label's designed color and used to wrap the count text.
    /// </summary>
    private string m_Color_InviteCount;
    #region ItemData
    [SerializeField] private GameObject m_ItemPrefab;
    [SerializeField] private UIScrollView m_ItemScrollView;
    private ArrayList m_ItemArray = new ArrayList();
    #endregion    
    private void Awake()
    {
        s_instance = this;
        // The label's color is captured as a BBCode tag and the label is set to white, so the
        // color comes only from the tags in the text.
        m_Color_InviteCount = CSColor.GetBBCode(m_InviteCount.color);
        m_InviteCount.color = Color.white;
    }
    private void Start()
    {
        // Switches the shared atlas shader mode while this panel exists; OnDestroy sets it back to
        // READ432.
        CSDataManager.s_instance.SetAtlasShaderMode(CSDataManager.ATLAS_SHADER_MODE.READ432_LIVEDAGK);
    }
    private void OnEnable()
    {
        EntertainIDS2C.onRespond += CodeInviteResult;
    }
    private void OnDisable()
    {
        EntertainIDS2C.onRespond -= CodeInviteResult;
    }
    private void OnDestroy()
    {
        s_instance = null;
        CSDataManager.s_instance.SetAtlasShaderMode(CSDataManager.ATLAS_SHADER_MODE.READ432);
    }
    public void Show()
    {
        gameObject.SetActive(true);
        CSUIsManager.s_PanelEffect(m_Panel, true);
        UpdateInfo();
    }
    public void UpdateInfo()
    {
        // Only the part after the first underscore is shown, e.g. "x_ABC" shows "ABC", while "ABC"
        // stays "ABC".
        string[] Code = CSDataCenter.s_instance.m_SelfInviteCode.Split(new string[]{"_"},System.StringSplitOptions.None);
        if(Code.Length == 1)
        {
            m_SelfCode.text = Code[0];
        }
        else
        {
            m_SelfCode.text = Code[1];
        }
        m_ExchangeInput.defaultText = Localization.Get("Setting_PleaseInputInviteCode");
        // Once a code has been entered, it is shown as the input's placeholder and the input is
        // locked, so only one code can be entered.
        if(CSDataCenter.s_instance.m_InputInviteCode != string.Empty)
        {
            Code = CSDataCenter.s_instance.m_InputInviteCode.Split(new string[]{"_"},System.StringSplitOptions.None);
            if(Code.Length == 1)
            {
                m_ExchangeInput.defaultText = Code[0];
            }
            else
            {
                m_ExchangeInput.defaultText = Code[1];
            }
            SetInputEnable(false);
        }
        else
        {
            SetInputEnable(true);
        }
        string InviteCountText = Localization.Get("Setting_AccInviteCount") + ":" ;
        InviteCountText += "[00FF00]" + CSDataCenter.s_instance.m_InviteCount.ToString() + "[-]";
        // The whole line is wrapped in the captured color, while the number itself is in green.
        m_InviteCount.text = m_Color_InviteCount + InviteCountText + "[-]";
        
        Clear();
        List<CSInviteData> InviteData = CSDatabase.instance.GetInviteData();
        // With no reward rows, the input is also locked and nothing is listed.
        if(InviteData.Count == 0)
        {
            SetInputEnable(false);
            return;
        }

        System.Collections.ArrayList MyArrayList = new System.Collections.ArrayList();
        
        foreach(CSInviteData data2 in InviteData)
        {
            MyArrayList.Add(data2);
        }
        // Sorts rows by milestone count in ascending order, so the count-0 row comes first.
        MyArrayList.Sort(new InviteDoingComparer());
        
        
        foreach(CSInviteData data in MyArrayList)
        {
            GameObject go = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = m_ItemScrollView.transform;
            go.transform.localScale = Vector3.one;
            // Rows stack downward 160 units apart in sorted order.
            go.transform.localPosition = new Vector3(0, -160*(m_ItemArray.Count), 0);
            m_ItemArray.Add(go);
            CSInterfaceSettingInviteReward Script = go.gameObject.GetComponentInChildren<CSInterfaceSettingInviteReward>();
            Script.SetData(data);
            if(data.m_AccCount == 0)
            {
                m_SelfScript = Script;
            }
        }
        m_ItemScrollView.ResetPosition();
    }
    public void ClickCancel()
    {
        CSUIsManager.s_PanelEffect(m_Panel, false, Hide);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void ClickInvite()
    {
        // Same exact-length rule as the redemption code: the value must fill the character limit.
        if(m_ExchangeInput.value.Length != m_ExchangeInput.characterLimit)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Setting_InviteError"),3);
        }
        else
        {
            CSMessageWaitServer.s_instance.SetVisible(true);
            Hashtable ht = null;
            if(CSNetworkManager.s_NowNetwork.m_Connection == false)
            {
                // Without a connection, a reply table with res 0 is passed to Send; when
                // connected, ht stays null.
                ht = new Hashtable(){{"res",0}};
            }
            EntertainIDC2S.Send(m_ExchangeInput.value, ht);
        }
    }
    public void CodeInviteResult(int Error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if(Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("EntertainID_" + Error),3);
        }
        else
        {
            // Stores the typed code as entered; UpdateInfo later splits it on "_" for display.
            CSDataCenter.s_instance.m_InputInviteCode = m_ExchangeInput.value;
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Setting_InviteSuccess"),3);
            SetInputEnable(false);
            // m_SelfScript is set only if UpdateInfo met a row with count 0.
            m_SelfScript.UpdateState();
        }
    }
    private void SetInputEnable(bool IsEnable)
    {
        m_OkButton.gameObject.SetActive(IsEnable);
        // Disabling the collider stops taps on the input, alongside hiding the OK button.
        m_InputBox.enabled = IsEnable;
    }
    private void Clear()
    {
        foreach(var data in m_ItemArray)
        {
            Destroy(data as GameObject);
        }
        m_ItemArray.Clear();
    }
    
    public void ClickCopy()
    {
        ClipBoardHelper.SetText(m_SelfCode.text);
        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Setting_CopySuccess"),2);
    }
    public class InviteDoingComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            // Anything that is not CSInviteData compares as equal.
            if(!(x is CSInviteData) || !(y is CSInviteData))
            {
                return 0;
            }
            CSInviteData item1 = (CSInviteData) x;
            CSInviteData item2 = (CSInviteData) y;
            if(item1.m_AccCount < item2.m_AccCount)
            {
                return -1;
            }
            else if(item1.m_AccCount > item2.m_AccCount)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
