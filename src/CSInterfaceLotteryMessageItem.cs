/*
 * Shows the outcome of a gacha draw. ShowItemPanel plays an exploding card texture, records the
 * rewards, and then either shows one reward in the normal or rare panel, or starts AniTest to
 * present each S or A reward in turn before showing the multi-draw grid. When the final effect
 * ends, PlayEnd shows the result buttons and sets the currency icon. Meanwhile FixedUpdate keeps
 * the retry content and price in step with the source item's free state. ClickAgain replays the
 * type, times, cost entry and source item that ShowItemPanel stored, so a draw must be shown
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CSInterfaceLotteryMessageItem : MonoBehaviour
{
	public UIPanel m_Panel;

	[SerializeField]
	private CSInterfaceLottery		 	m_InterfaceLottery;
	[SerializeField]
	private UISprite		 			m_GachaIcon;
	[SerializeField]
	private CSPlayEffect	 			m_Effect;

	[SerializeField]
	private GameObject					m_ItemPanel;
	private CSItemObject				m_Item;
	[SerializeField]
	private GameObject					m_ItemAttach;
	/// <summary>
	/// Three entries, as in m_RareItemButton: PlayEnd shows either the first two or only the third,
	/// and CloseButton hides all of them.
	/// </summary>
	[SerializeField]
	private GameObject[]			 	m_ItemButton;
	[SerializeField]
	private float						m_ItemLastEffectTime;
	/// <summary>
	/// Index 0 is shown while the source item's state is Free and index 1 otherwise; the multi and
	/// rare arrays use the same layout.
	/// </summary>
	[SerializeField]
	private GameObject[]			 	m_ItemButtonAgainContent;
	[SerializeField]
	private UISprite		 			m_ItemButtonAgainIcon;
	[SerializeField]
	private UILabel		 				m_ItemButtonAgainCoin;

	[SerializeField]
	private GameObject					m_MultiItemPanel;
	/// <summary>
	/// Slot i is rebuilt on attach point i each multi draw, so a draw can fill at most ten slots
	/// and no more than m_MultiItemAttach holds.
	/// </summary>
	private CSItemObject[]				m_MultiItem		 	= new CSItemObject[10]; //抽10個，動態生成UI方便調位置
	[SerializeField]
	private GameObject[]				m_MultiItemAttach;
	[SerializeField]
	private GameObject[]			 	m_MultiItemButton;
	[SerializeField]
	private float						m_MultiItemLastEffectTime;
	[SerializeField]
	private GameObject[]			 	m_MultiItemButtonAgainContent;
	[SerializeField]
	private UISprite		 			m_MultiItemButtonAgainIcon;
	[SerializeField]
	private UILabel		 				m_MultiItemButtonAgainCoin;

	[SerializeField]
	private GameObject					m_RareItemPanel;
	private CSItemObject				m_RareItem;
	[SerializeField]
	private GameObject					m_RareItemAttach;
	[SerializeField]
	private GameObject[]			 	m_RareItemButton;
	[SerializeField]
	private float						m_RareItemLastEffectTime;
	[SerializeField]
	private GameObject[]			 	m_RareItemButtonAgainContent;
	[SerializeField]
	private UISprite		 			m_RareItemButtonAgainIcon;
	[SerializeField]
	private UILabel		 				m_RareItemButtonAgainCoin;

	[SerializeField]
	private GameObject					m_RareMultiItemPanel;
	private CSItemObject				m_RareMultiItem;
	[SerializeField]
	private GameObject					m_RareMultiItemAttach;
	[SerializeField]
	private float						m_RareMultiItemLastEffectTime;

	[SerializeField]
	private GameObject					m_ItemPrefab;

	/// <summary>
	/// Indexed by draw type in ShowItemPanel: Normal 0, Virtual 1, Choice 2, Cosplay 3.
	/// </summary>
	[SerializeField]
	private Texture[]					m_GachaTexture;
	[SerializeField]
	private GameObject					m_ExplodPlane;
	[SerializeField]
	private CSExploderObjects			m_ExplodObject;

	/// <summary>
	/// Holds m_ItemLastEffectTime for one reward or m_MultiItemLastEffectTime for several, and
	/// becomes the end time of the final m_Effect.Play.
	/// </summary>
	private float						m_LastEffectTime;
	private CSInterfaceLottery.LotteryType 		m_Type;
	private CSInterfaceLottery.LotteryTimes 	m_Times;
	private CSDatabase.CSCostData				m_CostData;
	private CSInterfaceLotteryItem				m_InterfaceLotteryItem;

	void Start()
	{
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		//如果是正常遊戲的中間離開狀況，不管是離開刷新或是做別的事則不顯示
		if(! CSGameApplication.isQuitting)
		{
			CSMessageItem.s_instance.OnMessageHide ();
		}
	}

	/// <summary>
	/// Runs every physics step, so the retry content flips as soon as the source item's state
	/// changes; with no source item nothing is touched.
	/// </summary>
	void FixedUpdate()
	{
		// 顯示按鈕的內容
		if(m_InterfaceLotteryItem != null)
		{
			if(m_InterfaceLotteryItem.m_State == LotteryState.Free)
			{
				m_ItemButtonAgainContent[0].SetActive(true);
				m_ItemButtonAgainContent[1].SetActive(false);
				m_MultiItemButtonAgainContent[0].SetActive(true);
				m_MultiItemButtonAgainContent[1].SetActive(false);
				m_RareItemButtonAgainContent[0].SetActive(true);
				m_RareItemButtonAgainContent[1].SetActive(false);
			}
			else
			{
				m_ItemButtonAgainContent[0].SetActive(false);
				m_ItemButtonAgainContent[1].SetActive(true);
				m_MultiItemButtonAgainContent[0].SetActive(false);
				m_MultiItemButtonAgainContent[1].SetActive(true);
				m_RareItemButtonAgainContent[0].SetActive(false);
				m_RareItemButtonAgainContent[1].SetActive(true);
				// Prices are written only when a cost entry exists; otherwise the labels keep the
				// blank text PlayEnd sets.
				if(m_CostData != null)
				{
					m_ItemButtonAgainCoin.text		 = m_CostData.m_Cost.ToString();
					m_RareItemButtonAgainCoin.text	 = m_CostData.m_Cost.ToString();
					m_MultiItemButtonAgainCoin.text	 = m_CostData.m_Cost.ToString();
				}
			}
		}
	}

	/// <summary>
	/// Data holds CSDatabase.RewardInfo entries; an empty list returns before anything changes,
	/// leaving the previous type, times and cost entry in place.
	/// </summary>
	public void ShowItemPanel(CSInterfaceLottery.LotteryType Type, CSInterfaceLottery.LotteryTimes Times, ArrayList Data, CSInterfaceLotteryItem InterfaceLotteryItem)
	{
		//假如當值為空,並不開啟視窗
		if (Data.Count == 0)
			return;

		CSUIsManager.s_SetChildList(gameObject, true);

		//Exploder效果, 必須以Instatiate才能確保每張圖重新抓取
		GameObject exploadPlane = Instantiate(m_ExplodPlane) as GameObject;
		// The clone copies the template's parent and local transform so it appears exactly where
		// the template sits.
		exploadPlane.transform.parent 		  = m_ExplodPlane.transform.parent;
		exploadPlane.transform.localPosition  = m_ExplodPlane.transform.localPosition;
		exploadPlane.transform.localScale     = m_ExplodPlane.transform.localScale;
		exploadPlane.transform.localRotation  = m_ExplodPlane.transform.localRotation;
		m_ExplodObject.m_GO 	  			= exploadPlane;
		//SetTexture
		switch(Type)
		{
		case CSInterfaceLottery.LotteryType.Normal:
			exploadPlane.GetComponent<Renderer>().material.mainTexture  		= m_GachaTexture[0];
			//Cost
			if(Times == CSInterfaceLottery.LotteryTimes.One)
			{
				m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 0);
			}
			else if(Times == CSInterfaceLottery.LotteryTimes.Ten)
			{
				m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 1);
			}
			break;
		case CSInterfaceLottery.LotteryType.Choice:
			exploadPlane.GetComponent<Renderer>().material.mainTexture  		= m_GachaTexture[2];
			//Cost
			if(Times == CSInterfaceLottery.LotteryTimes.One)
			{
				m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Choice, 0);
			}
			break;
		case CSInterfaceLottery.LotteryType.Cosplay:
			exploadPlane.GetComponent<Renderer>().material.mainTexture  		= m_GachaTexture[3];
			//Cost
			if(Times == CSInterfaceLottery.LotteryTimes.One)
			{
				m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Choice, 1);
			}
			break;
		case CSInterfaceLottery.LotteryType.Virtual:
			exploadPlane.GetComponent<Renderer>().material.mainTexture  		= m_GachaTexture[1];
			//Cost
			if(Times == CSInterfaceLottery.LotteryTimes.One)
			{
				m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Virtual, 0);
			}
			else if(Times == CSInterfaceLottery.LotteryTimes.Ten)
			{
				m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Virtual, 1);
			}
			break;
		}
		exploadPlane.SetActive(true);
		m_ExplodObject.Boooooom();

		//存取當下的抽單次十次
		m_Type 					= Type;
		m_Times 				= Times;
		m_InterfaceLotteryItem	= InterfaceLotteryItem;

		//載入視窗
		m_Panel.gameObject.SetActive(true);
		m_LastEffectTime = 0f;
		#region 若當值只有一個則一個一個攤開,多個的話則置於牌堆
		CSDatabase.RewardInfo _info;
		// A single reward of rarity S or A goes to the rare panel with its highlight; any other
		// rarity, or no inventory record, goes to the normal panel.
		if (Data.Count == 1)
		{
			m_MultiItemPanel.SetActive(false);
			m_RareMultiItemPanel.SetActive(false);
			_info = Data[0] as CSDatabase.RewardInfo;
			// The reward is stored before the inventory lookup below reads its rarity.
			CSDatabase.instance.SetItemData(_info.m_ID, _info.m_Amount);

			CSDatabase.InventoryInfo totalAbilityScore = CSDatabase.instance.GetInventoryInfoById(_info.m_ID);
			if(totalAbilityScore != null)
			{
				if(totalAbilityScore.m_Rare == "S" || totalAbilityScore.m_Rare == "A")
				{
					m_ItemPanel.SetActive(false);
					m_RareItem = SetSingleItem(_info, m_RareItem, m_RareItemAttach);
					m_RareItem.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
					m_RareItem.m_ShowRareEffect.SetActive(true);
				}
				else
				{
					m_RareItemPanel.SetActive(false);
					m_Item = SetSingleItem(_info, m_Item, m_ItemAttach);
					m_Item.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				}
			}
			else
			{
				m_RareItemPanel.SetActive(false);
				m_Item = SetSingleItem(_info, m_Item, m_ItemAttach);
				m_Item.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
			}

			m_LastEffectTime = m_ItemLastEffectTime;
			// PlayEnd runs when this effect ends and shows the buttons.
			m_Effect.Play(PlayEnd, EndTime: m_LastEffectTime);
		}
		else
		{
			// The grid stays hidden too; AniTest turns it on only after the rare rewards have been
			// shown.
			m_ItemPanel.SetActive(false);
			m_RareItemPanel.SetActive(false);
			m_MultiItemPanel.SetActive(false);

			for (int i = 0; i < Data.Count; i++)
			{
				_info = Data[i] as CSDatabase.RewardInfo;
				CSDatabase.instance.SetItemData(_info.m_ID, _info.m_Amount);
			}

			//------先找出有S的之後再找出A的----------
			ArrayList allList = new ArrayList();
			// The three passes build a copy ordered S, then A, then everything else including
			// rewards with no record, each group keeping Data's order; Data [B, S1, A, S2] becomes
			// [S1, S2, A, B] with nowSAndAAmount 3.
			int nowSAndAAmount = 0;
			for (int i = 0; i < Data.Count; i++)
			{
				_info = Data[i] as CSDatabase.RewardInfo;
				CSDatabase.InventoryInfo totalAbilityScore = CSDatabase.instance.GetInventoryInfoById(_info.m_ID);
				if( totalAbilityScore != null)
				{
					if(totalAbilityScore.m_Rare == "S")
					{
						allList.Add(_info);
						nowSAndAAmount++;
					}
				}
			}
			for (int i = 0; i < Data.Count; i++)
			{
				_info = Data[i] as CSDatabase.RewardInfo;
				CSDatabase.InventoryInfo totalAbilityScore = CSDatabase.instance.GetInventoryInfoById(_info.m_ID);
				if( totalAbilityScore != null)
				{
					if(totalAbilityScore.m_Rare == "A")
					{
						allList.Add(_info);
						nowSAndAAmount++;
					}
				}
			}
			for (int i = 0; i < Data.Count; i++)
			{
				_info = Data[i] as CSDatabase.RewardInfo;
				CSDatabase.InventoryInfo totalAbilityScore = CSDatabase.instance.GetInventoryInfoById(_info.m_ID);
				if( totalAbilityScore != null)
				{
					if(totalAbilityScore.m_Rare != "S" && totalAbilityScore.m_Rare != "A")
					{
						allList.Add(_info);
					}
				}
				else
				{
					allList.Add(_info);
				}
			}
			//------先找出有S的之後再找出A的----------

			for (int i = 0; i < Data.Count; i++)
			{
				// The groups split Data exactly, so allList has one entry per Data entry and index
				// i is valid; the first nowSAndAAmount slots are the S and A rewards.
				m_MultiItem[i] = CSItemObject.CloneAndSetObject(m_MultiItem[i], m_ItemPrefab, m_MultiItemAttach[i]);
				_info = allList[i] as CSDatabase.RewardInfo;
				CSItemObject _CSItem = m_MultiItem[i] as CSItemObject;
				_CSItem.ShowNewJigsawNumber(_info, true, CSMessageItem.s_instance.OverItem);

				if(i < nowSAndAAmount)
				{
					_CSItem.m_ShowRareEffect.SetActive(true);
				}else{
					_CSItem.m_ShowRareEffect.SetActive(false);
				}

			}

			m_LastEffectTime = m_MultiItemLastEffectTime;

			StartCoroutine(AniTest(allList, nowSAndAAmount));
		}
		#endregion

		CSUIsManager.s_PanelEffect(m_Panel, true);
	}

	/// <summary>
	/// CloneAndSetObject may return a different object than the one passed in, so callers store the
	/// result back into their field.
	/// </summary>
	private CSItemObject SetSingleItem(CSDatabase.RewardInfo _info, CSItemObject _CSItem, GameObject _AttachItem)
	{
		_CSItem = CSItemObject.CloneAndSetObject(_CSItem, m_ItemPrefab, _AttachItem);
		_CSItem.ShowNewJigsawNumber(_info, true, CSMessageItem.s_instance.OverItem);
		return _CSItem;
	}

	/// <summary>
	/// Shows the first _LoopTimes sorted entries one by one: the first in the rare single panel
	/// with m_Effect, later ones in the rare multi panel with its CSPlayEffectGacha. Each waits its
	/// effect time plus 0.5 s, slides to x -800 over 0.5 s, then waits 0.5 s more; with
	/// m_ItemLastEffectTime 2 the first reward takes 3 s. With _LoopTimes 0, the grid appears at
	/// once.
	/// </summary>
	IEnumerator AniTest(ArrayList _ItemList, int _LoopTimes)
	{
		m_RareMultiItemPanel.SetActive(true);
		CSPlayEffectGacha _effect = m_RareMultiItemPanel.GetComponent<CSPlayEffectGacha>();
		for(int i = 0; i < _LoopTimes; ++i)
		{
			CSDatabase.RewardInfo _info = _ItemList[i] as CSDatabase.RewardInfo;
			if(i == 0)
			{
				m_RareItemPanel.SetActive(true);
				m_RareMultiItemPanel.SetActive(false);

				m_RareItem = SetSingleItem(_info, m_RareItem, m_RareItemAttach);
				m_RareItem.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				m_RareItem.m_ShowRareEffect.SetActive(true);
				m_RareItemPanel.transform.localPosition = new Vector3(0,0,0);
				m_Effect.Play(EndTime: m_ItemLastEffectTime);
				yield return new WaitForSeconds(m_ItemLastEffectTime + 0.5f);

				TweenPosition.Begin(m_RareItemPanel, 0.5f, new Vector3(-800,0,0));
			}
			else
			{
				m_RareItemPanel.SetActive(false);
				m_RareMultiItemPanel.SetActive(true);

				m_RareMultiItem = SetSingleItem(_info, m_RareMultiItem, m_RareMultiItemAttach);
				m_RareMultiItem.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				m_RareMultiItem.m_ShowRareEffect.SetActive(true);
				m_RareMultiItemPanel.transform.localPosition = new Vector3(0,0,0);
				_effect.Play(EndTime: m_RareMultiItemLastEffectTime);
				yield return new WaitForSeconds(m_RareMultiItemLastEffectTime + 0.5f);

				TweenPosition.Begin(m_RareMultiItemPanel, 0.5f, new Vector3(-800,0,0));
			}

			yield return new WaitForSeconds(0.5f);
		}
		
		// The panels are moved back after the slide-outs so the next draw starts centred.
		m_RareItemPanel.transform.localPosition = new Vector3(0,0,0);
		m_RareMultiItemPanel.transform.localPosition = new Vector3(0,0,0);

		m_RareItemPanel.SetActive(false);
		m_RareMultiItemPanel.SetActive(false);
		m_MultiItemPanel.SetActive(true);
		// Only this final effect carries PlayEnd, so the buttons appear after the grid.
		m_Effect.Play(PlayEnd, EndTime: m_LastEffectTime);
	}

	/// <summary>
	/// When the data center's Choice or Cosplay count has reached six or more for the current type,
	/// the single and rare rows show only their third button instead of the first two.
	/// </summary>
	private void PlayEnd()
	{
		//假如免費次數正在使用則不再顯示
		if((m_Type == CSInterfaceLottery.LotteryType.Choice && CSDataCenter.s_instance.m_LotteryAccTimes_Choice >= 6) || (m_Type == CSInterfaceLottery.LotteryType.Cosplay && CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay >= 6))
		{
			m_ItemButton[0].SetActive(false);
			m_ItemButton[1].SetActive(false);
			m_ItemButton[2].SetActive(true);

			m_RareItemButton[0].SetActive(false);
			m_RareItemButton[1].SetActive(false);
			m_RareItemButton[2].SetActive(true);
		}
		else
		{
			m_ItemButton[0].SetActive(true);
			m_ItemButton[1].SetActive(true);
			m_ItemButton[2].SetActive(false);

			m_RareItemButton[0].SetActive(true);
			m_RareItemButton[1].SetActive(true);
			m_RareItemButton[2].SetActive(false);
		}

		//十抽Button同時亮
		foreach (GameObject itemButton in m_MultiItemButton)
		{
			itemButton.SetActive(true);
		}

		// Normal draws show the coin icon; every other type shows cash.
		switch(m_Type)
		{
		case CSInterfaceLottery.LotteryType.Normal:
			m_ItemButtonAgainIcon.spriteName	= "UI_Icon_Coin";
			m_RareItemButtonAgainIcon.spriteName= "UI_Icon_Coin";
			m_MultiItemButtonAgainIcon.spriteName= "UI_Icon_Coin";
			break;
		case CSInterfaceLottery.LotteryType.Virtual:
		case CSInterfaceLottery.LotteryType.Choice:
		case CSInterfaceLottery.LotteryType.Cosplay:
			m_ItemButtonAgainIcon.spriteName		= "UI_Icon_Cash";
			m_RareItemButtonAgainIcon.spriteName	= "UI_Icon_Cash";
			m_MultiItemButtonAgainIcon.spriteName	= "UI_Icon_Cash";
			break;
		}

		// With no cost entry the price labels are cleared; FixedUpdate writes them only when a cost
		// entry exists and the state is not Free.
		if(m_CostData != null)
		{
		}
		else
		{
			m_ItemButtonAgainCoin.text		= string.Empty;
			m_RareItemButtonAgainCoin.text	= string.Empty;
			m_MultiItemButtonAgainCoin.text	= string.Empty;
		}

		CSTutorialManager.Instance.DoTutorial();
	}

	/// <summary>
	/// All four result panels are re-enabled before the main panel is hidden, so the next
	/// ShowItemPanel starts from a known state and turns off only the panels it does not need.
	/// </summary>
	public void ClickCloseItemPanel()
	{
		//關閉Panel
		m_ItemPanel.SetActive(true);
		m_RareItemPanel.SetActive(true);
		m_MultiItemPanel.SetActive(true);
		m_RareMultiItemPanel.SetActive(true);
		m_Panel.gameObject.SetActive(false);

		CloseButton();
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial();
	}

	/// <summary>
	/// Hides every result button, so they come back only through PlayEnd after the next effect.
	/// </summary>
	public void CloseButton()
	{
		CSUIsManager.s_SetChildList(gameObject, false);

		foreach (GameObject itemButton in m_ItemButton)
		{
			itemButton.SetActive(false);
		}
		foreach (GameObject rareItemButton in m_RareItemButton)
		{
			rareItemButton.SetActive(false);
		}
		foreach (GameObject multiItemButton in m_MultiItemButton)
		{
			multiItemButton.SetActive(false);
		}
	}

	/// <summary>
	/// Relies on the type, times, cost entry and source item stored by the last ShowItemPanel.
	/// </summary>
	public void ClickAgain()
	{
		ClickCloseItemPanel();
		m_InterfaceLottery.Lottery(m_Type, m_Times, m_CostData, m_InterfaceLotteryItem);
	}
}
