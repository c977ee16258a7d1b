// The plain slips of issue 7: each mend through the job it touches (start's scene), or through its rule on a few objects.
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Same "engine" collection as MissingClassesTests, so none of these tests run in parallel with the
/// others.
/// </summary>
[Collection("engine")]
public class SlipTests : SceneTests
{
	// ---- menus, through the start's scene ----

	[Fact] // 1
	public void StrongHub_WeaponUpOpensTheUpgradeOnTheOwnedWeaponWhenTheEquippedOneIsNot()
	{
		// Gives role 0 weapon slot 2; WeaponUp is then expected to move weaponI to that owned
		// slot.
		Data.self._savePlayers[0].saveWeapons[2].isHave = true;
		// Opened as the chapter map's beStrong opens it.
		UiMgr.Self.strongPanel.gameObject.SetActive(true);
		Run("click strongPanel/WeaponUp");
		Assert.False(UiMgr.Self.strongPanel.gameObject.activeSelf);
		// The time-limited offer stays closed while the hub hands over to the upgrade panel.
		Assert.False(UiMgr.Self.timeLimit.gameObject.activeSelf);
		Assert.True(UiMgr.Self.weaponupgradePanel.gameObject.activeSelf);
		Assert.Equal(2, (int)Data.self._savePlayers[0].weaponI);
		// "show" returns the visible UI as text lines, so the upgrade panel's PowerText must print
		// the role's current FightingPower.
		Assert.Contains("weaponupgradePanel/info/PowerText: " + UiMgr.Self.playerStats[0].FightingPower + "\n", Run("show"));
		Assert.Equal(107, UiMgr.Self.playerStats[0].FightingPower);
	}

	[Fact] // 2, 3
	public void WeaponOffer_TheDiamondBuyGrantsSlot2WithoutEquippingIt_ItsPopupShowsTheCurrentRolesRow()
	{
		Data d = Data.self;
		// Chapter 1 passed, weapon-select teaching done, role 1 at level 1 and 200 diamonds to
		// spend.
		d.savePassChapterI = 1; d.saveIsTeachWeaponSelect = true; d._savePlayers[1].level = 1; d.saveDiamond = 200;
		// Waits out the start scene, then walks through role selection to role 1.
		Run("wait 2.5", "click StartBtn", "click playerMove/Role1", "click roleSelectPanel/Next");
		Assert.Equal(1, d.curPlayerI);
		Assert.Contains("timeLimit/DiamondBuy [button]", Run("show"));
		string view = Run("click timeLimit/DiamondBuy", "show");
		// 200 diamonds before and 56 after: the offer costs 144.
		Assert.Equal(56, (int)d.saveDiamond);
		Assert.True(d._savePlayers[1].saveWeapons[2].isHave && !d._savePlayers[1].saveWeapons[0].isHave);
		// The bought slot is not equipped.
		Assert.Equal(0, (int)d._savePlayers[1].weaponI);
		// The weapon index and the slot's owned flag are already in PlayerPrefs, as 0 and 1.
		Assert.Equal(new[] { 0, 1 }, new[] { PlayerPrefs.GetInt("Player1WeaponI"), PlayerPrefs.GetInt("Player1SaveWeaponI2IsHave") });
		// The popup lists role 1's row for slot 2 and none of role 0's.
		Assert.Contains("achievePanel/Weapon1_2", view);
		Assert.DoesNotContain("achievePanel/Weapon0_", view);
	}

	[Fact] // 4
	public void XGPack_APaidBuyShowsTheOrangePetItGrants()
	{
		Run("wait 2.5", "click StartBtn", "click TopBar/MallBtn", "click mallCenter/XGBtn");
		// Makes the next payment come back paid; Dispose sets it back to false.
		Payment.answerPaid = true;
		string view = Run("click xgPanel/Buy", "show");
		Assert.Equal((int)Upet.橙子, (int)Data.self.savePetI);
		Assert.Contains("achievePanel/Pet" + (int)Upet.橙子 + ":", view);
		Assert.DoesNotContain("achievePanel/Pet" + (int)Uprotector.小果 + ":", view);
	}

	[Fact] // 5
	public void GiftCodes_RevivesAndTheVipPackFillThePoolTheDeathHandlerSpends()
	{
		// The game's callback as the gift-code service calls it, with codes for revives (8) and the VIP pack (4) that the local table does not hand out.
		UiMgr.Self.achievePanel.ShowKeyAchieve(new[] { "code", "8", "3" });
		Assert.Contains("achievePanel/Resurgence/Num: × 1\n", Run("show"));
		// The code's 3 revives go into curVipReviveNum, the pool the test name ties to the death
		// handler.
		Assert.Equal(3, Data.self.curVipReviveNum);
		UiMgr.Self.achievePanel.ShowKeyAchieve(new[] { "code", "4", "1" });
		// The VIP pack adds one more revive, 3 + 1 = 4, and sets saveIsVip3.
		Assert.Equal(4, Data.self.curVipReviveNum);
		Assert.True(Data.self.saveIsVip3);
		// The revives used, which cost the win its stars, stay untouched.
		Assert.Equal(0, Data.self.curReviveNum);
	}

	[Fact] // 6
	public void LoadPanel_TheBarWaitsOnTheLoad_ThenFillsTo100AndCloses_ByNameAndByIndex()
	{
		LoadPanel lp = UiMgr.Self.loadPanel;
		var seen = new List<float>();
		// Each build of the "Clear" scene records the bar's fill at that moment.
		Engine.RegisterScene("Clear", () => seen.Add(lp.progaressIma.fillAmount));
		// Runs both StartLoadScene overloads, by scene name and by build index.
		foreach (bool byName in new[] { true, false })
		{
			lp.gameObject.SetActive(true);
			lp.StartCoroutine(byName ? lp.StartLoadScene("Clear") : lp.StartLoadScene(Application.loadedLevel));
			Engine.Step();
			// After the first pass the loaded scene is "Clear", so loading by index rebuilds it
			// and the hook fires a second time.
			Assert.Equal(byName ? 1 : 2, seen.Count);
			// The load is not done while the scene is built: the bar stays at its progress, 0.
			Assert.Equal(0f, seen[^1]);
			// 3.5 s lets the bar run to full and the panel close itself.
			Engine.Run(3.5f);
			Assert.False(lp.gameObject.activeSelf);
			Assert.Equal(1f, lp.progaressIma.fillAmount, 1);
			Assert.Equal("100%", lp.ProgressText.text);
		}
		// Resets the hook so later builds of "Clear" no longer add to this test's list.
		Engine.RegisterScene("Clear", () => { });
	}

	[Fact] // 15
	public void RoleSelect_ReopeningCentresTheRoleChosenWhileAway()
	{
		Data d = Data.self;
		// Role 1 is unlocked at level 1, while the current role is 2.
		d.savePassChapterI = 2; d._savePlayers[1].level = 1; d.curPlayerI = 2;
		Run("wait 2.5", "click StartBtn");
		// Opening role selection centres the current role, 2.
		Assert.Equal(2, UiMgr.Self.roleSelectPanel.playerMove.MidNum);
		// Leaving on the locked role 2 falls back to role 1, which the next opening centres.
		Run("click roleSelectPanel/Back", "wait 2.5", "click StartBtn");
		Assert.Equal(1, d.curPlayerI);
		Assert.Equal(1, UiMgr.Self.roleSelectPanel.playerMove.MidNum);
	}

	// ---- the level, on a few objects with the game's components ----

	/// <summary>A target that records the hits it takes.</summary>
	class HitProbe : Biont
	{
		public List<Vector3> forces = new List<Vector3>();
		void Awake() { myTF = transform; }
		/// <summary>
		/// Records only the force; damage, crit and debuff are ignored and the probe never loses
		/// hp.
		/// </summary>
		public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType = hurtEffectType.Normal, DeBuff deBuff = DeBuff.Null) { forces.Add(force); }
	}

	static GameObject Box(string name, int layer, Vector3 pos, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = pos;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	/// <summary>
	/// A unit box on the enemy layer, centred 1 high at the given z.
	/// </summary>
	static HitProbe Target(float z) { return Box("Target", Data.self.enemyLayer, new Vector3(0, 1, z), Vector3.one).AddComponent<HitProbe>(); }

	/// <summary>T on a new object, set up before it wakes.</summary>
	static T Make<T>(string name, Action<T> set, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		// Inactive while the component is added and set, so its Awake and OnEnable see the values
		// that set gives.
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		T c = go.AddComponent<T>();
		set(c);
		go.SetActive(true);
		return c;
	}

	/// <summary>A role that stands still (no Update) as the level's Player.self.</summary>
	static Player StillRole(Vector3 pos)
	{
		return Make<Player>("Player", x =>
		{
			x.gameObject.AddComponent<CapsuleCollider>();
			// Disabled so it runs no Update and stays at pos.
			x.enabled = false;
			x.transform.position = pos;
			x.weapons = new[] { new Player.WeaponClass() };
		});
	}

	/// <summary>
	/// Knock-back falls from maxForceZ 10 to minForceZ 4 over Distance; the empty arrays and curve
	/// leave no field null.
	/// </summary>
	static Player.AttackClass Attack(float fire, float distance) { return new Player.AttackClass { FireWithAima = fire, Distance = distance, maxForceZ = 10, minForceZ = 4, KnifeLightTFs = new Transform[0], SelfEffectObjs = new GameObject[0], attackAnimSpeed = new AnimationCurve() }; }

	/// <summary>The role prefab the chapter load spawns, with a body, a controller table, a weapon model and the given attack tables, standing in Move.</summary>
	static Player Role(Player.AttackClass[] runs, Player.AttackClass[] ropes)
	{
		// Changes the prefab Data.self.players[0] itself, so the copy made below carries these
		// settings.
		Player prefab = Data.self.players[0];
		GameObject go = prefab.gameObject;
		(go.GetComponent<Rigidbody>() ?? go.AddComponent<Rigidbody>()).useGravity = false;
		if (!go.GetComponent<CapsuleCollider>()) go.AddComponent<CapsuleCollider>();
		var states = new List<Animator.State>();
		foreach (var (name, v) in new[] { ("Move", 0), ("Hurt{HurtI}", 4), ("Attack{AttackI}", 6), ("RunAttack{RunAttackI}", 10), ("OnRope", 13), ("OnRopeAttack", 14), ("ShowRobot", 18) })
			states.Add(new Animator.State { name = name, param = "StateI", value = v });
		(go.GetComponent<Animator>() ?? go.AddComponent<Animator>()).states = states.ToArray();
		// The blade is the weapon model, so the tests can see when the weapon shows or hides.
		GameObject blade = new GameObject("Blade");
		blade.transform.SetParent(prefab.transform, false);
		blade.AddComponent<MeshRenderer>();
		prefab.weapons[0].TFs = new[] { blade.transform };
		prefab.normalAttacks = new[] { Attack(0.5f, 0) };
		prefab.runAttacks = runs; prefab.onRopeAttacks = ropes;
		// Speed 0 keeps the role in place while it attacks.
		prefab.moveSpeed = 0;
		// A replay: no opening dialogue.
		Data.self.savePassChapterI = 0;
		Player p = ((GameObject)Object.Instantiate(go, new Vector3(0, 1, 0), Quaternion.identity)).GetComponent<Player>();
		Engine.Step();
		// The chapter's opening (dialogue, robot show) is not part of these rules.
		p.StopAllCoroutines();
		p.IsDisControl = false;
		// Hands control back and puts the role in Move, the state the attack tests start from.
		p.SetMoveState();
		Engine.Step();
		return p;
	}

	[Fact] // 11, 12
	public void RunAttackChain_EachStepUsesItsOwnRow_TheWeaponHidesAgainAfter()
	{
		// Run step 0 reaches 0.5 and step 1 reaches 3, so only step 1 can hit the target 2 ahead.
		Player p = Role(new[] { Attack(0.5f, 0.5f), Attack(0.5f, 3) }, new[] { Attack(0.5f, 3) });
		Transform blade = p.weapons[0].TFs[0];
		HitProbe t = Target(2);
		p.isCollideGround = true;
		p.SetControlRunAttack();
		Engine.Run(0.5f);
		Assert.True(blade.gameObject.activeSelf);
		// A second press carries the chain on to step 1.
		p.SetControlRunAttack();
		Engine.Run(0.6f);
		// Step 0 reaches 0.5 and misses the target 2 ahead; step 1 reaches 3.
		Assert.Empty(t.forces);
		Engine.Run(0.6f);
		Assert.Equal(Player.StateEnum.RunAttack, p.curStateType);
		// Exactly one hit, from step 1's row.
		Assert.Single(t.forces);
		Engine.Run(0.6f);
		Assert.Equal(Player.StateEnum.Move, p.curStateType);
		// Back in Move, the blade is hidden again.
		Assert.False(blade.gameObject.activeSelf);
	}

	[Fact] // 10, 13
	public void RopeAttack_HitsOnItsOwnTiming_KnockBackFallsOffWithDistanceOnTheFarSide()
	{
		// The run row hits at 0.2 and the rope row at 0.8; on the rope only the 0.8 timing may
		// apply.
		Player p = Role(new[] { Attack(0.2f, 3) }, new[] { Attack(0.8f, 3) });
		p.transform.eulerAngles = new Vector3(0, 180, 0);
		// Facing -z, toward the target 2 behind.
		p.isLookRight = false;
		HitProbe t = Target(-2);
		p.thisRigidbody.useGravity = false;
		p.SetOnRopeState(true);
		p.SetControlRunAttack();
		// 0.7 s on the rope is past the run row's 0.2 but short of the rope row's 0.8, so no hit
		// yet.
		Engine.Run(0.7f);
		Assert.Equal(Player.StateEnum.OnRopeAttack, p.curStateType);
		Assert.Empty(t.forces);
		Engine.Run(0.2f);
		// Lerp(max 10, min 4, 2 of 3), away from the role.
		Assert.Equal(-6f, Assert.Single(t.forces).z, 3);
	}

	[Fact] // 13
	public void RangeSkill_KnockBackFallsOffWithDistanceOnBothSides()
	{
		StillRole(Vector3.zero);
		Make<CameraMgr>("Camera", c => { c.gameObject.AddComponent<Camera>(); c.enabled = false; });
		HitProbe near = Target(2), far = Target(-2);
		// Distance 4 with forces from 10 down to 2: a target 2 away is halfway, Lerp(10, 2, 0.5) =
		// 6, pushed away from the role on either side.
		Make<RangeAttackSkill>("Skill", s => { s.attackType = RangeAttackSkill.AttackType.Scope; s.Distance = 4; s.maxForceZ = 10; s.minForceZ = 2; s.loopAtt = new RangeAttackSkill.LoopAtt(); }, Player.self.transform);
		Engine.Step();
		Assert.Equal(6f, Assert.Single(near.forces).z, 3);
		Assert.Equal(-6f, Assert.Single(far.forces).z, 3);
	}

	[Fact] // 14
	public void FireOnAFrozenRole_ThawsItAndGivesControlBack()
	{
		Player p = Role(new[] { Attack(0.5f, 1) }, new[] { Attack(0.5f, 1) });
		Data.self.curGameMode = GameMode.Attack;
		GameObject ice = new GameObject("Ice"), fire = new GameObject("Fire");
		// The player's debuff table: freezing for 5 s, and burning for 5 s with ticks of 1 to 2
		// every second.
		Data.self.BiontDebuffNums = new[] { new BiontDebuffNum { biontType = BiontType.Player, DebuffEffects = new[] {
			new DebuffEffect { Debuff = DeBuff.Forzen, debuffTm = 5, effect = ice },
			new DebuffEffect { Debuff = DeBuff.Firing, debuffTm = 5, effect = fire, intervalTm = 1, reducingNumMin = 1, reducingNumMax = 2 } } } };
		p.SetReceiveAttack(1, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Forzen);
		Assert.True(p.IsDisControl);
		p.SetReceiveAttack(1, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Firing);
		Assert.Equal(DeBuff.Firing, p.curDebuffType);
		// Burning replaces the freeze as curDebuffType and gives control back.
		Assert.False(p.IsDisControl);
		p.SetControlRunAttack();
		// With control back, the attack starts at once.
		Assert.Equal(Player.StateEnum.RunAttack, p.curStateType);
	}

	static GeneralEnemy Enemy(bool boss)
	{
		return Make<GeneralEnemy>("Enemy", e =>
		{
			e.gameObject.AddComponent<CapsuleCollider>();
			e.gameObject.AddComponent<Rigidbody>().useGravity = false;
			e.gameObject.AddComponent<Animator>();
			e.NormalAttacks = new GeneralEnemy.AttackClass[0];
			e.mySkills = new GeneralEnemy.SkillClass[0];
			e.HurtEffectObjs = new GameObject[0];
			e.forzenEffectTFs = new Transform[0];
			e._Dead = new Enemy.DeadClass { speakACs = new AudioClip[0] };
			// 30000 hp, so the 10000 hits below leave both enemies alive.
			e._Levels = new[] { new Enemy.LevelClass { maxHp = 30000 } };
			e.isBoss = boss;
		});
	}

	[Fact] // 7, 8
	public void GeneralEnemy_NormalOnesAreKnockedBackBossesNot_EachCountsOnceWhileAlive()
	{
		StillRole(Vector3.zero);
		Data d = Data.self;
		int n0 = d.curAttackModeEnemyNum;
		GeneralEnemy e = Enemy(false), boss = Enemy(true);
		// Each new enemy adds one to the attack-mode count when it wakes.
		Assert.Equal(n0 + 2, d.curAttackModeEnemyNum);
		e.SetReceiveAttack(10000, new Vector3(0, 0, 5));
		boss.SetReceiveAttack(10000, new Vector3(0, 0, 5));
		Engine.Step();
		// The force of 5 becomes a z speed of 5 on the normal enemy; the boss does not move.
		Assert.Equal(5f, e.myRigidbody.velocity.z, 3);
		Assert.Equal(0f, boss.myRigidbody.velocity.z);

		// 10000 + 30000 = 40000 against 30000 hp: it dies.
		e.SetReceiveAttack(30000, Vector3.zero);
		Assert.True(e.isDead);
		Assert.Equal(n0 + 1, d.curAttackModeEnemyNum);
		Assert.DoesNotContain(e, d.curAttackModeEnemyBionts);
		// Reused from the pool: counted once again.
		e.gameObject.SetActive(false);
		e.gameObject.SetActive(true);
		// Waking again adds it back once, and the list holds it a single time.
		Assert.Equal(n0 + 2, d.curAttackModeEnemyNum);
		Assert.Single(d.curAttackModeEnemyBionts, b => b == e);
	}

	[Fact] // issue 19.20
	public void GeneralEnemy_ABurnTickToExactly0KillsIt()
	{
		StillRole(Vector3.zero);
		Data.self.BiontDebuffNums = new[] { new BiontDebuffNum { biontType = BiontType.NormalEnemy, DebuffEffects = new[] {
			new DebuffEffect { Debuff = DeBuff.Firing, debuffTm = 1.5f, intervalTm = 1, reducingNumMin = 10, reducingNumMax = 11 } } } };
		GeneralEnemy e = Enemy(false);
		// 29990 of 30000 leaves 10 hp and starts the burn.
		e.SetReceiveAttack(29990, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Firing);
		// One tick falls at 1 s inside the 1.5 s burn; the test expects it to take the last 10 hp
		// and leave curHp at exactly 0.
		Engine.Run(2);
		Assert.Equal(0, e.curHp);
		Assert.True(e.isDead);
	}

	[Fact] // issue 19.7
	public void NormalEnemy_OnTheGroundWithinItsMutexDistanceBacksAway()
	{
		// The role starts 11 units from the enemy, far outside its mutex distance of 2.
		Player p = StillRole(new Vector3(0, 0, -10));
		// Fixes the random move choice, so the first pick is the same on every run.
		UnityEngine.Random.InitState(1);
		NormalEnemy e = Make<NormalEnemy>("Enemy", x =>
		{
			x.transform.position = new Vector3(0, 0, 1);
			x.gameObject.AddComponent<CapsuleCollider>();
			x.gameObject.AddComponent<Rigidbody>().useGravity = false;
			x.gameObject.AddComponent<Animator>().states = new[] { new Animator.State { name = "Move", param = "StateI", value = 0 } };
			x.NormalAttacks = new NormalEnemy.AttackClass[0];
			x.mySkills = new NormalEnemy.SkillClass[0];
			x.HurtEffectObjs = new GameObject[0];
			x.forzenEffectTFs = new Transform[0];
			x._Levels = new[] { new Enemy.LevelClass { maxHp = 10 } };
			x.WalkSpeed = 3; x.MutexDistance = 2; x.RetreatMultiple = 1; x.RetreatDistance = 3; x.MaxSearchTargetDistance = 100;
			// Equal cooldowns hold a picked move for exactly 5 s.
			x.MinMoveSelectCd = x.MaxMoveSelectCd = 5;
			x.isCollideGround = true;
		});
		// Far from the role it picks a move (with this seed a stop) and keeps it 5 s; the role comes within 2 and it backs off.
		Engine.Step();
		// The role now stands 1 unit from the enemy, inside its mutex distance.
		p.transform.position = Vector3.zero;
		Engine.Run(1);
		// Within 1 s the enemy has backed off from z 1 to at least z 3.
		Assert.True(e.transform.position.z >= 3);
	}

	[Fact] // issue 19.4, 19.18, 19.25
	public void FlyBoss_KilledInASkillOrItsWarning_PlaysItsDeadClip_DropsCoinsAndFiresNoMoreSkills()
	{
		Make<Camera>("MainCamera", c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0, 0, -100); });
		StillRole(Vector3.zero);
		GameObject coin = new GameObject("Coin");
		coin.AddComponent<Coin>();
		// The inactive coin serves as both the silver and the gold coin prefab.
		coin.SetActive(false);
		// One skill object, hidden and disabled, serves all of the boss's skill rows.
		Skill skill = new GameObject("BossSkill").AddComponent<Skill>();
		skill.enabled = false;
		skill.gameObject.SetActive(false);
		FlyModeBoss Boss(int special) => Make<FlyModeBoss>("FlyBoss", f =>
		{
			f.gameObject.AddComponent<CapsuleCollider>();
			f.gameObject.AddComponent<Animator>().states = new[] { new Animator.State { name = "Fly", param = "StateI", value = 0 },
				new Animator.State { name = "Dead", param = "StateI", value = 1 }, new Animator.State { name = "Skill{SkillI}", param = "StateI", value = 2 } };
			// special 0 gives row 0 a multiple of 1 and row 2 a multiple of 0; special 1 swaps
			// them.
			f.mySkills = new[] { new FlyModeBoss.SkillClass { multiple = 1 - special, skill = skill }, new FlyModeBoss.SkillClass { skill = skill }, new FlyModeBoss.SkillClass { multiple = special, skill = skill } };
			f.HurtEffectObjs = new GameObject[0];
			// SkillCD 100 is far longer than this test runs.
			f.searchTargetMuitiple = 1; f.verticalScope = 10; f.SkillCD = 100;
			// 10 hp, so one 10-damage hit kills; the kill is worth 2 coins.
			f._Levels = new[] { new Enemy.LevelClass { maxHp = 10, coinNum = 2 } };
			f._Dead = new Enemy.DeadClass { speakACs = new AudioClip[0] };
			f.silverCoinObj = f.goldCoinObj = coin;
		});
		// Skill 0 under way while a new height search is on: killed, it stays dead and leaves with its coins.
		FlyModeBoss b = Boss(0);
		Engine.Run(0.2f);
		Assert.True(skill.gameObject.activeSelf);
		b.SetReceiveAttack(10, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Null);
		// The test hides the skill itself, so an active skill afterward could only come from the
		// dead boss.
		skill.gameObject.SetActive(false);
		Engine.Run(0.5f);
		Assert.Equal(FlyModeBoss.StateEnum.Dead, b.curStateEnum);
		Assert.False(skill.gameObject.activeSelf);
		Engine.Run(1);
		Assert.False(b.gameObject.activeSelf);
		// At least the boss's 2 coins are out in the scene.
		Assert.True(Engine.All<Coin>().Count(c => c.gameObject.activeInHierarchy) >= 2);
		// Killed in the special skill's one-second warning: the skill never comes.
		b = Boss(1);
		Engine.Run(0.2f);
		b.SetReceiveAttack(10, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Null);
		// One second covers the warning, yet no skill shows.
		Engine.Run(1);
		Assert.False(skill.gameObject.activeSelf);
		Assert.Equal(FlyModeBoss.StateEnum.Dead, b.curStateEnum);
	}

	[Fact] // 9
	public void FlyEnemy_LeavingOnItsTimerTakesItOutOfTheCount()
	{
		Make<Camera>("MainCamera", c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0, 0, -100); });
		int n0 = Data.self.curAttackModeEnemyNum;
		// destroyTime 1: the enemy leaves on its own after a second.
		FlyModeEnemy e = Make<FlyModeEnemy>("Fly", f => { f.destroyTime = 1; f.FlyModeBullets = new FlyModeEnemy.FlyBullet[0]; f._Levels = new[] { new Enemy.LevelClass { maxHp = 1 } }; });
		Assert.Equal(n0 + 1, Data.self.curAttackModeEnemyNum);
		Engine.Run(1.2f);
		Assert.False(e.gameObject.activeSelf);
		Assert.Equal(n0, Data.self.curAttackModeEnemyNum);
		Assert.DoesNotContain(e, Data.self.curAttackModeEnemyBionts);
	}

	[Fact] // 16
	public void TargetSkillEffect_LandsOnTheGroundUnderTheTarget()
	{
		StillRole(new Vector3(0, 5, 10));
		// The ground's top is at y 0.5 under the role; the ledge lies under the caster at z 0.
		Box("Ground", Data.self.sceneLayer, new Vector3(0, 0, 10), new Vector3(4, 1, 4));
		Box("Ledge", Data.self.sceneLayer, new Vector3(0, 2.5f, 0), new Vector3(4, 1, 4));
		GameObject mark = new GameObject("Mark");
		FlyModeEnemy caster = Make<FlyModeEnemy>("Caster", f => { f.enabled = false; f.transform.position = new Vector3(0, 5, 0); });
		Make<ShowSkillEffect>("Effect", s => s.spawns = new[] { new ShowSkillEffect.Spawn { Objs = new[] { mark }, isOnGround = true, startPoint = ShowSkillEffect.CreatPoint.Target } }, caster.transform);
		// The mark lands on the ground top under the target, (0, 0.5, 10), not on the ledge under
		// the caster.
		Assert.Equal(new Vector3(0, 0.5f, 10), Data.self.objectPool.transform.Find("Mark(Clone)").position);
	}

	[Fact] // 20.11
	public void Skill_AStepHidingAfterTheNextStartsHides_ThenTheSkillEnds()
	{
		Player p = StillRole(Vector3.zero);
		Animator a = p.gameObject.AddComponent<Animator>();
		a.Play("Skill0");
		GameObject s0 = new GameObject("Step0"), s1 = new GameObject("Step1");
		s0.SetActive(false);
		s1.SetActive(false);
		// Step 0 hides at 0.6 of the animation; step 1 starts at 0.3 and hides at 0.9, so step 0
		// hides after step 1 has started.
		Skill s = Make<Skill>("Skill", x => x.SkillSteps = new[] {
			new Skill.SkillStep { HideWithAnim = 0.6f, isAutoHide = true, skillStepTF = s0.transform },
			new Skill.SkillStep { StartWithAnim = 0.3f, HideWithAnim = 0.9f, isAutoHide = true, skillStepTF = s1.transform } }, p.transform);
		// The disabled Player never updates curAnimatorStateInfo, so the loop copies it from the
		// animator after each of the sixty steps.
		for (int i = 0; i < 60; i++) { Engine.Step(); p.curAnimatorStateInfo = a.GetCurrentAnimatorStateInfo(0); }
		Assert.False(s0.activeSelf);
		Assert.False(s.gameObject.activeSelf);
	}

	[Fact] // 17, 20.23
	public void ChangeTarget_ReplaysItsMovesAndTurnsOnEveryEnable_OneMoveGivesGravityBack()
	{
		Transform target = new GameObject("Target").transform;
		Rigidbody rb = target.gameObject.AddComponent<Rigidbody>();
		ChangeTarget ct = Make<ChangeTarget>("Change", c =>
		{
			c.TargetTF = target;
			// One move of 2 along z over 0.1 s and one turn of 90 degrees about y.
			c._Moves = new[] { new ChangeTarget.Move { AddLocalV3 = new Vector3(0, 0, 2), Duration = 0.1f, NextInterval = 0.1f } };
			c._Rotates = new[] { new ChangeTarget.Rotate { LocalRotateV3 = new Vector3(0, 90, 0), NextInterval = 0.1f } };
			c._Active = new ChangeTarget.Active[0];
		});
		for (int i = 0; i < 2; i++)
		{
			target.localPosition = Vector3.zero;
			target.localEulerAngles = Vector3.zero;
			ct.gameObject.SetActive(false);
			// Off and on again restarts the sequence; both passes expect the same end.
			ct.gameObject.SetActive(true);
			Engine.Run(0.5f);
			Assert.Equal(2f, target.localPosition.z, 3);
			Assert.Equal(90f, target.localEulerAngles.y, 1);
			// With its one move done, the target's body has gravity again.
			Assert.True(rb.useGravity);
		}
	}

	[Fact] // 20.23
	public void SpawnSkill_OneMoveGivesGravityBack()
	{
		Player p = StillRole(Vector3.zero);
		Rigidbody rb = p.gameObject.AddComponent<Rigidbody>();
		SpawnSkill s = Make<SpawnSkill>("Skill", x =>
		{
			x.spawns = new SpawnSkill.Spawn[0];
			x.moves = new[] { new SpawnSkill.Move { addLocalV3 = new Vector3(0, 0, 1), duration = 0.1f, nextInterval = 0.1f } };
			x.rotates = new SpawnSkill.Rotate[0];
			x.blackCameras = new SpawnSkill.BlackCamera[0];
		}, p.transform);
		Engine.Run(0.3f);
		// 0.3 s covers the move and its interval; the skill has switched itself off.
		Assert.False(s.gameObject.activeSelf);
		Assert.True(rb.useGravity);
	}

	[Fact] // 20.3
	public void CtrSkillBlackCamera_StepsThroughItsEntries_ThenSwitchesItselfOff()
	{
		GameObject dark = new GameObject("SkillCamera");
		dark.SetActive(false);
		Make<CameraMgr>("Camera", c => { c.gameObject.AddComponent<Camera>(); c.enabled = false; c.skillCamera = dark; });
		// Entry 0 shows the dark camera and waits 0.2 s; entry 1 hides it and waits 0.2 s.
		CtrSkillBlackCamera b = Make<CtrSkillBlackCamera>("Black", x => x.blackCameras = new[] {
			new CtrSkillBlackCamera.BlackCamera { isShow = true, nextInterval = 0.2f }, new CtrSkillBlackCamera.BlackCamera { nextInterval = 0.2f } });
		Engine.Step();
		Assert.True(dark.activeSelf);
		Engine.Run(0.3f);
		Assert.False(dark.activeSelf);
		Engine.Run(0.3f);
		// After both entries the component's own object is off.
		Assert.False(b.gameObject.activeSelf);
	}

	[Fact] // 18
	public void UIBulletEnd_ItsEffectKeepsOneAutoDestroy()
	{
		GameObject effect = new GameObject("BulletEnd");
		effect.AddComponent<AutoDestorySkillEffects>();
		effect.SetActive(false);
		UIBullet0 b = Make<UIBullet0>("Bullet", x =>
		{
			x.gameObject.AddComponent<BoxCollider>();
			x.autoDestroy = new UIBullet0.AutoDestroy { isAutoDestroy = true, delayTime = 0.2f };
			x.autoStopAttack = new UIBullet0.AutoStopAttack();
			x.destroyEffectObj = effect;
		});
		while (b) Engine.Step();
		// The effect's copy in the UI pool carries a single AutoDestorySkillEffects, the one the
		// prefab has.
		Assert.Single(Data.self.uiPool.transform.Find("BulletEnd(Clone)").GetComponents<AutoDestorySkillEffects>());
	}
}
