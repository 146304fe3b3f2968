/*
 * Shows the bar of five logistics type buttons, which slides up into place, and drives the item
 * list from it. Each click handler disables its own button through ChangeButtonStatus and opens
 * CSUILogisticsItemList for the matching type. Opening the bar defaults to Trainer.
 * CSUILogisticsItemList.instance must already exist when any of these run.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUILogisticsMenu : MonoBehaviour
{
	[SerializeField] private Transform	m_contents;					//子物件
	[SerializeField] private UIButton	m_trainerButton = null;		//管理後勤按鈕
	[SerializeField] private UIButton	m_protectionStaffButton =null;//護衛後勤按鈕
	[SerializeField] private UIButton	m_cheerleadingButton = null;//啦啦隊後勤按鈕
	[SerializeField] private UIButton	m_foldingStoolButton = null;//摺凳後勤按鈕
	[SerializeField] private UIButton	m_mouthguardButton = null;	//護齒後勤按鈕

	private UIButton					m_currentButton;			//目前選擇目標

	public static CSUILogisticsMenu instance{ get;private set; }

	//初始化
	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Re-enables the previously chosen button, then disables the new one so the current type can't
	/// be chosen again. During a tutorial the new button stays enabled, but it is still recorded as
	/// current.
	/// </summary>
	private void ChangeButtonStatus(UIButton button)
	{
		if(m_currentButton != null)
			m_currentButton.isEnabled = true;
		
		if(!CSTutorialManager.Instance.IsInTutorial() && button != null)
			button.isEnabled = false;
		m_currentButton = button;
	}

	//介面進入
	public void BringPanel()
	{
		Vector3 pos = m_contents.localPosition;
		// Drops the contents 160 units below where they are now, then tweens them up to that
		// position over 0.5 s.
		m_contents.localPosition = new Vector3(pos.x, pos.y - 160, pos.z);
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", pos)
		                .Ease(EaseType.Linear)
		                .AutoKill(true));
		
		ChangeButtonStatus(m_trainerButton);
		CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.Trainer);
	}

	//隱藏
	public void DropPanel()
	{
		Vector3 pos = m_contents.localPosition;
		// Slides 160 units down from the current position. Unlike the item list, the bar is never
		// deactivated.
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition"
		                                                   , new Vector3(pos.x, pos.y - 160, pos.z))
		                .Ease(EaseType.Linear)
		                .AutoKill(true));
	}

	public void OnTrainerClick()//按下經理按鈕
	{
		ChangeButtonStatus(m_trainerButton);
		CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.Trainer);
	}

	public void OnProtectionStaffClick()//按下護衛按鈕
	{
		ChangeButtonStatus(m_protectionStaffButton);
		CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.ProtectionStaff);
	}

	public void OnCheerleadingClick()//按下啦啦隊按鈕
	{
		ChangeButtonStatus(m_cheerleadingButton);
		CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.Cheerleading);
	}

	public void OnFoldingStoolClick()//按下摺疊椅按鈕
	{
		ChangeButtonStatus(m_foldingStoolButton);
		CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.FoldingStool);
	}

	public void OnMouthguardClick()//按下護齒按鈕
	{
		ChangeButtonStatus(m_mouthguardButton);
		CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.Mouthguard);
	}
}
