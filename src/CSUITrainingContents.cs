/*
 * Runs a training panel that slides in and builds a scrollable list of training items, either
 * ability properties or base skills. It shows a sliding hint box and refreshes a points label
 * every frame from CSDataCenter data. Learning a property and buying points are request/response
 * round trips: the wait overlay is shown on send, and the handlers subscribed in OnEnable hide it,
 * then report an error or apply the returned values. When there is no connection, requests carry a
 * prebuilt Hashtable with "res" set to 0 in place of a server reply. The static instance refers to
 * the last awakened component and is cleared only by that same component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
public class CSUITrainingContents : MonoBehaviour
{
    [SerializeField]
    GameObject m_trainigItemAbility = null;
    [SerializeField]
    GameObject m_trainigItemSkill = null;
    [SerializeField]
    Transform m_contents = null;
    [SerializeField]
    GameObject BaseSkillPointCountingObject = null;
    [SerializeField]
    GameObject BuyBaseSkillPointObject = null;
    [SerializeField]
    UILabel m_skillPoints = null;
    [SerializeField]
    UIPanel m_listPanel = null;
    [SerializeField]
    UIScrollView m_ListPanelScrollView = null;
    [SerializeField]
    Vector3 m_basePos = Vector3.zero;
    [SerializeField]
    Vector2 m_offset = Vector2.zero;
    [SerializeField]
    UIPanel m_hints = null;
    [SerializeField]
    Transform m_HintsContentTransform = null;
    [SerializeField]
    UILabel m_hintsTitle = null;
    [SerializeField]
    UILabel m_hintsDescription = null;
    [SerializeField]
    UILabel m_hintsDescription1 = null;

    /// <summary>
    /// Holds the items built by the last CreateItems call; each call destroys and rebuilds them, so
    /// a list index equals the row index used for positioning.
    /// </summary>
    List<CSUITrainingItem> m_items = new List<CSUITrainingItem>();
    UIScrollView m_scrollView = null;
    /// <summary>
    /// Resting local position of m_contents, captured in Awake; BringPanel and DropPanel slide
    /// between it and a point 650 units to its right.
    /// </summary>
    Vector3 m_orgPos = Vector3.zero;
    /// <summary>
    /// Set by SendLearnBasePointToServer and invoked only on a zero-error ConfigurationPtS2C
    /// response; a second send before the response replaces it.
    /// </summary>
    System.Action m_CallLearnPointback = null;

    /// <summary>
    /// Reused for every learn request: init() is called first, then exactly one property matching
    /// the requested code is incremented.
    /// </summary>
    CSPropertyValue m_LearnPropertyValue = new CSPropertyValue();

    static public CSUITrainingContents instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Requires m_contents, m_listPanel and m_hints to be assigned, and m_listPanel must carry a
    /// UIScrollView; hints start hidden.
    /// </summary>
    void Awake()
    {
        instance = this;
        m_orgPos = m_contents.localPosition;
        m_scrollView = m_listPanel.GetComponent<UIScrollView>();
        m_hints.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame so the recovery countdown text keeps ticking.
        RefreshSkillPoint();
    }

    void OnEnable()
    {
        // Handlers exist only while enabled; DropPanel disables the object at the end of its
        // slide, so replies arriving after that are not handled here.
        BuyTPS2C.onRespond += BuyBaseTrainPointResponse; 
        ConfigurationPtS2C.onRespond += ConfigurationRolePropResult;
    }

    void OnDisable()
    {
        BuyTPS2C.onRespond -= BuyBaseTrainPointResponse;
        ConfigurationPtS2C.onRespond -= ConfigurationRolePropResult;
    }

    void OnDestroy()
    {      
        //統計用資料
        if (CSUITrainingItem.m_TrainBasePointCount > 0)
        {
            // Flushes the static trained-point counter into interaction stats once, then zeroes it
            // so the next panel counts from zero.
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Training, CSUITrainingItem.m_TrainBasePointCount, CSRoleInteractiveLoc.Null);
            CSUITrainingItem.m_TrainBasePointCount = 0;
        }

        // Guards against clearing a newer instance registered by another component.
        if (instance == this)
        {
            instance = null;
        }
    }

    void CreateItems(CSUITrainingMenu.TrainingType trainingType)
    {
        for (int i = 0; i < m_items.Count; ++i)
        {
            Destroy(m_items[i].gameObject);
        }

        m_items.Clear();
        Resources.UnloadUnusedAssets();

        int index = 0;
        if (trainingType == CSUITrainingMenu.TrainingType.Ability)
        {
            BaseSkillPointCountingObject.SetActive(true);
            // Walks the PropertyCode enum by incrementing from Jab through Defense_Upper
            // inclusive, so every code declared between them gets one ability item, named with the
            // prefab name plus the enum name.
            for (CSDatabase.PropertyCode type = CSDatabase.PropertyCode.Jab; type <= CSDatabase.PropertyCode.Defense_Upper; ++type)
            {
                GameObject item = Instantiate(m_trainigItemAbility) as GameObject;
                item.transform.parent = m_listPanel.transform;
                item.transform.localPosition = m_basePos + new Vector3(m_offset.x, index * m_offset.y);
                item.transform.localScale = Vector3.one;
                item.name = m_trainigItemAbility.name + type.ToString();

                m_items.Add(item.GetComponent<CSUITrainingItem>());
                m_items[index].Init(type);
                index++;
            }
        }
        else
        {
            BaseSkillPointCountingObject.SetActive(false);
            CSDatabase.SkillTable table = CSDatabase.instance.GetSkillTable();
            // Items are created in the table's enumeration order and named with a running index;
            // the index only advances for entries that pass the type filter, so rows stay gapless.
            foreach (KeyValuePair<string, CSDatabase.SkillInfo> pair in table)
            {
                //為基礎技能才顯示
                if (pair.Value.m_type == 1)
                {
                    GameObject item = Instantiate(m_trainigItemSkill) as GameObject;
                    item.transform.parent = m_listPanel.transform;
                    item.transform.localPosition = m_basePos + new Vector3(m_offset.x, index * m_offset.y);
                    item.transform.localScale = Vector3.one;
                    item.name = m_trainigItemSkill.name + index;

                    m_items.Add(item.GetComponent<CSUITrainingItem>());
                    m_items[index].Init(pair.Value);
                    index++;
                }
            }
        }

        // Returns the rebuilt list to its start position.
        m_scrollView.ResetPosition();
    }

    /// <summary>
    /// If the current tutorial step has action 1, it is clicked and advanced first. The hint
    /// content is then placed at x 700 and slid to x 360 at the given posY over 0.5 s with an
    /// overshooting ease.
    /// </summary>
    public void ShowHints(string title, string description, float posY, CSDatabase.PropertyCode property)
    {
        if (CSTutorialManager.Instance.GetNowTutorial() != null && CSTutorialManager.Instance.GetNowTutorial().m_Action == 1)
        {
            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial();
        }

        m_hints.gameObject.SetActive(true);
        m_HintsContentTransform.localPosition = new Vector3(m_HintsContentTransform.localPosition.x, posY);
        m_hintsTitle.text = title;
        m_hintsDescription.text = description;
        // Third label text comes from the key "Attribute_" plus the enum name, e.g.
        // "Attribute_Hook".
        m_hintsDescription1.text = Localization.Get("Attribute_" + property.ToString());
        
        // Stops any running show or hide tween on the same transform so two tweens don't drive it
        // at once.
        HOTween.Kill(m_HintsContentTransform);
        m_HintsContentTransform.localPosition = new Vector3(700f, posY);
        HOTween.To(m_HintsContentTransform.transform, 0.5f,
              new TweenParms()
             .Prop("localPosition", new Vector3(360f, posY))
             .Ease(EaseType.EaseOutBack)
             .AutoKill(true)
             );
    }

    /// <summary>
    /// Applies the same tutorial step check as ShowHints, then slides the hint out to x 700,
    /// keeping its y; the hints object is only deactivated when that tween completes.
    /// </summary>
    public void HideHints()
    {
		if(CSTutorialManager.Instance.GetNowTutorial() != null && CSTutorialManager.Instance.GetNowTutorial().m_Action == 1)
		{
			CSTutorialManager.Instance.Click();
			CSTutorialManager.Instance.DoTutorial();
		}

        HOTween.Kill(m_HintsContentTransform);
        HOTween.To(m_HintsContentTransform.transform, 0.5f,
              new TweenParms()
             .Prop("localPosition", new Vector3(700f, m_HintsContentTransform.localPosition.y))
             .Ease(EaseType.EaseInBack)
             .OnComplete(delegate() { m_hints.gameObject.SetActive(false); })
             .AutoKill(true)
             );
    }

    /// <summary>
    /// Does nothing until m_PKHallRoad exists. At or above the VIP cap, the label shows the amount
    /// plus "AlreadyFull". Otherwise it shows the seconds until the next recovery, PT_Time +
    /// s_RecoveryPointTime - now: with PT_Time 1000, recovery 300 and now 1200, that is 100,
    /// formatted by TimeLongToString.
    /// </summary>
    public void RefreshSkillPoint()
    {
        if (CSDataCenter.m_PKHallRoad == null)
            return;

        if (CSDataCenter.m_PKHallRoad.PT_Amount >= CSDataCenter.s_instance.m_VIP.m_TrainingPointMax)
        {
            BuyBaseSkillPointObject.SetActive(true);
            m_skillPoints.text = Localization.Get("Skill points") + "[39FFFF]" + CSDataCenter.m_PKHallRoad.PT_Amount + "[-]" + Localization.Get("AlreadyFull");
        }
        else
        {
            string hour = string.Empty;
            long second = (CSDataCenter.m_PKHallRoad.PT_Time + CSDataCenter.s_RecoveryPointTime - CSDataCenter.s_instance.GetNowTime());
            hour = CSCommonFunctionScript.TimeLongToString(second, 2);
            BuyBaseSkillPointObject.SetActive(true);
            m_skillPoints.text = Localization.Get("Skill points") + "[39FFFF]" + CSDataCenter.m_PKHallRoad.PT_Amount + "[-](" + hour + ")";
        }
    }

    /// <summary>
    /// The object is activated before items are built and before the tween runs. Content starts 650
    /// units right and moves to m_orgPos over 0.3 s; on completion the scroll view is nudged up one
    /// unit and the tutorial continues.
    /// </summary>
    public void BringPanel(CSUITrainingMenu.TrainingType trainingType)
    {
        gameObject.SetActive(true);
        RefreshSkillPoint();
        CreateItems(trainingType);
        m_contents.localPosition = new Vector3(m_orgPos.x + 650f, m_orgPos.y, m_orgPos.z);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.3f,
              new TweenParms()
             .Prop("localPosition", m_orgPos)
             .Ease(EaseType.Linear)
             .OnComplete(delegate ()
              {
                  m_ListPanelScrollView.MoveRelative(Vector3.up);
                  CSTutorialManager.Instance.DoTutorial();
              })
             .AutoKill(true)
             );
    }
   
    /// <summary>
    /// Shows the wait overlay, then sends a property delta with a single point added; the result
    /// arrives in ConfigurationRolePropResult.
    /// </summary>
    public void SendLearnBasePointToServer(CSDatabase.PropertyCode propertyCode, System.Action Callback)
    {
        m_CallLearnPointback = Callback;
        CSMessageWaitServer.s_instance.SetVisible(true);
        m_LearnPropertyValue.init();


        switch (propertyCode)
        {
            case CSDatabase.PropertyCode.Jab: m_LearnPropertyValue.Jab++; break;
            case CSDatabase.PropertyCode.Hook: m_LearnPropertyValue.Hook++; break;
            case CSDatabase.PropertyCode.Upper: m_LearnPropertyValue.Upper++; break;
            case CSDatabase.PropertyCode.Spirit: m_LearnPropertyValue.Spirit++; break;
            case CSDatabase.PropertyCode.Vigor: m_LearnPropertyValue.Vigor++; break;
            case CSDatabase.PropertyCode.Defense_Jab: m_LearnPropertyValue.Defense_Jab++; break;
            case CSDatabase.PropertyCode.Defense_Hook: m_LearnPropertyValue.Defense_Hook++; break;
            case CSDatabase.PropertyCode.Defense_Upper:m_LearnPropertyValue.Defense_Upper++; break;
        }

        Hashtable parameter = null;

        // Offline, a parameter table with "res" is supplied; online the parameter stays null.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            parameter = new Hashtable();
            parameter.Add("res", "0");
        }

        ConfigurationRolePropC2S.Send(m_LearnPropertyValue, parameter);       
    }
    
	/// <summary>
	/// Always hides the wait overlay; a nonzero error shows the message keyed
	/// "ConfigurationRoleProp_" plus the code for 3 s and skips the stored callback.
	/// </summary>
	public void ConfigurationRolePropResult(int Error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ConfigurationRoleProp_" + Error),3f);
            return;
        }
        m_CallLearnPointback();
    }
    
    /// <summary>
    /// Reverses BringPanel's slide; deactivating at the end also unsubscribes the response handlers
    /// through OnDisable.
    /// </summary>
    public void DropPanel()
    {
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.3f,
              new TweenParms()
             .Prop("localPosition", new Vector3(m_orgPos.x + 650f, m_orgPos.y, m_orgPos.z))
             .Ease(EaseType.Linear)
             .OnComplete(delegate() { gameObject.SetActive(false); })
             .AutoKill(true)
             );
    }

    public void OnHintsClick()
    {
        HideHints();
    }
    
    /// <summary>
    /// Stops silently if cost data or the buy record is missing, and refuses once m_Times reaches
    /// the VIP buy limit. Otherwise "##" in the ask text becomes the colored cost and "##" in the
    /// times text becomes remaining/limit: with limit 5 and 2 buys, "3/5". Confirming calls
    /// YesBuyBaseTrainingPoint.
    /// </summary>
    public void OnBuyBasePointClick()
    {
        CSDatabase.CSCostData Data = CSDatabase.instance.GetCostData(CSDatabase.CostType.TrainingPoint, true);

        if (Data == null)
            return;

        CSDatabase.CSCost database = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);

        if (database == null)
            return;

        if (database.m_Times >= CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"), 3f);
            return;
        }

        string message = Localization.Get("BuyBaseTrainPointAsk");
        message = message.Replace("##", CSMessage.s_Color + Data.m_Cost.ToString() + "[-]");
        string timesString = "(" + Localization.Get("Mes_BuyTimes") + ")";
        timesString = timesString.Replace("##", CSMessage.s_Color + (CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes - database.m_Times) + "/" + CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes + "[-]");

        message = message + "\n" + timesString;

        CSMessageChoose.s_instance.OnMessageDisplay(message, YesBuyBaseTrainingPoint, null, true, 140, string.Empty, string.Empty);
    }

    /// <summary>
    /// Rechecks cost data and virtual coin before sending, since the balance may have changed while
    /// the dialog was open.
    /// </summary>
    void YesBuyBaseTrainingPoint()
    {
        CSDatabase.CSCostData Data = CSDatabase.instance.GetCostData(CSDatabase.CostType.TrainingPoint, true);

        if (Data == null)
            return;

        if (CSDataCenter.m_PKHallRoad.Coin_Virtual < Data.m_Cost)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NotEnoughVirtualMoney"), 3f);
            return;
        }

        CSMessageWaitServer.s_instance.SetVisible(true);

        // Offline, the reply is simulated. next_coin is the cost at index m_Times + 1 if it
        // exists, else at m_Times, else Data.m_Cost: with 3 entries, m_Times 1 or 2 gives index 2,
        // and m_Times 3 gives Data.m_Cost.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            int value = 0;
            CSDatabase.CSCost database = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);

            if (database.m_Times + 1 < database.m_Value.Count)
            {
                value = database.m_Value[database.m_Times + 1].m_Cost;
            }
            else if (database.m_Times < database.m_Value.Count)
            {
                value = database.m_Value[database.m_Times].m_Cost;
            }
            else
            {
                value = Data.m_Cost;
            }

            long networkDelayTime = (long)(Time.realtimeSinceStartup - Time.realtimeSinceStartup);
            long tpTime = CSDataCenter.s_instance.GetNowTime() + networkDelayTime;

            Hashtable parameter = new Hashtable();
            parameter.Add("res", 0);

            parameter.Add("coin", Data.m_Cost);
            parameter.Add("next_coin", value);
            parameter.Add("tp", Data.m_Value);
            // Sent in thousandths and divided by 1000 in the response handler, so PT_Time stays in
            // GetNowTime's unit.
            parameter.Add("tp_time", tpTime * 1000);
            parameter.Add("buy_tp_times", database.m_Times + 1);

            BuyTPC2S.Send(parameter);
        }
        else
            BuyTPC2S.Send(null);
    }

    /// <summary>
    /// Always hides the wait overlay; on success each key is applied only if present. Values are
    /// read via int.Parse or long.Parse on ToString, so a non-numeric value throws.
    /// </summary>
    void BuyBaseTrainPointResponse(int error, Hashtable parameter)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (error != 0)
        {
            if (error == 1015)
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTP_" + error), 3f);    //購買類型[##]已達購買上限(基礎能力)。
            else
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3f);
            return;
        }

        if (parameter.Contains("coin"))
        {
            int stoneCost = int.Parse(parameter["coin"].ToString());

            CSDataCenter.m_PKHallRoad.Coin_Virtual -= stoneCost;

            if (CSInterfaceBasicInfo.s_instance != null)
                CSUIJumpOutNumberPanel.ShowVirtualCoin(-stoneCost);

            if (CSTalkingData.s_instance != null)
                CSTalkingData.s_instance.OnPurchase("BuyTP", stoneCost,1);
        }

        if (parameter.Contains("tp"))
        {
            // Adds the bought points and refreshes the label immediately rather than waiting for
            // the next frame.
            CSDataCenter.m_PKHallRoad.PT_Amount += int.Parse(parameter["tp"].ToString());
            RefreshSkillPoint();
        }

        if (parameter.Contains("tp_time"))
            CSDataCenter.m_PKHallRoad.PT_Time = long.Parse(parameter["tp_time"].ToString()) / 1000;


        // Stores the new buy count and writes next_coin into the cost table, clamping the index to
        // the last entry: with 3 entries and buy_tp_times 5, index 2 is overwritten.
        if (parameter.Contains("next_coin") && parameter.Contains("buy_tp_times"))
        {
            CSDatabase.CSCost database = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);

            if (database != null)
            {
                database.m_Times = int.Parse(parameter["buy_tp_times"].ToString());

                int valueIndex = database.m_Times;

                if (database.m_Times >= database.m_Value.Count)
                    valueIndex = database.m_Value.Count - 1;

                database.m_Value[valueIndex].m_Cost = int.Parse(parameter["next_coin"].ToString());
            }
        }
    }
}
