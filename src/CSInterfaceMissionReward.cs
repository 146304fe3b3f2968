/*
 * Shows one mission reward. Init hides the experience label unless OST_Check is set and hides any
 * existing item object. SetData runs Init first, then shows either the experience label for ID
 * "exp" or a cloned item object, and writes the amount as "xN" in both cases.
 */
using UnityEngine;

public class CSInterfaceMissionReward : MonoBehaviour {
	public bool OST_Check;
	
	[SerializeField] GameObject m_ItemPrefab;
	[SerializeField] GameObject m_ItemAttach;
	CSItemObject m_ItemObject;
	
	[SerializeField] UILabel m_ExpText;
	[SerializeField] UILabel m_ItemAmount;

	
	void Awake(){
		Init ();
	}

	void Init(){
		if( !OST_Check ){
			m_ExpText.gameObject.SetActive( false );
		}
				
		if(m_ItemObject != null){
			m_ItemObject.gameObject.SetActive( false );
		}
	}
	
	public void SendDATA( ){
	}


	public void SetData( CSDatabase.RewardInfo Data ) {

		gameObject.SetActive( true );
		Init ();
		
		if( Data.m_ID == "exp" ){

			m_ExpText.gameObject.SetActive( true );
		}
		else{
			m_ItemObject = CSItemObject.CloneAndSetObject( m_ItemObject , m_ItemPrefab , m_ItemAttach , true );
			m_ItemObject.gameObject.SetActive( true );	
			
			m_ItemObject.SetData( Data.m_ID , Data.m_Amount , null, CSMessageItem.s_instance.OverItem , false , false, true );
		}

		m_ItemAmount.text = "x" + Data.m_Amount.ToString();
	}	

}
