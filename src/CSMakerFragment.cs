/*
 * Shows a crafting window that turns a blueprint's listed materials into an equipment item, then
 * applies the reply by updating coins, inventory and any role that wore a consumed material. Show
 * loads or reuses the one instance held in s_instance. BringPanel fills the material slots through
 * Init and slides the window in, and DropPanel slides it out and destroys it. Confirming a make
 * runs OnSend_UseItem, which records in m_ChangeEquipList who wears each material and sends the
 * request. OnResponse_UseItem, subscribed only while enabled, uses and then clears that list.
 * After a success the panel refreshes, either at once or after the material slots fly into the
 * make button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RaceConfigData;

public class CSMakerFragment : MonoBehaviour
{

    /// <summary>
    /// The live panel. Awake and Show assign it, and isShow reports whether it is set.
    /// </summary>
    public static CSMakerFragment s_instance;

    #region SerializField
    [SerializeField] private GameObject m_mask;
    [SerializeField] private GameObject m_window;
    [SerializeField] private UIAnchor m_windowAnchor;
    [SerializeField] private GameObject m_btn_Close;

    [SerializeField] private UIButton m_btn_maker;
    [SerializeField] private UISprite m_btn_makerSprite;
    [SerializeField] private GameObject m_canMaker;
    /// <summary>
    /// Init fills only as many slots as the blueprint lists materials, and any further slots are
    /// left as they were. CheckCanMaker still reads every slot.
    /// </summary>
    [SerializeField] private CSBlueprintMaterial[] m_material;
    #endregion

    #region Field
    private CSDatabase.InventoryInfo m_equipInfo;
    private CSDatabase.ItemInfo m_blurprintInfo;
    /// <summary>
    /// Running count per material id while Init walks the blueprint list. For the list A, A, B,
    /// slot 0 gets A with 1, slot 1 gets A with 2, and slot 2 gets B with 1.
    /// </summary>
    private Dictionary<string, int> m_CurrentNeedMaterial;
    /// <summary>
    /// World positions of the slots saved before the fly-in tween, so MakeEffect_End can put them
    /// back. It is allocated only on the original_id path of OnResponse_UseItem.
    /// </summary>
    private Vector3[] m_materialPosition;
    private GameObject m_makeFragmentClone;
    /// <summary>
    /// Borrowed from the equip info panel only when shown beside it. While it is null, the glow
    /// step skips straight to MakeEffect_End.
    /// </summary>
    private UITexture m_fragmentGlow;
    /// <summary>
    /// Key is an equip slot order cast to int, and the value is the ids of roles wearing a
    /// blueprint material in that slot. OnSend_UseItem fills it before the request, and
    /// OnResponse_UseItem reads it and clears it.
    /// </summary>
    public Dictionary<int, List<string>> m_ChangeEquipList = new Dictionary<int, List<string>>();
    #endregion

    #region Attribute
    public CSDatabase.InventoryInfo EquipInfo { get { return m_equipInfo; } }
    public static bool isShow { get { return s_instance != null; } }
    #endregion

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means only an enabled panel reacts to
    /// use-item replies, and no handler stays on the static event after it is disabled or
    /// destroyed.
    /// </summary>
    void OnEnable()
    {
        UseItemS2C.onRespond += OnResponse_UseItem;
    }
    void OnDisable()
    {
        UseItemS2C.onRespond -= OnResponse_UseItem;
    }

    void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// True only when every slot reports CanMaker, and also true when the slot array is empty.
    /// </summary>
    private bool CheckCanMaker
    {
        get
        {
            for (int i = 0; i < m_material.Length; i++)
            {
                if (!m_material[i].CanMaker) return false;
            }
            return true;
        }
    }

    #region API
    /// <summary>
    /// A null callback means a standalone panel, centred, with mask and close button. A non-null
    /// callback means the panel sits beside the equip info panel, and it is told true or false
    /// depending on whether the panel is shown. An equip with no blueprint returns false at once.
    /// </summary>
    public static void Show(CSDatabase.InventoryInfo equipInfo, System.Action<bool> callback_InterfaceEquipInfo)
    {
        CSDatabase.ItemInfo a_blurprintInfo = CSDatabase.instance.GetItemOfBlueprintByEquipId(equipInfo.m_id);
        if (a_blurprintInfo == null)
        {
            if (callback_InterfaceEquipInfo != null) callback_InterfaceEquipInfo(false);
            return;
        }

        if (s_instance == null)
        {
            // The load is asynchronous, so s_instance is set only inside the callback, and a
            // failed load reports false.
            CSUIsManager.s_LoadChildUI("InterfaceMakerFragment", (go) =>
            {
                if (go != null)
                {
                    go.transform.localScale = Vector3.one;
                    s_instance = go.GetComponent<CSMakerFragment>();
                    s_instance.BringPanel(equipInfo, callback_InterfaceEquipInfo == null ? true : false);
                    if (callback_InterfaceEquipInfo != null) callback_InterfaceEquipInfo(true);
                }
                else
                {
                    if (callback_InterfaceEquipInfo != null) callback_InterfaceEquipInfo(false);
                }
            });
        }
        else
        {
            // Standalone with an existing instance: it re-shows while blueprints remain and closes
            // once the amount reaches zero. Refresh takes this path after each make, so the panel
            // closes when the last blueprint is used.
            if (callback_InterfaceEquipInfo == null)
            {
                if (a_blurprintInfo.Amount > 0)
                {
                    s_instance.BringPanel(equipInfo, callback_InterfaceEquipInfo == null ? true : false);
                }
                else
                {
                    s_instance.DropPanel();
                }
            }

            if (callback_InterfaceEquipInfo != null)
            {
                // The ternary here is always false, because the callback is non-null in this
                // branch.
                s_instance.BringPanel(equipInfo, callback_InterfaceEquipInfo == null ? true : false);
                callback_InterfaceEquipInfo(true);
            }
        }
    }

    public static void Hide()
    {
        if (s_instance != null) s_instance.DropPanel();
    }
    #endregion


    /// <summary>
    /// Rebuilds the need counts from scratch on every call, so repeated Show calls do not
    /// accumulate counts.
    /// </summary>
    private void Init(CSDatabase.InventoryInfo equipInfo)
    {
        m_CurrentNeedMaterial = new Dictionary<string, int>();
        m_equipInfo = equipInfo;
        m_blurprintInfo = CSDatabase.instance.GetItemOfBlueprintByEquipId(equipInfo.m_id);
        if (m_blurprintInfo == null)
        {
            // With no blueprint the panel is hidden, but m_canMaker is still set from the slots'
            // current state.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            for (int i = 0; i < m_material.Length; i++)
            {
                if (m_blurprintInfo.m_BlueprintEquip.m_material.Count > i)
                {
                    string l_materialId = m_blurprintInfo.m_BlueprintEquip.m_material[i];
                    CheckCurrentNeedIndex(l_materialId);
                    m_material[i].Init(m_CurrentNeedMaterial[l_materialId], l_materialId);
                }
            }
        }
        m_canMaker.SetActive(CheckCanMaker);
    }

    /// <summary>
    /// Increments the count for a repeated id, or starts it at 1 for a new one.
    /// </summary>
    private void CheckCurrentNeedIndex(string materialId)
    {
        if (m_CurrentNeedMaterial.ContainsKey(materialId)) { m_CurrentNeedMaterial[materialId]++; }
        else { m_CurrentNeedMaterial.Add(materialId, 1); }
    }


    #region Event message
    public void Click_Maker()
    {
        // A failed check ends a running tutorial, so the tutorial is not left waiting on a make
        // that cannot happen.
        if (!CheckCanMaker)
        {
            if (CSTutorialManager.Instance.IsInTutorial()) CSTutorialManager.Instance.TutorialEnd(true);
            return;
        }

        // Equal coins are enough, because only strictly fewer coins than the blueprint cost are
        // rejected.
        if (CSDataCenter.m_PKHallRoad.Coin_General < m_blurprintInfo.m_BlueprintEquip.m_gcoin)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
            return;
        }

        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);

        string sShowHint = Localization.Get("MakeEquipment");

        // use dynamic changed color 
        sShowHint = sShowHint.Replace("##", CSMessage.s_Color + m_blurprintInfo.m_BlueprintEquip.m_gcoin.ToString() + "[-]");

        sShowHint += Localization.Get("MakeBlueprint");

        // OnSend_UseItem runs only if the player confirms the message.
        CSMessageChoose.s_instance.OnMessageDisplay(sShowHint, OnSend_UseItem, null, true, 140, string.Empty, string.Empty);
    }

    public void Click_Close()
    {
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);
        DropPanel();
    }
    #endregion

    private void OnSend_UseItem()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);

        // The wearers are captured before sending, because the reply handler removes the materials
        // from the inventory.
        m_ChangeEquipList.Clear();
        foreach (string materialId in m_blurprintInfo.m_BlueprintEquip.m_material)
        {
            CSDatabase.InventoryInfo ownEquip = CSDatabase.instance.GetInventoryInfoById(materialId);
            if (ownEquip != null)
            {
                Dictionary<string, PacketRoleInfo> roles = CSDataCenter.s_instance.GetAllRoleData();
                CSDatabase.EquipOrder order = CSDatabase.instance.GetEquipOrderById(materialId);

                foreach (PacketRoleInfo role in roles.Values)
                {
                    // EquipIn is indexed by slot order. A role matches when it wears this material
                    // id in that slot, and a material id listed twice adds the role twice.
                    if (role.EquipIn[(int)order] == materialId)
                    {
                        if (m_ChangeEquipList.ContainsKey((int)order))
                        {
                            m_ChangeEquipList[(int)order].Add(role.RoleID);
                        }
                        else
                        {
                            List<string> roleIdList = new List<string>();
                            roleIdList.Add(role.RoleID);
                            m_ChangeEquipList.Add((int)order, roleIdList);
                        }
                    }
                }
            }
        }

        Hashtable respondData = null;
        // With the connection flag false, a reply shaped like the server's is built here: res 0,
        // the blueprint id, amount 1, the reward equip id, and the coin list with the general coin
        // already reduced by the cost.
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            respondData = new Hashtable();
            respondData.Add("res", 0);
            respondData.Add("id", m_blurprintInfo.m_id);
            respondData.Add("amount", 1);
            respondData.Add("reward", m_equipInfo.m_id);
            ArrayList coins = new ArrayList();
            coins.Add(CSDataCenter.m_PKHallRoad.Coin_General - m_blurprintInfo.m_BlueprintEquip.m_gcoin);
            coins.Add(CSDataCenter.m_PKHallRoad.Coin_Virtual);
            coins.Add(CSDataCenter.m_PKHallRoad.Coin_PVP);
            respondData.Add("coin", coins);

            // For an equip already owned, change_reward carries original_id equal to the reward
            // and original_amount 1. These are exactly the values OnResponse_UseItem requires
            // before it swaps the reward to m_CombineFrom with amount 6.
            if (m_equipInfo.m_currentOwn)
            {
                Hashtable original_item = new Hashtable();
                original_item.Add("id", m_equipInfo.m_CombineFrom);
                original_item.Add("amount", 6);
                original_item.Add("original_id", m_equipInfo.m_id);
                original_item.Add("original_amount", 1);
                respondData.Add("change_reward", original_item);
            }
        }
        // respondData stays null while connected.
        UseItemC2S.Send(m_blurprintInfo.m_id, 1, null, respondData);
    }

    private void OnResponse_UseItem(int error, Hashtable parameter)
    {
        // Any non-zero error hides the wait indicator. Four codes use the localized key "UseItem_"
        // plus the code, and every other code is shown as a raw number.
        if (error != 0)
        {
            CSMessageWaitServer.s_instance.SetVisible(false);
            if (error == 1002 || error == 1003 || error == 1015 || error == 1022)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("UseItem_" + error), 3f);
            }
            else
            {
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3f);
            }
            return;
        }
        //useful parameters
        if (!parameter.Contains("id") || !parameter.Contains("amount")) { return; }
        string l_sItemId = parameter["id"].ToString();
        int l_iUseCount = int.Parse(parameter["amount"].ToString());

        //THIS IS NOT WHAT I WANT
        if (m_blurprintInfo.m_id != l_sItemId || l_iUseCount <= 0) { return; }

        //uaed client data
        if (parameter.ContainsKey("coin"))
        {
            int i = 0;
            foreach (var coin in (ArrayList)parameter["coin"])
            {
                if (i == 0)
                {
                    CSDataCenter.m_PKHallRoad.Coin_General = int.Parse(coin.ToString());
                }
                else if (i == 1)
                {
                    CSDataCenter.m_PKHallRoad.Coin_Virtual = int.Parse(coin.ToString());
                }
                else if (i == 2)
                {
                    CSDataCenter.m_PKHallRoad.Coin_PVP = int.Parse(coin.ToString());
                }
                i++;
            }
            // Shows the spent cost as a negative number.
            CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_blurprintInfo.m_BlueprintEquip.m_gcoin);
        }

        CSRespondData.Reward l_reward = new CSRespondData.Reward();
        if (parameter.ContainsKey("reward"))
        {
            l_reward.id = parameter["reward"].ToString();
            l_reward.amount = 1;
            l_reward.original_id = string.Empty;
            l_reward.original_amount = 0;
        }
        // The swap applies only when change_reward matches the plain reward. For example, reward E
        // with change_reward id C, amount 6, original E and original amount 1 becomes C times 6
        // with original_id E.
        if (parameter.ContainsKey("change_reward"))
        {
            Hashtable change_reward = (Hashtable)parameter["change_reward"];
            if (change_reward != null && change_reward["original_id"].ToString() == l_reward.id
                && int.Parse(change_reward["original_amount"].ToString()) == l_reward.amount)
            {
                l_reward.id = change_reward["id"].ToString();
                l_reward.amount = int.Parse(change_reward["amount"].ToString());
                l_reward.original_id = change_reward["original_id"].ToString();
                l_reward.original_amount = int.Parse(change_reward["original_amount"].ToString());
            }
        }
        CSDatabase.instance.SetItemData(l_reward.id, l_reward.amount);

        // Each listed material loses one from its item amount per occurrence in the list. Any
        // material that is also an inventory equip is marked not owned.
        foreach (string materialId in m_blurprintInfo.m_BlueprintEquip.m_material)
        {
            CSDatabase.ItemInfo itemMaterial = CSDatabase.instance.GetItemInfoById(materialId);
            if (itemMaterial != null)
            {
                itemMaterial.Amount -= 1;
            }

            CSDatabase.InventoryInfo materialInfo = CSDatabase.instance.GetInventoryInfoById(materialId);
            if (materialInfo != null)
            {
                CSRespondData.Equip l_equipMaterial = new CSRespondData.Equip();
                l_equipMaterial.id = materialId;
                l_equipMaterial.quality = 1;
                CSDatabase.instance.SetInventoryOwn(l_equipMaterial, false);
            }
        }

        // For each recorded slot, the new id is original_id when set, otherwise the reward id. If
        // that item belongs to a different slot order, the id falls back to whatever is currently
        // owned in the recorded slot.
        foreach (KeyValuePair<int, List<string>> item in m_ChangeEquipList)
        {
            int equipOrder = item.Key;
            string newEquipId = l_reward.id;

            if (!string.IsNullOrEmpty(l_reward.original_id))
            {
                newEquipId = l_reward.original_id;
            }

            CSDatabase.EquipOrder new_order = CSDatabase.instance.GetEquipOrderById(newEquipId);

            // !Not be the same order, swap order
            if ((int)new_order != equipOrder)
            {
                CSDatabase.InventoryInfo oldEquip = CSDatabase.instance.GetInventoryOwn((CSDatabase.EquipOrder)equipOrder);
                newEquipId = oldEquip.m_id;
            }

            if (CSUIInventory.instance != null)
            {
                CSUIInventory.instance.ChangeSelectedItem(newEquipId);
            }

            foreach (string roleId in item.Value)
            {
                // The player's own role is updated and its body rebuilt. Other roles are updated
                // in data only, and each change is sent as an equip request.
                if (roleId == CSDataCenter.m_PKRoleInfo.RoleID)
                {
                    CSDataCenter.m_PKRoleInfo.EquipIn[equipOrder] = newEquipId;
                    CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, null);
                }
                else
                {
                    PacketRoleInfo otherRole = CSDataCenter.s_instance.GetRoleById(roleId);
                    otherRole.EquipIn[equipOrder] = newEquipId;
                }

                Hashtable equipRespond = null;
                // Offline, the equip request gets a local reply with res 0.
                if (CSNetworkManager.s_NowNetwork.m_Connection == false)
                {
                    equipRespond = new Hashtable();
                    equipRespond.Add("res", 0);
                }

                SetupEquipC2S.Send(newEquipId, equipOrder, roleId, equipRespond);
            }
        }

        // Cleared so a later reply does not reapply the same slot changes.
        m_ChangeEquipList.Clear();

        // The reward popup appears only for the standalone panel.
        if (CSUIEquipInfoPanel.instance == null)
        {
            ArrayList rewardList = new ArrayList();
            CSDatabase.RewardInfo rewardInfo = CSDatabase.NewRewardInfo(l_reward);
            rewardList.Add(rewardInfo);

            CSMessageItemClick.s_instance.ShowItemPanel(rewardList, null, 150, false);
        }

        // Without original_id, the reply plays the star-up effect and refreshes at once. Otherwise
        // the slot animation runs, and Refresh follows it.
        if (string.IsNullOrEmpty(l_reward.original_id))
        {
            if (CSUIEquipInfoPanel.instance != null)
            {
                CSUIEquipInfoPanel.instance.StarUpEffect(null, null, 1);
            }
            Refresh();
        }
        else
        {
            // Allocated before any tween starts. Every slot passes Refresh as its callback, but
            // only the last slot's tween starts the effect chain, so Refresh runs once.
            m_materialPosition = new Vector3[m_material.Length];

            for (int i = 0; i < m_material.Length; i++)
            {
                Refresh_And_MakeEffect(i);
            }
        }

        if (CSUIItemList.instance != null)
        {
            CSUIItemList.instance.RefreshInfo(string.Empty);
        }
    }

    void Refresh_And_MakeEffect(int index)
    {
        ItemMoveToMakeButton(index, () =>
        {
            Refresh();
        });
    }

    #region refresh
    /// <summary>
    /// Each slot moves to the make button and shrinks to zero over 0.3 s, staggered by 0.05 s per
    /// index. With four slots, slot 0 starts at 0.1 s and slot 3 at 0.25 s, finishing at 0.55 s.
    /// </summary>
    void ItemMoveToMakeButton(int index, System.Action callback)
    {
        m_materialPosition[index] = m_material[index].transform.position;

        Holoville.HOTween.HOTween.To(m_material[index].transform, 0.3f,
             new Holoville.HOTween.TweenParms().Prop("position", m_btn_maker.transform.position)
                                       .Delay(0.1f + index * 0.05f).Ease(Holoville.HOTween.EaseType.EaseInBack).AutoKill(true));
        Holoville.HOTween.HOTween.To(m_material[index].transform, 0.3f,
             new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.zero)
                                       .Delay(0.1f + index * 0.05f).Ease(Holoville.HOTween.EaseType.EaseInBack).AutoKill(true)
                                       .OnComplete(() =>
                                       {
                                           // Only the last slot's completion starts the fragment
                                           // effect.
                                           if (index == (m_material.Length - 1)) MakeEffect_CreatFXFragment(0.5f, callback);
                                       }));
    }

    void MakeEffect_CreatFXFragment(float destoryTime, System.Action callback)
    {
        // The effect prefab is parented to the make button, drawn relative to the button sprite
        // through RenderQueueModifier, and destroyed after destoryTime. The glow step then starts
        // with no delay.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FX_MakeFragment", "Prefab/Effect", true, (go) =>
        {
            go.transform.parent = m_btn_maker.transform;
            go.transform.Rotate(-90, 90, 0);
            go.transform.localPosition = Vector3.zero;
            RenderQueueModifier l_FX_GroundScorch = go.GetComponent<RenderQueueModifier>();
            if (l_FX_GroundScorch != null) l_FX_GroundScorch.m_target = m_btn_makerSprite;

            if (go != null) { GameObject.Destroy(go, destoryTime); }
            MakeEffect_FragmentGlow(0f, callback);
        }, null);
    }

    void MakeEffect_FragmentGlow(float delayTime, System.Action callback)
    {
        // With no glow texture, the slots are restored and the callback runs at once.
        if (m_fragmentGlow == null) { MakeEffect_End(callback); return; }
        else
        {
            m_fragmentGlow.gameObject.SetActive(true);
            m_fragmentGlow.alpha = 1f;
            // The glow is reset to full alpha and fades out, while a 0.5 s spin to 1000 degrees on
            // z runs. The end step is driven by the spin's completion.
            CSCommonFunctionScript.AlphaBlending(m_fragmentGlow, 0.25f, 0f, null, 0.25f + delayTime,
                                                 Holoville.HOTween.EaseType.EaseOutSine, Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate);
            m_fragmentGlow.transform.localRotation = Quaternion.identity;
            CSCommonFunctionScript.LocalRotateTo(m_fragmentGlow.transform, new Vector3(0, 0, 1000f), 0.5f,
                                                 Holoville.HOTween.EaseType.Linear, () =>
                                                 {
                                                     MakeEffect_End(callback);
                                                 }, delayTime, false);
        }
    }

    /// <summary>
    /// Undoes the fly-in tween by restoring the saved positions and full scale before the callback,
    /// so the slots are reusable.
    /// </summary>
    void MakeEffect_End(System.Action callback)
    {
        for (int i = 0; i < m_material.Length; i++)
        {
            m_material[i].transform.position = m_materialPosition[i];
            m_material[i].transform.localScale = Vector3.one;
        }
        if (callback != null) callback();
    }

    /// <summary>
    /// Hides the wait indicator and refreshes whichever panels are open. For the standalone panel
    /// it calls Show, which re-inits the panel or closes it depending on remaining blueprints.
    /// </summary>
    private void Refresh()
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (CSUIEquipInfoPanel.instance != null)
        {
            CSUIEquipInfoPanel.instance.RefreshInfo(CSUIEquipInfoPanel.instance.inventoryInfo, false);
            CSUIEquipInfoPanel.instance.ResetMakerFragment();
        }
        if (CSUIRoleAttribute.instance != null)
        {
            CSUIRoleAttribute.instance.RefreshInfo();
        }
        if (CSUIInventory.instance != null)
        {
            CSUIInventory.instance.RefreshEquipInfo();
        }
        if (CSUIEquipInfoPanel.instance == null)
        {
            Show(m_equipInfo, null);
        }
    }
    #endregion

    #region interface
    public void BringPanel(CSDatabase.InventoryInfo equipInfo, bool noInterfaceEquipInfo)
    {
        bool useMask = true; // noInterfaceEquipInfo == useMask 通則令 mask 跟 Close Btn 獨自完成
        Init(equipInfo);
        // The mask and close button are visible only for the standalone panel.
        m_mask.SetActive(noInterfaceEquipInfo == useMask);
        m_btn_Close.SetActive(noInterfaceEquipInfo == useMask);

        Vector3 movePosition = Vector3.zero;
        // Beside the equip info panel, the window anchors right, slides to x -740 and borrows that
        // panel's glow texture. Standalone, it centres at x 0.
        if (!noInterfaceEquipInfo)
        {
            m_windowAnchor.side = UIAnchor.Side.Right;
            movePosition = new Vector3(-740, 0, 0);
            m_fragmentGlow = CSUIEquipInfoPanel.instance.m_FragmentGlow;
        }
        else
        {
            m_windowAnchor.side = UIAnchor.Side.Center;
            movePosition = new Vector3(0, 0, 0);
        }
        

        // The window jumps off screen to x 1000 before sliding in. Killing its tweens first
        // cancels a pending DropPanel slide, whose completion would destroy this object.
        m_window.transform.localPosition = new Vector3(1000, 0, 0);
        Holoville.HOTween.HOTween.Kill(m_window.transform);

        // The next tutorial step waits until the slide-in finishes.
        Holoville.HOTween.HOTween.To(m_window.transform, 0.5f,
            new Holoville.HOTween.TweenParms().Prop("localPosition", movePosition, false)
                                      .Ease(Holoville.HOTween.EaseType.EaseInOutBack)
                                      .OnComplete(() => { CSTutorialManager.Instance.DoTutorial(null); })
                                      .AutoKill(true));


    }

    public void DropPanel()
    {
        // Any slide-in still running is stopped, then the window slides back to x 1000 and the
        // whole object is destroyed when the slide completes.
        Holoville.HOTween.HOTween.Kill(m_window.transform);

        Holoville.HOTween.HOTween.To(m_window.transform, 0.5f,
            new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(1000, 0, 0), false)
                                      .Ease(Holoville.HOTween.EaseType.EaseInOutBack)
                                      .OnComplete(() => { Destroy(gameObject); })
                                      .AutoKill(true));
    }
    #endregion
}
