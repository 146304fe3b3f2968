/*
 * Shows the player's equipped logistics slots, slides that panel in and out, and removes an
 * equipped logistics item through a server request. Awake records where the contents rest and
 * hides the object. BringPanel and DropPanel tween between that spot and a point 620 units to its
 * left. TakeOffLogistics remembers the type being removed, shows the wait indicator and sends the
 * request. The reply reaches OnTakeOffEquipLogisticsRespond through TakeOffEquipS2C.onRespond,
 * which clears the role's slot and refreshes this panel and the item list.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CSUILogisticsEquiped : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; OnDestroy clears it only if it still points at this object.
	/// </summary>
	public static	CSUILogisticsEquiped	instance
	{
		get;
		private set;
	}

	[SerializeField]
	private Transform		m_contents;
	[SerializeField]
	private CSUILogisticsSlot[] m_logisticsSlots;

	private	Vector3 m_orgPos;
	
	void	Awake()
	{
		instance = this;
		// Captured before any tween moves the contents, so both tweens measure their offsets from
		// the resting spot.
		m_orgPos = m_contents.localPosition;
		gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		// Subscribed only while enabled and removed in OnDisable, so a hidden panel does not
		// handle replies.
		TakeOffEquipS2C.onRespond += OnTakeOffEquipLogisticsRespond;
	}
	
	void OnDisable()
	{
		TakeOffEquipS2C.onRespond -= OnTakeOffEquipLogisticsRespond;
	}
	
	void	OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Start()
	{
		RefreshInfo();
	}
	
	public void	BringPanel()
	{
		gameObject.SetActive(true);
		m_contents.localPosition = new Vector3(m_orgPos.x - 620, m_orgPos.y, m_orgPos.z);
		// Stopping a running drop tween keeps its OnComplete from deactivating the panel after it
		// has been brought back.
		HOTween.Kill(m_contents);
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(m_orgPos.x, m_orgPos.y, m_orgPos.z), false)
		           .Ease(EaseType.Linear)
		           .AutoKill(true));
	}
	
	public void DropPanel()
	{
		HOTween.Kill(m_contents);
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(m_orgPos.x - 620, m_orgPos.y, m_orgPos.z), false)
		           .Ease(EaseType.Linear)
		           .OnComplete(()=>{
				gameObject.SetActive(false);
			})
		           .AutoKill(true));
	}
	
	public	void	RefreshInfo()
	{
		foreach(CSUILogisticsSlot slot in m_logisticsSlots)
		{
			slot.Refresh();
		}
	}
	
	public	void	RefreshInfo( CSDatabase.LogisticsType logisticsType )
	{
		// Slot index is the enum value minus one, e.g. value 1 refreshes slot 0; the value must be
		// at least 1 and within the slot array.
		m_logisticsSlots[(int)logisticsType - 1].Refresh();		
	}
	
	private CSDatabase.LogisticsType m_NowWaitRemoveLogisticsType;
	public	void TakeOffLogistics( CSDatabase.LogisticsType logisticsType )
	{
		// Read back by the reply handler; only one pending removal is tracked, so a second call
		// before the reply replaces it.
		m_NowWaitRemoveLogisticsType = logisticsType;

		// Default index, replaced by the switch for the five listed types.
		int SendType = (int)logisticsType - 1;
		
		switch( logisticsType )
		{
		case CSDatabase.LogisticsType.ProtectionStaff:
			SendType = 0;
			break;
		case CSDatabase.LogisticsType.Trainer:
			SendType = 1; 
			break;
		case CSDatabase.LogisticsType.Cheerleading:
			SendType = 2;
			break;
		case CSDatabase.LogisticsType.Mouthguard:
			SendType = 3;
			break;
		case CSDatabase.LogisticsType.FoldingStool:
			SendType = 4;
			break;
		}

		CSMessageWaitServer.s_instance.SetVisible( true );
		System.Collections.Hashtable pHashTable = null;
		if(! CSNetworkManager.s_NowNetwork.m_Connection)
		{
			pHashTable = new System.Collections.Hashtable ();
			pHashTable.Add ("res", 0);
			TakeOffEquipC2S.Send(SendType, 1, pHashTable);
		}
		
		TakeOffEquipC2S.Send(SendType, 1, pHashTable);
	}

	void OnTakeOffEquipLogisticsRespond(int error)
	{
		CSMessageWaitServer.s_instance.SetVisible( false );

		// Any non-zero error shows a message and leaves the equipped data unchanged.
		if (error != 0)
		{
			if (error == 1015)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "TakeOffEquip_1015" ), 3.0f );
			}
			else if (error == 1002)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "TakeOffEquip_1002" ), 3.0f );
			}
			else if (error == 1003)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "TakeOffEquip_1003" ), 3.0f );
			}
			else
			{
				CSMessageDisplay.s_instance.OnMessageDisplay( "錯誤代碼[" + error + "]", 3.0f );
			}
			return;
		}
		
		// Same minus-one mapping as RefreshInfo; a type value below 1 gives a negative index and
		// the handler stops after hiding the wait indicator.
		int IndexNumber = (int)m_NowWaitRemoveLogisticsType - 1;
		
		if( IndexNumber < 0 )
		{
			return;
		}
		
		CSDataCenter.m_PKRoleInfo.SetLogistics(IndexNumber, string.Empty);
		CSCharManager.instance.SetLogistics_Player();
		
		m_logisticsSlots[IndexNumber].Refresh();
		CSUILogisticsItemList.instance.selectedItem = null;
		CSUILogisticsItemList.instance.RefreshInfo(m_NowWaitRemoveLogisticsType);
	}
}
