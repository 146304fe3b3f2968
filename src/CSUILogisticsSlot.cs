/*
 * Shows one equipped logistics item slot, for the type in m_index, read from the PK role data.
 * Refresh either shows the item with a pop-in scale tween or clears the slot. A click unequips
 * through CSUILogisticsEquiped, but only when the slot holds an item.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUILogisticsSlot : MonoBehaviour
{

	[SerializeField] private CSDatabase.LogisticsType	m_index;		//後勤道具種類
	[SerializeField] private UISprite					m_frame;		//圖示外框
	[SerializeField] private CSItemObject				m_itemObject;

	private CSDatabase.LogisticsInfo					m_itemInfo;		//後勤道具資訊
	private Vector3										m_ScaleToSize = Vector3.one;

	void Awake()
	{
		// Captures the scale set in the scene. Refresh tweens back to it after shrinking the slot.
		m_ScaleToSize = this.transform.localScale;
	}

	//更新使用道具  後勤使用的道具依據不同角色展現不同狀態
	public void Refresh()
	{
		if(CSDataCenter.m_PKRoleInfo != null)
		{
			// The array is indexed by the type's value minus one, so a type whose value is 3 reads
			// element 2.
			string itemID = CSDataCenter.m_PKRoleInfo.Logistics[(int)m_index - 1];
			if(!string.IsNullOrEmpty(itemID))
			{
				//圖示
				m_itemInfo = CSDatabase.instance.GetLogisticsInfoById(itemID);
				m_frame.spriteName = "equip_box";
				m_itemObject.m_Pic.gameObject.SetActive(true);
				m_itemObject.m_Frame.gameObject.SetActive(true);
				m_itemObject.SetData(itemID, 0);
				// Shrinks the frame's parent to 0.8, then eases it back to m_ScaleToSize over 0.5
				// s for a pop effect. Any earlier tween is killed first.
				m_frame.transform.parent.localScale = new Vector3(0.8f,0.8f,0.8f);

				HOTween.Kill(m_frame.transform.parent);
				HOTween.To(m_frame.transform.parent, 0.5f, new TweenParms().Prop("localScale", m_ScaleToSize)
				                .Ease(EaseType.EaseOutBack)//設定動畫緩動類型
				                .AutoKill(true));
				
				return;
			}
			else
				m_itemInfo = null;
		}
		else
			m_itemInfo = null;

		//已經沒有裝備所以還原
		m_itemObject.SetData(string.Empty, 0);
		m_itemObject.m_Pic.gameObject.SetActive(false);
		m_itemObject.m_Frame.gameObject.SetActive(false);
		m_itemObject.ShowStar();
		m_frame.spriteName = "equip_box";
	}

	public void OnSlotClick()//按下事件處理
	{
		// The tutorial click is reported before the empty check, so it happens even for an empty
		// slot.
		CSTutorialManager.Instance.Click(float.MaxValue);

		if(m_itemInfo == null)
			return;
		CSUILogisticsEquiped.instance.TakeOffLogistics(m_index);
	}
}
