/*
 * Shows a friend's detail panel: head icon, level, name, login time and six equipment slots, plus
 * a 3D model the player can drag to spin and zoom between two camera positions. SetData fills the
 * panel and builds an NpcInfo from the role's default looks and the friend's equipment. It stores
 * that NpcInfo in CSGameManager.s_FightingNpcInfo, the same static the enemy manager reads, and
 * registers LoadBodyOK to reveal the model panel. Init must run before use, because it records the
 * model's starting rotation, which closing restores.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSInterfaceFriend_Info : MonoBehaviour {
	#region Variables
	[SerializeField]
	UIPanel m_Panel;
	[SerializeField]
	UIPanel m_RolePanel;
	
	[SerializeField]
	Camera m_Camera;
	/// <summary>
	/// Index 0 is used on open and by ClickCameraMin, index 1 by ClickCameraMax. The 768 set
	/// applies when the UI root's manual height is 768, and the 640 set applies for any other
	/// height.
	/// </summary>
	[SerializeField]
	Vector3[] m_Camera768;
	[SerializeField]
	Vector3[] m_Camera640;
	
	[SerializeField]
	UISprite m_RoleIcon;	
	[SerializeField]
	UILabel m_RoleName;
	[SerializeField]
	UILabel m_RoleLv;	
	[SerializeField]
	UILabel m_Time;
	
	public GameObject m_ItemPrefab;	
	CSItemObject[] m_ItemObject = new CSItemObject[6];
	public GameObject[] m_ItemAttach = new GameObject[6];	
	CSFriendData m_Data;
	
	Quaternion	m_InitRoleRotation;
	/// <summary>
	/// Set by Parse and cleared by Release; the model turns only while this is true and the press
	/// position is not the int.MaxValue sentinel.
	/// </summary>
	bool		m_IsParse = false;
	//鼠标点下的原始位置
	Vector3 m_ParsePos = new Vector3(int.MaxValue,int.MaxValue,int.MaxValue);
	#endregion
	
	public void Init()
	{
		// Captured before ClickCloseFinish, which writes this rotation back.
		m_InitRoleRotation	= CSCharManager.instance.m_Enemy.transform.localRotation;
		ClickCloseFinish();
	}
	
	public void SetData( CSFriendData Data )
	{
		CSCharManager.instance.SetRoleLightActive( ROLE_LIGHT.EQUIP );
		m_Data 					= Data;
		m_Panel.gameObject.SetActive(true);
		CSUIsManager.s_PanelEffect( m_Panel, true );
		
		m_RolePanel.gameObject.SetActive(false);
		m_RoleIcon.spriteName 	= "head_"+m_Data.m_RoleIcon;		
		m_RoleLv.text 			= m_Data.m_Lv.ToString();
		m_RoleName.text 		= m_Data.m_Name;		
		
		string Value 			= Localization.Get("Friend_LoginTime");
		m_Time.text 			= Value.Replace("##",CSCommonFunctionScript.TimeLongToShowString(CSDataCenter.s_instance.GetNowTime()-m_Data.m_LoginTime));
		
		if( CSSceneManager.s_instance.m_UIRoot.manualHeight == 768 ){
			m_Camera.transform.localPosition 		= m_Camera768[0];
		}else{
			m_Camera.transform.localPosition 		= m_Camera640[0];
		}

		CSFriendEquip FriendEquip;
		// Expects the friend data to hold at least six equipment entries, one per attach point.
		for( int i=0; i<6; ++i){
			FriendEquip			= m_Data.m_Equip[i];
			m_ItemObject[i] 	= CSItemObject.CloneAndSetObject(m_ItemObject[i],m_ItemPrefab,m_ItemAttach[i],false);
			m_ItemObject[i].SetEquitData(FriendEquip.m_ID,FriendEquip.m_Lv,FriendEquip.m_Quality,true);
			m_ItemObject[i].SetFrame( FriendEquip.m_Quality );
			m_ItemObject[i].SetPlugBuff(FriendEquip.m_BuffSlot.Count);
		}
		
		// Looks come from the role's defaults and equipment from the friend's six slots.
		CSDatabase.NpcInfo 	NpcInfo 		= new CSDatabase.NpcInfo();
		CSDatabase.RoleInfo RoleInfo 		= CSDatabase.instance.GetRoleInfoById( m_Data.m_RoleIcon );
		NpcInfo.m_faceId 		= RoleInfo.m_defaultFace;
		NpcInfo.m_skinId 		= RoleInfo.m_defaultSkin;
		NpcInfo.m_breastId 		= RoleInfo.m_defaultBreast;
		NpcInfo.m_sound 		= RoleInfo.m_sound;
		NpcInfo.m_equipIn 		= new string[6];
		NpcInfo.m_equipIn[0] 	= Data.m_Equip[0].m_ID;
		NpcInfo.m_equipIn[1] 	= Data.m_Equip[1].m_ID;
		NpcInfo.m_equipIn[2] 	= Data.m_Equip[2].m_ID;
		NpcInfo.m_equipIn[3] 	= Data.m_Equip[3].m_ID;
		NpcInfo.m_equipIn[4] 	= Data.m_Equip[4].m_ID;
		NpcInfo.m_equipIn[5] 	= Data.m_Equip[5].m_ID;

		// Each suit entry that carries a skill adds that skill's id as a buff; with no suit the
		// list is left as it is.
		CSDatabase.SuitSkill SuitSkill 	= CSDatabase.instance.GetSuitSkillByEquip(NpcInfo.m_equipIn);
		if( SuitSkill != null ){
			foreach( CSDatabase.SuitInfo SkillItem in SuitSkill.Values){
				if( SkillItem.m_skillInfo != null ){
					NpcInfo.m_skillBuff.Add(SkillItem.m_skillInfo.m_id);
				}
			}
		}
		
		// The body-created callback reveals the model panel that was hidden above.
		CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;
		CSGameManager.s_FightingNpcInfo 	= NpcInfo;
	}

	void LoadBodyOK()
	{
		m_RolePanel.gameObject.SetActive(true);
	}
	
	#region CallBack
	void CameraMove(Vector3 Pos){
		// Any running tween on the camera is killed first, so a quick second click doesn't fight
		// the first; the new 0.5 second tween removes itself when done.
		HOTween.Kill(m_Camera.transform);
		TweenParms Parms 			= new TweenParms ();
		Parms.AutoKill (true);
		Parms.Prop("localPosition", Pos);
		HOTween.To (m_Camera.transform,0.5f, Parms );
	}
	public void ClickCameraMin()
	{
		if( CSSceneManager.s_instance.m_UIRoot.manualHeight == 768 ){
			CameraMove(m_Camera768[0]);
		}else{
			CameraMove(m_Camera640[0]);
		}
	}
	
	public void ClickCameraMax()
	{
		if( CSSceneManager.s_instance.m_UIRoot.manualHeight == 768 ){
			CameraMove(m_Camera768[1]);
		}else{
			CameraMove(m_Camera640[1]);
		}		
	}
	
	public void ClickClose()
	{
		CSMessageItem.s_instance.OverItem();
		// The panel effect plays first; deactivation and the rotation reset wait for its callback.
		CSUIsManager.s_PanelEffect( m_Panel, false, this.ClickCloseFinish );
	}

	public void ClickCloseFinish()
	{
		this.gameObject.SetActive(false);
		m_IsParse = false;
		CSCharManager.instance.m_Enemy.transform.localRotation = m_InitRoleRotation;
	}
	public void Parse()
	{
		m_IsParse	= true;
		m_ParsePos	= Input.mousePosition;
	}
	public void Release()
	{
		m_IsParse	= false;
		// Resetting to the sentinel makes Update ignore the old press position.
		m_ParsePos	= new Vector3(int.MaxValue,int.MaxValue,int.MaxValue);
	}
	//自动改动横坐标值，控制旋转
	void Update()
	{
		// Turns the model by the horizontal mouse change since the last step: moving from x 300 to
		// 280 gives 20 degrees about Y, and purely vertical movement gives a zero turn.
		if( m_IsParse && m_ParsePos != new Vector3(int.MaxValue,int.MaxValue,int.MaxValue) && m_ParsePos != Input.mousePosition ){
			float Value 		= m_ParsePos.x - Input.mousePosition.x;
			m_ParsePos 			= Input.mousePosition;			
			CSCharManager.instance.m_Enemy.transform.Rotate(0, Value, 0);
		}
	}
	#endregion
}
