// Jobs 7-9 and 11 (role select, weapon select, weapon upgrade, the Strong hub) through the start's scene, then their rules.
using UnityEngine;
using Xunit;

/// <summary>
/// This class shares the "engine" collection, so xUnit runs it serially with the other menu tests
/// over the one scene and save.
/// </summary>
[Collection("engine")]
public class MenuRoleWeaponTests : SceneTests
{
	/// <summary>A restart on a save that has passed chapter `pass`, then the start screen's Start.</summary>
	static void StartAfterPass(int pass)
	{
		// Only PassChapterI is changed. The rest of the save, including keys set just before the
		// call, carries into the boot.
		PlayerPrefs.SetInt("PassChapterI", pass);
		PlayerPrefs.Save();
		Host.Boot();
		Run("wait 2.5", "click StartBtn", "wait 0.5");
		// Once a chapter is passed, the seven-day panel opens on Start, and closing it uncovers
		// role select.
		if (pass >= 1) Run("click seven/Close");
	}

	static Data.SavePlayer P(int i) { return Data.self._savePlayers[i]; }

	static bool On(Component c) { return c.gameObject.activeSelf; }

	[Fact]
	public void Job7_RoleSelect_StatsLevelUpWithCoinsThenDiamonds_ShortfallAndOneKeyOfferedUnpaid_LockedRolesOpenTheirPacks_Back()
	{
		string view = Run("wait 2.5", "click StartBtn", "wait 0.5", "show");
		// Role 0 starts at level 1 with 110 HP, rising to 120 at the next level (100 + 10 per
		// level), and its next level costs 200 coins.
		foreach (string s in new[] { "property/Name: 菠萝", "property/level: Lv1", "property/Hp/Now: 110", "property/Hp/Next: 120",
			"property/Defense/Now: 12", "property/Attack/Now: 24", "upgradeBtn/Upgrade/Need: 200", "upgradeBtn/Upgrade/Coin: 金币", "upgradeBtn/OneKeyBtn [button]" })
			Assert.Contains("roleSelectPanel/" + s + "\n", view);
		view = Run("click Upgrade", "click Upgrade", "show");
		// Two upgrades cost 200 + 300, leaving 500 of 1000 coins, and reach level 3. From there
		// the cost switches to 10 diamonds.
		Assert.Equal(500, (int)Data.self.saveCoin);
		Assert.Contains("property/level: Lv3\n", view);
		Assert.Contains("upgradeBtn/Upgrade/Need: 10\n", view);
		Assert.Contains("upgradeBtn/Upgrade/Diamond: 钻石\n", view);
		view = Run("click Upgrade", "click Upgrade", "show");
		Assert.Equal(10, (int)Data.self.saveDiamond);
		// From 20 diamonds, level 3 to 4 takes 10. The next cost exceeds the 10 left, so the level
		// stays 4 and the shortfall popup offers the 60-diamond pack.
		Assert.Equal(4, PlayerPrefs.GetInt("Player0Level"));
		Assert.Contains("UiMgr/secondSurePanel/ConstText: 钻石不足，是否确认花费 6 元购买 60\n", view);
		Run("click Sure", "click OneKeyBtn");
		// The pack's Sure and One Key both go through billing, which answers unpaid here. Level,
		// diamonds and coins are unchanged, and the popup is closed.
		Assert.Equal((4, 10, 500), ((int)P(0).level, (int)Data.self.saveDiamond, (int)Data.self.saveCoin));
		Assert.False(On(UiMgr.Self.secondSurePanel));

		view = Run("click R", "show");
		// R moves to role 1, which is locked: it shows level 0, and Unlock takes the Upgrade
		// button's place.
		Assert.Equal(1, Data.self.curPlayerI);
		Assert.Contains("property/Name: 香橙\n", view);
		Assert.Contains("property/level: Lv0\n", view);
		Assert.Contains("upgradeBtn/Unlock [button]", view);
		Assert.DoesNotContain("upgradeBtn/Upgrade", view);
		Run("click Unlock");
		// Unlocking role 1 opens its pack panel, xcPanel. Role 2's Unlock opens xgPanel and closes
		// xcPanel.
		Assert.True(On(UiMgr.Self.xcPanel));
		Run("click xcPanel/Back", "click Role2", "click Unlock");
		Assert.Equal(2, Data.self.curPlayerI);
		Assert.False(On(UiMgr.Self.xcPanel));
		Assert.True(On(UiMgr.Self.xgPanel));
		Run("click xgPanel/Back", "click roleSelectPanel/Back");
		Assert.False(On(UiMgr.Self.roleSelectPanel));
		Assert.True(On(UiMgr.Self.startPanel));
	}

	[Fact]
	public void Job7_NextGoesOnByProgress()
	{
		Run("wait 2.5", "click StartBtn", "wait 0.5", "click Next");
		Assert.True(On(UiMgr.Self.loadPanel));
		Assert.False(On(UiMgr.Self.roleSelectPanel));
		// On a fresh save, the first Next goes straight into loading chapter 0 without spending
		// stamina.
		Assert.Equal((0, 20), (Data.self.curChapterI, (int)Data.self.saveStrength));

		StartAfterPass(0);
		Run("click Next");
		// Booting again on that save, Next opens the chapter map instead.
		Assert.True(On(UiMgr.Self.CapterPanelTF));
		Assert.Equal(1, PlayerPrefs.GetInt("Player1WeaponI"));

		StartAfterPass(1);
		Run("click roleSelectPanel/Next");
		Assert.True(On(UiMgr.Self.weaponSelectPanel));
		Assert.False(On(UiMgr.Self.roleSelectPanel));
		Run("click weaponSelectPanel/Back", "click R", "click roleSelectPanel/Next");
		// Next on a locked role opens that role's pack rather than moving on. For role 2 the pack
		// shows over role select, which stays open.
		Assert.True(On(UiMgr.Self.xcPanel));
		Run("key Escape", "click R", "click roleSelectPanel/Next");
		Assert.True(On(UiMgr.Self.xgPanel));
		Assert.True(On(UiMgr.Self.roleSelectPanel));
	}

	[Fact]
	public void Job8_WeaponSelect_SlotsPowerAndPrices_BuyWithDiamonds_Slot3AndShortfallOffered_NextAndBackRevertUnownedChoice()
	{
		StartAfterPass(1);
		string view = Run("click roleSelectPanel/Next", "wait 0.5", "show");
		Assert.Contains("weaponInfo/nameText: 武器0\n", view);
		Assert.Contains("weaponInfo/PowerText: 77\n", view);
		Assert.Contains("btnCtl/FullLevel: 已满级\n", view);
		view = Run("click Slot1", "show");
		// Clicking a slot puts its weapon on at once, owned or not, and fighting power follows: 92
		// with weapon 1 against 77 with weapon 0.
		Assert.Equal(1, (int)P(0).weaponI);
		Assert.Equal(92, UiMgr.Self.playerStats[0].FightingPower);
		foreach (string s in new[] { "weaponInfo/nameText: 武器1", "weaponInfo/Attack/Now: 23", "weaponInfo/Attack/Next: 26", "weaponInfo/PowerText: 92",
			"btnCtl/UnlockBtn/Price: 10", "btnCtl/UnlockBtn/Diamond: 钻石" })
			Assert.Contains("weaponSelectPanel/" + s + "\n", view);
		// The waits let the role's weapon preview finish; the slot buttons answer once it has.
		view = Run("wait 2", "click UnlockBtn", "show");
		// Weapon 1 costs 10 of the 20 diamonds. Ownership is saved per role and slot, and the
		// weapon's Upgrade button appears.
		Assert.Equal(10, (int)Data.self.saveDiamond);
		Assert.Equal(1, PlayerPrefs.GetInt("Player0SaveWeaponI1IsHave"));
		Assert.Contains("btnCtl/UpgradeBtn [button]", view);

		view = Run("click Slot2", "wait 2", "click UnlockBtn", "show");
		Assert.Contains("btnCtl/UnlockBtn/Price: 40\n", view);
		// Slot 2 costs 40, more than the 10 left, so the shortfall popup offers the 60-diamond
		// pack.
		Assert.Contains("secondSurePanel/ConstText: 钻石不足，是否确认花费 6 元购买 60\n", view);
		// Slot 3 is priced in money. The expected label is built from billing table entry 18.
		string rmb = ReadData.self.DicData[18].Price + "元";
		view = Run("click Sure", "click Slot3", "wait 2", "click UnlockBtn", "show");
		Assert.Contains("btnCtl/UnlockBtn/Price: " + rmb + "\n", view);
		Assert.False(P(0).saveWeapons[2].isHave || P(0).saveWeapons[3].isHave);
		// Unpaid billing buys neither slot 2 nor slot 3 and spends no diamonds.
		Assert.Equal(10, (int)Data.self.saveDiamond);

		view = Run("click weaponSelectPanel/Next", "show");
		Assert.Contains("UiMgr/tipMessage/messageText: 当前武器未购买，是否购买？\n", view);
		// Next with unowned slot 3 on asks whether to buy it at that price.
		Assert.Contains("UiMgr/tipMessage/Btns/Buy/Text: " + rmb + "购买\n", view);
		view = Run("click tipMessage/Back", "show");
		Assert.Contains("weaponInfo/nameText: 武器1\n", view);
		// Backing out of the prompt puts the owned weapon 1 back on, both in view and in the save.
		Assert.Equal(1, PlayerPrefs.GetInt("Player0WeaponI"));

		Run("click Slot2", "click weaponSelectPanel/Back");
		Assert.True(On(UiMgr.Self.roleSelectPanel));
		// Leaving weapon select by Back also reverts an unowned choice, here slot 2, to weapon 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Player0WeaponI"));
		Run("click roleSelectPanel/Next", "wait 0.5", "click btnCtl/UpgradeBtn");
		Assert.True(On(UiMgr.Self.weaponupgradePanel));
		Assert.False(On(UiMgr.Self.weaponSelectPanel));
		Run("click weaponupgradePanel/Back", "click weaponSelectPanel/Next", "wait 1");
		Assert.False(On(UiMgr.Self.weaponSelectPanel));
		// With an owned weapon on, Next goes to the map.
		Assert.True(On(UiMgr.Self.CapterPanelTF));
	}

	[Fact]
	public void Job8_ReopenedAfterAPreview_TheSlotsAnswerAndShowTheirOwnPower()
	{
		PlayerPrefs.SetInt("Player0SaveWeaponI1IsHave", 1);
		StartAfterPass(1);
		string view = Run("click roleSelectPanel/Next", "wait 2", "click Slot2", "click weaponSelectPanel/Back", "click roleSelectPanel/Next", "wait 0.5", "show");
		// After previewing slot 2 and leaving, reopening shows the reverted weapon 1 with its own
		// power of 92, not slot 2's.
		Assert.Contains("weaponInfo/nameText: 武器1\n", view);
		Assert.Contains("weaponInfo/PowerText: 92\n", view);
		Assert.Contains("weaponInfo/nameText: 武器3\n", Run("wait 2", "click Slot3", "show"));
	}

	[Fact]
	public void Job8_APreviewWhoseStepsOverlap_HidesEachStepInTime_ThenTheSlotsAnswer()
	{
		StartAfterPass(1);
		Run("click roleSelectPanel/Next", "wait 0.5");
		// Each of the clone's skills gets two self-hiding steps that overlap, running from 0 to
		// 0.4 and from 0.2 to 0.6 seconds. Slot 2 must still answer after the preview.
		foreach (UISkill s in WeaponSelect.PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>()._Skills)
			s.SkillSteps = new[] { 0f, 0.2f }.Select(t => new UISkill.SkillStep { StartWithAnim = t, HideWithAnim = t + 0.4f, isAutoHide = true, skillStepTF = new GameObject("Step").transform }).ToArray();
		Assert.Contains("weaponInfo/nameText: 武器2\n", Run("click Slot1", "wait 2", "click Slot2", "show"));
	}

	[Fact]
	public void Job9_WeaponUpgrade_CoinsAtLevel1ThenDiamondsWithThePopup_CycleSaved_UnlockHere_Back()
	{
		PlayerPrefs.SetInt("Player0SaveWeaponI1IsHave", 1);
		PlayerPrefs.SetInt("Diamond", 100);
		StartAfterPass(1);
		string view = Run("click roleSelectPanel/Next", "wait 0.5", "click btnCtl/UpgradeBtn", "show");
		Assert.Contains("weaponupgradePanel/info/NameText: 武器1\n", view);
		Assert.Contains("btnCtl/UpgradeBtn/Num: 300\n", view);
		Assert.Contains("btnCtl/UpgradeBtn/Coin: 金币\n", view);
		view = Run("click btnCtl/UpgradeBtn", "show");
		// Weapon 1 at level 1 costs 300 coins, leaving 1000 - 300 = 700 with diamonds untouched.
		// From level 2 the cost is 10 diamonds.
		Assert.Equal((700, 100), ((int)Data.self.saveCoin, (int)Data.self.saveDiamond));
		Assert.Contains("UiMgr/upSuccessPanel/upObj: 升级成功\n", view);
		Assert.Contains("btnCtl/UpgradeBtn/Num: 10\n", view);
		Assert.Contains("btnCtl/UpgradeBtn/Diamond: 钻石\n", view);
		// The success popup closes itself within 1.2 seconds.
		Assert.DoesNotContain("upSuccessPanel", Run("wait 1.2", "show"));
		view = Run("click btnCtl/UpgradeBtn", "click btnCtl/UpgradeBtn", "click btnCtl/UpgradeBtn", "show");
		// Three more upgrades take 60 of the 100 diamonds and bring weapon 1 to level 5, its full
		// level. The last one shows the advancement variant of the popup.
		Assert.Equal((700, 40), ((int)Data.self.saveCoin, (int)Data.self.saveDiamond));
		Assert.Equal(5, PlayerPrefs.GetInt("Player0SaveWeaponI1Level"));
		Assert.Contains("UiMgr/upSuccessPanel/advObj: 进阶成功\n", view);
		Assert.Contains("btnCtl/FullLevel: 已满级\n", view);

		view = Run("click LR/R", "show");
		// LR/R puts the next slot on and saves it even when unowned. Slot 2 shows its 40-diamond
		// price.
		Assert.Equal(2, PlayerPrefs.GetInt("Player0WeaponI"));
		Assert.Contains("btnCtl/UnlockBtn/Price: 40\n", view);
		Run("click LR/R", "click LR/R");
		Assert.Equal(1, PlayerPrefs.GetInt("Player0WeaponI"));
		// From weapon 1, L then R twice lands on slot 2. Unlock buys it with the remaining 40
		// diamonds, and the new weapon starts again at a 300-coin upgrade.
		view = Run("click LR/L", "click LR/R", "click LR/R", "click UnlockBtn", "show");
		Assert.Equal(0, (int)Data.self.saveDiamond);
		Assert.Equal(1, PlayerPrefs.GetInt("Player0SaveWeaponI2IsHave"));
		Assert.Contains("btnCtl/UpgradeBtn/Num: 300\n", view);
		Run("key Escape");
		Assert.False(On(UiMgr.Self.weaponupgradePanel));
		Assert.True(On(UiMgr.Self.weaponSelectPanel));
		// Another role on the same slot and level shows its own cost.
		(P(1).level, P(1).weaponI, P(1).saveWeapons[2].isHave) = (1, 2, true);
		// Costs are kept per role, and entry weaponI - 1 holds a weapon's costs by level. So
		// oneWeaponCosts[1].UpgradeCosts[0] is role 1's level-1 cost for weapon 2, and the panel
		// must show 500, not role 0's 300.
		UiMgr.Self.playerWeaponCosts[1].oneWeaponCosts[1].UpgradeCosts[0] = 500;
		Assert.Contains("btnCtl/UpgradeBtn/Num: 500\n", Run("click weaponSelectPanel/Back", "click R", "click roleSelectPanel/Next", "wait 0.5", "click btnCtl/UpgradeBtn", "show"));
	}

	[Fact]
	public void Job11_StrongHub_FromTheMap_WeaponOfferWhenNoneOwned_PetUp_RoleUp()
	{
		StartAfterPass(1);
		string view = Run("click roleSelectPanel/Next", "wait 0.5", "click weaponSelectPanel/Next", "wait 1", "click beStrong", "show");
		// On this save the hub shows role and weapon at level 1 and pet at level 0.
		foreach (string s in new[] { "RoleUp/Level: 等级 1", "WeaponUp/Level: 等级 1", "PetUp/Level: 等级 0", "Close [button]" })
			Assert.Contains("UiMgr/strongPanel/" + s + "\n", view);
		Run("click WeaponUp");
		Assert.False(On(UiMgr.Self.strongPanel));
		// With no weapon owned beyond the first, WeaponUp closes the hub and opens the
		// time-limited weapon offer.
		Assert.True(On(UiMgr.Self.timeLimit));
		Run("key Escape");
		Assert.False(On(UiMgr.Self.timeLimit));
		Run("click beStrong", "click PetUp");
		Assert.True(On(UiMgr.Self.petSelectPanel));
		Run("key Escape", "click beStrong", "click RoleUp");
		Assert.True(On(UiMgr.Self.roleSelectPanel));
		Assert.False(On(UiMgr.Self.strongPanel));
	}

	[Fact]
	public void Job11_WeaponUp_AfterWeaponSelectPutsAnOwnedWeaponBackOn_ShowsThatWeaponsPower()
	{
		// The prompt's go-on for the unowned weapon 3 puts the bought weapon 1 back on.
		StartAfterPass(1);
		// Slot 1 is bought with 10 diamonds, slot 3 is previewed, and the prompt's Sure leaves
		// weapon select.
		Run("click Next", "wait 1", "click Slot1", "click btnCtl/UnlockBtn", "wait 3", "click Slot3", "wait 3", "click weaponSelectPanel/Next", "click tipMessage/Btns/Sure", "wait 1.5");
		string view = Run("click beStrong", "click WeaponUp", "wait 0.5", "show");
		Assert.Contains("info/NameText: 武器1\n", view);
		// WeaponUp then describes weapon 1 at power 92, not the previewed slot 3.
		Assert.Contains("info/PowerText: 92\n", view);
		// Leaving weapon select with weapon 0 on and slot 2 just bought from the offer puts slot 2 on.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("saveIsTeachWeaponSelect", 1);
		PlayerPrefs.SetInt("Diamond", 200);
		StartAfterPass(5);
		// With pass 5 and the weapon tutorial flag set, Next opens the offer. DiamondBuy buys slot
		// 2 while weapon 0 is on, and leaving by Next puts slot 2 on, at power 107.
		Run("click roleSelectPanel/Next", "wait 2", "click timeLimit/DiamondBuy", "wait 0.5", "click weaponSelectPanel/Next", "wait 1.5");
		view = Run("click beStrong", "click WeaponUp", "wait 0.5", "show");
		Assert.Contains("info/NameText: 武器2\n", view);
		Assert.Contains("info/PowerText: 107\n", view);
	}

	[Fact]
	public void SpendHelpers_DeductOnlyWhenAllIsCovered_CoinsShortAnswers1BeforeTheOtherShortfall2()
	{
		Data d = Data.self;
		(d.saveCoin, d.saveDiamond, d.saveStrength, d.savePetFood) = (100, 5, 2, 3);
		// Each SetUse helper deducts only when every cost is covered. 100 coins cannot pay 101,
		// but they can pay 40, leaving 60.
		Assert.False(d.SetUseCoin(101));
		Assert.True(d.SetUseCoin(40));
		Assert.False(d.SetUseDiamond(6));
		Assert.True(d.SetUseDiamond(5));
		// The first argument is coins and the second stamina, and a coin shortfall returns 1
		// before a stamina one returns 2. With 60 coins and 2 stamina, (61, 3) and (61, 1) give 1,
		// (60, 3) gives 2, and (10, 2) pays, leaving 50 coins and 0 stamina.
		Assert.Equal(new[] { 1, 1, 2, 0 }, new[] { d.SetUseStrength(61, 3), d.SetUseStrength(61, 1), d.SetUseStrength(60, 3), d.SetUseStrength(10, 2) });
		// Pet food follows the same rule on the 50 coins and 3 food left. 51 coins are short (1),
		// 4 food is short (2), and (50, 3) empties both.
		Assert.Equal(new[] { 1, 2, 0 }, new[] { d.SetUsePetFood(51, 4), d.SetUsePetFood(50, 4), d.SetUsePetFood(50, 3) });
		Assert.Equal((0, 0, 0, 0), ((int)d.saveCoin, (int)d.saveDiamond, (int)d.saveStrength, (int)d.savePetFood));
	}

	[Fact]
	public void LevelUpCost_RoleSwitchesToDiamondsAtCoinBecomeDiamondLevel_FullAtMax_ShortfallPackAndOneKeyGrantOnlyWhenPaid()
	{
		Run("wait 2.5", "click StartBtn", "wait 0.5");
		P(0).level = 2;
		// The role panel picks up a level set directly in Data after a frame: level 2 costs 300
		// coins.
		Assert.Contains("upgradeBtn/Upgrade/Need: 300\n", Run("wait 0.1", "show"));
		P(0).level = 5;
		string view = Run("wait 0.1", "show");
		// At level 5 the cost is 20 diamonds.
		Assert.Contains("upgradeBtn/Upgrade/Need: 20\n", view);
		Assert.Contains("upgradeBtn/Upgrade/Diamond: 钻石\n", view);
		Data.self.saveDiamond = 0;
		// Payment.answerPaid is static, so it is set back to false after use and later code gets
		// unpaid billing.
		Payment.answerPaid = true;
		Run("click Upgrade", "click Sure");
		// With 0 diamonds, Upgrade opens the shortfall popup. Paid, the 60 diamonds arrive and 20
		// are spent, giving level 6 with 40 left.
		Assert.Equal((6, 40), ((int)P(0).level, (int)Data.self.saveDiamond));
		view = Run("click OneKeyBtn", "show");
		Payment.answerPaid = false;
		// A paid One Key brings the role to level 30, saved, and that level removes both upgrade
		// buttons.
		Assert.Equal(30, PlayerPrefs.GetInt("Player0Level"));
		Assert.Contains("upgradeBtn/FullLevel: 已满级\n", view);
		Assert.DoesNotContain("upgradeBtn/Upgrade", view);
		Assert.DoesNotContain("OneKeyBtn", view);
	}

	[Fact]
	public void FightingPower_HalfHpPlusDamageDefenceAndArp_WeaponLevelCountsFromLevel1_EveryOwnedPetAdds()
	{
		UiMgr u = UiMgr.Self;
		(P(0).level, P(0).weaponI, P(0).saveWeapons[1].weaponLevel) = (2, 1, 3);
		u.setFightingPower();
		// hp 100+10*2, attack 20+3*(3-1), defence 10+2*2, arp 5+1*(3-1)
		Assert.Equal((int)(120 * 0.5f + 26 + 14 + 7), u.playerStats[0].FightingPower);
		Assert.Equal(26f, u.playerStats[0].damage);
		// Role 1's power is taken before any pet is owned, so the pets' share is checked as a
		// difference.
		int before = u.playerStats[1].FightingPower;
		(Data.self.savePetLevels[0], Data.self.savePetLevels[3], Data.self.savePetI) = (1, 2, -1);
		u.setFightingPower();
		float[] a = u.getPetProperty(0, 1, false), b = u.getPetProperty(3, 2, false);
		// Half of the pets' summed entry 0 is added, plus entries 1 and 3 of each pet, whole.
		Assert.Equal(before + (int)((a[0] + b[0]) * 0.5f) + a[1] + b[1] + a[3] + b[3], u.playerStats[1].FightingPower);
	}
}
