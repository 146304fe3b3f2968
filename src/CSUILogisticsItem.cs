/*
 * One row in the logistics item list. Init fills the name, level requirement, picture and frame
 * from a LogisticsInfo, darkens items the player does not own, and marks the row if the role has
 * it equipped. It also sets a hint icon when the item is below the maximum star count and enough
 * fragments exist to reach the next level. OnItemClick passes owned items to
 * CSUILogisticsItemList.ChangeSelected. Select writes the item into the role's logistics slot and
 * refreshes the equipped panel's slot for its type. Unselect resets the row's visuals.
 */
using UnityEngine;

public class CSUILogisticsItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_name;
	[SerializeField]
	private UILabel m_limits;
	[SerializeField]
	private GameObject m_equiped;
	[SerializeField]
	private GameObject m_CanCombineIcon;
	[SerializeField]
	private CSItemObject m_itemObject;
	[SerializeField]
	protected CSButtonSoftScript m_SoftScript;
	[SerializeField]
	protected UISprite m_SoftIcon;
	[SerializeField]
	private UISprite		m_background;
	private	bool		m_isEquiped;
		
	private CSDatabase.LogisticsInfo m_itemInfo;
	public	CSDatabase.LogisticsInfo itemInfo{ get { return m_itemInfo; } }

	private bool m_IsFirstTimeEnter = true;
	
	/// <summary>
	/// Returns whether the role currently has this item equipped.
	/// </summary>
	public	bool Init( CSDatabase.LogisticsInfo itemInfo )
	{   
		m_CanCombineIcon.SetActive (false);

		m_itemInfo = itemInfo;

		//Item Pic
		m_itemObject.SetData( m_itemInfo.m_id,0 );
		
		m_name.text = itemInfo.m_name;
		m_limits.text = Localization.Get("Boxer LV Req:") + itemInfo.m_equippedLevel;

        if (!itemInfo.m_currentOwn)
        {
			// Unowned items get a black picture and the frame for quality 0; owned items use the
			// frame for their own quality.
			m_itemObject.m_Pic.color = Color.black;
			m_itemObject.m_Frame.spriteName = CSDatabase.instance.GetFrameName(0);
        }
        else
		{
			m_itemObject.m_Pic.color = Color.white;
			m_itemObject.m_Frame.spriteName = CSDatabase.instance.GetFrameName(m_itemInfo.Quality);
        }

		m_isEquiped = RefreshEquiped();

		// The combine hint is only considered below the maximum star count; at or above it the
		// hint is reset to the plain icon and its animation stopped.
		if (m_itemInfo.m_lv < CSGlobalScript.s_MaxStarCount)
		{
			CSDatabase.FragmentInfo CombineFrom = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
			int TargetAmount = 1;
			
			if (itemInfo.m_currentOwn)
			{
				int LVNow = itemInfo.m_lv;
				// Caps the index into m_condition at s_MaxStarCount - 1; with a maximum of 5,
				// level 5 would read entry 4.
				if (LVNow >= CSGlobalScript.s_MaxStarCount)
				{
					LVNow = CSGlobalScript.s_MaxStarCount - 1;
				}
				
				if (CombineFrom != null) TargetAmount = CombineFrom.m_condition[LVNow];
			}
			else
			{
				// Unowned items compare against the first combine requirement.
				if (CombineFrom != null) TargetAmount = CombineFrom.m_condition[0];
			}
			
			// Enough fragments switches the hint icon to "Exclmark"; its animation starts only
			// when m_IsFirstTimeEnter is false.
			if (CombineFrom != null && CombineFrom.Amount >= TargetAmount)
			{
				if (!m_isEquiped)
				{
					m_CanCombineIcon.SetActive(false);
				}

				if( m_SoftScript != null )
				{
					if( m_SoftIcon != null )
					{
						m_SoftIcon.spriteName = "Exclmark";
					}
					
					if( m_IsFirstTimeEnter == false )
					{
						m_SoftScript.enabled = true;
						m_SoftScript.SoftStart();
					}
				}
			}
			else
			{
				if( m_SoftScript != null )
				{
					if( m_SoftIcon != null )
					{
						m_SoftIcon.spriteName = "index_icon";
					}
					
					m_SoftScript.enabled = false;
					m_SoftScript.StopSoft();
				}
			}
		}
		else
		{
			if( m_SoftScript != null )
			{
				if( m_SoftIcon != null )
				{
					m_SoftIcon.spriteName = "index_icon";
				}
				
				m_SoftScript.enabled = false;
				m_SoftScript.StopSoft();
			}
		}

		return m_isEquiped;
	}
	
	/// <summary>
	/// Scans the role's logistics IDs for this item's ID. A match shows the equipped mark with the
	/// yellow bar and returns true. With no role info or no match, the plain bar is shown and false
	/// is returned.
	/// </summary>
	bool RefreshEquiped()
	{
		if( CSDataCenter.m_PKRoleInfo != null )
		{
			foreach( string LogisticsId in CSDataCenter.m_PKRoleInfo.Logistics )
			{
				if( LogisticsId == m_itemInfo.m_id )
				{
					m_equiped.SetActive( true );
					m_background.color = Color.white;
					m_background.spriteName = "act_bar_y";
					return true;
				}
			}
		}
		
		m_equiped.SetActive( false );
		m_background.color = Color.white;
		m_background.spriteName = "act_bar";
		
		return false;
	}
	
	public	void	Select()
	{
		m_isEquiped = true;
		m_equiped.SetActive( true );
		m_background.color = Color.white;
		m_background.spriteName = "act_bar_y";

		if( m_CanCombineIcon != null )
		{
			m_CanCombineIcon.SetActive (false);
		}

		// Uses the same slot index (type value minus one) as CSUILogisticsEquiped, then rebuilds
		// the player's logistics and refreshes only that panel slot; CSUILogisticsEquiped.instance
		// must exist.
		CSDatabase.LogisticsType type = CSDatabase.instance.GetLogisticsTypeById(m_itemInfo.m_id);
		CSDataCenter.m_PKRoleInfo.SetLogistics((int)type - 1, m_itemInfo.m_id);
		CSCharManager.instance.SetLogistics_Player();
		
		CSUILogisticsEquiped.instance.RefreshInfo(type);
	}
	
	public	void	Unselect()
	{
		m_isEquiped = false;
		m_equiped.SetActive( false );
		m_background.color = Color.white;
		m_background.spriteName = "act_bar";

		// Owned items read the requirement at their current level, unowned ones the first entry.
		if (m_CanCombineIcon != null && m_itemInfo.m_lv < CSGlobalScript.s_MaxStarCount)
		{
			CSDatabase.FragmentInfo CombineFrom = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
			int TargetAmount = 1;
	
			if (itemInfo.m_currentOwn)
			{
				if (CombineFrom != null) TargetAmount = CombineFrom.m_condition[itemInfo.m_lv];
			}
			else
			{
				if (CombineFrom != null) TargetAmount = CombineFrom.m_condition[0];
			}

			if (CombineFrom != null && CombineFrom.Amount >= TargetAmount)
			{
				m_CanCombineIcon.SetActive(false);
			}
		}
	}

	public void ShowAlreadySelected()
	{
		string String1 = Localization.Get( "Already equipped" );
		string ProductString = string.Format( "[FF6699]{0}\n[FFFFFF]{1}", m_itemInfo.m_name, String1 );
		CSMessageDisplay.s_instance.OnMessageDisplay( ProductString, 1.5f );
	}
	
	public	void	OnItemClick()
	{
		// The tutorial is advanced before the ownership check, so it moves on even when the click
		// is rejected.
		CSTutorialManager.Instance.Click( float.MaxValue );
		CSTutorialManager.Instance.DoTutorial(null);
		
        // Unowned items only show a message and are never passed to the list's selection.
        if (!m_itemInfo.m_currentOwn)
        {
			string String1 = Localization.Get( "EquipNotOwner" );
			string ProductString = string.Format( "[FF5699]{0}\n[FFFFFF]{1}", m_itemInfo.m_name, String1 );
			CSMessageDisplay.s_instance.OnMessageDisplay( ProductString, 1.5f );
            return;
        }
        
		CSUILogisticsItemList.instance.ChangeSelected(this);
	}
	
	public void OnHintsClick()
	{
		// Passes the row's current equipped flag so the info panel can reflect it.
		CSUIItemInfoPanel.Show( m_itemInfo, m_isEquiped, this);
	}
}
