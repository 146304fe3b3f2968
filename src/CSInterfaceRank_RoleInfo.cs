/*
 * Shows the detail view for one ranked player. SetData fills the header from the chosen row's
 * data, places the camera and requests the player's equipment. GetDetailOK, subscribed only while
 * the object is enabled, turns the reply into six item icons and an NpcInfo for the shared enemy
 * character, whose panel appears once LoadBodyOK runs. The player can spin the character by
 * dragging between Parse and Release. Closing plays the panel effect, then restores the starting
 * rotation and hides the view. FakeData and the Hashtable overload of ParseEquip build equipment
 * records from role defaults without a server reply.
 */
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfaceRank_RoleInfo : MonoBehaviour
{
	[SerializeField] UIPanel m_Panel;
	[SerializeField] UIPanel m_RolePanel;
	[SerializeField] Camera m_Camera;
	/// <summary>
	/// Camera positions per UI height. Index 0 is used by SetData and ClickCameraMin, and index 1
	/// by ClickCameraMax. m_Camera768 applies when the UI root's manual height is 768, and
	/// m_Camera640 applies otherwise.
	/// </summary>
	[SerializeField] Vector3[] m_Camera768;
	[SerializeField] Vector3[] m_Camera640;
	[SerializeField] UISprite m_RoleIcon;
	[SerializeField] UILabel m_RoleName;
	[SerializeField] UILabel m_RoleLv;
    [SerializeField] UILabel m_ItemValue;
	[SerializeField] UISprite m_CrownIcon;
	[SerializeField] UISprite m_RankIcon;
	[SerializeField] UILabel m_RankValue;
	[SerializeField] CSItemObject m_Item;

    public GameObject m_ItemPrefab;
    /// <summary>
    /// Six slots in the fixed order hair, bikini, gloves, waist, shoes, accessory. m_ItemObject,
    /// m_ItemAttach and m_Data all share this index.
    /// </summary>
    CSItemObject[] m_ItemObject = new CSItemObject[6];
    public GameObject[] m_ItemAttach = new GameObject[6];
    CSRespondData.FriendEquip[] m_Data = new CSRespondData.FriendEquip[6];
    CSRank_PlayerData m_PLayerData;
    /// <summary>
    /// Rotation of the shared enemy character, captured in Start and written back on every close so
    /// that drag spins are undone.
    /// </summary>
    Quaternion m_InitRoleRotation;
    bool m_IsParse = false;
    //FriendInfo
    CSFriendData m_FriendView = new CSFriendData();

    /// <summary>
    /// A vector with every component at int.MaxValue marks "no press recorded"; Update ignores
    /// movement while m_ParsePos holds it.
    /// </summary>
    Vector3 m_ParsePos = new Vector3(int.MaxValue, int.MaxValue, int.MaxValue);

    void OnEnable()
    {
        // Replies that arrive while the view is disabled are not handled here. Removing a new
        // delegate in OnDisable works because C# delegates compare equal by target and method.
        getRoleDetailS2C.onRespond += new System.Action<int, CSRespondData.FriendEquipData>(GetDetailOK);
    }

    void OnDisable()
    {
        getRoleDetailS2C.onRespond -= new System.Action<int, CSRespondData.FriendEquipData>(GetDetailOK);
    }

    void Start()
    {
        // The rotation must be captured before the first ClickCloseFinish, which writes it back;
        // that call also hides the view right after it starts.
        m_InitRoleRotation = CSCharManager.instance.m_Enemy.transform.localRotation;
        ClickCloseFinish();
    }

    public void Init()
    {
        ClickCloseFinish();
    }

    public void LoadRoleEquip()
    {
        // The wait indicator stays up until GetDetailOK hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable pseudo = new Hashtable();
        // Without a connection, a local reply listing four equipment entries is built and passed
        // in place of null. With a connection, pseudo is null.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ArrayList equipInfos = new ArrayList();
            Hashtable fake = new Hashtable();
            fake.Add("equipId", "0101006");
            fake.Add("quality", 1);
            fake.Add("equipLv", 1);
            equipInfos.Add(fake);

            fake = new Hashtable();
            fake.Add("equipId", "0102020");
            fake.Add("quality", 1);
            fake.Add("equipLv", 1);
            equipInfos.Add(fake);

            fake = new Hashtable();
            fake.Add("equipId", "0103006");
            fake.Add("quality", 1);
            fake.Add("equipLv", 1);
            equipInfos.Add(fake);

            fake = new Hashtable();
            fake.Add("equipId", "0105006");
            fake.Add("quality", 1);
            fake.Add("equipLv", 1);
            equipInfos.Add(fake);

            pseudo.Add("roleInfo", equipInfos);
        }
        else
        {
            pseudo = null;
        }
        // Requires SetData to have set m_PLayerData.
        getRoleDetailC2S.Send(m_PLayerData.m_UserUID, m_PLayerData.m_RoleID, pseudo);
    }

    public void GetDetailOK(int error, CSRespondData.FriendEquipData result)
    {
        // Error 1001 aborts: the wait indicator is hidden and the view is closed without building
        // any icons.
        if (error == 1001)
        {
            CSMessageWaitServer.s_instance.SetVisible(false);
            ClickClose();
            return;
        }

        CSDatabase.RoleInfo roleinfo = CSDatabase.instance.GetRoleInfoById(m_PLayerData.m_RoleID);
        // Each slot takes the returned item or, when it is absent, the role's default part at
        // level 1 and quality 1 via DefaultEquip.
        if (result.equipHair != null)
            m_Data[0] = result.equipHair;
        else
            m_Data[0] = DefaultEquip(roleinfo.m_defaultHair);
        if (result.equipBikini != null)
            m_Data[1] = result.equipBikini;
        else
            m_Data[1] = DefaultEquip(roleinfo.m_defaultBikini);
        if (result.equipGloves != null)
            m_Data[2] = result.equipGloves;
        else
            m_Data[2] = DefaultEquip(roleinfo.m_defaultGloves);
        if (result.equipWaist != null)
            m_Data[3] = result.equipWaist;
        else
            m_Data[3] = DefaultEquip(roleinfo.m_defaultWaist);
        if (result.equipShoes != null)
            m_Data[4] = result.equipShoes;
        else
            m_Data[4] = DefaultEquip(roleinfo.m_defaultShoes);
        if (result.equipAccessory != null)
            m_Data[5] = result.equipAccessory;
        else
            m_Data[5] = DefaultEquip(roleinfo.m_defaultAccessory);

        for (int j = 0; j < 6; j++)
        {
            // The slot's current object is passed in, and the returned one is stored back for the
            // next call.
            m_ItemObject[j] = CSItemObject.CloneAndSetObject(m_ItemObject[j], m_ItemPrefab, m_ItemAttach[j], false);
            m_ItemObject[j].SetEquitData(m_Data[j].id, m_Data[j].lv, m_Data[j].quality, true);
            m_ItemObject[j].SetFrame(m_Data[j].quality, null);
            // The number of plug buffs shown equals the count of the item's buff slot entries.
            m_ItemObject[j].SetPlugBuff(m_Data[j].buffSlot.Count);
        }

        CSDatabase.NpcInfo npc = new CSDatabase.NpcInfo();
        CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(m_PLayerData.m_RoleID);
        npc.m_faceId = roleInfo.m_defaultFace;
        npc.m_skinId = roleInfo.m_defaultSkin;
        npc.m_breastId = roleInfo.m_defaultBreast;
        npc.m_sound = roleInfo.m_sound;
        // Equip IDs go in the same slot order as m_Data, and the suit lookup reads this array.
        npc.m_equipIn = new string[6];
        for (int i = 0; i < 6; i++)
        {
            npc.m_equipIn[i] = m_Data[i].id;
        }
        CSDatabase.SuitSkill suit = CSDatabase.instance.GetSuitSkillByEquip(npc.m_equipIn);
        if (suit != null)
        {
            // Each suit entry that has skill info adds its skill id to the NPC's buff list.
            foreach (CSDatabase.SuitInfo info in suit.Values)
            {
                if (info.m_skillInfo != null)
                {
                    npc.m_skillBuff.Add(info.m_skillInfo.m_id);
                }
            }
        }
        // The callback and NPC data are handed to the game manager. LoadBodyOK, once called,
        // reveals the role panel that SetData hid.
        CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;
        CSGameManager.s_FightingNpcInfo = npc;
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
        CSMessageWaitServer.s_instance.SetVisible(false);
    }

    public void SetData(int ind)
    {
        // ind indexes the rank data panel's m_RankItem list, and that row must already hold its
        // data.
        m_PLayerData = CSInterfaceRank.s_instance.m_RankDataPanel.m_RankItem[ind].m_Data;
        m_Panel.gameObject.SetActive(true);
        CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
        // The role panel stays hidden until LoadBodyOK runs.
        m_RolePanel.gameObject.SetActive(false);

        m_RoleIcon.spriteName = "head_" + m_PLayerData.m_RoleID;
        // The level label shows m_HomeLv, not m_RoleLv as the list row does.
        m_RoleLv.text = m_PLayerData.m_HomeLv.ToString();
        m_RoleName.text = m_PLayerData.m_RoleName;
        m_ItemValue.text = Localization.Get("RankHaveItemNumber")+" " + m_PLayerData.m_ItemValue;
		// Shows the icon of the ranking's collect item with an amount of 0.
		m_Item.SetData(CSInterfaceRank.s_instance.m_RankDataPanel.m_RankInfo.m_RankInfo.m_CollectItemID, 0, null, null, false, false, true);

        if (m_CrownIcon != null)
        {
            // Same crown rule as the list rows: ranks above 3 show the number, ranks up to 3 show
            // a crown.
            if (m_PLayerData.m_RoleRank > 3)
            {
                m_CrownIcon.spriteName = "Null";
                m_RankIcon.spriteName = "Null";
                m_RankValue.text = m_PLayerData.m_RoleRank.ToString();
            }
            else
            {
                CSCommonFunctionScript.SetCrownIcon(m_CrownIcon, m_RankIcon, m_PLayerData.m_RoleRank);
                m_RankValue.text = string.Empty;
            }
        }

        // The camera jumps to index 0 without tweening; only the Click methods tween.
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            m_Camera.transform.localPosition = m_Camera768[0];
        }
        else
        {
            m_Camera.transform.localPosition = m_Camera640[0];
        }
        LoadRoleEquip();
    }

    void LoadBodyOK()
    {
        m_RolePanel.gameObject.SetActive(true);
    }

    void CameraMove(Vector3 Pos)
    {
        // Killing any running tween first stops rapid clicks from driving two tweens on one
        // transform. The new tween moves localPosition over 0.5 seconds and removes itself when
        // done.
        HOTween.Kill(m_Camera.transform);
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("localPosition", Pos);
        HOTween.To(m_Camera.transform, 0.5f, parms);
    }

    public void ClickCameraMin()
    {
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            CameraMove(m_Camera768[0]);
        }
        else
        {
            CameraMove(m_Camera640[0]);
        }
    }

    public void ClickCameraMax()
    {
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            CameraMove(m_Camera768[1]);
        }
        else
        {
            CameraMove(m_Camera640[1]);

        }
    }

    public void ClickClose()
    {
        // Clears the item tooltip before the closing effect plays.
        CSMessageItem.s_instance.OverItem(null);
        // ClickCloseFinish runs as the effect's completion callback, so deactivation waits for the
        // animation.
        CSUIsManager.s_PanelEffect(m_Panel, false, ClickCloseFinish,true);
    }

    public void ClickCloseFinish()
    {
        gameObject.SetActive(false);
        // Resetting the drag flag means a press held during close does not carry into the next
        // open.
        m_IsParse = false;
        CSCharManager.instance.m_Enemy.transform.localRotation = m_InitRoleRotation;
    }

    public void Parse()
    {
        m_IsParse = true;
        // The drag starts from the pointer position at the moment of the press.
        m_ParsePos = Input.mousePosition;
    }

    public void Release()
    {
        m_IsParse = false;
        m_ParsePos = new Vector3(int.MaxValue, int.MaxValue, int.MaxValue);
    }

    void Update()
    {
        // Rotates only while pressed, with a recorded start, and only when the pointer has moved
        // since the last recorded position.
        if (m_IsParse && m_ParsePos != new Vector3(int.MaxValue, int.MaxValue, int.MaxValue) && m_ParsePos != Input.mousePosition)
        {
            // Horizontal movement maps to degrees about Y. A press at x 500 with the pointer now
            // at 480 gives sub 20, a 20 degree turn. The stored position then advances, so each
            // frame applies only the new movement.
            float sub = m_ParsePos.x - Input.mousePosition.x;
            m_ParsePos = Input.mousePosition;
            CSCharManager.instance.m_Enemy.transform.Rotate(0, sub, 0);
        }
    }

    CSRespondData.FriendEquip DefaultEquip(string id)
    {
        return new CSRespondData.FriendEquip() { id = id, lv = 1, quality = 1 };
    }

    public void FakeData()
    {
        // Builds six entries from the role's default parts with random level and quality, sorts
        // them by inventory type into the result, and copies them into m_FriendView in slot order.
        // If two entries share a type, the later one wins and another slot stays null, which
        // ParseEquip turns into an empty record.
        CSDatabase.RoleInfo role = CSDatabase.instance.GetRoleInfoById(m_PLayerData.m_RoleID);
        ArrayList fakeData = new ArrayList();
        fakeData.Add(NewEquip(role.m_defaultHair));
        fakeData.Add(NewEquip(role.m_defaultBikini));
        fakeData.Add(NewEquip(role.m_defaultGloves));
        fakeData.Add(NewEquip(role.m_defaultWaist));
        fakeData.Add(NewEquip(role.m_defaultShoes));
        fakeData.Add(NewEquip(role.m_defaultAccessory));
        CSRespondData.FriendEquipData result = new CSRespondData.FriendEquipData();
        // ParseEquip also appends each hashtable to result.equip.
        foreach (Hashtable h in fakeData)
        {
            CSRespondData.FriendEquip equip = ParseEquip(h, result.equip);
            CSDatabase.InventoryType type = CSDatabase.instance.GetInventoryTypeById(equip.id);
            if (type == CSDatabase.InventoryType.Hair)
            {
                result.equipHair = equip;
            }
            else if (type == CSDatabase.InventoryType.Bikini)
            {
                result.equipBikini = equip;
            }
            else if (type == CSDatabase.InventoryType.Gloves)
            {
                result.equipGloves = equip;
            }
            else if (type == CSDatabase.InventoryType.Waist)
            {
                result.equipWaist = equip;
            }
            else if (type == CSDatabase.InventoryType.Shoes)
            {
                result.equipShoes = equip;
            }
            else if (type == CSDatabase.InventoryType.Accessory)
            {
                result.equipAccessory = equip;
            }
        }
        m_FriendView.m_RoleIcon = m_PLayerData.m_RoleID;
        // m_Equip is cleared first so that repeated calls do not accumulate entries.
        m_FriendView.m_Equip.Clear();
        m_FriendView.m_Equip.Add(ParseEquip(result.equipHair));
        m_FriendView.m_Equip.Add(ParseEquip(result.equipBikini));
        m_FriendView.m_Equip.Add(ParseEquip(result.equipGloves));
        m_FriendView.m_Equip.Add(ParseEquip(result.equipWaist));
        m_FriendView.m_Equip.Add(ParseEquip(result.equipShoes));
        m_FriendView.m_Equip.Add(ParseEquip(result.equipAccessory));
    }

    /// <summary>
    /// A null record gives a CSFriendEquip with default field values.
    /// </summary>
    static CSFriendEquip ParseEquip(CSRespondData.FriendEquip EquipData)
    {
        CSFriendEquip temp = new CSFriendEquip();
        if (EquipData != null)
        {
            temp.m_ID = EquipData.id;
            temp.m_Quality = EquipData.quality;
            temp.m_Lv = EquipData.lv;
            temp.m_Slot = EquipData.slot;
            temp.m_Prop = EquipData.prop;
            temp.m_BuffProp = EquipData.buffProperty;
            temp.m_BuffSlot = EquipData.buffSlot;
        }
        return temp;
    }

    Hashtable NewEquip(string id)
    {
        Hashtable equip = new Hashtable();
        equip.Add("id", id);
        // Unity's integer Random.Range excludes the upper bound, so lv and quality are each 1 or
        // 2.
        equip.Add("lv", Random.Range(1, 3));
        equip.Add("quality", Random.Range(1, 3));
        ArrayList slot = new ArrayList();
        // Six empty slot strings and five props keyed "1" to "5" at 0, matching the keys
        // ParseEquip reads.
        for (int i = 0; i < 6; i++)
        {
            slot.Add(string.Empty);
        }
        equip.Add("slot", slot);
        Hashtable prop = new Hashtable();
        prop.Add("1", 0);
        prop.Add("2", 0);
        prop.Add("3", 0);
        prop.Add("4", 0);
        prop.Add("5", 0);
        equip.Add("prop", prop);
        return equip;
    }

    CSRespondData.FriendEquip ParseEquip(Hashtable ht, List<Hashtable> equip)
    {
        CSRespondData.FriendEquip result = new CSRespondData.FriendEquip();
        if (ht != null)
        {
            // The id, lv and quality keys must be present, and lv and quality must parse as
            // integers or int.Parse throws.
            result.id = ht["id"].ToString();

            result.lv = int.Parse(ht["lv"].ToString());
            result.quality = int.Parse(ht["quality"].ToString());
            if (ht.ContainsKey("slot"))
            {
                foreach (object s in (ArrayList)ht["slot"])
                {
                    result.slot.Add(s.ToString());
                }
            }
            if (ht.ContainsKey("prop"))
            {
                foreach (DictionaryEntry p in (Hashtable)ht["prop"])
                {
                    result.prop.Add(p.Key.ToString(), float.Parse(p.Value.ToString()));
                }
            }
            string tempAttribute = "buff";
            // Numeric buff keys select buffProperty fields: 1 to 8 set the base and defense
            // values, 11 to 13 the speed values, and 21 to 24 the crit and blood values. Any other
            // key falls to the default case and is skipped. A value that fails float.TryParse sets
            // its field to 0.
            if (ht.ContainsKey(tempAttribute) && !string.IsNullOrEmpty(ht[tempAttribute].ToString()))
            {
                foreach (DictionaryEntry pa in (Hashtable)ht[tempAttribute])
                {
                    int key = -1;
                    int.TryParse(pa.Key.ToString(), out key);
                    if (key == -1)
                    {
                        continue;
                    }
                    switch (key)
                    {
                        case 1:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Jab);
                            break;
                        case 2:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Hook);
                            break;
                        case 3:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Upper);
                            break;
                        case 4:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Spirit);
                            break;
                        case 5:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Vigor);
                            break;
                        case 6:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Defense_Jab);
                            break;
                        case 7:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Defense_Hook);
                            break;
                        case 8:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Defense_Upper);
                            break;
                        case 11:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Speed_Jab);
                            break;
                        case 12:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Speed_Hook);
                            break;
                        case 13:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.Speed_Upper);
                            break;
                        case 21:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.CritLV);
                            break;
                        case 22:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.BloodReply);
                            break;
                        case 23:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.CritDamage);
                            break;
                        case 24:
                            float.TryParse(pa.Value.ToString(), out result.buffProperty.BloodAddition);
                            break;
                        default:
                            break;
                    }
                }
            }

            tempAttribute = "buff_item";
            if (ht.ContainsKey(tempAttribute) && !string.IsNullOrEmpty(ht[tempAttribute].ToString()))
            {
                foreach (object s in (ArrayList)ht[tempAttribute])
                {
                    result.buffSlot.Add(s.ToString());
                }
            }
            // The source hashtable is appended to the caller's list only for non-null input.
            equip.Add(ht);
        }
        else
        {
            // Null input yields id "0" with level and quality 0.
            result.id = "0";
            result.lv = 0;
            result.quality = 0;
        }
        return result;
    }
}
