/*
 * Shows one role as a row in the PVP role setting list and turns presses on its icons into popups.
 * SetData must run first: it stores the role data and the parent interface that every handler
 * reads, then fills each widget from CSDatabase lookups. Each press handler opens a CSMessage
 * popup at a fixed offset, and the matching release handler hides it. Selection state comes from
 * CSDataCenter.s_instance.m_PVP_Role, so UpdateSelect can be called again to refresh the row after
 * the chosen role changes.
 */
using UnityEngine;

public class CSInterfacePVP_SettingRoleItem : MonoBehaviour {

    /*== 程式用變數 ==*/
    /// <summary>
    /// 角色介面
    /// </summary>
    private CSInterfacePVP_SettingRole m_InterfacePVP_SettingRole;
    /// <summary>
    /// 資料
    /// </summary>
    private PacketRoleInfo m_Data;
    /// <summary>
    /// 訊息面板
    /// </summary>
    private GameObject m_AttachPrompt;









    /*== SerializeField ==*/
    [SerializeField] private UISprite m_RoleIcon; //角色icon
    [SerializeField] private UILabel m_RoleLv; //角色等級
    [SerializeField] private UIButton m_Selectbg; //按鈕背景
    [SerializeField] private UISprite m_SelectIcon; //按鈕
    [SerializeField] private UISprite m_RoleBG; //角色背景
    [SerializeField] private UISprite m_PassiveSkillIcon; //被動技能icon



    /// <summary>
    /// SetData uses the same index i on Nirvana_Use and on this array, so it needs at least as many
    /// sprites as the role has skills.
    /// </summary>
    [SerializeField] private UISprite[] m_SkillIcon; //技能icon
    /// <summary>
    /// Six widget slots whose order differs from EquipIn after the third slot; SetData and the
    /// IconPress_n handlers share the mapping.
    /// </summary>
    [SerializeField] private CSItemObject[] m_ItemObject; //裝備資訊
    /// <summary>
    /// Visible whenever the VIP skill amount is anything but 2; SkillIconPress reads its active
    /// state to block the second skill.
    /// </summary>
    [SerializeField] private UISprite m_LockIcon; //鎖icon









    /*== Custom ==*/
    public void SetData( CSInterfacePVP_SettingRole InterfacePVP_SettingRole , PacketRoleInfo Data )
    {
        //設定資料
        m_Data = Data;

        //取得 角色介面
        m_InterfacePVP_SettingRole = InterfacePVP_SettingRole;

        //icon
        m_RoleIcon.spriteName = "head_" + m_Data.RoleID;

        //等級
        m_RoleLv.text = Localization.Get( "LvText" ) + m_Data.LV.ToString();

        //角色背景
        m_RoleBG.spriteName = "bar_" + m_Data.RoleID;

        //設定狀態
        UpdateSelect();

        //技能資料
        for( int i = 0 ; i < m_Data.Nirvana_Use.Length ; i++ )
        {
            //資料
            string SkillID = m_Data.Nirvana_Use[ i ];

            //IconUI
            UISprite IconUI = m_SkillIcon[ i ];

            //取得資料
            CSDatabase.SkillInfo SkillInfo = CSDatabase.instance.GetSkillInfoById( SkillID );

            // A skill ID with no database entry falls back to the sprite name "null"; the passive
            // icon below does the same.
            if( SkillInfo != null ) IconUI.spriteName = SkillInfo.m_icon;
            else IconUI.spriteName = "null";
        }


        #region 被動技能
        //資料
        var PassiveSkillInfo = CSDatabase.instance.GetSkillInfoById( m_Data.PassiveSkill );

        if( PassiveSkillInfo != null ) m_PassiveSkillIcon.spriteName = PassiveSkillInfo.m_icon;
        else m_PassiveSkillIcon.spriteName = "null";
        #endregion

        #region 角色裝備
        //呼叫
        SetEquipData( m_Data.EquipIn[ 0 ] , 0 ); //頭飾
        SetEquipData( m_Data.EquipIn[ 1 ] , 1 ); //比基尼
        SetEquipData( m_Data.EquipIn[ 2 ] , 2); //護腕
        // From here the source and widget positions differ: EquipIn[3] goes to item object 5,
        // EquipIn[4] to 3 and EquipIn[5] to 4.
        SetEquipData( m_Data.EquipIn[ 3 ] , 5 ); //護腰
        SetEquipData( m_Data.EquipIn[ 4 ] , 3 ); //跑鞋
        SetEquipData( m_Data.EquipIn[ 5 ] , 4 ); //飾品
        #endregion

        //鎖
        m_LockIcon.gameObject.SetActive( CSDataCenter.s_instance.m_VIP.m_SkillAmount != 2 ? true : false );

        //設定訊息
        SetPrompt();

        //關閉訊息面板
        m_AttachPrompt.SetActive( false );

        //開啟訊息面板
        m_AttachPrompt.SetActive( true );
    }
    /// <summary>
    /// 設定訊息
    /// </summary>
    public void SetPrompt()
    {
        //創建物件
        m_AttachPrompt = new GameObject();

        //設定層級
        m_AttachPrompt.layer = 8;

        //添加 面板
        var PromptPanle = m_AttachPrompt.AddComponent<UIPanel>();

        //深度
        PromptPanle.depth = 10;

        //父類
		m_AttachPrompt.transform.parent = m_InterfacePVP_SettingRole.transform;

        //位置
        m_AttachPrompt.transform.position = m_Selectbg.transform.position;

        //大小
        m_AttachPrompt.transform.localScale = Vector3.one;

        //指定類型
        CSPromptManager.s_CheckTargetType( m_AttachPrompt.transform , CSPromptManager.TargetType.PVP );
    }


    /// <summary>
    /// Index is the widget slot, not the EquipIn position, so the caller does the reordering; an
    /// Index outside m_ItemObject throws.
    /// </summary>
    public void SetEquipData( string EquipID , int Index )
    {
        //裝備資料類
        var ItemObject = m_ItemObject[ Index ];

        //設定 顯示初始
        ItemObject.m_ShowInit = false;

        //非空裝備
        ItemObject.SetData( EquipID , 0 , null , null , false , false , true );
    }





    /// <summary>
    /// Passes this row's role data to the parent interface stored by SetData.
    /// </summary>
    public void ClickItem()
    {
        //執行 pvp角色介面 點擊項目
        m_InterfacePVP_SettingRole.ClickItem( m_Data );
    }
    /// <summary>
    /// The checkbox sprite and the check icon use the same test, so the row whose RoleID equals
    /// m_PVP_Role shows checked and all others unchecked.
    /// </summary>
    public void UpdateSelect()
    {
        //狀態
        m_Selectbg.normalSprite = CSGlobalScript.s_GetCheckbox( m_Data.RoleID == CSDataCenter.s_instance.m_PVP_Role );

        //狀態
        m_SelectIcon.gameObject.SetActive( m_Data.RoleID == CSDataCenter.s_instance.m_PVP_Role );
    }




    /// <summary>
    /// Builds equipment data for EquipIn[Index] from the player's owned inventory, taking level,
    /// quality and CSDataCenter property values; returns null when GetInventoryOwn finds nothing,
    /// which IconPress treats as nothing to show.
    /// </summary>
    private CSPVP_PlayerEquip GetEquipData( int Index )
    {
        //資料
        string EquipID = m_Data.EquipIn[ Index ];

        //new 裝備
        var Equip = new CSPVP_PlayerEquip();

        //ID
        Equip.m_ID = EquipID;

        //取得資料
        var EquipInfo = CSDatabase.instance.GetInventoryOwn( EquipID );

        if( EquipInfo != null )
        {
            //等級
            Equip.m_Lv = EquipInfo.m_lv;

            //品質
            Equip.m_Quality = EquipInfo.Quality;

            //設定 屬性值
            Equip.m_PropertyValue = CSDataCenter.GetEquipmentPropertyValue( Equip.m_ID , 0 );
        }
        else return null;

        //回傳
        return Equip;
    }
    #region Press & Release
    public void IconPress_0()
    {
        //呼叫
        IconPress( GetEquipData( 0 ) );
    }
    public void IconPress_1()
    {
        //呼叫
        IconPress( GetEquipData( 1 ) );
    }
    public void IconPress_2()
    {
        //呼叫
        IconPress( GetEquipData( 2 ) );
    }
    /// <summary>
    /// Each IconPress_n matches widget slot n, so slots 3, 4 and 5 read EquipIn[4], EquipIn[5] and
    /// EquipIn[3], the same items SetData showed there.
    /// </summary>
    public void IconPress_3()
    {
        //呼叫
        IconPress( GetEquipData( 4 ) );
    }
    public void IconPress_4()
    {
        //呼叫
        IconPress( GetEquipData( 5 ) );
    }
    public void IconPress_5()
    {
        //呼叫
        IconPress( GetEquipData( 3 ) );
    }




    /// <summary>
    /// Opens the equipment popup at offset (-200, 20, 0); a null Data, from an empty or unowned
    /// slot, opens nothing.
    /// </summary>
    private void IconPress( CSPVP_PlayerEquip Data )
    {
        //防呆 如果不存在
        if( Data == null ) return;

        //開啟訊息
        CSMessageEquipInfo.s_instance.OnMessageDisplay( Data , new Vector3( -200.0f , 20.0f , 0.0f ) , true );
    }
    private void IconRelease()
    {
        CSMessageEquipInfo.s_instance.OnMessageHide();
    }

    /// <summary>
    /// Combines three sources before display: the role's own values, the role's equipment values
    /// and the addition computed from all six EquipIn IDs, joined through PropertyValue.Add and
    /// shown at (200, 20, 0).
    /// </summary>
    private void RoleIconPress()
    {
        //屬性資料
        var PropertyValue = CSDataCenter.GetRolePropertyValue( m_Data );

        //設定 角色技能值
        var RoleSkillProperty = CSDataCenter.GetRoleEquipPropertyValue( m_Data );

        //添加 角色技能值
        PropertyValue.Add( RoleSkillProperty );

        //設定 裝備技能加成
        var EquipSkillAddition = CSDataCenter.GetEquipAddition( m_Data.EquipIn );

        //添加 裝備技能加成
        PropertyValue.Add( EquipSkillAddition );

        //開啟訊息
        CSMessageRolePVP.s_instance.OnMessageDisplayAttribute( m_Data , new Vector3( 200.0f , 20.0f , 0.0f ) , true , PropertyValue );
    }
    private void RoleIconRelease()
    {
        CSMessageRolePVP.s_instance.OnMessageHide();
    }
    /// <summary>
    /// Advances the tutorial before opening the role AI screen; the screen loads through a callback
    /// that checks for a null GameObject and then shows this row's m_Data.
    /// </summary>
    private void RoleIconClick()
    {
        //新手教學
        CSTutorialManager.Instance.Click( float.MaxValue );
        CSTutorialManager.Instance.DoTutorial();

        //核發資訊
        CSUIsManager.s_LoadChildUI( "InterfacePVP_RoleAI" , ( GameObject go )=> 
        {
            //防呆
            if( go != null ) go.GetComponent<CSInterfacePVP_RoleAI>().Show( m_Data );
        } );
    }
    public void SkillIconPress_0()
    {
        //呼叫
        SkillIconPress( 0 );
    }
    public void SkillIconPress_1()
    {
        //呼叫
        SkillIconPress( 1 );
    }
    /// <summary>
    /// Index 1 is the VIP-locked skill: while the lock icon is active, pressing it shows the lock
    /// message instead of skill info. Otherwise an ID with no database entry opens nothing.
    /// </summary>
    private void SkillIconPress( int Index )
    {
        //防呆 VIP技能鎖
        if( Index == 1 && m_LockIcon.gameObject.activeSelf == true )
        {
            CSMessageDisplay.s_instance.OnMessageDisplay( CSDatabase.instance.GetLockSkillInfo() );
            return;
        }

        //技能ID
        string SkillID = m_Data.Nirvana_Use[ Index ];

        //取得資料
        var SkillInfo = CSDatabase.instance.GetSkillInfoById( SkillID );

        //防呆
        if( SkillInfo == null ) return;

        //開啟訊息
        CSMessageSkillInfo.s_instance.OnMessageDisplay( SkillInfo , new Vector3( 400.0f , 20.0f , 0.0f ) , true );
    }
    /// <summary>
    /// Hides both popups because SkillIconPress may have opened either the lock message or the
    /// skill info.
    /// </summary>
    private void SkillIconRelease()
    {
        CSMessageDisplay.s_instance.OnMessageHide();
        CSMessageSkillInfo.s_instance.OnMessageHide();
    }

    /// <summary>
    /// Opens the passive skill popup at the same (400, 20, 0) offset as the active skills, or
    /// nothing if the ID has no entry.
    /// </summary>
    private void PassiveSkillIconPress()
    {
        //取得資料
        var PassiveSkillInfo = CSDatabase.instance.GetSkillInfoById( m_Data.PassiveSkill );

        //防呆
        if( PassiveSkillInfo == null ) return;

        //開啟訊息
        CSMessageSkillInfo.s_instance.OnMessageDisplay( PassiveSkillInfo , new Vector3( 400.0f , 20.0f , 0.0f ) , true );
    }
    private void PassiveSkillIconRelease()
    {
        CSMessageDisplay.s_instance.OnMessageHide();
        CSMessageSkillInfo.s_instance.OnMessageHide();
    }
    #endregion
}
