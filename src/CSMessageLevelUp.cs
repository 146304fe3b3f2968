/*
 * Level-up popup that shows before and after values for the hall-road level, AP, max AP and role
 * level. OnMessageDisplay fills the labels, records a level-up interaction and reports the new
 * level to CSTalkingData when it exists. ClickOK runs the stored callback, then tweens the panel
 * out, and ClickOK_Finish deactivates it.
 */
using System;
using UnityEngine;

public class CSMessageLevelUp : MonoBehaviour
{
	public static CSMessageLevelUp s_instance;

	public UIPanel m_Panel;

	public UILabel m_HallRoad_From;

	public UILabel m_HallRoad_To;

	public UILabel m_AP_From;

	public UILabel m_AP_To;

	public UILabel m_AP_Max_From;

	public UILabel m_AP_Max_To;

	public UILabel m_Role_From;

	public UILabel m_Role_To;

	private Action m_ClickOK;

	private void Awake()
	{
		CSMessageLevelUp.s_instance = this;
	}

	private void Start()
	{
		base.gameObject.SetActive(false);
	}

	public void OnMessageDisplay(int AP, int From, int To, Action clickOK)
	{
		this.m_Panel.gameObject.SetActive(true);
		CSUIsManager.s_SetChildList(base.gameObject, true);
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
		this.m_ClickOK = clickOK;
		this.m_HallRoad_From.text = From.ToString();
		this.m_HallRoad_To.text = To.ToString();
		this.m_AP_From.text = AP.ToString();
		// Only the "from" AP comes from the argument; the "to" AP is read from
		// CSDataCenter.m_PKHallRoad. That data must already hold the post-level-up values when
		// this is called.
		this.m_AP_To.text = CSDataCenter.m_PKHallRoad.AP.ToString();
		this.m_AP_Max_From.text = CSDatabase.instance.GetMaxAP(From).ToString();
		this.m_AP_Max_To.text = CSDatabase.instance.GetMaxAP(To).ToString();
		// The role labels reuse the same From and To level numbers as the hall-road labels.
		this.m_Role_From.text = From.ToString();
		this.m_Role_To.text = To.ToString();
		CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.HallRoadLevelUp, 0, CSRoleInteractiveLoc.Null);
		if (CSTalkingData.s_instance != null)
		{
			CSTalkingData.s_instance.SetLevel(CSDataCenter.m_PKHallRoad.LV);
		}
	}

	public void ClickOK()
	{
		if (this.m_ClickOK != null)
		{
			this.m_ClickOK();
		}
		// The callback runs before the close tween; ClickOK_Finish does the actual deactivation
		// when the tween ends.
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.ClickOK_Finish), true);
	}

	public void ClickOK_Finish()
	{
		this.m_Panel.gameObject.SetActive(false);
		CSUIsManager.s_SetChildList(base.gameObject, false);
	}
}
