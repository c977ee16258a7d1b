// Jobs 18-20 and 25 from the start (enter a level, its controls, pause/restart/exit, the tutorial), then the rules they rest on.
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LevelStartTests : SceneTests
{
	/// <summary>
	/// Steps up to 3000 frames and stops as soon as done holds. The final assert checks again, so a
	/// condition still false at the cap fails the test instead of letting it run on.
	/// </summary>
	static void Until(Func<bool> done) { for (int i = 0; i < 3000 && !done(); i++) Engine.Step(); Assert.True(done()); }

	/// <summary>
	/// Reads Player.self on each use, so after a restart or a reload P names the newly spawned
	/// role, not one held from before.
	/// </summary>
	static Player P { get { return Player.self; } }

	/// <summary>Boots on a save holding these prefs, as a restart does.</summary>
	static void Boot(params (string key, int value)[] saved)
	{
		// PlayerPrefs.Save runs before Host.Boot, so the booted game starts from these values as
		// its saved state.
		foreach (var (k, v) in saved) PlayerPrefs.SetInt(k, v);
		PlayerPrefs.Save();
		Host.Boot();
	}

	/// <summary>Until a newly spawned role (not old) has played its dialogue and intro and runs.</summary>
	static void Intro(Player old = null)
	{
		// Passing old stops the first wait from being met by the role that is about to be
		// replaced. The wait ends once the new role exists and is under IsDisControl. The second
		// wait then ends when control returns and timeScale is back at 1.
		Until(() => P != null && !ReferenceEquals(P, old) && P.IsDisControl);
		Until(() => !P.IsDisControl && Time.timeScale == 1);
	}

	/// <summary>The first chapter from the start screen (role select's Next goes straight in before any pass).</summary>
	static void EnterFromTheStart()
	{
		Run("wait 2.5", "click StartBtn", "click Next");
		Intro();
	}

	/// <summary>Chapter c as the map enters it (UiMgr.goIntoLevel).</summary>
	static void Enter(int c)
	{
		UiMgr.Self.goIntoLevel(c);
		Intro();
	}

	/// <summary>A room just ahead (its trigger, the camera); the role runs in. The cap holds its first wave back, so the controls meet no enemy (rooms are job 21).</summary>
	static void Room()
	{
		// The cap is set before the room is built, so it already applies when the role reaches the
		// room's trigger.
		ChapterMgr.self.maxEnemyNum = 0;
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		Host.Build<CameraMgr>(cam);
		GameObject room = new GameObject("Room");
		room.layer = LayerMask.NameToLayer("Trigger");
		// The trigger sits 2 units further along z, the direction the role runs, so the role
		// reaches it within a few frames.
		room.transform.position = P.transform.position + new Vector3(0, 0, 2);
		room.AddComponent<BoxCollider>().isTrigger = true;
		Host.Build<SceneModePoint>(room);
		Until(() => Data.self.curGameMode == GameMode.Attack);
	}

	[Fact]
	public void Job18_FromTheStartTheFirstChapterLoads_TheRoleAndPetSpawn_TheDialogueShowsThenTheRoleRuns()
	{
		// PetI 2 matches the check below that Pet.self is a copy of Data.self.pets[2] and that
		// curPetI reads 2.
		Boot(("PetI", 2), ("PetLevels2", 1));
		// What a round before left behind: a boss chapter's enemy level, a room, the game over, a combo.
		Data d = Data.self;
		(d.curEnemyLevelI, d.isBossChapter, d.curGameMode, d.isGameOver, d.curComboNum) = (2, true, GameMode.Attack, true, 9);
		Run("wait 2.5", "click StartBtn", "click Next", "wait 1");
		// "[1-9]\d%" accepts only a two-digit percentage, 10% to 99%. For example, "100%" fails
		// because a third digit follows "10". So after 1 s the load must have started but not yet
		// finished.
		Assert.Matches(@"UiMgr/loadPanel/ProgressText: [1-9]\d%", Run("show"));
		// The stale values set above have been reset on entry: enemy level 2 becomes 0, the boss
		// chapter flag becomes false and Attack becomes Run. The pet index comes from the saved
		// PetI.
		Assert.Equal((0, 0, false, ChapterMode.Main, GameMode.Run, 2), (d.curChapterI, d.curEnemyLevelI, d.isBossChapter, d.curChapterMode, d.curGameMode, d.curPetI));
		Run("wait 3");
		Assert.Equal((false, 0, false), (d.isGameOver, d.curComboNum, UiMgr.Self.loadPanel.gameObject.activeSelf));
		Assert.Equal(ChapterMgr.self.mainChapters[0].sceneI, Application.loadedLevel);
		// The role is a spawned instance, not the prefab in Data.self.players, and it carries the
		// id of the chosen role.
		Assert.NotSame(Data.self.players[0], P);
		Assert.Equal(Data.self.curPlayerI, P.id);
		Assert.Equal(GameObject.Find("StartPoint").transform.position, P.transform.position);
		Assert.True(Pet.self != null && Pet.self != Data.self.pets[2]);
		Assert.Equal(100 + 10 + 40 + 14, P.maxHp);
		// The start dialogue pauses the round while it types; the robot intro waits for it.
		string view = Run("show");
		Assert.Contains("UiMgr/gamePanel/Dialogue/Text: 前", view);
		Assert.Contains("UiMgr/gamePanel/RunTF/RunJump [button]", view);
		// While the dialogue types, time is stopped and the robot intro has not moved on.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Player.StateEnum.ShowRobot, P.curStateType);
		Assert.False(UiMgr.Self.teachPanel.isTeaching);
		Run("wait 3");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Dialogue", Run("show"));
		Assert.True(P.IsDisControl);
		Run("wait 2");
		Assert.Equal(Player.StateEnum.Move, P.curStateType);
		Assert.True(P.isCollideGround && P.transform.position.z > 1 && P.transform.position.y == 1);
		// The pet trails the role by 1.5 behind on z and 1 above. Compare the ThePetKeepsBeside
		// test, where the sign of the z offset flips after the role turns.
		Assert.Equal(P.transform.position + new Vector3(0, 1, -1.5f), Pet.self.transform.position);
	}

	[Fact]
	public void Job19_TheRunButtonsOpenWithTheTutorialTriggers_JumpRunAttackDoubleJump_AndTheHandSwap()
	{
		EnterFromTheStart();
		// A body that is not the role passing the first trigger leaves it for the role.
		GameObject body = new GameObject("Body");
		// A collider with a non-gravity rigidbody placed on the JumpTeach trigger for one frame.
		// The run below shows that the role still sets off the tutorial afterwards.
		body.AddComponent<BoxCollider>();
		body.AddComponent<Rigidbody>().useGravity = false;
		body.transform.position = GameObject.Find("JumpTeach").transform.position;
		Engine.Step();
		body.SetActive(false);
		Run("click RunJump", "wait 0.2");
		// Before the trigger the jump button does nothing, so the role stays in Move.
		Assert.Equal(Player.StateEnum.Move, P.curStateType);
		Until(() => UiMgr.Self.teachPanel.isTeaching);
		Assert.Contains("UiMgr/teachPanel/Explain/Text: 点击跳跃，越过障碍", Run("show"));
		Run("click RunJump", "wait 0.2");
		Assert.Equal(Player.StateEnum.Jump, P.curStateType);
		Assert.True(P.thisRigidbody.velocity.y > 0 && !P.isCollideGround);
		// The step is done: the buttons lock again until the next trigger.
		Run("click RunJump");
		Assert.Equal(Player.StateEnum.Jump, P.curStateType);
		// The next tutorial step announces itself by stopping time.
		Until(() => Time.timeScale == 0);
		Assert.Contains("Explain/Text: 点击攻击", Run("show"));
		Run("click RunAttack", "wait 0.1");
		Assert.Equal(Player.StateEnum.RunAttack, P.curStateType);
		Until(() => Time.timeScale == 0);
		// Two jumps 0.3 s apart, the second in the air, turn the jump into a Roll.
		Run("click RunJump", "wait 0.3", "click RunJump", "wait 0.1");
		Assert.Equal(Player.StateEnum.Roll, P.curStateType);
		Assert.False(UiMgr.Self.teachPanel.isTeaching);
		Until(() => P.isCollideGround);

		// After the hand swap from the pause menu, the RunJump button gives a RunAttack, so the
		// two buttons have traded places. The choice is saved in IsLeftHand.
		Run("click StopBtn", "click HandBtn", "click Continue", "click RunJump", "wait 0.1");
		Assert.Equal(Player.StateEnum.RunAttack, P.curStateType);
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("IsLeftHand"), PlayerPrefs.GetInt("GameTeachI")));
		Assert.True(UiMgr.Self.gamePanel.RightHand[0].gameObject.activeSelf && !UiMgr.Self.gamePanel.LeftHand[0].gameObject.activeSelf);
		Run("wait 1", "click RunAttack", "wait 0.1");
		Assert.Equal(Player.StateEnum.Jump, P.curStateType);
	}

	[Fact]
	public void Job19_InARoom_LeftRightSprintComboSkill_TheRageAndPetOffers()
	{
		Boot(("PassChapterI", 1));
		Enter(2);
		Room();
		string view = Run("show");
		foreach (string b in new[] { "AttackTF/Attack", "AttackTF/Skill0", "StrongTF/BeStrong" })
			Assert.Contains("UiMgr/gamePanel/" + b + " [button]", view);
		Assert.Contains("UiMgr/gamePanel/StrongTF/BeStrong/Num: 0", view);
		float z = P.transform.position.z;
		Run("down Right", "wait 0.5", "up Right", "wait 0.5");
		// Holding Right for 0.5 s moves the role about 3.2 along z. With precision 1, both values
		// are rounded to one decimal before they are compared.
		Assert.Equal(z + 3.2f, P.transform.position.z, 1);
		Run("down Left", "wait 0.5", "up Left");
		Assert.Equal(z, P.transform.position.z, 1);
		// Walking Left turns the role to face back, a y rotation of 180 degrees.
		Assert.Equal(180f, P.transform.eulerAngles.y, 1);
		// Two quick Left taps with no wait between them start a Sprint, which carries the role
		// more than 2 units past where it started.
		Run("down Left", "up Left", "down Left", "up Left", "wait 0.2");
		Assert.Equal(Player.StateEnum.Sprint, P.curStateType);
		Assert.True(P.transform.position.z < z - 2);
		Run("wait 0.5", "click Attack", "wait 0.2", "click Attack", "wait 0.4");
		Assert.True(P.curAnimatorStateInfo.IsName("Attack1"));
		Run("wait 1", "click Skill0", "wait 0.2");
		Assert.Equal(Player.StateEnum.Skill, P.curStateType);
		Assert.True(P._Skills[0].gameObject.activeSelf);
		// Just after the cast, the cooldown mask is still almost full.
		Assert.InRange(UiMgr.Self.gamePanel.skillCDTmImage[0].fillAmount, 0.9f, 1f);

		Run("wait 1.5", "click BeStrong");
		Assert.Contains("UiMgr/secondSurePanel/ConstText: 是否花费 5 元购买 10个潜力爆发？", Run("show"));
		// The rage offer stops time while it is open, and Cancel starts it again without giving
		// rage.
		Assert.Equal(0f, Time.timeScale);
		Run("click Cancel");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(P.isBeStrong);
		// No battle pet: the pet button (open after its warm-up) offers one.
		Run("wait 2", "click PetSkill");
		Assert.Contains("UiMgr/recommdItemPanel/", Run("show"));
	}

	[Fact]
	public void Job20_PauseContinueRestartTheChapterAndExitToRoleSelect()
	{
		EnterFromTheStart();
		Run("click StopBtn");
		string view = Run("show");
		foreach (string b in new[] { "Continue", "Restart", "Exit", "HandBtn" })
			Assert.Contains("UiMgr/gamePanel/StopPanel/" + b + " [button]", view);
		Vector3 at = P.transform.position;
		Run("wait 1");
		// While paused, the role keeps its position and the background music stops.
		Assert.Equal(at, P.transform.position);
		Assert.False(Data.self.bgAS.isPlaying);
		Run("click Continue", "wait 1");
		Assert.True(P.transform.position.z > at.z + 5);
		Assert.DoesNotContain("StopPanel", Run("show"));
		Assert.True(Data.self.bgAS.isPlaying);

		Player first = P;
		// Non-zero values that the restart must clear, as checked after Intro below.
		Data.self.curComboNum = 5;
		Data.self.curReviveNum = 1;
		Run("click StopBtn", "click Restart");
		// Restart sets timeScale back to 1 at once, before the new role is spawned.
		Assert.Equal(1f, Time.timeScale);
		// ReferenceEquals compares identity, so the engine's overloaded equality cannot make the
		// old role look null and end the wait early.
		Until(() => !ReferenceEquals(P, first) && P != null);
		// By now the replaced role compares equal to null under that overloaded equality.
		Assert.False(first != null);
		Assert.Equal(GameObject.Find("StartPoint").transform.position, P.transform.position);
		Intro(first);
		Assert.Equal((0, 0, false), (Data.self.curComboNum, Data.self.curReviveNum, Data.self.isGameOver));

		Run("click StopBtn", "click Exit", "wait 4");
		view = Run("show");
		Assert.Contains("UiMgr/roleSelectPanel/Back [button]", view);
		Assert.DoesNotContain("gamePanel", view);
		Assert.True(P == null);
		// Exit loads scene 2 and switches the background music to the UI clip.
		Assert.Equal(2, Application.loadedLevel);
		Assert.Same(UiMgr.Self.uiBgAudioClip, Data.self.bgAS.clip);
	}

	[Fact]
	public void Job25_TheStartStepInRoleSelectEndsInTheLevel_TheAttackStepsInTheFirstRoom_SavedStepsAreSkipped()
	{
		Run("wait 2.5", "click StartBtn", "wait 0.1");
		// With no saved steps, the first press on Start opens the start step of the tutorial.
		Assert.Contains("UiMgr/teachPanel/Explain/Text: 点击前进，开始冒险\nUiMgr/teachPanel/Next [button]", Run("show"));
		Run("click Next");
		Intro();
		Assert.False(UiMgr.Self.teachPanel.isTeaching);
		Assert.NotNull(UiMgr.Self.roleSelectPanel.transform.Find("Next"));

		Room();
		Run("wait 1.1");
		Assert.Contains("UiMgr/teachPanel/Explain/Text: 点击攻击\nUiMgr/teachPanel/Attack [button]", Run("show"));
		// The first attack step holds the room with time stopped until Attack is pressed.
		Assert.Equal(0f, Time.timeScale);
		Run("click Attack");
		Assert.Contains("Explain/Text: 连续点击攻击，打出连招", Run("show"));
		Assert.Equal(Player.StateEnum.Attack, P.curStateType);
		Run("click Attack");
		Assert.False(UiMgr.Self.teachPanel.isTeaching);
		Assert.DoesNotContain("teachPanel", Run("show"));
		Assert.True(Data.self.saveIsTeachNormalAttack);
		// Pressing HandBtn twice leaves the hand layout as it was, so only the pause and continue
		// round trip matters here.
		Run("click StopBtn", "click HandBtn", "click HandBtn", "click Continue");
		Assert.Equal(1, PlayerPrefs.GetInt("saveIsTeachNormalAttack"));

		// A save past the run steps: the run buttons are open at once and the passed triggers stay quiet.
		Boot(("GameTeachI", 1));
		EnterFromTheStart();
		Run("click RunJump", "wait 0.1");
		Assert.Equal(Player.StateEnum.Jump, P.curStateType);
		// 12 s of running carries the role past z 60 and over the tutorial triggers without any of
		// them showing.
		Run("wait 12");
		Assert.False(UiMgr.Self.teachPanel.isTeaching);
		Assert.True(P.transform.position.z > 60);
		Room();
		Run("wait 1.5");
		Assert.False(UiMgr.Self.teachPanel.isTeaching);
	}

	[Fact]
	public void SkillCooldowns_PerWeaponSlot_RefusedWhileCoolingOrCasting_StoppedByThePause_LockedSlotsMasked_ARestartClearsThem()
	{
		// Weapon 2 with slot 1 unlocked. Slot 2 stays locked, which is why its cooldown mask reads
		// full below.
		Boot(("Player0WeaponI", 2), ("IsSkill1", 1), ("PassChapterI", 1));
		Enter(2);
		Room();
		GamePanel gp = UiMgr.Self.gamePanel;
		Assert.Equal(new[] { 0f, 0f, 0f }, gp.skillIsInCD);
		Run("click Skill1", "wait 0.1");
		Assert.True(P._Skills[3].gameObject.activeSelf);
		// Slot 1 cools for 8 s. After 0.1 s, 7.9 is left.
		Assert.Equal(8f - 0.1f, gp.skillIsInCD[1], 1);
		// Skill0 is refused while Skill1 is casting, so its cooldown stays at 0.
		Run("click Skill0");
		Assert.Equal(0f, gp.skillIsInCD[0]);
		Assert.Equal(1f, gp.skillCDTmImage[2].fillAmount);
		Run("wait 1.5");
		Assert.Equal(Player.StateEnum.Move, P.curStateType);
		Run("click StopBtn", "wait 2", "click Continue");
		// The 2 s spent paused do not count. Only about 1.6 to 1.7 s of unpaused time has passed
		// since the cast, leaving about 6.3.
		Assert.Equal(8f - 1.7f, gp.skillIsInCD[1], 1);
		Run("click Skill1");
		Assert.Equal(Player.StateEnum.Move, P.curStateType);
		// A further 6.4 s takes the elapsed time past 8, so the skill casts again and its cooldown
		// restarts at 7.9.
		Run("wait 6.4", "click Skill1", "wait 0.1");
		Assert.Equal(Player.StateEnum.Skill, P.curStateType);
		Assert.Equal(8f - 0.1f, gp.skillIsInCD[1], 1);

		// Restarted from the room: the chapter runs again from the start.
		Player first = P;
		Run("click StopBtn", "click Restart");
		Intro(first);
		// The restart clears the cooldown and puts the round back in Run mode.
		Assert.Equal((GameMode.Run, 0f), (Data.self.curGameMode, gp.skillIsInCD[1]));
		Assert.Contains("RunTF/RunJump [button]", Run("show"));
	}

	[Fact]
	public void Rage_UsesAShieldAndIsSaved_RefusedWhileActive_NoneLeftOffersThemThroughBilling()
	{
		Boot(("ShieldNum", 1), ("PassChapterI", 1));
		Enter(2);
		Room();
		Run("click BeStrong", "wait 0.1");
		Assert.True(P.isBeStrong);
		Assert.True(P.curAnimatorStateInfo.IsName("Skill8"));
		// The one shield is spent, the spend is counted for the round, and the new count 0 is
		// already in PlayerPrefs.
		Assert.Equal((0, 1, 0), ((int)Data.self.saveBeStrongNum, Data.self.curUseBeStrongNum, PlayerPrefs.GetInt("ShieldNum")));
		Assert.Contains("StrongTF/BeStrong/Num: 0", Run("wait 1.5", "click BeStrong", "show"));
		Assert.DoesNotContain("secondSurePanel", Run("show"));
		Run("wait 59");
		Assert.False(P.isBeStrong);

		// With no shields left, the offer appears. Sure with unpaid billing grants nothing and
		// leaves time running.
		Run("click BeStrong", "click Sure");
		Assert.Equal((0, 1f), ((int)Data.self.saveBeStrongNum, Time.timeScale));
		Assert.False(P.isBeStrong);
		Payment.answerPaid = true;
		Run("click BeStrong", "click Sure", "wait 0.1");
		// 9 remain, both in Data and in PlayerPrefs, and rage is on. So one of the bought shields
		// was spent on the same press.
		Assert.Equal((9, 9), ((int)Data.self.saveBeStrongNum, PlayerPrefs.GetInt("ShieldNum")));
		Assert.True(P.isBeStrong);
	}

	[Fact]
	public void ThePetKeepsBesideTheTurningRole_ThePetButtonOpensAfterItsWarmUp_CastsThePetSkill_ThenCoolsDown()
	{
		Boot(("PassChapterI", 1), ("PetI", 0), ("PetLevels0", 1));
		Enter(2);
		Room();
		// Before the pet's warm-up the button is not in the view at all, so Run reports it
		// missing.
		Assert.Equal("no button PetSkill\n", Run("click PetSkill"));
		// Turned round, the role has the pet on its other side.
		Run("down Left", "wait 0.5", "up Left", "wait 0.1");
		Assert.Equal(P.transform.position + new Vector3(0, 1, 1.5f), Pet.self.transform.position);
		Run("wait 4.4", "click PetSkill", "wait 0.5");
		Assert.True(Pet.self.skill.gameObject.activeSelf);
		Run("wait 1", "click PetSkill", "wait 0.5");
		// Pressed while the skill is cooling, the button does not cast again. The mask shows the
		// cooldown still mostly full.
		Assert.False(Pet.self.skill.gameObject.activeSelf);
		Assert.InRange(UiMgr.Self.gamePanel.petSkillCDTmImage.fillAmount, 0.75f, 0.85f);
		Run("wait 8.1", "click PetSkill", "wait 0.5");
		Assert.True(Pet.self.skill.gameObject.activeSelf);
	}

	[Fact]
	public void Fire_ThatBurnsHpToExactly0_KillsTheRole_AlsoOnItsLastFrame()
	{
		Boot(("PassChapterI", 1));
		Enter(2);
		Room();
		// The second burn (5) falls on the timer's last frame.
		DebuffEffect fire = Data.self.getDebuffEffects(BiontType.Player)[0];
		// A 1.98 s fire with a burn every 0.99 s puts the second burn at 1.98 s, the timer's last
		// frame.
		fire.debuffTm = 1.98f;
		fire.intervalTm = 0.99f;
		P.SetReceiveAttack(1, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Firing);
		// Two burns of 5 take 10 hp to exactly 0, and the role must die on that frame.
		P.curHp = 10;
		Run("wait 3");
		Assert.Equal(0, P.curHp);
		Assert.True(P.isDead);
		Assert.Contains("UiMgr/DeadPanelTF/", Run("wait 2", "show"));
	}

	[Fact]
	public void TeachSteps_SecondChapterGoesFromRoleSelectThroughTheMap_DeathLeadsToTheRoleUpgrade()
	{
		// A save that has passed chapter 0 gets the tutorial that leads through the map into
		// chapter index 1.
		Boot(("PassChapterI", 0));
		Run("wait 2.5", "click StartBtn", "wait 0.1");
		Assert.Contains("UiMgr/teachPanel/Explain/Text: 点击前进\nUiMgr/teachPanel/Next [button]", Run("show"));
		// Back from the map the tutorial starts over, and the map's button goes back to the map.
		string view = Run("click Next", "wait 0.1", "click CapterPanelTF/Back", "wait 0.1", "show");
		Assert.Contains("UiMgr/teachPanel/Explain/Text: 点击前进\nUiMgr/teachPanel/Next [button]", view);
		Assert.DoesNotContain("teachPanel/capBtn", view);
		Run("click Next", "wait 0.1");
		Assert.Contains("UiMgr/teachPanel/Explain/Text: 点击进入第二关\nUiMgr/teachPanel/capBtn [button]", Run("show"));
		Run("click teachPanel/capBtn");
		Intro();
		Assert.Equal(1, Data.self.curChapterI);
		Assert.False(UiMgr.Self.teachPanel.isTeaching);

		// The first death, below the top level: stronger first, then the upgrade in role select; back in the level it ends.
		P.SetReceiveAttack(P.curHp, Vector3.zero);
		// Once dead, the pause is refused.
		Run("click StopBtn");
		// The refused pause leaves time running and shows no StopPanel.
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("StopPanel", Run("show"));
		Run("wait 1.1");
		Assert.Contains("UiMgr/teachPanel/Explain/Text: 变强之后再来挑战\nUiMgr/teachPanel/BecomeStrong [button]", Run("show"));
		Run("click BecomeStrong", "wait 0.1");
		Assert.Contains("UiMgr/teachPanel/Explain/Text: 点击升级角色\nUiMgr/teachPanel/Upgrade [button]", Run("show"));
		Run("click Upgrade");
		Assert.DoesNotContain("teachPanel", Run("show"));
		// The tutorial's Upgrade raised role 0 to level 2.
		Assert.Equal(2, (int)Data.self._savePlayers[0].level);
		Run("click Next");
		Assert.False(UiMgr.Self.teachPanel.isTeaching);
		Assert.Contains("UiMgr/DeadPanelTF/BecomeStrong [button]", Run("show"));
	}
}
