/*
 * Shows one reward entry: a coin sprite for the three currency types, or a CSItemObject for
 * anything else, with the amount label set either way. HideLine hides the separator line.
 */
using System;
using UnityEngine;

public class CSInterfacePVP_RewardItem : MonoBehaviour
{
	public enum Type { PVP_Coin_General = 1, PVP_Coin_Virtual = 2, PVP_Coin_PVP = 3, PVP_Item = 4 }	// the Type of SetData
	[SerializeField]
	private UILabel m_ItemAmount;
	[SerializeField]
	private UISprite m_Coin;
	[SerializeField]
	private UISprite m_Line;
	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private GameObject m_ItemObjectAttach;
	private CSItemObject m_ItemObject;

	public void SetData(int Type, string ID, int Amount)
	{
		base.gameObject.SetActive(true);
		// The item object is created on the first call and reused by later calls.
		if (this.m_ItemObject == null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			gameObject.transform.parent = this.m_ItemObjectAttach.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			this.m_ItemObject = gameObject.gameObject.GetComponentInChildren<CSItemObject>();
		}
		// Types 1, 2 and 3 match the coin members of Type. Every other value, not only 4, takes
		// the item branch, which passes ID and Amount to the item object.
		if (Type == 1)
		{
			this.m_Coin.gameObject.SetActive(true);
			this.m_Coin.spriteName = "UI_Icon_Coin";
			this.m_ItemObject.gameObject.SetActive(false);
		}
		else if (Type == 2)
		{
			this.m_Coin.gameObject.SetActive(true);
			this.m_Coin.spriteName = "UI_Icon_Cash";
			this.m_ItemObject.gameObject.SetActive(false);
		}
		else if (Type == 3)
		{
			this.m_Coin.gameObject.SetActive(true);
			this.m_Coin.spriteName = "UI_Icon_PVPC";
			this.m_ItemObject.gameObject.SetActive(false);
		}
		else
		{
			this.m_Coin.gameObject.SetActive(false);
			this.m_ItemObject.gameObject.SetActive(true);
			this.m_ItemObject.m_ShowInit = true;
			this.m_ItemObject.SetData(ID, Amount, null, null, false, false, true);
		}
		// The amount label is set for every type, e.g. Amount 5 shows "x 5".
		this.m_ItemAmount.text = "x " + Amount.ToString();
	}

	public void HideLine()
	{
		this.m_Line.gameObject.SetActive(false);
	}
}
