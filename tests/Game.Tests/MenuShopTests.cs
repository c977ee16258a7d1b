// Jobs 10, 12-14 and 16 (pets, mall, stamina, VIP and gift packs, the time-limited weapon offer) through the start's scene, then their rules.
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MenuShopTests : SceneTests
{
	/// <summary>
	/// The order is coins, diamonds, stamina, pet food; a fresh save reads {1000, 20, 20, 0}.
	/// </summary>
	static int[] Wallet() { return new int[] { Data.self.saveCoin, Data.self.saveDiamond, Data.self.saveStrength, Data.self.savePetFood }; }

	// Role select is where the player meets the top bar, the pet button and the pack openers.
	static void ToRoleSelect() { Run("wait 2.5", "click StartBtn"); }

	/// <summary>
	/// Keys are added on top of the current save, which is not cleared, before booting again.
	/// </summary>
	static void Preset(params (string key, int value)[] prefs)
	{
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		Restart();
	}

	[Fact]
	public void Job10_PetsBrowseSummonUnpaid_FoodShortOffersTheBossChapterOrDiamonds_BackReturns()
	{
		Preset(("PetLevels0", 1));
		ToRoleSelect();
		string view = Run("click roleSelectPanel/PetBtn", "show");
		Assert.False(UiMgr.Self.roleSelectPanel.gameObject.activeSelf);
		Assert.Contains("petSelectPanel/petProperty/NameText: 粉蛇\n", view);
		Assert.Contains("petSelectPanel/petProperty/LevelText: Lv1\n", view);
		Assert.Contains("petSelectPanel/petProperty/Hp/Next: 150\n", view);
		// Pet 0 is at level 1, and its next level costs 1000 coins plus 10 food.
		Assert.Contains("petSelectPanel/PetCtlBtn/NeedTF/CoinCost: 1000\n", view);
		Assert.Contains("petSelectPanel/PetCtlBtn/NeedTF/FoodCost: 10\n", view);
		Assert.Equal(0, (int)Data.self.savePetI);

		view = Run("click upLevelTF", "show");
		// With no food, the upgrade points to the boss chapter or offers a 20-diamond upgrade.
		Assert.Contains("tipMessage/messageText: 口粮不足，前往通关BOSS副本可以获得口粮\n", view);
		Assert.Contains("tipMessage/Btns/Buy/Text: 钻石升级(20钻)\n", view);
		Run("click tipMessage/Btns/Buy");
		// The diamond route takes all 20 diamonds and no coins, raises pet 0 to level 2 and shows
		// the success popup.
		Assert.Equal(new[] { 1000, 0, 20, 0 }, Wallet());
		Assert.Equal(2, (int)Data.self.savePetLevels[0]);
		Assert.True(UiMgr.Self.upSuccessPanel.gameObject.activeSelf);

		view = Run("click midPetCtl/Right", "show");
		Assert.Contains("petProperty/NameText: 小鸡\n", view);
		Assert.Contains("PetCtlBtn/SummonTF/BuyCost: 8元购买\n", view);
		Run("click SummonTF");
		// Pet 1 is not owned, and summoning it goes through billing at 8. Unpaid, nothing is
		// granted.
		Assert.Equal(0, (int)Data.self.savePetLevels[1]);
		Payment.answerPaid = true;
		view = Run("click SummonTF", "show");
		Payment.answerPaid = false;
		Assert.Equal(1, (int)Data.self.savePetLevels[1]);
		// Paid, pet 1 arrives at level 1 and goes into battle in place of pet 0.
		Assert.Equal(1, (int)Data.self.savePetI);
		Assert.Contains("achievePanel/Pet1: ", view);
		Assert.Contains("fight/alreadFight: 出战中\n", view);

		Run("click petSelectPanel/Back");
		Assert.False(UiMgr.Self.petSelectPanel.gameObject.activeSelf);
		Assert.True(UiMgr.Self.roleSelectPanel.gameObject.activeSelf);
		Restart();
		Assert.Equal(2, (int)Data.self.savePetLevels[0]);
		// Back returns to role select, and a restart shows the level and the pet choice were
		// saved.
		Assert.Equal(1, (int)Data.self.savePetI);
	}

	[Fact]
	public void Job12_TheMallOpensFromTheTopBarPausedAndOffersEachItemThroughBilling()
	{
		ToRoleSelect();
		string view = Run("click TopBar/MallBtn", "show");
		// Opening the mall sets Time.timeScale to 0 and hides role select. Its Back sets the scale
		// to 1 and shows role select again.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(UiMgr.Self.roleSelectPanel.gameObject.activeSelf);
		foreach (string goods in new[] { "CoinSmall", "CoinLarge", "Shield", "DiamondSmall", "DiamondMiddle", "DiamondLarge" })
		{
			Assert.Contains("mallCenter/Goods/" + goods + " [button]\n", view);
			Run("click " + goods);
		}
		// Every item goes through billing. Unpaid, the wallet and the shield count stay as on a
		// fresh save.
		Assert.Equal(new[] { 1000, 20, 20, 0 }, Wallet());
		Assert.Equal(0, (int)Data.self.saveBeStrongNum);
		Run("click mallCenter/Back");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(UiMgr.Self.roleSelectPanel.gameObject.activeSelf);
	}

	[Fact]
	public void Job12_InALevelTheShopsBackLeavesTheGamePanel_NotTheMallsLastOpener()
	{
		Preset(("PassChapterI", 1));
		// The mall is first opened from role select; the level's own Shop button then opens it
		// again, after the wait lets chapter 1 load.
		Run("wait 2.5", "click StartBtn", "wait 0.5", "click seven/Close", "click TopBar/MallBtn", "click mallCenter/Back", "click roleSelectPanel/Next",
			"wait 0.5", "click weaponSelectPanel/Next", "wait 1", "click Chapter1/capBtn", "wait 10", "click TopBar/Shop", "click mallCenter/Back");
		Assert.False(UiMgr.Self.roleSelectPanel.gameObject.activeSelf);
		// Back returns to the game panel with time running again, not to role select where the
		// mall was opened before.
		Assert.True(UiMgr.Self.gamePanel.gameObject.activeSelf && Time.timeScale == 1);
	}

	[Fact]
	public void Job13_StaminaComesBackEvery5Minutes_BuyTenFor20Diamonds_FullGivesATip_ShortOffersAPack()
	{
		ToRoleSelect();
		Assert.Contains("TopBar/StrengthNow: 20\n", Run("show"));
		// At the cap of 20, the stamina button only shows the stamina-full tip.
		Assert.Contains("tipPanel/tipText: 当前体力已满！\n", Run("click StrengthBtn", "show"));
		Run("click tipPanel/Close");

		Data.self.saveStrength = 5;
		// Ticks / 10000000 is whole seconds. 960 seconds hold three full 5-minute periods, so 5
		// stamina becomes 8 on the next frame and is saved too.
		Data.self.saveStrengthAddTm = (DateTime.Now.Ticks / 10000000 - 960).ToString();
		Run("wait 0.1");
		Assert.Equal(8, (int)Data.self.saveStrength);
		Assert.Equal(8, PlayerPrefs.GetInt("saveStrength"));

		Assert.Contains("secondSurePanel/ConstText: 是否花费 20 钻石购买 10点体力？\n", Run("click StrengthBtn", "show"));
		Run("click secondSurePanel/Sure");
		// 20 diamonds buy 10 stamina: 8 + 10 = 18, and diamonds fall to 0.
		Assert.Equal(new[] { 1000, 0, 18, 0 }, Wallet());
		Assert.Contains("TopBar/StrengthNow: 18\n", Run("wait 0.1", "show"));

		Data.self.saveStrength = 5;
		Run("click StrengthBtn", "click secondSurePanel/Sure");
		Assert.Contains("secondSurePanel/ConstText: 钻石不足，是否确认花费 6 元购买 60\n", Run("show"));
		Run("click secondSurePanel/Sure");
		// With 0 diamonds, the offer's Sure leads to the 60-diamond shortfall popup. Unpaid,
		// stamina stays 5 and nothing else moves.
		Assert.Equal(new[] { 1000, 0, 5, 0 }, Wallet());
	}

	[Fact]
	public void Job14_PackOpenersShowWhileNotOwned_PanelsOfferThroughBilling_GrantOnlyWhenPaid()
	{
		ToRoleSelect();
		string view = Run("show");
		Assert.Contains("roleSelectPanel/VIPBtn [button]\n", view);
		// Both openers show on role select while their packs are not owned.
		Assert.Contains("roleSelectPanel/OneMaoBtn [button]\n", view);
		Run("click TopBar/MallBtn");
		foreach (string pack in new[] { "VIPBtn:vipPanel", "OneMaoBtn:maoPanel", "XGBtn:xgPanel", "XCBtn:xcPanel", "PetBagBtn:petBagPanel" })
		{
			string[] p = pack.Split(':');
			// Each mall pack button opens its panel. Buy goes through billing, unpaid here, and
			// Back closes the panel.
			Assert.Contains(p[1] + "/Buy [button]\n", Run("click mallCenter/" + p[0], "show"));
			Run("click " + p[1] + "/Buy", "click " + p[1] + "/Back");
			Assert.DoesNotContain(p[1], Run("show"));
		}
		Data d = Data.self;
		Assert.Equal(new[] { 1000, 20, 20, 0 }, Wallet());
		Assert.False(d.saveIsVip3 || d.saveYiMao || d.saveXiaoguoBag || d.saveXiangchengBag || d.savePetBag);

		Payment.answerPaid = true;
		Run("click mallCenter/VIPBtn", "click vipPanel/Buy");
		Assert.True(d.saveIsVip3);
		// VIP adds 20000 coins and 200 diamonds to the starting 1000 and 20, and unlocks roles 1
		// and 2.
		Assert.Equal(new[] { 21000, 220 }, new int[] { d.saveCoin, d.saveDiamond });
		Assert.True(d._savePlayers[1].level >= 1 && d._savePlayers[2].level >= 1);
		Run("click mallCenter/OneMaoBtn", "click maoPanel/Buy");
		Assert.True(d.saveYiMao && d._savePlayers[0].saveWeapons[1].isHave);
		Run("click mallCenter/XGBtn", "click xgPanel/Buy");
		// The xg pack gives role 2 weapon 2 and puts pet 3 in battle. The xc pack then gives role
		// 1 weapon 1 and puts pet 1 in.
		Assert.True(d.saveXiaoguoBag && d._savePlayers[2].saveWeapons[2].isHave);
		Assert.Equal(3, (int)d.savePetI);
		Run("click mallCenter/XCBtn", "click xcPanel/Buy");
		Assert.True(d.saveXiangchengBag && d._savePlayers[1].saveWeapons[1].isHave);
		Assert.Equal(1, (int)d.savePetI);
		Run("click mallCenter/PetBagBtn", "click petBagPanel/Buy");
		Assert.True(d.savePetBag);
		Assert.All(d.savePetLevels, l => Assert.True(l >= 1));
		// From 21000 and 220, the other four packs add 26000 coins and 70 diamonds between them.
		Assert.Equal(new[] { 47000, 290 }, new int[] { d.saveCoin, d.saveDiamond });
		Payment.answerPaid = false;

		view = Run("wait 0.1", "show");
		foreach (string b in new[] { "OneMaoBtn", "XGBtn", "XCBtn", "PetBagBtn" })
			Assert.Contains("mallCenter/" + b + "/Buied: 已购买\n", view);
		view = Run("click mallCenter/Back", "wait 0.1", "show");
		// VIP raises the stamina cap on the top bar to 40, and the VIP and OneMao openers leave
		// role select.
		Assert.Contains("TopBar/StrengthTotal: /40\n", view);
		Assert.DoesNotContain("roleSelectPanel/VIPBtn", view);
		Assert.DoesNotContain("roleSelectPanel/OneMaoBtn", view);
		Restart();
		// Every pack flag survives a restart.
		Assert.True(Data.self.saveIsVip3 && Data.self.saveYiMao && Data.self.saveXiaoguoBag && Data.self.saveXiangchengBag && Data.self.savePetBag);
	}

	[Fact]
	public void Job16_TheWeaponOfferCountsDownFiveMinutes_DiamondsBuySlot2_TheBillingOfferGrantsNothing()
	{
		Preset(("PassChapterI", 5), ("saveIsTeachWeaponSelect", 1));
		ToRoleSelect();
		string view = Run("click Next", "show");
		// With pass 5 and the weapon tutorial flag, Next opens the offer at 05:00, which shows
		// 04:59 one second later.
		Assert.Contains("timeLimit/DiamondBuy [button]\nUiMgr/timeLimit/Minute: 05\nUiMgr/timeLimit/Second: 00\n", view);
		Assert.Contains("timeLimit/Minute: 04\nUiMgr/timeLimit/Second: 59\n", Run("wait 1.1", "show"));
		view = Run("click DiamondBuy", "show");
		// 20 diamonds do not cover it, so the 200-diamond pack for 18 is offered. Unpaid, slot 2
		// stays unowned.
		Assert.Contains("secondSurePanel/ConstText: 钻石不足，是否确认花费 18 元购买 200\n", view);
		Run("click secondSurePanel/Sure");
		Assert.False(Data.self._savePlayers[0].saveWeapons[2].isHave);
		Data.self.saveDiamond = 150;
		view = Run("click DiamondBuy", "show");
		Assert.True(Data.self._savePlayers[0].saveWeapons[2].isHave);
		// With 150 diamonds the buy takes 144 and leaves weapon 0 on. It also closes the offer and
		// shows the weapon in the achievement panel.
		Assert.Equal(new[] { 0, 6 }, new int[] { Data.self._savePlayers[0].weaponI, Data.self.saveDiamond });
		Assert.DoesNotContain("timeLimit", view);
		Assert.Contains("achievePanel/Weapon0_2: ", view);

		Preset(("PassChapterI", 0), ("saveIsTeachWeaponSelect", 0), ("Player0SaveWeaponI2IsHave", 0));
		ToRoleSelect();
		// With no pass and no tutorial flag, the offer is reached from the map's strong hub
		// instead.
		view = Run("click Next", "click CapterPanelTF/beStrong", "click strongPanel/WeaponUp", "show");
		Assert.Contains("timeLimit/RMBBuy/Price: 10元购买\n", view);
		Assert.Contains("timeLimit/Name: 鹰眼\n", view);
		Run("click RMBBuy");
		// This offer sells slot 3 through billing. Unpaid, it grants nothing.
		Assert.False(Data.self._savePlayers[0].saveWeapons[3].isHave);
		// the countdown ticks once a second of unscaled time: frames a little over a second long make one tick each
		Engine.FrameTime = 1.1f;
		// 300 ticks make five minutes: after 299, one second is left, and the 300th tick closes
		// the offer.
		for (int i = 0; i < 299; i++) Engine.Step();
		Assert.Contains("timeLimit/Minute: 00\nUiMgr/timeLimit/Second: 01\n", Run("show"));
		Engine.Step();
		Assert.False(UiMgr.Self.timeLimit.gameObject.activeSelf);
	}

	[Fact]
	public void PetLevelUpPaysCoinsPlusFoodThatGrowPerLevel_CoinsShortOffersTheCoinPack_FoodShortCanGoToTheBossChapter()
	{
		Preset(("PassChapterI", 5), ("PetLevels0", 3), ("PetLevels1", 1), ("PetFood", 120), ("Coin", 5000));
		ToRoleSelect();
		string view = Run("click Close", "click roleSelectPanel/PetBtn", "show");
		// Pet 0 at level 3 costs 2000 coins and 40 food.
		Assert.Contains("NeedTF/CoinCost: 2000\nUiMgr/petSelectPanel/PetCtlBtn/NeedTF/FoodCost: 40\n", view);
		view = Run("click upLevelTF", "show");
		// 5000 - 2000 = 3000 coins and 120 - 40 = 80 food remain. Level 4 then costs 2500 coins
		// and 80 food.
		Assert.Equal(new[] { 3000, 20, 20, 80 }, Wallet());
		Assert.Contains("NeedTF/CoinCost: 2500\nUiMgr/petSelectPanel/PetCtlBtn/NeedTF/FoodCost: 80\n", view);
		Assert.True(UiMgr.Self.upSuccessPanel.gameObject.activeSelf);
		view = Run("click upLevelTF", "show");
		Assert.Equal(new[] { 500, 20, 20, 0 }, Wallet());
		// Paying that leaves 500 coins and no food. Level 5 is full and saved, and the upgrade
		// button goes.
		Assert.Equal(5, PlayerPrefs.GetInt("PetLevels0"));
		Assert.Contains("PetCtlBtn/fullLevelTF: 已满级\n", view);
		Assert.DoesNotContain("upLevelTF", view);

		// coins short wins over food short: the 5000-coin pack is offered, unpaid grants nothing
		view = Run("click midPetCtl/Right", "click upLevelTF", "show");
		// Pet 1 is short of both coins and food, but the coin shortfall is reported first,
		// offering the 5000-coin pack.
		Assert.Contains("secondSurePanel/ConstText: 金币不足，是否确认花费 2 元购买 5000\n", view);
		Run("click secondSurePanel/Sure");
		Assert.Equal(new[] { 500, 20, 20, 0 }, Wallet());

		Data.self.saveCoin = 1000;
		Run("click upLevelTF", "click tipMessage/Btns/Sure");
		Assert.False(UiMgr.Self.petSelectPanel.gameObject.activeSelf);
		Assert.True(UiMgr.Self.CapterPanelTF.bossChapter.gameObject.activeSelf);
		// With 1000 coins only food is short. The tip's Sure closes the pets and opens the boss
		// chapter dialog, leaving the level unchanged.
		Assert.Equal(1, (int)Data.self.savePetLevels[1]);
	}

	[Fact]
	public void TheShownOwnedPetGoesToBattle_PetsAndMallReturnToTheScreenTheyOpenedFrom()
	{
		Preset(("PassChapterI", 1), ("PetLevels0", 1), ("PetLevels2", 1));
		ToRoleSelect();
		Run("click Close", "click Next");
		Assert.True(UiMgr.Self.weaponSelectPanel.gameObject.activeSelf);
		string view = Run("click weaponSelectPanel/PetBtn", "show");
		Assert.Contains("fight/alreadFight: 出战中\n", view);
		// Pet 0, the first owned, is in battle on this save.
		Assert.Equal(0, PlayerPrefs.GetInt("PetI"));
		view = Run("click Right", "click Right", "show");
		Assert.Contains("fight/GoToFightBtn [button]\n", view);
		Assert.DoesNotContain("alreadFight", view);
		view = Run("click GoToFightBtn", "show");
		// Right twice shows pet 2, and GoToFight saves it as the battle pet.
		Assert.Equal(2, PlayerPrefs.GetInt("PetI"));
		Assert.Contains("fight/alreadFight: 出战中\n", view);
		Run("key Escape");
		// Escape returns to weapon select, where the pets were opened from.
		Assert.True(UiMgr.Self.weaponSelectPanel.gameObject.activeSelf);

		Run("click weaponSelectPanel/TopBar/MallBtn");
		Assert.False(UiMgr.Self.weaponSelectPanel.gameObject.activeSelf);
		Run("key Escape");
		// The mall opened from weapon select also returns there and restores a time scale of 1.
		Assert.True(UiMgr.Self.weaponSelectPanel.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PaidMallItemsCreditTheirTableAmounts_ShortfallsPickTheSmallestCoveringPack()
	{
		ToRoleSelect();
		Run("click TopBar/MallBtn");
		Payment.answerPaid = true;
		foreach (string goods in new[] { "CoinSmall", "CoinLarge", "Shield", "DiamondSmall", "DiamondMiddle", "DiamondLarge" })
			Run("click " + goods);
		// Paid, the six items add 25000 coins and 760 diamonds to the starting 1000 and 20, and
		// the shield adds 10.
		Assert.Equal(new[] { 26000, 780 }, new int[] { Data.self.saveCoin, Data.self.saveDiamond });
		Assert.Equal(10, (int)Data.self.saveBeStrongNum);
		Assert.Equal(780, PlayerPrefs.GetInt("Diamond"));

		Mall.CommonGoods goodsOf = UiMgr.Self.mallCenter.commonGoods;
		// GetCoinSdkId picks the smallest coin pack that covers a shortfall. 5000 gets pack 0,
		// while 5001 and 90000 both get pack 1.
		Assert.Equal(new[] { 0, 1, 1 }, new[] { 5000, 5001, 90000 }.Select(goodsOf.GetCoinSdkId));
		// Diamonds work alike: 60 takes pack 3, 61 takes pack 4, and 201 or more take pack 5.
		Assert.Equal(new[] { 3, 4, 5, 5 }, new[] { 60, 61, 201, 9000 }.Select(goodsOf.GetDiamondSdkId));
		// Pack 4 gives 200 diamonds for 18, the pack offered when the weapon offer is short.
		Assert.Equal(new[] { 200, 18 }, goodsOf.GetPriceOfGoods(4));
	}

	[Fact]
	public void StaminaRegenDropsTheLeftoverAndStopsAtTheCap_VIP3Raises_ItTo40_APaidTopUpBuysTheStamina()
	{
		long now = DateTime.Now.Ticks / 10000000;
		Data d = Data.self;
		d.saveStrength = 10;
		// 599 seconds are one period with 299 left over. The leftover is dropped, so the stamp
		// restarts at about now.
		d.saveStrengthAddTm = (now - 599).ToString();
		Run("wait 0.1");
		Assert.Equal(11, (int)d.saveStrength);
		Assert.InRange(long.Parse(d.saveStrengthAddTm), now, now + 5);
		d.saveStrength = 19;
		d.saveStrengthAddTm = (now - 3000).ToString();
		Run("wait 0.1");
		// 3000 seconds are ten periods, but 19 stops at the cap of 20.
		Assert.Equal(20, (int)d.saveStrength);

		d.saveIsVip3 = true;
		d.saveStrength = 19;
		d.saveStrengthAddTm = (now - 3000).ToString();
		ToRoleSelect();
		// With VIP3 the cap is 40, so the same ten periods raise 19 to 29.
		Assert.Equal(29, (int)d.saveStrength);
		Assert.Contains("TopBar/StrengthTotal: /40\n", Run("show"));

		d.saveDiamond = 0;
		Payment.answerPaid = true;
		Run("click StrengthBtn", "click secondSurePanel/Sure", "click secondSurePanel/Sure");
		// Paid, the shortfall pack brings 60 diamonds, and 20 of them buy 10 stamina: 40 diamonds
		// and 39 stamina.
		Assert.Equal(new[] { 1000, 40, 39, 0 }, Wallet());
		Run("click StrengthBtn", "click secondSurePanel/Sure");
		// A second buy still takes 20 diamonds, but stamina stops at the cap of 40.
		Assert.Equal(new[] { 1000, 20, 40, 0 }, Wallet());
	}
}
