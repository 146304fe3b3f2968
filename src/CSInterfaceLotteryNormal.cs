/*
 * Shows the gacha detail view for a Normal or Virtual draw type. The banner comes from the data
 * center's cached event images, or is downloaded into that cache when missing. OpenItemInfo builds
 * the reward lists by instantiating item prefabs into scroll views. Clear destroys those items on
 * disable and before every rebuild, so repeated openings do not pile them up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceLotteryNormal : CSInterfaceLotteryBase
{
	[SerializeField]
	private CSInterfaceLottery.LotteryType	m_Type;
	[SerializeField]
	private GameObject						m_ItemPrefab;
	[SerializeField]
	private UIScrollView					m_ItemScrollView_1;
	[SerializeField]
	private UIScrollView					m_ItemScrollView_2;
	[SerializeField]
	private GameObject						m_ItemDetial;
	[SerializeField]
	private UILabel							m_Descript;
	[SerializeField]
	private UI2DSprite						m_Banner;

	/// <summary>
	/// Parallel lists: the instantiated item objects, and their CSItemObject components in the same
	/// order.
	/// </summary>
	private ArrayList						m_ItemArray			= new ArrayList();
	private ArrayList						m_ScriptItemArray	= new ArrayList();

	void OnDisable()
	{
		Clear();
	}

	void OnDestroy()
	{
		if(!CSGameApplication.isQuitting)
			CSMessageItem.s_instance.OverItem(null);
	}

	private void Clear()
	{
		if(m_ItemArray != null)
		{
			foreach (GameObject _item in m_ItemArray)
				GameObject.Destroy(_item);
			m_ItemArray.Clear();
		}
		m_ScriptItemArray.Clear();
	}

	//抽普通牌
	private void UpdateItemNormal()
	{
		Clear();
		int _idx = 0;
		foreach (string _itemArrayOne in CSDataCenter.s_instance.m_LotteryItemArrayNormal.RewardOne)
		{
			GameObject _item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			_item.transform.parent = m_ItemScrollView_1.transform;
			_item.transform.localScale = Vector3.one * 0.8f;
			// The x slot is Count % 5 and the y slot is Count / 5, giving a five-wide grid with 90
			// spacing; the eighth item (Count 7) lands at (180, -90).
			float _row = m_ItemArray.Count % 5;
			float _col = Mathf.Floor(m_ItemArray.Count / 5);
			_item.transform.localPosition = new Vector3(_row * 90f, _col * -90f, 0f);
			m_ItemArray.Add(_item);

			CSItemObject _csItem = _item.gameObject.GetComponentInChildren<CSItemObject>();
			_csItem.m_ShowInit = true;
			_csItem.SetData(_itemArrayOne, 1, CSInterfaceLotteryMessageChoice.s_instance.OverItem);
			m_ScriptItemArray.Add(_csItem);
			// m_Index is the item's position across every list built in this call.
			_csItem.m_Index = _idx;
			++_idx;

		}
		m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayNormal.GachaTxt;

		foreach(CSItemObject _csItem in m_ScriptItemArray)
		{
			_csItem.m_EffectFrame.gameObject.SetActive(false);
		}
		CSInterfaceLotteryMessageChoice.s_instance.OpenGetFree(false);

		m_ItemScrollView_1.ResetPosition();

		++_idx;
	}

	//抽樂園牌
	private void UpdateItemVirtual()
	{
		Clear();
		//Title Name請
		string _titleName = Localization.Get("GachaRareItemTen");
		UILabel _title = m_ItemDetial.transform.Find("Title1").GetComponent<UILabel>();
		_title.text = _titleName;

		int _idx = 0;
		foreach (string _itemArrayOne in CSDataCenter.s_instance.m_LotteryItemArrayVirtual.RewardOne)
		{
			
			GameObject _item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			_item.transform.parent = m_ItemScrollView_1.transform;
			_item.transform.localScale = Vector3.one * 0.8f;
			// RewardOne lies in a single row, one 90-unit step per item.
			float _col = (float)m_ItemArray.Count;
			_item.transform.localPosition = new Vector3(_col * 90f, 0f, 0f);
			m_ItemArray.Add(_item);

			CSItemObject _csItem = _item.gameObject.GetComponentInChildren<CSItemObject>();
			_csItem.m_ShowInit = true;
			_csItem.SetData(_itemArrayOne, 1, CSInterfaceLotteryMessageChoice.s_instance.OverItem);
			m_ScriptItemArray.Add(_csItem);
			_csItem.m_Index = _idx;
			++_idx;
			
		}

		foreach (string _itemArrayTwo in CSDataCenter.s_instance.m_LotteryItemArrayVirtual.RewardTen)
		{

			GameObject _item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			_item.transform.parent = m_ItemScrollView_2.transform;
			_item.transform.localScale = Vector3.one * 0.8f;
			// The running count includes the RewardOne items, so subtracting 6 puts the first
			// RewardTen item at x 0 only when RewardOne held six entries.
			float _col = (float)(m_ItemArray.Count - 6);
			_item.transform.localPosition = new Vector3(_col * 90f, 0f, 0f);
			m_ItemArray.Add(_item);

			CSItemObject _csItem = _item.gameObject.GetComponentInChildren<CSItemObject>();
			_csItem.m_ShowInit = true;
			_csItem.SetData(_itemArrayTwo, 1, CSInterfaceLotteryMessageChoice.s_instance.OverItem);
			m_ScriptItemArray.Add(_csItem);
			_csItem.m_Index = _idx;
			++_idx;

		}
		m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayVirtual.GachaTxt;

		foreach(CSItemObject _csItem in m_ScriptItemArray)
		{
			_csItem.m_EffectFrame.gameObject.SetActive(false);
		}
		CSInterfaceLotteryMessageChoice.s_instance.OpenGetFree(false);

		m_ItemScrollView_1.ResetPosition();
		m_ItemScrollView_2.ResetPosition();

		++_idx;
	}

	/// <summary>
	/// Returns early while inactive, because Unity cannot start a coroutine on an inactive object;
	/// index 0 is the Normal image and 1 the Virtual one.
	/// </summary>
	public override void UpdateOnce()
	{
		if (!gameObject.activeSelf)
			return;

		//已有圖片時直接從DataCenter撈資料，避免重新下載
		if(m_Type == CSInterfaceLottery.LotteryType.Normal)
		{
			if(CSDataCenter.s_instance.m_GachaEventImage[0] != null)
			{
				m_Banner.sprite2D = CSDataCenter.s_instance.m_GachaEventImage[0];
			}
			else
			{
				StartCoroutine(DownloadImage(0));
			}
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Virtual)
		{
			if(CSDataCenter.s_instance.m_GachaEventImage[1] != null)
			{
				m_Banner.sprite2D = CSDataCenter.s_instance.m_GachaEventImage[1];
			}
			else
			{
				StartCoroutine(DownloadImage(1));
			}
		}
	}

	/// <summary>
	/// Unlike UpdateOnce, this always downloads, even when a cached image exists.
	/// </summary>
	public override void UpdateBanner()
	{
		if (!gameObject.activeSelf)
			return;

		if(m_Type == CSInterfaceLottery.LotteryType.Normal)
		{
			StartCoroutine(DownloadImage(0));
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Virtual)
		{
			StartCoroutine(DownloadImage(1));
		}
	}

	/// <summary>
	/// Waits for the data center to fetch image set _type + 1, then reads the cached slot _type.
	/// </summary>
	public IEnumerator DownloadImage(int _type)
	{
		yield return StartCoroutine(CSDataCenter.s_instance.GetImages((_type + 1)));
		m_Banner.sprite2D = CSDataCenter.s_instance.m_GachaEventImage[_type];
	}

	public override void OpenItemInfo()
	{
		m_ItemDetial.SetActive(true);
		CSUIsManager.s_SetChildList(m_ItemDetial, true);
		if(m_Type == CSInterfaceLottery.LotteryType.Normal)
		{
			UpdateItemNormal();
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Virtual)
		{
			UpdateItemVirtual();
		}
	}

	public override void CloseItemInfo()
	{
		m_ItemDetial.SetActive (false);
		CSUIsManager.s_SetChildList(m_ItemDetial, false);
	}
}
