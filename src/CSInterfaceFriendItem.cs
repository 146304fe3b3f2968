/*
 * Drives one row of the friend list. It shows a friend's icon, level, name and time since last
 * login, and only the buttons that fit the row's kind: friend, incoming request or invite. SetData
 * must be called first, because the time refresh and every click handler read the stored data and
 * the owning list. Clicks are handed back to that owning CSInterfaceFriend, which does the
 * viewing, deleting, accepting, refusing, inviting and AP giving or collecting.
 */
using UnityEngine;
using System;
using System.Collections;

public class CSInterfaceFriendItem : MonoBehaviour
{
	#region Variables
	[SerializeField]
	UISprite m_RoleIcon;	
	[SerializeField]
	UIButton m_RoleIconButton;
	[SerializeField]
	UILabel m_RoleName;
	[SerializeField]
	UILabel m_RoleLv;	
	[SerializeField]
	UILabel m_Time;

	[SerializeField]
	GameObject m_ViewAndDel;

	[SerializeField]
	GameObject m_CdAccepted_Btn;
	[SerializeField]
	GameObject m_CdRefused_Btn;
	[SerializeField]
	GameObject m_CdGiveAp_Btn;
	
	[SerializeField]
	GameObject m_Invite_Btn;
		
	[SerializeField]
	UIButton m_Give_Btn;
	[SerializeField]
	UILabel m_Give_Text;
	
	[SerializeField]
	UIButton m_Get_Btn;
	[SerializeField]
	UILabel m_Get_Text;
	
	CSInterfaceFriend 	m_InterfaceFriend;
	public CSFriendData		m_Data;
	FriendType 			m_Type;
		
	/// <summary>
	/// Starts at long.MaxValue, so the first refresh always writes the label.
	/// </summary>
	long m_PreTime = long.MaxValue;
	#endregion
	
	#region Interface
	public void SetData( CSInterfaceFriend InterfaceFriend, CSFriendData Data, FriendType Type )
	{
		m_InterfaceFriend 	= InterfaceFriend;
		m_Data 				= Data;
		m_Type 				= Type;
		
		UpdateRoleIcon();
		m_RoleLv.text 		= m_Data.m_Lv.ToString();
		m_RoleName.text 	= m_Data.m_Name;
		
		// Init hides every button first, so nothing from an earlier SetData stays visible; a type
		// outside the three handled leaves everything hidden.
		Init();
		if( m_Type == FriendType.Friend ){
			InitFriend();
		}else if ( m_Type == FriendType.Request ){
			InitRequest();
		}else if ( m_Type == FriendType.Invite ){
			InitInvite();
		}
	}
	
	public void UpdateRoleIcon()
	{		
		m_RoleIcon.spriteName 		= "head_"+m_Data.m_RoleIcon;
		m_RoleIconButton.normalSprite 	= "head_"+m_Data.m_RoleIcon;
	}
	
	void FixedUpdate()
	{
		// Elapsed time since login as returned by GetNowTime; the label is rebuilt only when this
		// value changes.
		long CurTime = CSDataCenter.s_instance.GetNowTime () - m_Data.m_LoginTime;
		if(m_PreTime!= CurTime ){
			m_PreTime 	= CurTime;
			string Value= Localization.Get("Friend_LoginTime");
			// The localized text holds a ## placeholder, which is replaced by the formatted
			// elapsed time.
			m_Time.text = Value.Replace("##",CSCommonFunctionScript.TimeLongToShowString(CurTime));
		}		
	}
	void Init(){
		m_ViewAndDel.SetActive(false);
		m_CdAccepted_Btn.SetActive(false);
		m_CdRefused_Btn.SetActive(false);
		m_Invite_Btn.SetActive(false);
		m_Give_Btn.gameObject.SetActive(false);
		m_Get_Btn.gameObject.SetActive(false);
		// The icon button stays disabled here and is turned back on only in InitFriend.
		m_RoleIconButton.enabled	= false;
		m_RoleIconButton.state		= UIButtonColor.State.Disabled;
	}
	
	void InitFriend(){
		m_RoleIconButton.enabled	= true;
		m_RoleIconButton.state		= UIButtonColor.State.Normal;
		UpdateButtonState();
	}
	
	/// <summary>
	/// The Give button always shows for friends; a GiveState other than the two handled keeps its
	/// previous state and text. The Get button shows only for CanGet or HasGet and is hidden
	/// otherwise.
	/// </summary>
	public void UpdateButtonState(){
		m_Give_Btn.gameObject.SetActive(true);
		if(m_Data.m_GiveState == CSFriendData.GiveState.CanNotGive){
			m_Give_Btn.enabled		= false;
			m_Give_Btn.state		= UIButtonColor.State.Disabled;
			m_Give_Text.text		= Localization.Get("Friend_HasGiveAP");
		}else if (m_Data.m_GiveState == CSFriendData.GiveState.CanGive){
			m_Give_Btn.enabled		= true;
			m_Give_Btn.state		= UIButtonColor.State.Normal;
			m_Give_Text.text		= Localization.Get("Friend_GiveAP");
		}
		
		if(m_Data.m_GetState == CSFriendData.GetState.CanGet){
			m_Get_Btn.gameObject.SetActive(true);
			m_Get_Btn.enabled		= true;
			m_Get_Btn.state			= UIButtonColor.State.Normal;
			m_Get_Text.text			= Localization.Get("Friend_GetAP");
		}else if (m_Data.m_GetState == CSFriendData.GetState.HasGet){
			m_Get_Btn.gameObject.SetActive(true);
			m_Get_Btn.enabled		= false;
			m_Get_Btn.state			= UIButtonColor.State.Disabled;
			m_Get_Text.text			= Localization.Get("Friend_HasGetAP");
		}else{
			m_Get_Btn.gameObject.SetActive(false);
		}
	}
	
	void InitRequest(){
		m_CdAccepted_Btn.SetActive(true);
		m_CdRefused_Btn.SetActive(true);
	}
	
	void InitInvite(){
		m_Invite_Btn.SetActive(true);
	}
	
	#endregion
	
	#region CallBack
	public void ClickView()
	{
		m_ViewAndDel.SetActive(false);
		m_InterfaceFriend.DoView(m_Data,this);
	}
	
	public void ClickDel()
	{
		string TempMessage = Localization.Get("Friend_CheckDel");
		// The friend's name is coloured with CSMessage.s_Color and closed by [-], and then the
		// whole text gets a colour tag of its own.
		TempMessage = TempMessage.Replace("##",CSMessage.s_Color+m_Data.m_Name+"[-]");
		TempMessage	= "[0000FF]"+TempMessage+"[-]";
		// Deletion happens only through ClickDelOK once the user confirms.
		CSMessageChoose.s_instance.OnMessageDisplay( TempMessage , this.ClickDelOK, null, true, 140 );	
	}
	void ClickDelOK()
	{
		m_InterfaceFriend.DoDel(m_Data);
	}
	
	public void ClickAccepted()
	{
		// Accepting is blocked once the friend count reaches the maximum. DoFriend gets 0 from
		// accept and 1 from refuse.
		if (CSDataCenter.s_instance.GetFriendCount () < CSDataCenter.s_instance.GetFriendMaxValue ()) {
			m_InterfaceFriend.DoFriend (0, m_Data);
		} else {
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_Full"),3f);
		}
	}
	
	public void ClickRefused()
	{
		m_InterfaceFriend.DoFriend(1,m_Data);
	}
	
	public void ClickGiveAp(){
		// This row is wrapped in a one-item list because OnGiveAp and OnGetAp take a list of rows.
		ArrayList FriendItems = new ArrayList ();
		FriendItems.Add(this);
		m_InterfaceFriend.OnGiveAp(FriendItems);
	}
	
	public void ClickGetAp(){
		ArrayList FriendItems = new ArrayList ();
		FriendItems.Add(this);
		m_InterfaceFriend.OnGetAp(FriendItems);
	}
	
	public void ClickInvite()
	{
		m_InterfaceFriend.DoInvite(m_Data);
	}
	
	public void ClickRole()
	{
		// The list is told first, then this row's view/delete pop-up is toggled.
		m_InterfaceFriend.ClcikRole();
		m_ViewAndDel.SetActive(!m_ViewAndDel.activeSelf);		
	}
	
	public void HideViewAndDel()
	{
		m_ViewAndDel.SetActive(false);
	}
	#endregion
}
