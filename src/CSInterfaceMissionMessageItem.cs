/*
 * Fills one reward slot. It reuses or clones the item object under the attach point, then shows
 * either the experience marker (for ID "exp") or the item with its jigsaw number. In both cases it
 * writes the amount as "x N".
 */
using UnityEngine;

public class CSInterfaceMissionMessageItem : MonoBehaviour {

	[SerializeField] GameObject m_ItemObjectAttach;
	[SerializeField] UILabel m_Amount;
	[SerializeField] GameObject m_ExpObject;

	CSItemObject m_ItemObject;

	public void SetData( GameObject ItemPrefab, CSDatabase.RewardInfo Data ) {

		m_ItemObject = CSItemObject.CloneAndSetObject( m_ItemObject, ItemPrefab, m_ItemObjectAttach, false );

		if( Data.m_ID == "exp" ){
			m_ExpObject.SetActive( true );
			m_ItemObject.gameObject.SetActive( false );
		}
		else{
			m_ExpObject.SetActive( false );
			m_ItemObject.gameObject.SetActive( true );	
			m_ItemObject.ShowNewJigsawNumber( Data , false , CSMessageItem.s_instance.OverItem );
		}

		m_Amount.text = "x " + Data.m_Amount.ToString();
	}

}
