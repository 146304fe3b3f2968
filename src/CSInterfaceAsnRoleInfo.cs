/*
 * Shows another player's role from a rank list. SetData takes a row from m_HeroRankPanel, opens
 * the panel and asks the server for that role's details. GetRoleDataOK, subscribed only while
 * enabled, fills the skill icons and the six equipment slots, then hands an NpcInfo to
 * CSGameManager so the shared enemy model is dressed. The role view stays hidden until the
 * body-created callback LoadBodyOK fires. While the pointer is held, Update turns the enemy model
 * by the horizontal drag, and closing restores the rotation saved in Start.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

///-----------------------------------------------------
///此script用途是點選玩家頭像查看遠端資料
///-----------------------------------------------------

public class CSInterfaceAsnRoleInfo : MonoBehaviour {
	//===========================================================<Public>
    public CSInterfaceAsnHeroRankPanel m_HeroRankPanel;
	public CSInterfaceAsnRankItem m_RankItem;
    [SerializeField]
    private UISprite m_UsedSkill_0;
    [SerializeField]
    private UISprite m_UsedSkill_1;
    [SerializeField]
    private UIPanel m_Panel;  
	[SerializeField]
    private UIPanel m_RolePanel;
    [SerializeField]
    private Camera m_Camera;
    /// <summary>
    /// Index 0 is the camera position used by SetData and ClickCameraMin, and index 1 is used by
    /// ClickCameraMax; this array serves a UI root height of 768.
    /// </summary>
    [SerializeField]
    private Vector3[] m_Camera768;
    /// <summary>
    /// Used instead of m_Camera768 whenever the UI root height is anything other than 768.
    /// </summary>
    [SerializeField]
    private Vector3[] m_Camera640;
    
    [SerializeField]
    private GameObject m_ItemPrefab;
    /// <summary>
    /// Slot order is hair, bikini, gloves, waist, shoes, accessory, the same order as m_Data and
    /// NpcInfo.m_equipIn.
    /// </summary>
    [SerializeField]
    private GameObject[] m_ItemAttach = new GameObject[6];

    private CSAssassin_RankData m_RankData;
    /// <summary>
    /// Reused across responses; CloneAndSetObject receives the previous object for each slot.
    /// </summary>
    private CSItemObject[] m_ItemObject = new CSItemObject[6];
    
    /// <summary>
    /// Holds the equipment to show per slot; a server value, or the role's default at level 1 and
    /// quality 1.
    /// </summary>
    private CSRespondData.FriendEquip[] m_Data = new CSRespondData.FriendEquip[6];
    
    /// <summary>
    /// Enemy rotation before any drag, written back by ClickCloseFinish.
    /// </summary>
    private Quaternion m_InitRoleRotation;
    private bool m_IsParse = false;
    /// <summary>
    /// Vector of int.MaxValue components acts as "no drag position", which Update tests against.
    /// </summary>
    private Vector3 m_ParsePos = new Vector3(int.MaxValue, int.MaxValue, int.MaxValue);

    //===========================================一般函式========================================
    private void OnEnable()
    {
        // The handler is attached only while this object is active, so a response that arrives
        // after the panel closes is ignored here.
        getAssassinRoleDetailS2C.onRespond += GetRoleDataOK;
    }
    private void OnDisable()
    {
        getAssassinRoleDetailS2C.onRespond -= GetRoleDataOK;
    }
    private void Start()
    {
        m_InitRoleRotation = CSCharManager.instance.m_Enemy.transform.localRotation;
    }

    public void Init()
    {
        // Starts from the closed state: hidden, drag off and rotation reset.
        ClickCloseFinish();
    }
    public void LoadRoleEquip(int _type, string _auid)//讀網路上的角色服裝
    {
        // The wait indicator stays up until GetRoleDataOK hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable _Param = new Hashtable();
        // Offline mode sends a fixed sample payload with one role, two skills and four equipment
        // entries; when connected, the parameter is null.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)//非連接線上模式
        {
            Hashtable _data = new Hashtable();
            _data.Add("roleId", "1100002");
            _data.Add("skill", "0301001");
            _data.Add("skill2", "0301002");
            ArrayList _equipInfo = new ArrayList();
            Hashtable _d = new Hashtable();
            _d.Add("equipId", "0101006");
            _d.Add("quality", 1);
            _d.Add("equipLv", 1);
            _equipInfo.Add(_d);
            _d = new Hashtable(); _d.Add("equipId", "0102020"); _d.Add("quality", 1); _d.Add("equipLv", 1); _equipInfo.Add(_d);
            _d = new Hashtable(); _d.Add("equipId", "0103006"); _d.Add("quality", 1); _d.Add("equipLv", 1); _equipInfo.Add(_d);
            _d = new Hashtable(); _d.Add("equipId", "0105006"); _d.Add("quality", 1); _d.Add("equipLv", 1); _equipInfo.Add(_d);

            _data.Add("equipInfo", _equipInfo);
            _Param.Add("data", _data);
        }
        else _Param = null;

        getAssassinRoleDetailC2S.Send(_type, _auid, _Param);
    }

    /// <summary>
    /// Runs when the server answer arrives. A missing target closes the panel; any other error code
    /// still goes on to use result.
    /// </summary>
    public void GetRoleDataOK(int error, CSAssassin_RoleData result)
    {
        // Closing here hides the wait indicator first, because the normal hide at the end is
        // skipped.
        if (error == (int)ClientErrorCode.TargetNotExist)
        {
            CSMessageWaitServer.s_instance.SetVisible(false);
            ClickClose();
            return;
        }
        
              
        string _skillIcon = string.Empty;
        if (CSDatabase.instance.GetSkillInfoById(result.m_Skill_0) != null)
        {
            _skillIcon = CSDatabase.instance.GetSkillInfoById(result.m_Skill_0).m_icon;
            // Alpha 1 shows the icon; a skill ID with no database entry sets alpha 0 and hides it.
            m_UsedSkill_0.alpha = 1; m_UsedSkill_0.spriteName = _skillIcon;
        }
        else m_UsedSkill_0.alpha = 0;

        if (CSDatabase.instance.GetSkillInfoById(result.m_Skill_1) != null)
        {
            _skillIcon = CSDatabase.instance.GetSkillInfoById(result.m_Skill_1).m_icon;
            m_UsedSkill_1.alpha = 1; m_UsedSkill_1.spriteName = _skillIcon;
        }
        else m_UsedSkill_1.alpha = 0;

        CSDatabase.RoleInfo _role = CSDatabase.instance.GetRoleInfoById(result.m_RoleID.ToString());
        // Each missing piece of equipment falls back to the role's default item for that slot.
        if (result.m_Equip.equipHair != null) m_Data[0] = result.m_Equip.equipHair;
        else m_Data[0] = DefaultEquip(_role.m_defaultHair);
        if (result.m_Equip.equipBikini != null) m_Data[1] = result.m_Equip.equipBikini;
        else m_Data[1] = DefaultEquip(_role.m_defaultBikini);
        if (result.m_Equip.equipGloves != null) m_Data[2] = result.m_Equip.equipGloves;
        else m_Data[2] = DefaultEquip(_role.m_defaultGloves);
        if (result.m_Equip.equipWaist != null) m_Data[3] = result.m_Equip.equipWaist;
        else m_Data[3] = DefaultEquip(_role.m_defaultWaist);
        if (result.m_Equip.equipShoes != null) m_Data[4] = result.m_Equip.equipShoes;
        else m_Data[4] = DefaultEquip(_role.m_defaultShoes);
        if (result.m_Equip.equipAccessory != null) m_Data[5] = result.m_Equip.equipAccessory;
        else m_Data[5] = DefaultEquip(_role.m_defaultAccessory);

        for (int i = 0; i < 6; ++i)
        {
            m_ItemObject[i] = CSItemObject.CloneAndSetObject(m_ItemObject[i],
                                                        m_ItemPrefab,
                                                        m_ItemAttach[i],
                                                        false);
            // The last argument of SetEquitData is passed as true for every slot, and the frame
            // follows the item's quality.
            m_ItemObject[i].SetEquitData(m_Data[i].id, m_Data[i].lv, m_Data[i].quality, true);
            m_ItemObject[i].SetFrame(m_Data[i].quality);

            // Buff slot count comes from buffSlot, so every shown item needs a non-null buffSlot
            // list.
            m_ItemObject[i].SetPlugBuff(m_Data[i].buffSlot.Count);
        }

        CSDatabase.NpcInfo _NpcInfo = new CSDatabase.NpcInfo();
        CSDatabase.RoleInfo _roleInfo = CSDatabase.instance.GetRoleInfoById(result.m_RoleID.ToString());
        _NpcInfo.m_faceId = _roleInfo.m_defaultFace;
        _NpcInfo.m_skinId = _roleInfo.m_defaultSkin;
        _NpcInfo.m_breastId = _roleInfo.m_defaultBreast;
        _NpcInfo.m_sound = _roleInfo.m_sound;
        // Copies the six slot IDs so the suit lookup and the body builder see the same equipment.
        _NpcInfo.m_equipIn = new string[6];
        for (int i = 0; i < 6; ++i)
        {
            _NpcInfo.m_equipIn[i] = m_Data[i].id;
        }
        // Skill IDs of every matched suit are added to m_skillBuff, as long as that list exists.
        CSDatabase.SuitSkill _suitSkill = CSDatabase.instance.GetSuitSkillByEquip(_NpcInfo.m_equipIn);
        if (_suitSkill != null)
        {
            foreach (CSDatabase.SuitInfo _suit in _suitSkill.Values)
            {
                if (_NpcInfo.m_skillBuff != null && _suit.m_skillInfo != null)
                {
                    _NpcInfo.m_skillBuff.Add(_suit.m_skillInfo.m_id);
                }
            }
        }
        // The enemy body is built from these statics elsewhere; LoadBodyOK is called back once it
        // is ready.
        CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;
        CSGameManager.s_FightingNpcInfo = _NpcInfo;
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);

        CSMessageWaitServer.s_instance.SetVisible(false);
    }

    public void SetData(int ind)
    {
        // ind indexes the rank panel's item array, and its row data drives the header and the
        // request below.
        m_RankData = m_HeroRankPanel.m_ScriptItemArray[ind].m_Data;
        m_Panel.gameObject.SetActive(true);
        CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
        // The role view stays hidden until LoadBodyOK, so the previous model does not show while
        // loading.
        m_RolePanel.gameObject.SetActive(false);

        m_RankItem.SetData(m_RankData);

        // Camera starts at the near position (index 0) for the current UI root height.
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            m_Camera.transform.localPosition = m_Camera768[0];
        }
        else
        {
            m_Camera.transform.localPosition = m_Camera640[0];
        }

        // The request carries the rank panel's current label type and the row's user UID.
        LoadRoleEquip(m_HeroRankPanel.m_NowLabel.m_Type,m_RankData.m_UserUID);
    }
    private void LoadBodyOK()
    {
        m_RolePanel.gameObject.SetActive(true);
    }
    void CameraMove(Vector3 Pos)
    {
        // Kills any tween still running on the camera so two moves never run together; each new
        // move lasts 0.5 seconds and removes itself when done.
        HOTween.Kill(m_Camera.transform);
        TweenParms args = new TweenParms();
        args.AutoKill(true);
        args.Prop("localPosition", Pos);
        HOTween.To(m_Camera.transform, 0.5f, args);
    }
    public void ClickCameraMin() {
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768) CameraMove(m_Camera768[0]);
        else CameraMove(m_Camera640[0]);
    }
    public void ClickCameraMax() {
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768) CameraMove(m_Camera768[1]);
        else CameraMove(m_Camera640[1]);
    }
	public void ClickClose()
    {
        CSMessageItem.s_instance.OverItem();
        // The panel closes with its hide effect, and ClickCloseFinish runs afterwards as the
        // callback.
        CSUIsManager.s_PanelEffect(m_Panel, false, ClickCloseFinish, true);
    }
	public void ClickCloseFinish()
    {
        this.gameObject.SetActive(false);
        m_IsParse = false;

        // Undoes any drag rotation so the shared enemy model appears as it did in Start the next
        // time it is used.
        CSCharManager.instance.m_Enemy.transform.localRotation = m_InitRoleRotation;
    }
    public void Parse()
    {
        m_IsParse = true;
        // Starts a drag from the current pointer position.
        m_ParsePos = Input.mousePosition;
    }
    public void Release()
    {
        m_IsParse = false;
        // Puts the sentinel back so Update stops rotating.
        m_ParsePos = new Vector3(int.MaxValue, int.MaxValue, int.MaxValue);
    }
    private void Update()
    {
        // Rotates only while dragging and only on frames where the pointer has moved.
        if (m_IsParse && m_ParsePos != new Vector3(int.MaxValue, int.MaxValue, int.MaxValue) && m_ParsePos != Input.mousePosition)
        {
            // For example, a stored x of 300 and a pointer at 280 give 20, turning the model 20
            // degrees about its local Y axis; dragging right gives a negative turn.
            float _offSetDir = m_ParsePos.x - Input.mousePosition.x;
            m_ParsePos = Input.mousePosition;
            CSCharManager.instance.m_Enemy.transform.Rotate(0, _offSetDir, 0);
        }
    }
    //==============================================================================================設定值
    private CSRespondData.FriendEquip DefaultEquip(string id)
    {
        var data = new CSRespondData.FriendEquip();
        data.id = id;
        data.lv = 1;
        data.quality = 1;
        return data;
    }
}
