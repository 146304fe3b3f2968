/*
 * Starts an assassin-mode battle. It shows the battle loading screen and, half a second later,
 * copies the current chapter and its NPC into static game-manager fields. It then loads the
 * fighting UI once the enemy-body callback fires.
 */
using UnityEngine;

public class CSInterfaceAsnBattleBtn : MonoBehaviour {

	public void ShowStoryEnd()
	{

		CSInterfaceBattleLoading.s_instance.SetVisible( true );

		// LoadBody is invoked by its string name, so renaming the method would silently stop the
		// load.
		Invoke( "LoadBody", 0.5f );

	}

	void LoadBody() {
		CSDataCenter.s_instance.m_NowChapterInfo = CSDatabase.instance.GetChapterInfoById(CSDataCenter.s_instance.m_NowAsnChapter);

		CSGameManager.s_ChapterData = CSDataCenter.s_instance.m_NowChapterInfo;

		CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;

		CSGameManager.s_FightingNpcInfo = CSDatabase.instance.GetNpcInfoById(
			CSDataCenter.s_instance.m_NowChapterInfo.m_NPCID );
	}

	void LoadBodyOK() {
		string LoadUIName = string.Empty;

		LoadUIName = "InterfaceAssassin";

		CSUIsManager.s_LoadMainUI( "InterfaceFighting",
			LoadUIName, null );
	}

}
