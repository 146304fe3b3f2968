/*
 * Shows a mission-completion popup. Show puts the mission name, wrapped in a color tag, into the
 * localized title and fills up to two reward slots. It then plays the panel effect with
 * ShowBoxClick as its callback, and that callback enables the click box. ClickOK notifies the
 * mission interface, then plays the closing effect with ClickOK_Finish as its callback, which
 * deactivates the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSInterfaceMissionMessage : MonoBehaviour {

	[SerializeField] CSInterfaceMission m_InterfaceMission;
	[SerializeField] UIPanel m_Panel;
	[SerializeField] UILabel m_Title;
	[SerializeField] CSInterfaceMissionMessageItem m_Reward_1;
	[SerializeField] CSInterfaceMissionMessageItem m_Reward_2;
	[SerializeField] GameObject m_ItemPrefab;
	[SerializeField] UISprite m_ClickBox;

	public void Show( CSDatabase.MissionInfo MissionData , List<CSDatabase.RewardInfo> Data ){

		// The click box stays hidden until the opening effect calls ShowBoxClick, so the popup
		// cannot be confirmed before that.
		m_ClickBox.gameObject.SetActive( false );

		gameObject.SetActive( true );
		CSUIsManager.s_SetChildList( gameObject , true );
		
		//標題
		string _Title = Localization.Get( "MissionFinish" );
		_Title = _Title.Replace ( "##" , "[FFC800]" + MissionData.m_name + "[-]" );
		m_Title.text = _Title;

		//獎勵項目
		if( Data.Count > 0 ){
			m_Reward_1.gameObject.SetActive( true );	
			m_Reward_1.SetData( m_ItemPrefab , Data[0] );
		}
		else{
			m_Reward_1.gameObject.SetActive( false );
		}
		
		if( Data.Count > 1 ){
			m_Reward_2.gameObject.SetActive( true );	
			m_Reward_2.SetData( m_ItemPrefab , Data[1] );
		}
		else{
			m_Reward_2.gameObject.SetActive( false );		
		}

		//教學開啟
		CSTutorialManager.Instance.DoTutorial( null );

		//動畫
		CSUIsManager.s_PanelEffect( m_Panel , true , ShowBoxClick , true );
	}
	
	void ShowBoxClick(){
		m_ClickBox.gameObject.SetActive( true );	
	}
	
	public void ClickOK(){

		m_InterfaceMission.ClickMessageClose();

		CSUIsManager.s_PanelEffect( m_Panel , false , ClickOK_Finish , true );		
	}

	public void ClickOK_Finish(){
		gameObject.SetActive(false);
		CSUIsManager.s_SetChildList( gameObject , false );
	}

}
