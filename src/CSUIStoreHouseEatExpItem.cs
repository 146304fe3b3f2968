/*
 * Shows one role's card in the experience-item panel: each tap or held press spends one more of
 * the panel's chosen item on this role and animates the predicted level and experience. Spending
 * accumulates in m_EatCountValue and is only sent when the panel calls EatExpToRole, which submits
 * through CSUIItemInfo and, from UseItemCallback, hands control back to the panel so the next card
 * can submit. m_CharacterRealLevel and m_CharacterRealExp hold the predicted result, while
 * m_PacketRoleInfo is the shared role record that the tween callbacks update. m_InitLv and
 * m_InitExp keep the values from the last SetRole so a failed submission can restore them.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;

public class CSUIStoreHouseEatExpItem : MonoBehaviour
{
    public CSUIStoreHouseEatExpPanel m_UIStoreHouseEatExpPanel;
    public UISprite m_RoleIcon;
    public UISprite m_RoleBG;
    public UISprite m_ExpBar;
    public Transform m_ExpBG;
    public UILabel m_ExpNowValue;
    public UILabel m_CharacterLevel;
    public UILabel m_EatCount;
    public UISprite m_RoleCircle;
    public GameObject m_AddExp;
    /// <summary>
    /// Set by SetRole; while this or m_PacketRoleInfo is null, OnClickEat does nothing.
    /// </summary>
    private CSDatabase.RoleInfo m_RoleInfo = null;
    private PacketRoleInfo m_PacketRoleInfo = null;
    /// <summary>
    /// Pixel width of a full bar; a ratio of 50/100 gives a width of 128.
    /// </summary>
    private float m_ExpBarTotalLength = 256f;
    /// <summary>
    /// Predicted level and experience after every eat so far, updated at once, ahead of the tweens,
    /// so rapid clicks build on the final result rather than on half-played animation.
    /// </summary>
    private int m_CharacterRealLevel;
    private int m_CharacterRealExp;
    private bool m_IsPressing = false;
    private float m_PressTimer1 = 0f;
    private float m_PressTimer2 = 0f;
    private int m_EatCountValue = 0;
    /// <summary>
    /// Snapshot taken in SetRole and restored into the shared role record when the submission
    /// fails.
    /// </summary>
    private int m_InitLv = 0;
    private int m_InitExp = 0;
    /// <summary>
    /// The panel's DoEat, called after this card's submission ends so the panel can move to the
    /// next card.
    /// </summary>
    private Action m_DoEatCallBack = null;

    // 动画队列防止杂乱，播动画删动画
    private List<Tweener> m_Tweeners = new List<Tweener>();

    public int EatCountValue
    {
        set
        {
            m_EatCountValue = value;
        }
    }

    /// <summary>
    /// Hides the bar, counters, circle and gain marker until SetRole or a click fills them in.
    /// </summary>
    void Awake()
    {
        m_ExpBar.gameObject.SetActive(false);
        m_EatCount.text = string.Empty;
        m_ExpNowValue.text = string.Empty;
        m_RoleCircle.gameObject.SetActive(false);
        m_AddExp.SetActive(false);
    }

    /// <summary>
    /// After a press has been held for 1 second, eats repeat every 0.2 seconds; subtracting rather
    /// than zeroing keeps the rhythm steady when frames are long.
    /// </summary>
    void Update()
    {
        if (!m_IsPressing) return;
        // 按住计时
        m_PressTimer1 += Time.deltaTime;
        if (m_PressTimer1 >= 1f)  // 按住连续响应计时器达到 1 秒
        {
            m_PressTimer2 += Time.deltaTime;
            if (m_PressTimer2 >= 0.2f)  // 连续响应计时器 
            {
                m_PressTimer2 -= 0.2f;  // 连续响应计时器复位 
                OnClickEat();
            }
        }
    }

    /// <summary>
    /// Killing running tweens stops their OnComplete closures from touching this card's widgets
    /// after it is gone.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < m_Tweeners.Count; ++i)
        {
            if (m_Tweeners[i] == null) continue;
            m_Tweeners[i].Kill();
        }
        m_Tweeners.Clear();
        m_Tweeners = null;
        m_RoleInfo = null;
        m_PacketRoleInfo = null;
    }

    /// <summary>
    /// A press eats once at once; Update then handles repeats until release.
    /// </summary>
    void OnPress(bool isPress)
    {
        if (isPress)
        {
            OnClickEat();
            m_IsPressing = true;
        }
        else
        {
            m_IsPressing = false;  // 手指松开，长按取消
            m_PressTimer1 = 0f;
            m_PressTimer2 = 0f;
        }
    }

    public void SetRole(CSDatabase.RoleInfo roledata)
    {
        m_RoleInfo = roledata; if (roledata == null) return;

        m_RoleIcon.spriteName = "head_" + roledata.m_id;
        m_RoleBG.spriteName = "bar_" + roledata.m_id;

        // Only roles present in the data center get the bar, level and counter; otherwise they
        // keep what Awake left.
        m_PacketRoleInfo = CSDataCenter.s_instance.GetRoleById(roledata.m_id);
        if (m_PacketRoleInfo != null)
        {
            m_InitLv = m_PacketRoleInfo.LV;
            m_InitExp = m_PacketRoleInfo.Exp;
            int tempLevelupExp = CSDatabase.instance.GetRoleExp(m_PacketRoleInfo.LV);
            m_ExpNowValue.text = m_PacketRoleInfo.Exp + "/" + tempLevelupExp;
            m_CharacterLevel.text = Localization.Get("LvText") + ":" + m_PacketRoleInfo.LV;
            m_CharacterRealLevel = m_PacketRoleInfo.LV;
            m_CharacterRealExp = m_PacketRoleInfo.Exp;
            // The ratio is clamped to 1 so a stored experience above the threshold never draws
            // past the full bar.
            float tempPercent = (float)m_PacketRoleInfo.Exp / (float)tempLevelupExp;
            if (tempPercent <= 0)
            {
                m_ExpBar.gameObject.SetActive(false);
            }
            else
            {
                if (tempPercent >= 1) tempPercent = 1;
                m_ExpBar.gameObject.SetActive(true);
                m_ExpBar.width = (int)(tempPercent * m_ExpBarTotalLength);
            }
        }
    }

    public void OnClickEat()
    {
        if (m_PacketRoleInfo == null || m_RoleInfo == null)
        {
            return;
        }

        // When the item is missing, used up, or the panel's total eats already equal the owned
        // amount, the press stops and the panel starts submitting all cards.
        if (m_UIStoreHouseEatExpPanel.UsingItem == null || m_UIStoreHouseEatExpPanel.UsingItem.Amount <= 0
            || m_UIStoreHouseEatExpPanel.EatCount >= m_UIStoreHouseEatExpPanel.UsingItem.Amount)
        {
            m_IsPressing = false;
            m_UIStoreHouseEatExpPanel.DropPanel();
            return;
        }

        // At or above the hero's level a role cannot level further, so once its bar is full each
        // further eat is refused with a message.
        if (m_CharacterRealLevel >= CSDataCenter.m_PKHallRoad.LV)
        {
            int tempMaxExp = CSDatabase.instance.GetRoleExp(m_CharacterRealLevel);
            if (m_CharacterRealExp >= tempMaxExp)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ExpIsMax"), 3f);
                return;
            }
        }

        CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Stockroom, 1, CSRoleInteractiveLoc.Null); // 增加角色互动度            
        // 材料商店交互度增加
        if (CSUIItemInfo.instance != null)
            CSUIItemInfo.instance.m_HaveAction = true;

        // The panel count is shared by all cards and limits their total; the card count is what
        // this card submits.
        m_UIStoreHouseEatExpPanel.EatCount++;
        m_EatCountValue++;
        m_EatCount.text = "x" + m_EatCountValue;

        m_ExpBar.transform.localPosition = m_ExpBG.transform.localPosition;
        m_ExpBar.gameObject.SetActive(true);
        m_AddExp.SetActive(true);
        m_RoleCircle.transform.localPosition = Vector3.zero;
        m_RoleCircle.gameObject.SetActive(true);
        m_ExpNowValue.gameObject.SetActive(false);
        // 动画队列防止杂乱，播动画删动画 begin
        for (int i = 0; i < m_Tweeners.Count; ++i)
            m_Tweeners[i].Kill();
        m_Tweeners.Clear();

        m_PacketRoleInfo.Exp = m_CharacterRealExp;
        m_PacketRoleInfo.LV = m_CharacterRealLevel;
        m_CharacterLevel.text = Localization.Get("LvText") + ":" + m_PacketRoleInfo.LV;

        int tempLevelupExp = CSDatabase.instance.GetRoleExp(m_PacketRoleInfo.LV);
        m_ExpNowValue.text = m_PacketRoleInfo.Exp + "/" + tempLevelupExp;
        float tempPercent = (float)m_CharacterRealExp / (float)tempLevelupExp;
        if (tempPercent <= 0)
        {
        }
        else
        {
            if (tempPercent >= 1) tempPercent = 1;
            m_ExpBar.width = (int)(tempPercent * m_ExpBarTotalLength);
        }

        Tweener tempTweener = null;
        // 当前经验加上道具到获得的经验，结果：可能有的升级
        int tempNewValue = m_PacketRoleInfo.Exp + m_UIStoreHouseEatExpPanel.UsingItem.m_effectValue;

        // Example with threshold 100 at level 3, experience 50, item effect 300, cap 10: 350 ≥
        // 100, so the remainder is 250 and one level is counted; at level 4 (threshold 120) 250 ≥
        // 120 leaves 130 and two levels; at level 5 (threshold 150) 130 < 150 stops, giving level
        // 5 with 130/150.
        if (tempNewValue >= tempLevelupExp && m_PacketRoleInfo.LV < CSDataCenter.m_PKHallRoad.LV)   // 能升级，策划要求不能超过主角等级
        {
            int tempLevelUpCount = 1;
            int tempRemainExp = tempNewValue - tempLevelupExp;
            int tempLv = m_PacketRoleInfo.LV;
            while (true)
            {
                ++tempLv;
                tempLevelupExp = CSDatabase.instance.GetRoleExp(tempLv);															
                if (tempRemainExp >= tempLevelupExp)
                {
                    if (tempLv < CSDataCenter.m_PKHallRoad.LV)
                    {
                        tempRemainExp -= tempLevelupExp;
                        tempLevelUpCount++;
                    }
                    else
                    {
                        // On reaching the cap level the loop ends with a full bar there:
                        // experience is set to that level's threshold and not counted as another
                        // level.
                        tempRemainExp = tempLevelupExp;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            // 升所有的级
            for (int i = 0; i < tempLevelUpCount; ++i)
            {
                // Declared inside the loop so each closure keeps its own level number for the
                // label.
                int tempToLevel = m_PacketRoleInfo.LV + i + 1;
                // Each level-up fills the bar over 0.1 s, one after another, then resets it to
                // width 1 and shows the next level.
                tempTweener = HOTween.To(m_ExpBar, 0.1f, new TweenParms()
                    .Prop("width", (int)m_ExpBarTotalLength)
                    .Ease(EaseType.Linear)
                    .Delay(i * 0.1f)
                    .OnComplete(() =>
                    {
                        m_ExpBar.width = 1;
                        m_CharacterLevel.text = Localization.Get("LvText") + ":" + tempToLevel;
                    })
                    .AutoKill(true));
                m_Tweeners.Add(tempTweener);
            }
            // 最后到达需要的经验值
            float tendNeedExpPercent = (float)tempRemainExp / (float)tempLevelupExp;
            // The last tween starts just after the level-up fills and commits the new level and
            // remaining experience to the shared record only when it completes.
            tempTweener = HOTween.To(m_ExpBar, 0.2f, new TweenParms()
                .Prop("width", (int)(tendNeedExpPercent * m_ExpBarTotalLength))
                .Ease(EaseType.Linear)
                .Delay(tempLevelUpCount * 0.1f + 0.03f)
                .OnComplete(() =>
                {
                    m_ExpNowValue.gameObject.SetActive(true);
                    m_AddExp.SetActive(false);
                    // 升级完成后，显示升级后的经验和等级
                    m_PacketRoleInfo.LV += tempLevelUpCount;
                    m_CharacterLevel.text = Localization.Get("LvText") + ":" + m_PacketRoleInfo.LV;
                    m_PacketRoleInfo.Exp = tempRemainExp;
                    m_RoleCircle.gameObject.SetActive(false);
                    m_RoleCircle.transform.localPosition = Vector3.zero;
                    m_ExpBar.transform.localPosition = m_ExpBG.transform.localPosition;
                })
                .AutoKill(true));
            m_Tweeners.Add(tempTweener);
            m_ExpNowValue.text = tempRemainExp + "/" + tempLevelupExp;
            // Set at once so the next click, even mid-animation, starts from the final level and
            // experience.
            m_CharacterRealLevel = m_PacketRoleInfo.LV + tempLevelUpCount;
            m_CharacterRealExp = tempRemainExp;
        }
        else
        {
            m_ExpBar.gameObject.SetActive(true);
            // Below the cap any gain without a level-up stays under the threshold; at the cap it
            // is clamped to the threshold, which makes the bar full and blocks further eats.
            if (tempNewValue >= tempLevelupExp)
                tempNewValue = tempLevelupExp;
            float tempPercent1 = (float)tempNewValue / (float)tempLevelupExp;
            tempTweener = HOTween.To(m_ExpBar, 0.2f, new TweenParms()
                .Prop("width", (int)(tempPercent1 * m_ExpBarTotalLength))
                .Ease(EaseType.Linear)
                .OnComplete(() =>
                {
                    m_ExpNowValue.gameObject.SetActive(true);
                    m_AddExp.SetActive(false);
                    m_PacketRoleInfo.Exp = tempNewValue;
                    m_RoleCircle.gameObject.SetActive(false);
                    m_ExpBar.transform.localPosition = m_ExpBG.transform.localPosition;
                })
                .AutoKill(true));
            m_Tweeners.Add(tempTweener);
            m_ExpNowValue.text = tempNewValue + "/" + tempLevelupExp;
            m_CharacterRealExp = tempNewValue;
        }
    }

    public void EatExpToRole(Action DoEatCallBack)
    {
        m_DoEatCallBack = DoEatCallBack;
        // With nothing eaten on this card the panel is told to continue straight away.
        if (m_EatCountValue <= 0)
        {
            m_DoEatCallBack();
            return;
        }
        
        if (CSUIItemInfo.instance != null)
        {
            Hashtable tempOffLineParams = null;
            // 离线数据存储数据表
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                tempOffLineParams = new Hashtable();
                tempOffLineParams.Add("res", 0);	// 0=使用物品，1=生产
                tempOffLineParams.Add("id", m_UIStoreHouseEatExpPanel.UsingItem.m_id);
                tempOffLineParams.Add("amount", m_EatCountValue);
                tempOffLineParams.Add("role_id", m_PacketRoleInfo.RoleID);
				tempOffLineParams.Add("role_lv", m_CharacterRealLevel);
				tempOffLineParams.Add("role_exp", m_CharacterRealExp);
            }
            // The static callback is set before UseItem so the reply reaches this card;
            // UseItemCallback clears it again.
            CSUIItemInfo.s_UseItemCallback = UseItemCallback;
            CSUIItemInfo.instance.UseItem(m_UIStoreHouseEatExpPanel.UsingItem.m_id, m_EatCountValue, m_PacketRoleInfo.RoleID, tempOffLineParams);
        }
        else
        {
            // Nothing can be submitted without the item screen: the card gives up as on a failed reply.
            UseItemCallback(false);
        }
    }

    /// <summary>
    /// Resets this card's count and, after a failure, rolls the shared record back to the SetRole
    /// snapshot; SetRole then redraws from the record and takes a new snapshot before the panel
    /// continues.
    /// </summary>
    void UseItemCallback(bool IsSuccess)
    {
        m_EatCountValue = 0;
        m_EatCount.text = string.Empty;
        // 失败了返回之前的等级和经验
        if (!IsSuccess)
        {
            m_PacketRoleInfo.LV = m_InitLv;
            m_PacketRoleInfo.Exp = m_InitExp;
        }

        SetRole(m_RoleInfo);
        CSUIItemInfo.s_UseItemCallback = null;
        m_DoEatCallBack();
    }
}
