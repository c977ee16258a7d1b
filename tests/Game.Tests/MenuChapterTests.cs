// Jobs 15 (seven-day rewards) and 17 (chapter map) run through the start's scene, then the rules they rest on.
using UnityEngine;
using Xunit;

/// <summary>
/// Every class here is in the "engine" collection, so xUnit runs them one after another over the
/// one shared scene, PlayerPrefs save and static Data.self and UiMgr.Self.
/// </summary>
[Collection("engine")]
public class MenuChapterTests : SceneTests
{
	/// <summary>A restart; with saved values given, from a fresh save holding only those.</summary>
	static void Restart(params (string key, int value)[] saved)
	{
		// Only a call with values wipes the save. Restart() with none boots again on whatever is
		// saved, which is how a test checks that a value reached PlayerPrefs and not just memory.
		if (saved.Length > 0) PlayerPrefs.DeleteAll();
		foreach (var (k, v) in saved) PlayerPrefs.SetInt(k, v);
		Run("quit"); Host.Boot();
	}

	/// <summary>From the start to the chapter map as a player goes (role select, then weapon select once a chapter is passed).</summary>
	static string Map(params (string key, int value)[] saved)
	{
		Restart(saved);
		Run("wait 2.5", "click StartBtn", "click Next");
		// The weapon select step is clicked through only once savePassChapterI is at least 1. With
		// no chapter passed, role select's Next leads straight to the map.
		return Run(Data.self.savePassChapterI >= 1 ? "click weaponSelectPanel/Next" : "", "wait 1", "show");
	}

	/// <summary>
	/// The order is coins, diamonds, pet food, then role 2's level. The seven-day gains table and
	/// the sweep check subtract arrays in this same order.
	/// </summary>
	static int[] Goods() { return new int[] { Data.self.saveCoin, Data.self.saveDiamond, Data.self.savePetFood, Data.self._savePlayers[2].level }; }

	[Fact]
	public void Job15_SevenDayRewardsShowAfterChapter1_TodaysDayIsClaimedAndSaved()
	{
		Run("wait 2.5", "click StartBtn");
		// On a fresh save no chapter is passed, so the seven-day panel stays hidden at start.
		Assert.False(UiMgr.Self.seven.gameObject.activeSelf);
		Restart(("PassChapterI", 1));
		Assert.Contains("UiMgr/seven/Days/Day6 [button]", Run("wait 2.5", "click StartBtn", "show"));
		// Only the day matching the claim count can be taken. Day1 on the first login gets the
		// not-yet tip and pays nothing, so coins stay at the starting 1000.
		Assert.Contains("UiMgr/tipPanel/tipText: 登录日期不足，无法领取", Run("click Day1", "show"));
		Assert.Equal(1000, (int)Data.self.saveCoin);
		Run("click Day0");
		// Day0 pays 1000 coins, shown in the achievement panel, and the panel closes after the
		// claim.
		Assert.Contains("UiMgr/achievePanel/Coin/Num: 1000", Run("show"));
		Assert.False(UiMgr.Self.seven.gameObject.activeSelf);
		Restart();
		// Restart without values keeps the save: coins are 1000 + 1000 = 2000, one day is claimed,
		// and the claim is stamped with today's day of year.
		Assert.Equal(new[] { 2000, 1, DateTime.Now.DayOfYear }, new int[] { Data.self.saveCoin, Data.self.saveGotAwardNum, Data.self.saveGotAwardDay });
		Run("wait 2.5", "click StartBtn");
		// Today is already claimed, so a second start on the same day shows no panel.
		Assert.False(UiMgr.Self.seven.gameObject.activeSelf);
	}

	[Fact]
	public void SevenDay_EachDayOnANewDayInOrder_AnEarlierDayIsAlreadyClaimed_NoneAfterTheSeventh()
	{
		// Row d-1 is the Goods() difference for claiming day d: day 1 gives 80 diamonds, day 2
		// gives 2000 coins, day 3 gives 100 pet food, day 4 gives 120 diamonds, day 5 gives 5000
		// coins, and day 6 gives one level to role 2.
		int[][] gains = { new[] { 0, 80, 0, 0 }, new[] { 2000, 0, 0, 0 }, new[] { 0, 0, 100, 0 }, new[] { 0, 120, 0, 0 }, new[] { 5000, 0, 0, 0 }, new[] { 0, 0, 0, 1 } };
		int yesterday = DateTime.Now.DayOfYear - 1;
		// Day 0 is job 15.
		for (int d = 1; d < 7; d++)
		{
			// A save with d days claimed, the last one yesterday, makes day d the one to claim
			// today.
			Restart(("PassChapterI", 1), ("saveGotAwardNum", d), ("saveGotAwardDay", yesterday));
			string view = Run("wait 2.5", "click StartBtn", "show");
			for (int k = 0; k < 7; k++)
				Assert.Equal(k < d, view.Contains("Day" + k + "/Got: 已领取"));
			Assert.Contains("tipText: 奖励已领取", Run("click Day" + (d - 1), "show"));
			int[] was = Goods();
			Run("click Day" + d);
			Assert.Equal(gains[d - 1], Goods().Zip(was, (a, b) => a - b));
			// Both values are read from PlayerPrefs, so the count and today's stamp are saved at
			// the moment of the claim. For example, d = 3 leaves 4 claimed.
			Assert.Equal(new[] { d + 1, DateTime.Now.DayOfYear }, new[] { PlayerPrefs.GetInt("saveGotAwardNum"), PlayerPrefs.GetInt("saveGotAwardDay") });
		}
		Restart(("PassChapterI", 1), ("saveGotAwardNum", 7), ("saveGotAwardDay", yesterday));
		Run("wait 2.5", "click StartBtn");
		// After all seven are claimed, the panel stays hidden even on a new day.
		Assert.False(UiMgr.Self.seven.gameObject.activeSelf);
	}

	[Fact]
	public void Job17_ChapterMapShowsUnlockedChaptersWithStars_EnteringCostsOneStamina()
	{
		// Passing chapter 1 reveals chapters 0 to 2. Missions0 = 3 and Missions1 = 2 are the stars
		// earned in chapters 0 and 1.
		string view = Map(("PassChapterI", 1), ("Missions0", 3), ("Missions1", 2));
		for (int i = 0; i < 3; i++)
			Assert.Contains("UiMgr/CapterPanelTF/capterRTF/Chapter" + i + "/capBtn [button]", view);
		Assert.DoesNotContain("Chapter3", view);
		CapterPanel.Capter map = UiMgr.Self.CapterPanelTF.capterTF;
		// k runs over three stars per chapter (chapter k / 3, star k % 3). Index 1 in map.stars is
		// the lit sprite and 0 the dim one, so 3 + 2 earned stars give five 1s and then a 0.
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 0 }, Enumerable.Range(0, 6).Select(k => Array.IndexOf(map.stars, map.capterRTF.GetChild(k / 3).Find("Star").GetChild(k % 3).GetComponent<UnityEngine.UI.Image>().sprite)));
		Run("key Escape");
		Assert.True(UiMgr.Self.roleSelectPanel.gameObject.activeSelf);
		Assert.False(UiMgr.Self.CapterPanelTF.gameObject.activeSelf);
		Run("click Next", "click weaponSelectPanel/Next", "wait 1", "click Chapter2/capBtn");
		// After the first pass, entering a normal chapter takes one stamina, 20 to 19, both in
		// memory and in the save, and sets the current chapter.
		Assert.Equal(new[] { 19, 19, 2 }, new int[] { Data.self.saveStrength, PlayerPrefs.GetInt("saveStrength"), Data.self.curChapterI });
		Assert.True(UiMgr.Self.loadPanel.gameObject.activeSelf);
		Assert.False(UiMgr.Self.CapterPanelTF.gameObject.activeSelf);
	}

	[Fact]
	public void EnteringIsFreeBeforeTheFirstPass_ShortStaminaOffersTenFor20Diamonds_ThenThePackUnpaid()
	{
		Restart(("PassChapterI", 0));
		Run("wait 2.5", "click StartBtn", "click Next", "wait 1", "click Chapter0/capBtn");
		// With no chapter passed, chapter 0 costs no stamina and the full 20 stays.
		Assert.Equal(new[] { 20, 0 }, new int[] { Data.self.saveStrength, Data.self.curChapterI });
		Map(("PassChapterI", 1), ("saveStrength", 0));
		// At 0 stamina the chapter button offers 10 stamina for 20 diamonds instead of entering.
		Assert.Contains("UiMgr/secondSurePanel/ConstText: 是否花费 20 钻石购买 10点体力？", Run("click Chapter1/capBtn", "show"));
		Run("click secondSurePanel/Sure");
		// Sure spends the starting 20 diamonds, adds 10 stamina, then enters and pays one: 0 + 10
		// - 1 = 9.
		Assert.Equal(new[] { 0, 9, 1 }, new int[] { Data.self.saveDiamond, Data.self.saveStrength, Data.self.curChapterI });
		Map(("PassChapterI", 1), ("saveStrength", 0), ("Diamond", 5));
		Assert.Contains("ConstText: 钻石不足", Run("click Chapter1/capBtn", "click secondSurePanel/Sure", "show"));
		Run("click secondSurePanel/Sure");
		// With 5 diamonds the first Sure opens the diamond shortfall popup. Its Sure goes through
		// billing, which answers unpaid, so diamonds and stamina stay 5 and 0 and the map stays
		// open.
		Assert.Equal(new[] { 5, 0 }, new int[] { Data.self.saveDiamond, Data.self.saveStrength });
		Assert.True(UiMgr.Self.CapterPanelTF.gameObject.activeSelf);
	}

	[Fact]
	public void BossChapterDialogShowsLevelPowerAndCoinCost_EnteringCostsTwoStaminaAndTheCoins()
	{
		Map(("PassChapterI", 4));
		// With chapter 4 passed, chapter 3 (shown as the 4th) is a cleared boss chapter: 600
		// recommended power, a 400-coin cost and a 5-diamond sweep.
		string view = Run("click Chapter3/capBtn", "show");
		foreach (string s in new[] { "theChapterNum: 第4关", "playNeedPower: 推荐战力：600", "playNeedCostCoin: 400", "Sweep/Text: 扫荡(5钻)" })
			Assert.Contains("UiMgr/CapterPanelTF/bossChapter/" + s + "\n", view);
		Run("click bossChapter/Sure");
		// Entering it takes 400 of the 1000 coins and two stamina, 20 to 18.
		Assert.Equal(new[] { 600, 18, 3 }, new int[] { Data.self.saveCoin, Data.self.saveStrength, Data.self.curChapterI });
		Map(("PassChapterI", 2));
		view = Run("click Chapter3/capBtn", "show");
		// With only chapter 2 passed, chapter 3 is the next one to play. It costs no coins and
		// offers no sweep, yet still takes two stamina.
		Assert.Contains("playNeedCostCoin: 0", view);
		Assert.DoesNotContain("Sweep", view);
		Run("click bossChapter/Sure");
		Assert.Equal(new[] { 1000, 18 }, new int[] { Data.self.saveCoin, Data.self.saveStrength });
		Map(("PassChapterI", 4), ("Coin", 100));
		Assert.Contains("ConstText: 金币不足", Run("click Chapter3/capBtn", "click bossChapter/Sure", "show"));
		Run("click secondSurePanel/Sure");
		// With 100 coins, the 400 cost opens the coin shortfall popup. Unpaid, neither coins nor
		// stamina are taken.
		Assert.Equal(new[] { 100, 20 }, new int[] { Data.self.saveCoin, Data.self.saveStrength });
	}

	[Fact]
	public void SweepingAClearedBossChapterCostsItsDiamondsAndRollsItsRewards_ShortOffersThePackUnpaid()
	{
		Map(("PassChapterI", 4));
		Run("click Chapter3/capBtn", "click Sweep");
		// Zip stops at the shorter array, so only coins, diamonds and pet food are compared. The
		// baselines are 1000 coins, 20 - 5 = 15 diamonds after the sweep fee, and 0 food.
		int[] got = Goods().Zip(new[] { 1000, 15, 0 }, (a, b) => a - b).ToArray();
		// Rolled coins fall between 200 and 399. Diamonds are either none or 2 to 5, and pet food
		// is either none or 20 to 49.
		Assert.InRange(got[0], 200, 399);
		Assert.True(got[1] == 0 || got[1] >= 2 && got[1] < 6);
		Assert.True(got[2] == 0 || got[2] >= 20 && got[2] < 50);
		Assert.Contains("UiMgr/achievePanel/Coin/Num: " + got[0], Run("show"));
		Assert.Equal((int)Data.self.saveDiamond, PlayerPrefs.GetInt("Diamond"));
		Map(("PassChapterI", 4), ("Diamond", 3));
		// 3 diamonds cannot cover the 5-diamond sweep, so the shortfall popup opens. Unpaid,
		// nothing changes.
		Assert.Contains("ConstText: 钻石不足", Run("click Chapter3/capBtn", "click Sweep", "show"));
		Run("click secondSurePanel/Sure");
		Assert.Equal(new[] { 1000, 3, 0 }, Goods().Take(3));
	}

	[Fact]
	public void AfterANewPassTheNextChapterIsRevealedOnce()
	{
		// IsShowNewChapter = 1 holds back the newly unlocked chapter 3 when the map opens, then
		// reveals it within two seconds.
		Assert.DoesNotContain("Chapter3", Map(("PassChapterI", 2), ("IsShowNewChapter", 1)));
		Assert.Contains("Chapter3/capBtn [button]", Run("wait 2", "show"));
		// The flag is cleared once the chapter is shown, so the next visit to the same save has
		// chapter 3 from the start.
		Assert.Equal(0, PlayerPrefs.GetInt("IsShowNewChapter"));
		Assert.Contains("Chapter3/capBtn [button]", Map());
	}
}
