// Jobs 21-24 in the rooms of the chapter stand-in scene (Settings/ChapterScene.json: a first room with one enemy, an end room
// with an enemy wave and the boss of Settings/SceneModePoint.json), played from the start through the game panel's buttons; then the rules they rest on.
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LevelRoomTests : SceneTests
{
	static void Until(Func<bool> done, float limit = 30)
	{
		for (float t = 0; !done(); t += Engine.FrameTime) { Assert.True(t < limit, "timed out"); Engine.Step(); }
	}

	/// <summary>Presses attack, as a player does, until done.</summary>
	static void Fight(Func<bool> done)
	{
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < 150, "fight timed out");
			Face(Alive().FirstOrDefault(x => !x.isDead));
			Run("click Attack", "wait 0.2");
		}
	}

	/// <summary>Taps left or right to turn to an enemy that got behind.</summary>
	static void Face(NormalEnemy e)
	{
		if (e != null && e.transform.position.z < Player.self.transform.position.z == Player.self.isLookRight)
			Run(Player.self.isLookRight ? "down Left" : "down Right", Player.self.isLookRight ? "up Left" : "up Right");
	}

	/// <summary>
	/// From the start screen into chapter 0, as a new player goes, on a save past the run steps (the tutorial is job 25),
	/// or on a save that has passed chapter 0, picking it on the map. Returns once the role has run into the scene's first room.
	/// </summary>
	static SceneModePoint EnterRoom(bool passed = false)
	{
		PlayerPrefs.SetInt(passed ? "PassChapterI" : "GameTeachI", passed ? 0 : 1);
		Restart();
		Run("wait 2.5", "click StartBtn", "click Next", passed ? "click Chapter0/capBtn" : "");
		return NextRoom(false);
	}

	/// <summary>Until the role has run into the next room of Settings/ChapterScene.json: the first one, or the end room.</summary>
	static SceneModePoint NextRoom(bool end)
	{
		Until(() => Data.self.curGameMode == GameMode.Attack && Player.self != null, 60);
		return Engine.All<SceneModePoint>().Single(r => r.isEndAttackRoom == end);
	}

	/// <summary>Clears the first room (past the attack tutorial's first press) and runs on into the end room.</summary>
	static void ToTheEndRoom()
	{
		Run("wait 1.1", "click Attack");
		Fight(() => Data.self.curGameMode == GameMode.Run);
		NextRoom(true);
	}

	static NormalEnemy[] Alive() { return Engine.All<NormalEnemy>().Where(e => e.gameObject.activeInHierarchy).ToArray(); }

	/// <summary>The boss's HP as its bar shows it (level 0: 200).</summary>
	static int BossHp() { return (int)Math.Round(UiMgr.Self.gamePanel.bossHpIma[0].fillAmount * 200); }

	/// <summary>Through the first room, then the end room's wave; returns once the boss is in.</summary>
	static NormalEnemy ToTheBoss()
	{
		ToTheEndRoom();
		Fight(() => Data.self.curAttackModeBossEnemyNum == 1);
		return Alive().Single(e => e.isBoss);
	}

	/// <summary>Drops the role to 1 hp and lets the room's enemies finish it.</summary>
	static void Die()
	{
		Player.self.curHp = 1;
		Until(() => UiMgr.Self.DeadPanelTF.gameObject.activeSelf);
	}

	[Fact]
	public void Job21_TheRoomLocksItsDoorsAndSpawnsTheWave_TheEnemyIsBeatenAndDropsCoins_TheClearedRoomGivesTheRewardBoxAndTheRunGoesOn()
	{
		SceneModePoint room = EnterRoom();
		Assert.Same(Player.self.myTF, CameraMgr.self.lookTarget);
		Assert.Equal(Player.self.transform.position.z + CameraMgr.self.wide, CameraMgr.self.transform.position.z, 0);
		NormalEnemy enemy = Alive().Single();
		Assert.Equal(room.SpawnPointParentTF.GetChild(0).position, enemy.transform.position);
		Assert.Equal(1, Data.self.curAttackModeEnemyNum);
		Assert.Contains(enemy, Data.self.curAttackModeEnemyBionts);
		Assert.True(UiMgr.Self.gamePanel.AttackTF.gameObject.activeSelf);
		Run("wait 1.1");
		Assert.Equal(0f, room.DoorTFs[0].localPosition.y, 3);
		Run("click Attack");

		// It walks into the role's lane, then comes on and strikes; before the first pass the role loses no hp.
		Until(() => enemy.transform.position.x == Player.self.transform.position.x);
		Assert.True((enemy.thisRigidbody.constraints & RigidbodyConstraints.FreezePositionX) != 0);
		Until(() => Player.self.curStateType == Player.StateEnum.Hurt);
		Assert.Equal(Player.self.maxHp, Player.self.curHp);

		Fight(() => Data.self.curComboNum > 0);
		Assert.Equal(NormalEnemy.StateEnum.Hurt, enemy.curStateEnum);
		Assert.Contains(Engine.All<UINumber>(), n => n.gameObject.activeInHierarchy);
		Engine.Step();
		Assert.True(enemy.thisRigidbody.velocity.z > 0);
		Assert.True(UiMgr.Self.gamePanel.ComboObj.activeSelf);
		Fight(() => enemy.isDead);
		Assert.True(Data.self.curMaxComboNum >= 2);
		Assert.Equal(0, Data.self.curAttackModeEnemyNum);
		Assert.DoesNotContain(enemy, Data.self.curAttackModeEnemyBionts);
		Until(() => Engine.All<Coin>().Any(c => c.gameObject.activeInHierarchy));
		Until(() => !enemy.gameObject.activeSelf && !Engine.All<Coin>().Any(c => c.gameObject.activeInHierarchy));
		Assert.InRange(Data.self.curCoinGetNum, 2, 25);

		// Cleared: the reward box credits its gold at once, then the doors open and the role runs on.
		Until(() => UiMgr.Self.gamePanel.BoxAward.gameObject.activeSelf);
		Assert.True(Player.self.IsDisControl);
		int gold = int.Parse(UiMgr.Self.gamePanel.BoxAwardText.text);
		Assert.InRange(gold, 50, 149);
		Assert.Contains("UiMgr/gamePanel/BoxAward/Num: " + gold + "\n", Run("show"));
		Assert.Equal(1000 + Data.self.curCoinGetNum + gold, (int)Data.self.saveCoin);
		Assert.Contains("UiMgr/gamePanel/TopBar/Gold: " + (1000 + Data.self.curCoinGetNum + gold) + "\n", Run("show"));
		Until(() => Data.self.curGameMode == GameMode.Run);
		Assert.False(Player.self.IsDisControl);
		float z = Player.self.transform.position.z;
		Run("wait 1");
		Assert.True(Player.self.transform.position.z > z + 3);
		Assert.Equal(3f, room.DoorTFs[1].localPosition.y, 3);
		Assert.True(UiMgr.Self.gamePanel.RunTF.gameObject.activeSelf);
	}

	[Fact]
	public void Job22_TheEndRoomsBossWaveShowsItsBarAttacksAndFalls_AndWinsTheLevel()
	{
		EnterRoom();
		ToTheEndRoom();
		Fight(() => Data.self.curAttackModeEnemyNum == 0);
		Until(() => UiMgr.Self.gamePanel.BossComeTF.gameObject.activeSelf);
		Assert.Equal(0, Data.self.curAttackModeBossEnemyNum);
		Until(() => Data.self.curAttackModeBossEnemyNum == 1);
		NormalEnemy boss = Alive().Single(e => e.isBoss);
		Assert.True(UiMgr.Self.gamePanel.BossHP[0].gameObject.activeSelf);
		Assert.Equal(200, BossHp());

		// Its smash hurts and sets the role on fire, which burns even before the first pass.
		Until(() => Player.self.curDebuffType == DeBuff.Firing);
		Until(() => Player.self.curHp < Player.self.maxHp);
		Fight(() => BossHp() < 200);
		Assert.False(boss.isDead);
		Fight(() => boss.isDead);
		Assert.Equal(0, Data.self.curAttackModeBossEnemyNum);
		Until(() => Data.self.isGameWin);
		Assert.NotEqual(GameMode.Run, Data.self.curGameMode);
		Until(() => Player.self.curStateType == Player.StateEnum.Win);
		Until(() => !boss.gameObject.activeSelf);
		Assert.False(UiMgr.Self.gamePanel.BossHP[0].gameObject.activeSelf);
		Assert.False(boss.isBoss);
	}

	[Fact]
	public void Job23_TheWinPanelGrantsTheRewards_ThePassAndStarsAreSavedAndReadBack_TheMapShowsTheNextChapter()
	{
		EnterRoom();
		ToTheEndRoom();
		int coin = 0;
		Fight(() => { if (UiMgr.Self.GameWinPanelTF.gameObject.activeSelf) return true; coin = Data.self.saveCoin; return false; });
		Assert.False(UiMgr.Self.gamePanel.gameObject.activeSelf);

		// First pass, no revive and no rage: three stars, and the map will reveal chapter 1; the box and the drops roll
		// the chapter's rewards (coins 50-99 always, diamonds sometimes).
		Assert.Equal(0, (int)Data.self.savePassChapterI);
		Assert.Equal(3, (int)Data.self.saveMissions[0]);
		Assert.True(Data.self.saveIsShowNewChapter);
		string view = Run("show");
		int box = int.Parse(UiMgr.Self.GameWinPanelTF.box.getCoinText.text), drop = int.Parse(Host.Find<UnityEngine.UI.Text>("DropedThings/Thing0/Num").text);
		Assert.InRange(box, 50, 99);
		Assert.InRange(drop, 50, 99);
		Assert.Contains("UiMgr/GameWinPanelTF/box/Coin/Num: " + box + "\n", view);
		Assert.Contains("UiMgr/GameWinPanelTF/DropedThings/Thing0/Num: " + drop + "\n", view);
		Assert.DoesNotContain("PetFood", view);
		Assert.Equal(coin + box + drop, (int)Data.self.saveCoin);

		// Become stronger's weapon up, with no weapon owned, offers one over the win panel.
		Run("click BecomeStrongBtn", "click strongPanel/WeaponUp", "wait 2");
		Assert.True(UiMgr.Self.timeLimit.gameObject.activeSelf);
		Assert.False(UiMgr.Self.weaponupgradePanel.gameObject.activeSelf);
		Run("click timeLimit/Close");

		Run("click BackBtn");
		Until(() => UiMgr.Self.CapterPanelTF.gameObject.activeSelf);
		Assert.Contains("UiMgr/CapterPanelTF/capterRTF/Chapter1/capBtn [button]", Run("show"));
		Assert.False(UiMgr.Self.GameWinPanelTF.gameObject.activeSelf);
		Assert.True(Data.self.isGameOver);
		Restart();
		Assert.Equal(new[] { 0, 3, coin + box + drop }, new[] { (int)Data.self.savePassChapterI, (int)Data.self.saveMissions[0], (int)Data.self.saveCoin });
	}

	[Fact]
	public void RestartInARoom_ReloadsTheChapterWithTheSameEnemies_AndTheRoomClears()
	{
		EnterRoom();
		Run("click StopBtn", "click Restart");
		Player before = Player.self;
		Until(() => Player.self != before);
		SceneModePoint room = NextRoom(false);
		Assert.Single(room.waves[0].Enemys[0].Obj.GetComponents<NormalEnemy>());
		Run("wait 1.1", "click Attack");
		Fight(() => UiMgr.Self.gamePanel.BoxAward.gameObject.activeSelf);
	}

	[Fact]
	public void Job24_DeathShowsTheDeadPanel_ReviveFreeThenForDiamonds_ThenTheOffer_BecomeStrongerAndGiveUp()
	{
		EnterRoom(true);
		Die();
		Assert.True(Player.self.isDead);
		Assert.True(TimeScale.GetCurIsPause());
		Assert.False(Data.self.bgAS.isPlaying);
		string view = Run("show");
		foreach (string b in new[] { "Relive", "Close", "VIPBtn" })
			Assert.Contains("UiMgr/DeadPanelTF/" + b + " [button]", view);

		// The first revive is free.
		Run("click Relive");
		Assert.False(UiMgr.Self.DeadPanelTF.gameObject.activeSelf);
		Assert.False(TimeScale.GetCurIsPause());
		Assert.True(Data.self.saveIsFirstDead);
		Assert.Equal(new[] { 1, 20, Player.self.maxHp }, new[] { Data.self.curReviveNum, (int)Data.self.saveDiamond, Player.self.curHp });
		Assert.Equal(Player.StateEnum.Revive, Player.self.curStateType);
		Assert.True(Player.self.curShieldBuffTime > 0);

		// Then each costs 20 diamonds; short of them, the diamond offer, which the unpaid billing leaves unanswered.
		// This one dies frozen; the revive thaws it.
		Run("wait 9");
		Player.self.SetReceiveAttack(1, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Forzen);
		Player.self.SetReceiveAttack(100000, Vector3.zero);
		Until(() => UiMgr.Self.DeadPanelTF.gameObject.activeSelf);
		Assert.Equal(DeBuff.Forzen, Player.self.curDebuffType);
		Run("click Relive");
		Assert.Equal(new[] { 2, 0 }, new[] { Data.self.curReviveNum, (int)Data.self.saveDiamond });
		Assert.Equal(Player.StateEnum.Revive, Player.self.curStateType);
		Run("wait 9");
		Die();
		Run("click Relive");
		Assert.True(UiMgr.Self.secondSurePanel.gameObject.activeSelf);
		Run("click Sure");
		Assert.True(UiMgr.Self.DeadPanelTF.gameObject.activeSelf);
		Assert.Equal(new[] { 2, 0 }, new[] { Data.self.curReviveNum, (int)Data.self.saveDiamond });

		Run("click BecomeStrong");
		Assert.True(UiMgr.Self.roleSelectPanel.gameObject.activeSelf);
		Run("click roleSelectPanel/Back");
		Run("click DeadPanelTF/Close");
		Assert.False(UiMgr.Self.gamePanel.gameObject.activeSelf);
		Until(() => !UiMgr.Self.DeadPanelTF.gameObject.activeSelf);
		Assert.True(Data.self.isGameOver);
		Assert.True(UiMgr.Self.roleSelectPanel.gameObject.activeSelf);
		Assert.True(Player.self == null);
	}

	[Fact]
	public void AHitIsTheWeaponAttackTimesTheSwingStep_ACritHits1_5Times_AnArpTargetTakesAQuarterMoreAndIsCritAtTwiceTheRate()
	{
		EnterRoom();
		NormalEnemy boss = ToTheBoss();
		Animator anim = Player.self.GetComponentInChildren<Animator>();
		int a = Player.self.curWeaponAttack;
		Assert.Equal(10 + 2 * 1 + 10 * 1, a);
		Assert.Equal(0.05f + 0.01f * 1, Player.self.curCritRate, 5);

		// One swing at a time until one lands; the bar shows the HP taken, the animator the swing step.
		int Swing(float critRate, float critTimes)
		{
			Player.self.curCritRate = critRate;
			for (int hp = BossHp(), i = 0; ; i++)
			{
				Assert.True(i < 50, "no swing landed");
				Face(boss);
				Run("click Attack", "wait 0.6");
				if (BossHp() != hp) return hp - BossHp() - (int)(a * Player.self.normalAttacks[anim.GetInteger("AttackI")].attackMultiple * critTimes);
			}
		}
		Assert.InRange(Swing(0, 1), 0, 3);
		Assert.InRange(Swing(1, 1.5f), 0, 5);
		boss.SetReceiveAttack(1, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Arp);
		Assert.Equal(DeBuff.Arp, boss.curDebuffType);
		int extra = Swing(0.5f, 1.5f), b = (int)(a * Player.self.normalAttacks[anim.GetInteger("AttackI")].attackMultiple * 1.5f);
		Assert.InRange(extra, b / 4, b / 10 + (b + b / 10) / 4);
		// A kill hit (int.MaxValue, as a bomb sends) fells an armour-broken target too.
		boss.SetReceiveAttack(1, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Arp);
		boss.SetReceiveAttack(int.MaxValue, Vector3.zero);
		Assert.True(boss.isDead);
	}

	[Fact]
	public void Debuffs_FireBurnsEachSecondOfItsTime_EvenBeforeTheFirstPass_FrozenHoldsTheTargetStill()
	{
		EnterRoom();
		Run("wait 1.1", "click Attack");
		int max = Player.self.maxHp;
		Player.self.SetReceiveAttack(1, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Firing);
		Assert.Equal(DeBuff.Firing, Player.self.curDebuffType);
		Run("wait 1.05");
		Assert.Equal(max - 5, Player.self.curHp);
		Run("wait 1");
		Assert.Equal(max - 10, Player.self.curHp);
		Run("wait 1.5");
		Assert.Equal(max - 10, Player.self.curHp);
		Assert.Equal(DeBuff.Null, Player.self.curDebuffType);

		// A boss has its own: frozen for 1 s, fire at 10 a second.
		NormalEnemy boss = ToTheBoss();
		Until(() => boss.transform.position.x == Player.self.transform.position.x);
		boss.SetReceiveAttack(1, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Forzen);
		Vector3 at = boss.transform.position;
		Run("wait 0.9");
		Assert.Equal(at, boss.transform.position);
		Assert.Equal(NormalEnemy.StateEnum.Move, boss.curStateEnum);
		Run("wait 0.2");
		Assert.Equal(DeBuff.Null, boss.curDebuffType);
		int hp = BossHp();
		boss.SetReceiveAttack(1, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Firing);
		Run("wait 1.05");
		Assert.Equal(hp - 11, BossHp());
		Run("wait 1");
		Assert.Equal(hp - 21, BossHp());
		Run("wait 1.5");
		Assert.Equal(hp - 21, BossHp());
	}

	[Fact]
	public void BuyingVipOnTheDeadPanelRevives_ThenEachRoundItsFirstDeathRevivesOnItsOwn()
	{
		EnterRoom(true);
		Assert.Equal(0, Data.self.curVipReviveNum);
		Die();
		Run("click VIPBtn", "click vipPanel/Buy");
		Assert.True(UiMgr.Self.DeadPanelTF.gameObject.activeSelf);
		Assert.False(Data.self.saveIsVip3);
		Payment.answerPaid = true;
		Run("click vipPanel/Buy");
		Payment.answerPaid = false;
		Assert.True(Data.self.saveIsVip3);
		Assert.False(UiMgr.Self.DeadPanelTF.gameObject.activeSelf);
		Assert.Equal(Player.StateEnum.Revive, Player.self.curStateType);
		Assert.Equal(1, Data.self.curReviveNum);

		Run("click StopBtn", "click Restart");
		Player before = Player.self;
		Until(() => Player.self != before);
		NextRoom(false);
		Assert.Equal(new[] { 1, 0 }, new[] { Data.self.curVipReviveNum, Data.self.curReviveNum });
		Player.self.curHp = 1;
		Until(() => UiMgr.Self.gamePanel.vipReliveIma.gameObject.activeSelf);
		Assert.False(UiMgr.Self.DeadPanelTF.gameObject.activeSelf);
		Assert.Equal(new[] { 0, 1, Player.self.maxHp }, new[] { Data.self.curVipReviveNum, Data.self.curReviveNum, Player.self.curHp });
		Run("wait 9");
		Die();
		Assert.DoesNotContain("VIPBtn", Run("wait 0.1", "show"));
	}

	[Fact]
	public void InTimeModeTheBossWaveComesOnTime_ItsFallTakesTheRestWithIt_TheCountsReturnToZeroAndTheEndRoomWins()
	{
		EnterRoom();
		SceneModePoint end = Engine.All<SceneModePoint>().Single(r => r.isEndAttackRoom);
		end.enemyCreateType = SceneModePoint.EnemyCreatType.Time;
		end.waves[0].NextTime = 2;
		ToTheEndRoom();
		Run("wait 1.1");
		NormalEnemy enemy = Alive().Single();
		Until(() => Data.self.curAttackModeBossEnemyNum == 1, 3);
		Assert.Equal(1, Data.self.curAttackModeEnemyNum);
		Assert.False(enemy.isDead);
		NormalEnemy boss = Alive().Single(e => e.isBoss);
		Assert.Equal(2, Data.self.curAttackModeEnemyBionts.Count);

		boss.SetReceiveAttack(int.MaxValue, Vector3.zero);
		Assert.True(enemy.isDead);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { Data.self.curAttackModeEnemyNum, Data.self.curAttackModeBossEnemyNum, Data.self.curAttackModeEnemyBionts.Count });
		Until(() => Data.self.isGameWin);
	}
}
