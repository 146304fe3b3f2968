/*
 * Shows one material slot of a blueprint and whether the player has it, can combine it from
 * fragments, or lacks it. Init looks up the material's data type and hands equipment to
 * SetDataForEquip, and items or blueprints to SetDataForItem. Either handler picks a State and
 * calls MaterialState, which sets the icon, frame, rarity and label. The fragment record found on
 * the way is kept in m_fragmentinfo, so Click_Combine can open the combine panel for the material
 * set by the latest Init.
 */
using UnityEngine;

public class CSBlueprintMaterial : MonoBehaviour {

	#region INNER ENUM
    /// <summary>
    /// Chosen by the SetDataFor handlers; CanMaker reads it and MaterialState switches on it.
    /// </summary>
    private enum State
    {
        None,           //没有需求
        AlreadyOwn,     //已经拥有
        CanCombine,     //碎片充足,可以合成
        NotCombine      //碎片不足
    }
  	#endregion

	#region Member

	[SerializeField] private UISprite m_Border;
	[SerializeField] private UISprite m_Icon;
	[SerializeField] private UISprite m_Selected;
	[SerializeField] private UISprite m_CanMaker;
	[SerializeField] private UILabel m_Depiction;
    [SerializeField] private UILabel m_EmptySlotText;
    [SerializeField] private UISprite m_Rare;

    [SerializeField] private UILabel m_PlugBuff;

	/// <summary>
	/// 物件的资料状态
	/// </summary>
	private State m_State;

	/// <summary>
	/// 数据表里有可能该物件的属性
	/// </summary>
	private CSDatabase.DataType m_dataType;

	/// <summary>
	/// 碎片资料
	/// 用来使用现有碎片锻造时使用
	/// </summary>
	private CSDatabase.FragmentInfo m_fragmentinfo;

	/// <summary>
	/// 该孔格所需要的锻造道具数量
	/// </summary>
	private int m_needIndex;
	#endregion

	#region PROPERTY

	/// <summary>
	/// True only in AlreadyOwn. CanCombine gives false here, even though that state is the one that
	/// shows the m_CanMaker sprite.
	/// </summary>
	public bool CanMaker
	{
		get
		{
			return m_State == State.AlreadyOwn;
		}
	}
	#endregion

	#region FUNCTION

    /// <summary>
    /// 初始化材料信息
    /// </summary>
    /// <param name="materialId">材料编号</param>
    /// <param name="needIndex">所需数量</param>
    public void Init( int needIndex, string materialId  )
    {
    	m_needIndex = needIndex;
    	// Cleared so that a fragment found by an earlier Init cannot reach Click_Combine once the
    	// slot is reused for another material.
    	m_fragmentinfo = null;   
    	m_dataType = CSDatabase.instance.GetDataTypeById( materialId );

        // Hidden by default; only the owned-equipment branch turns it back on.
        if (m_PlugBuff != null)
        {
            m_PlugBuff.gameObject.SetActive(false);
        }

    	if ( m_dataType == CSDatabase.DataType.Equipment )
    	{
    		SetDataForEquip( materialId );
    		return;
    	}

    	if ( m_dataType == CSDatabase.DataType.Item || m_dataType == CSDatabase.DataType.Blueprint )
    	{
    		SetDataForItem( materialId );
    		return;
    	}

    	// Any data type other than Equipment, Item or Blueprint gives an empty None slot.
    	MaterialState( State.None , 0 , string.Empty, string.Empty, string.Empty  );
    }
    #endregion

   	#region  FUNCTION MAIN 

   	/// <summary>
   	/// 以装备为数据来源
   	/// 1. 如果玩家已经拥有了该装备资料,设置为 State.AlreadyOwn
   	/// 2. 玩家虽然没有装备资料, 但装备资料指定了碎片合成目标,且碎片资料充足 , 设置为 State.CanCombine
   	/// 3. 以上条件都不符合的情况下,设置为 State.NotCombine
   	/// </summary>
   	/// <param name="materialId"></param>
   	private void SetDataForEquip( string materialId  )
   	{
   		CSDatabase.InventoryInfo materialInventoryInfo = CSDatabase.instance.GetInventoryInfoById(materialId);
   		if ( materialInventoryInfo != null )
   		{
   			if ( materialInventoryInfo.m_currentOwn )
   			{
                if (m_PlugBuff != null)
                {
                    // Shown only when the equipment has buff slots, for example two slots give
                    // "+2".
                    m_PlugBuff.gameObject.SetActive(materialInventoryInfo.m_BuffSlot.Count > 0);
                    m_PlugBuff.text = "+" + materialInventoryInfo.m_BuffSlot.Count;
                }
                MaterialState( State.AlreadyOwn, materialInventoryInfo.Quality, materialInventoryInfo.m_icon, string.Empty, materialInventoryInfo.m_Rare );
   				return;
   			}

   			// Reached only for equipment the player does not own, so in AlreadyOwn the fragment
   			// stays null and Click_Combine does nothing.
   			m_fragmentinfo = CSDatabase.instance.GetFragmentInfoById(materialInventoryInfo.m_CombineFrom);
   			if ( m_fragmentinfo != null )
	    	{
	    		// Only the first entry of m_condition is compared. For example Amount 30 against a
	    		// condition of 50 gives NotCombine with the label "30/50".
	    		if ( m_fragmentinfo.Amount >= m_fragmentinfo.m_condition[0] )
	    		{
   				    MaterialState( State.CanCombine, materialInventoryInfo.Quality, materialInventoryInfo.m_icon, string.Empty, materialInventoryInfo.m_Rare );
   				    return;
	    		}

   				string  notCombineDepiction = m_fragmentinfo.Amount + "/" + m_fragmentinfo.m_condition[0];
   				MaterialState( State.NotCombine, materialInventoryInfo.Quality, materialInventoryInfo.m_icon, notCombineDepiction, materialInventoryInfo.m_Rare );
   				return;
	    	}
   		}

   		// Reached when there is no inventory record, or the equipment is not owned and no fragment
   		// record is found. Setting None first also hides the rarity sprite in MaterialState.
   		m_dataType = CSDatabase.DataType.None;
   		MaterialState( State.None , 0 , string.Empty, string.Empty, string.Empty );
   	}
   	#endregion


   	#region  FUNCTION OPTIONAL

   	/// <summary>
   	/// 以道具为数据来源
   	/// 1. 如果玩家已经拥有了该道具资料,设置为 State.AlreadyOwn
   	/// 2. 玩家虽然没有eqiup资料, 但道具资料指定了碎片合成目标,且碎片资料充足 , 设置为 State.CanCombine
   	/// 3. 以上条件都不符合的情况下,设置为 State.NotCombine
   	/// </summary>
   	/// <param name="materialId"></param>
   	private void SetDataForItem( string materialId  )
   	{
   		CSDatabase.ItemInfo materialItemInfo = CSDatabase.instance.GetItemInfoById(materialId);
   		if ( materialItemInfo != null )
   		{
   			//所持道具已经符合需求
   			if ( materialItemInfo.Amount >= m_needIndex )
   			{
   				// The rarity argument is left empty; the rarity sprite is hidden anyway, because
   				// the type is not Equipment.
   				MaterialState( State.AlreadyOwn, materialItemInfo.Quality, materialItemInfo.m_icon);
   				return;
   			}
   		
   			m_fragmentinfo = CSDatabase.instance.GetFragmentInfoById(materialItemInfo.m_CombineFrom);
   			if ( m_fragmentinfo != null )
	    	{
	    		if ( m_fragmentinfo.Amount >= m_fragmentinfo.m_condition[0] )
	    		{
   				    MaterialState( State.CanCombine, materialItemInfo.Quality, materialItemInfo.m_icon );
   				    return;
	    		}

   				string  notCombineDepiction = m_fragmentinfo.Amount + "/" + m_fragmentinfo.m_condition[0];
   				MaterialState( State.NotCombine, materialItemInfo.Quality, materialItemInfo.m_icon, notCombineDepiction );
   				return;
	    	}
   		}

   		m_dataType = CSDatabase.DataType.None;
   		MaterialState( State.None , 0 , string.Empty, string.Empty, string.Empty );
   	}

   	/// <summary>
   	/// Sets every visual of the slot from the state. The empty-slot text shows whenever no sprite
   	/// name is given, as in the None calls.
   	/// </summary>
   	private void MaterialState( State state , int quality ,string spriteName = "" , string notCombineDepiction = "", string rare = "" )
   	{
   		m_State = state;
   		m_Selected.gameObject.SetActive( false );
        // Depends on m_dataType, so callers set that field before this call.
        m_Rare.gameObject.SetActive(m_dataType == CSDatabase.DataType.Equipment);
        m_Rare.spriteName = CSDatabase.instance.GetRareName(rare);
   		CSCommonFunctionScript.SetSpriteIconAuto(m_Icon, spriteName );
   		m_Border.spriteName = CSDatabase.instance.GetFrameName(quality);
        m_EmptySlotText.gameObject.SetActive(string.IsNullOrEmpty(spriteName));

   		switch( m_State )
   		{
   			case State.None:
   				// The icon stays black in every state except AlreadyOwn.
   				m_Icon.color =Color.black;
   				m_CanMaker.gameObject.SetActive(false);
   				m_Depiction.color = Color.green;
				m_Depiction.text = string.Empty;
				break;

   			case State.AlreadyOwn:
   				m_Icon.color = Color.white;
   				m_CanMaker.gameObject.SetActive(false);
   				m_Depiction.color = Color.green;
				m_Depiction.text = Localization.Get("AlreadyOwn");
   				break;

   			case State.CanCombine:
   				m_Icon.color = Color.black;
   				m_CanMaker.gameObject.SetActive(true);
   				m_Depiction.color = Color.green;
				m_Depiction.text = Localization.Get("CanCombine");
   				break;

   			case State.NotCombine:
   				m_Icon.color = Color.black;
   				m_CanMaker.gameObject.SetActive(false);
   				m_Depiction.color = Color.yellow;
				m_Depiction.text = notCombineDepiction;
   				break;
   		}
   	}
   	#endregion

   	/// <summary>
   	/// Also opens in NotCombine, because the fragment record is kept there too. It returns at once
   	/// when no fragment was found.
   	/// </summary>
   	public void Click_Combine()
   	{
   		if ( m_fragmentinfo == null )
   		{
   			return;
   		}

        CSUIEquipAccessoryCombinePanel2.Show(m_fragmentinfo);
   	} 
}
