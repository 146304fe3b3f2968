using System.Linq;
using UnityEngine;
using Xunit;

// Job 16: role interaction (CSRoleInteractive on the lobby character, CSDataCenter's queue of reactions
// from role_interactive_info), story (CSInterfaceStory, story_info), tutorial (CSTutorialManager, the
// teaching-flag packets, TutorialAndLock and CSDatabase.GetLockResult), audio (CSAudioManager).
public class RoleRoomTests
{
	// The lobby's "CharManager" prefab as the role reactions use it: the player in slot 1 with its body
	// animator and face, and the animator controllers up to 2 (the lobby talk).
	static CSCharControl LobbyCharacter()
	{
		CSCharManager chars = Scene.Add<CSCharManager>("CharManager");
		CSCharControl player = Scene.Add<CSCharControl>("Player");
		player.m_CSFaceManager = Scene.Add<CSFaceManager>("Face");
		chars.m_CSCharControl = new[] { Scene.Add<CSCharControl>("Enemy"), player };
		chars.m_animatorController = new[] { chars.m_animatorController[0], new RuntimeAnimatorController(), new RuntimeAnimatorController() };
		return player;
	}

	[Fact]
	public void LobbyRoleTalksAndAnswersTouchesByPartAndCount()
	{
		Scene.Load();
		Scene.LogIn("toucher01", "secret01");
		Assert.Equal("1100001", CSDataCenter.m_PKRoleInfo.RoleID);
		CSCharControl player = LobbyCharacter();
		CSRoleInteractive role = Scene.Add<CSRoleInteractive>();
		UILabel talk = role.GetComponentInChildren<UILabel>();
		// A second after it comes in, the role says an idle lobby line.
		Assert.True(Scene.RunUntil(() => talk.text.Contains("Ready to train?")), Scene.Log.ToString());
		Assert.Equal(1, player.m_BodyAnimator.GetInteger("state"));

		// What a tap on the breast (1), waist (3) and thigh (2) colliders adds: the answer comes at once.
		CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole, 1, CSRoleInteractiveLoc.Lobby);
		Assert.Contains("Hey!", talk.text);
		Assert.Equal(3, player.m_BodyAnimator.GetInteger("state"));
		CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole, 3, CSRoleInteractiveLoc.Lobby);
		Assert.Contains("My belt is fine.", talk.text);
		CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole, 2, CSRoleInteractiveLoc.Lobby);
		Assert.Contains("That tickles.", talk.text);
		// More than 3 touches: the any-part line and its angry face; from the 6th on: the part's last line.
		CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole, 2, CSRoleInteractiveLoc.Lobby);
		Assert.Contains("Enough already!", talk.text);
		Assert.True(Scene.RunUntil(() => player.m_CSFaceManager.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Angry"), 60));
		CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole, 2, CSRoleInteractiveLoc.Lobby);
		CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole, 1, CSRoleInteractiveLoc.Lobby);
		Assert.Contains("I'm leaving!", talk.text);
	}

	[Fact]
	public void RoomButtonsPoseTheRoleOverItsChapterBackground()
	{
		Scene.Load();
		Scene.LogIn("poser01", "secret01");
		CSCharControl player = LobbyCharacter();
		Scene.Add<CSInterfaceBasicInfo>();
		CSInterfaceRoleInteractive room = Scene.Add<CSInterfaceRoleInteractive>();
		UITexture background = room.GetComponentInChildren<UITexture>();
		EngineLoop.Step();
		// The background of the player's open chapter (1): map picture 00.
		Assert.StartsWith("UI00_Scene_bg00", background.mainTexture.name);
		room.SendMessage("ClickAction_Happy");
		Assert.Equal(21, player.m_BodyAnimator.GetInteger("state"));
		Assert.True(player.m_CSFaceManager.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Emotion_happy"));
		room.SendMessage("ClickAction_Slap");
		Assert.Equal(28, player.m_BodyAnimator.GetInteger("state"));
		Assert.True(player.m_CSFaceManager.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Angry"));
	}

	[Fact]
	public void ChapterStoryPlaysLineByLineThenGoesOn()
	{
		Scene.Load();
		Scene.LogIn("reader01", "secret01");
		CSSceneManager.s_instance.m_IsStory = true;   // the settings row's Story switch
		bool goneOn = false;
		// A stage without story goes on at once.
		CSInterfaceStory.Show(1001020, 0, () => goneOn = true);
		Assert.True(goneOn);
		// The elite stage of section 1001010 shows that section's opening story over the map screen.
		goneOn = false;
		CSInterfaceStory.Show(1001011, 0, () => goneOn = true);
		Assert.False(goneOn);
		Scene.Add<CSInterfaceMapGeneral>();
		CSInterfaceStory story = Scene.Add<CSInterfaceStory>();
		// Each portrait's CSTexture draws through the UITexture beside it on its prefab object.
		foreach (CSTexture portrait in story.GetComponentsInChildren<CSTexture>(true))
			portrait.m_Texture = portrait.gameObject.AddComponent<UITexture>();
		UILabel[] labels = story.GetComponentsInChildren<UILabel>(true);
		const string first = "Ready for your first match?", second = "Let's see what you've got.";
		// The first line types itself out; a tap meanwhile shows it whole, with its speaker's name.
		Assert.True(Scene.RunUntil(() => labels.Any(l => l.text.Length > 0 && l.text != first && first.StartsWith(l.text))), Scene.Log.ToString());
		story.SendMessage("ClickNext");
		Assert.Contains(labels, l => l.text == first);
		Assert.Contains(labels, l => l.text == "Role 1");
		// The next tap goes on to the second line, spoken by the role on the right.
		story.SendMessage("ClickNext");
		story.SendMessage("ClickNext");
		Assert.Contains(labels, l => l.text == second);
		Assert.Contains(labels, l => l.text == "Role 2");
		Assert.False(goneOn);
		story.SendMessage("ClickNext");
		Assert.True(goneOn);
		Assert.True(Scene.RunUntil(() => story == null), Scene.Log.ToString());
	}

	[Fact]
	public void FinishedTutorialIsKeptByTheServerAndOpensItsDreamStage()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("pupil01", "secret01");
		// The settings row's ShowTutorial and LockSystem switches.
		CSSceneManager.s_instance.m_ShowTutorial = true;
		CSSceneManager.s_instance.m_LockSystem = true;
		// The dream stages (tutorial fights) stay locked until their tutorial is done.
		Assert.True(CSDatabase.instance.GetLockResult(CSDatabase.LockType.BattleButton));
		CSTutorialManager.Instance.SendTutorialStage(TutorialType.BattleButton, 2);
		CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleButton);
		Assert.True(Scene.RunUntil(() => stored.TeachingFlag == 1L << 15), Scene.Log.ToString());
		Assert.Equal(new[] { 16, 2 }, stored.TeachingLog);
		Assert.False(CSDatabase.instance.GetLockResult(CSDatabase.LockType.BattleButton));
		Assert.True(CSDatabase.instance.GetLockResult(CSDatabase.LockType.BattleFree1));

		// The next login (a new start, the server holding that player) reads the flag back.
		long flag = stored.TeachingFlag;
		Scene.Load();
		Scene.Held("pupil01", p => p.TeachingFlag = flag);
		Scene.LogIn("pupil01", "secret01", register: false);
		CSSceneManager.s_instance.m_ShowTutorial = true;
		Assert.True(CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleButton));
		Assert.False(CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleFree1));
	}

	[Fact]
	public void VolumeOffStopsMusicAndSoundAndOnRestartsTheTrack()
	{
		Scene.Load();
		// The scene's audio manager with the music and sound lists its scene object holds.
		CSAudioManager audio = Scene.Add<CSAudioManager>();
		EngineLoop.Step();
		AudioSource[] music = audio.GetComponents<AudioSource>();
		try
		{
			audio.ChangeMusic(0, false);
			Assert.Contains(music, s => s.isPlaying && s.clip == audio.m_MusicList[0]);
			audio.SetMusicVolume(0);
			Assert.False(CSAudioManager.IsMusic);
			Assert.All(music, s => Assert.False(s.enabled));
			Assert.Equal(0, audio.GetMusic());
			audio.SetMusicVolume(100);
			Assert.True(CSAudioManager.IsMusic);
			Assert.Contains(music, s => s.enabled && s.isPlaying && s.clip == audio.m_MusicList[0] && System.Math.Abs(s.volume - 0.8f) < 1e-4);

			audio.SetSoundVolume(0);
			Assert.Equal(int.MaxValue, audio.PlaySound(true, 0));
			// With the sound off, a sound effect still tells its target when its delay is over.
			Notified target = Scene.Add<Notified>();
			CSEffect_Sound effect = Scene.Add<CSEffect_Sound>();
			effect.m_TargetObject = target.gameObject;
			effect.m_FunName = "Done";
			effect.Play();
			Assert.True(Scene.RunUntil(() => target.Count == 1, 5));
			audio.SetSoundVolume(100);
			Assert.NotEqual(int.MaxValue, audio.PlaySound(true, 0));
			Assert.Equal(100, audio.GetSound());
		}
		finally
		{
			audio.SetMusicVolume(50);
			audio.SetSoundVolume(50);
		}
	}
}

// A sound effect's target: counts the effect's message.
public class Notified : MonoBehaviour
{
	public int Count;

	void Done(GameObject sender) { Count++; }
}
