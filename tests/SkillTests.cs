using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Job 9: skills and training (level up in the learn panel).
public class SkillTests
{
	static CSDatabase.SkillEffect Attribute(string skill, int index)
	{
		CSDatabase.SkillInfo info = CSDatabase.instance.GetSkillInfoById(skill);
		return CSDatabase.instance.GetCanLevelUpAttribute(skill, info.m_CanLevelUpSkillEffects[index]);
	}

	static CSUITrainingSuperSkillLearnPanel LearnPanel(string skill)
	{
		CSUITrainingSuperSkillLearnPanel panel = Scene.Add<CSUITrainingSuperSkillLearnPanel>();
		// A row for each of the four attributes that can level up.
		typeof(CSUITrainingSuperSkillLearnPanel).GetField("m_UITrainingSuperSkillLearnItems", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(panel, Enumerable.Range(0, 4).Select(i => Scene.Add<CSUITrainingSuperSkillLearnItem>()).ToArray());
		CSUITrainingSuperSkillLearnPanel.Show(CSDatabase.instance.GetSkillInfoById(skill));
		EngineLoop.Step();
		return panel;
	}

	[Fact]
	public void SkillAttributeIsTrainedInTheLearnPanel()
	{
		Scene.Load();
		GameServer.Player stored = Scene.Held("skillplay01", p => p.Lv = 5);
		Scene.LogIn("skillplay01", "secret01", false);
		// An owned skill's attributes start at level 1 (strengthen_prop).
		CSDatabase.SkillEffect damage = Attribute("0301001", 0);
		Assert.Equal(1, damage.Lv);

		// Level 1 to 2 of a mode-1 attribute: 2 training points and 200 gcoin; then of the third
		// attribute, of mode 2 (skill_info column 23): 4 training points and 400 gcoin.
		CSUITrainingSuperSkillLearnPanel panel = LearnPanel("0301001");
		int coins = CSDataCenter.m_PKHallRoad.Coin_General, points = CSDataCenter.m_PKHallRoad.PT_Amount;
		foreach ((int index, int gold, int tp, int[] levels) in new[] { (0, 200, 2, new[] { 2, 1, 1, 1 }), (2, 600, 6, new[] { 2, 1, 2, 1 }) })
		{
			CSDatabase.SkillEffect attribute = Attribute("0301001", index);
			panel.LearnSkill(index);
			Assert.True(Scene.RunUntil(() => attribute.Lv == 2), Scene.Log.ToString());
			Assert.Equal(levels, stored.SkillProps["0301001"]);
			Assert.Equal(coins - gold, CSDataCenter.m_PKHallRoad.Coin_General);
			Assert.Equal(stored.Coin[0], CSDataCenter.m_PKHallRoad.Coin_General);
			Assert.Equal(points - tp, CSDataCenter.m_PKHallRoad.PT_Amount);
			Assert.Equal(stored.Tp, CSDataCenter.m_PKHallRoad.PT_Amount);
		}
	}

	[Fact]
	public void SkillLevelRulesRefuseAndChangeNothing()
	{
		Scene.Load();
		GameServer.Player stored = Scene.Held("skillrule01", p => { p.Lv = 5; p.SkillProps["0301002"] = new List<int> { 5, 1, 1, 1 }; });
		Scene.LogIn("skillrule01", "secret01", false);
		int coins = CSDataCenter.m_PKHallRoad.Coin_General;

		// No attribute above the player level (5): refused before anything is sent.
		CSUITrainingSuperSkillLearnPanel panel = LearnPanel("0301002");
		panel.LearnSkill(0);
		Scene.RunUntil(() => false, 30);
		Assert.Equal(5, Attribute("0301002", 0).Lv);
		Assert.Equal(new List<int> { 5, 1, 1, 1 }, stored.SkillProps["0301002"]);
		panel.DropPanel();
		Assert.True(Scene.RunUntil(() => !CSUITrainingSuperSkillLearnPanel.isShow), Scene.Log.ToString());

		// The server finds the gcoin gone (spent elsewhere): its refusal leaves level and coins.
		lock (Scene.Server.World.Lock) stored.Coin[0] = 0;
		int result = -1;
		System.Action<int> onLevelUp = error => result = error;
		LevelUpSkillS2C.onRespond += onLevelUp;
		try
		{
			LearnPanel("0301001").LearnSkill(0);
			Assert.True(Scene.RunUntil(() => result >= 0), Scene.Log.ToString());
		}
		finally { LevelUpSkillS2C.onRespond -= onLevelUp; }
		Assert.Equal(1003, result);
		Assert.Equal(1, Attribute("0301001", 0).Lv);
		Assert.False(stored.SkillProps.ContainsKey("0301001"));
		Assert.Equal(coins, CSDataCenter.m_PKHallRoad.Coin_General);
	}

	// A level-up the server refused is not carried over: the next click asks for one level only.
	[Fact]
	public void SkillLevelUpAfterARefusalRaisesOneLevel()
	{
		Scene.Load();
		GameServer.Player stored = Scene.Held("skillagain01", p => p.Lv = 5);
		Scene.LogIn("skillagain01", "secret01", false);
		int coins = CSDataCenter.m_PKHallRoad.Coin_General;
		lock (Scene.Server.World.Lock) stored.Coin[0] = 0;
		int result = -1;
		System.Action<int> onLevelUp = error => result = error;
		LevelUpSkillS2C.onRespond += onLevelUp;
		try
		{
			CSUITrainingSuperSkillLearnPanel panel = LearnPanel("0301001");
			panel.LearnSkill(0);
			Assert.True(Scene.RunUntil(() => result == 1003), Scene.Log.ToString());

			// The gcoin is back on the server and the player clicks again.
			lock (Scene.Server.World.Lock) stored.Coin[0] = coins;
			panel.LearnSkill(0);
			Assert.True(Scene.RunUntil(() => result == 0), Scene.Log.ToString());
		}
		finally { LevelUpSkillS2C.onRespond -= onLevelUp; }
		Assert.Equal(2, Attribute("0301001", 0).Lv);
		Assert.Equal(new List<int> { 2, 1, 1, 1 }, stored.SkillProps["0301001"]);
		Assert.Equal(stored.Coin[0], CSDataCenter.m_PKHallRoad.Coin_General);
	}
}
