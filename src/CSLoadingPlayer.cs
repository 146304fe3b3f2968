/*
 * Loads the character manager prefab, then walks a fixed chain of server requests on the shared
 * data center, with each callback starting the next one. The order is set by the call inside each
 * callback, not by the callback's name. After the last reply it unlocks tutorials by hall level,
 * builds the player body, marks login complete and opens the first screen. While the tutorial is
 * running, currency, items and experience are rebuilt from the rewards of finished tutorial steps.
 */
using UnityEngine;
using System.Collections;

public class CSLoadingPlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// InitCharacter is the completion callback, so the request chain starts only after the
		// CharManager prefab has loaded.
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( "CharManager", "Prefab", true, InitCharacter , CSSceneManager.s_instance.gameObject );
	}


	void InitCharacter( GameObject GO ) {
		// Starts the request chain; SetLogistics_Player runs right after the request is sent, not
		// after its reply.
		CSDataCenter.s_instance.GetTodayOpenChapter( GetTodayOpenChapterOK );
		CSCharManager.instance.SetLogistics_Player();

	}

	void GetTodayOpenChapterOK() {
		CSDataCenter.s_instance.GetMailFromServer( GetMailCB );
	}

	void GetMailCB() {
		CSDataCenter.s_instance.GetSignInDataFromServer( GetSignInCB );
	}

	void GetSignInCB() {
		CSDataCenter.s_instance.GetActivityDataFromServer( GetActivityDataCB );
	}
	
	void GetActivityDataCB() {
		CSDataCenter.s_instance.GetActivityRecordDataFromServer( GetActivityRecordDataCB );
	}

	void GetActivityRecordDataCB() {
		CSDataCenter.s_instance.GetUserItemActivityRecord( GetUserItemActivityRecordCB );
	}

	void GetUserItemActivityRecordCB() {
		CSDataCenter.s_instance.GetIapDataFromServer( GetLotteryItemFromServerCB );
	}


	void GetLotteryItemFromServerCB() {
		CSDataCenter.s_instance.GetLotteryItemFromServer ( GetIapDataFromServerCB );
	}

	void GetIapDataFromServerCB() {
		CSDataCenter.s_instance.GetMissionFromServer( GetMissionCB );	
	}

	void GetMissionCB() {
		CSDataCenter.s_instance.GetFriendDataFromServer( GetWishPoolDataCB );
	}

	void GetWishPoolDataCB() {
		CSDataCenter.s_instance.GetWishPoolDataFromServer( GetGeneralChapterCB );
	}

	void GetGeneralChapterCB() {
		CSDataCenter.s_instance.GetGeneralChapterFromServer( GetFriendDataCB );
	}

	void GetFriendDataCB() {
		CSDataCenter.s_instance.GetFriendRequestDataFromServer( GetFriendRequestDataCB );
	}

	void GetFriendRequestDataCB() {

		CSTutorialUnlock.s_UnlockLevel( 0, CSDataCenter.m_PKHallRoad.LV );

		CSCharManager.instance.CreatePlayerBody( CSDataCenter.m_PKRoleInfo,
				delegate() {
					CSDataCenter.s_instance.LoginComplete = true;

					// Without the tutorial the lobby opens. With it, an unfinished step 16 opens
					// the introduction, step 16 done but 19 not opens the general map, and both
					// done open the lobby; the first two cases also switch to tutorial music.
					if( !CSSceneManager.s_instance.m_ShowTutorial )
					{
						CSUIsManager.s_LoadMainUI("InterfaceLobby", string.Empty, null);
					}
					else
					{
						
						InitTutorialItem();
						
						if(CSTutorialManager.Instance.CheckIsFinish(16))
						{
							if( !CSTutorialManager.Instance.CheckIsFinish(19) )
							{
								CSUIsManager.s_LoadMainUI("InterfaceMapGeneral", "InterfaceLobby", null);
								CSAudioManager.m_AudioManager.ChangeMusic(((int)CSEventMusicType.Tutorial), true);
							}
							else
							{
								CSUIsManager.s_LoadMainUI("InterfaceLobby", string.Empty, null);
							}
						}
						else
						{
							CSUIsManager.s_LoadMainUI("Tutorial_Introductionl", "InterfaceLobby", null);
							CSAudioManager.m_AudioManager.ChangeMusic(((int)CSEventMusicType.Tutorial), true);
						}
					}
				}
				);
	}
	
	/// <summary>
	/// Until step 19 is finished, this wipes coins, items, fragments, level and exp, then grants
	/// again the rewards of each of the three listed steps that is already finished.
	/// </summary>
	void InitTutorialItem() {
		if( CSTutorialManager.Instance.CheckIsFinish(19) ) {
			return;
		}

		CSDataCenter.m_PKHallRoad.Coin_General = 0;
		CSDataCenter.m_PKHallRoad.Coin_Virtual = 0;
		CSDatabase.instance.ClearItemData();
		CSDatabase.instance.ClearFragmentData();
		CSDataCenter.m_PKHallRoad.LV = 1;
		CSDataCenter.m_PKHallRoad.Exp = 0; 
		
		AddTutorialItem( TutorialType.BattleButton );
		AddTutorialItem( TutorialType.BattleFree1 );
		AddTutorialItem( TutorialType.BattleAI );
	}
	
	/// <summary>
	/// Skips unfinished steps. The unlock data's m_Value serves as the chapter id for both the
	/// reward list and the exp lookup; vcoin and gcoin go to the two coin totals, and any other id
	/// goes to item data.
	/// </summary>
	void AddTutorialItem( TutorialType Type ) {
		if( !CSTutorialManager.Instance.CheckIsFinish((int)Type) ) {
			return;
		}
		CSDatabase.CSTutorialAndLock TutorialData = CSDatabase.instance.GetUnLockData(Type.ToString());
		ArrayList RewardList = CSDatabase.instance.GetArrayChapterRewardOfIconById( TutorialData.m_Value );

		foreach( CSDatabase.RewardInfo data in RewardList ) {
			if( data.m_ID == "vcoin" ) {
				CSDataCenter.m_PKHallRoad.Coin_Virtual += data.m_Amount;
			}
			else if( data.m_ID == "gcoin" )	{
				CSDataCenter.m_PKHallRoad.Coin_General += data.m_Amount;
			}
			else {
				CSDatabase.instance.SetItemData( data.m_ID, data.m_Amount );
			}
		}
		
		// Exp is assigned, not added, so the last finished step with chapter info sets it; if
		// BattleButton and BattleAI are both done, BattleAI's chapter exp stays.
		CSDatabase.ChapterInfo info = CSDatabase.instance.GetChapterInfoById( TutorialData.m_Value );
		if( info != null ) {
			CSDataCenter.m_PKHallRoad.Exp = info.m_Exp_Hallroad;
			CSDataCenter.m_PKRoleInfo.Exp = info.m_Exp_Player;
		}
	}
}
