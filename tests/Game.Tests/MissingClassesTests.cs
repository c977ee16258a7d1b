// Rules carried by the game's classes written from their callers: pool, time scale and delays, win records, the magnet coin.
using UnityEngine;
using Xunit;

/// <summary>
/// Shares xUnit's "engine" collection with SlipTests, so none of these tests run in parallel with
/// another; they all change static state such as Time.timeScale and Data.self.
/// </summary>
[Collection("engine")]
public class MissingClassesTests : SceneTests
{
	/// <summary>Records, as the win panel's children roll, what they see of the panel.</summary>
	class FirstAchieveProbe : MonoBehaviour
	{
		public bool seen;
		/// <summary>
		/// Runs when the panel is shown with the probe as its child, so a true value means
		/// IsFirstAchieve was already set before the panel's children woke.
		/// </summary>
		void OnEnable() { seen = UiMgr.Self.GameWinPanelTF.IsFirstAchieve; }
	}

	[Fact]
	public void PoolReusesAHiddenInstanceOfTheSamePrefab_RecyclesPooledObjectsAndDestroysOthers()
	{
		Engine.Reset();
		Pool pool = new GameObject("ObjectPool").AddComponent<Pool>();
		GameObject prefabs = new GameObject("Prefabs");
		// The inactive holder keeps both prefabs asleep; only the spawned copies run their
		// components.
		prefabs.SetActive(false);
		GameObject effect = new GameObject("Effect"), coinPrefab = new GameObject("Coin");
		effect.transform.SetParent(prefabs.transform);
		coinPrefab.transform.SetParent(prefabs.transform);
		coinPrefab.AddComponent<Coin>();

		GameObject a = pool.SetSpawn(effect, new Vector3(1, 2, 3));
		Assert.True(a.activeInHierarchy);
		Assert.Same(pool.transform, a.transform.parent);
		Assert.Equal(new Vector3(1, 2, 3), a.transform.position);
		GameObject b = pool.SetSpawn(effect, Vector3.zero, Quaternion.identity);
		Assert.NotSame(a, b);
		// A pooled object is only hidden here, not destroyed, which lets the next spawn of the
		// same prefab take it back.
		Pool.SetRecycleOrDestroy(a);
		Assert.False(a.activeSelf);
		// The hidden copy is handed out again and moved to the new position instead of a new copy
		// being made.
		Assert.Same(a, pool.SetSpawn(effect, Vector3.one, Quaternion.identity));
		Assert.Equal(Vector3.one, a.transform.position);
		Transform parent = new GameObject("SpawnParentTF").transform;
		GameObject c = pool.SetSpawn(effect, Vector3.up, Quaternion.identity, parent);
		Assert.Same(parent, c.transform.parent);

		// Spawned hidden: set up by the caller, woken only when shown.
		Coin coin = pool.SetSpawn(coinPrefab, Vector3.zero, Quaternion.identity, null, false).GetComponent<Coin>();
		// The false last argument keeps the copy inactive after spawning.
		Assert.False(coin.gameObject.activeSelf);
		coin.IsCanCoinMove = true;
		coin.gameObject.SetActive(true);
		// The coin's own wake clears IsCanCoinMove, so a value set while it was hidden does not
		// survive.
		Assert.False(coin.IsCanCoinMove);

		// Hides every copy the pool spawned, including c, which sits under another parent.
		pool.SetHideAll();
		Assert.All(new[] { a, b, c, coin.gameObject }, o => Assert.False(o.activeSelf));
		GameObject loose = new GameObject("Loose");
		Pool.SetRecycleOrDestroy(loose);
		// Unity destroys at the end of a frame, so one step is needed before the loose object
		// compares equal to null.
		Engine.Step();
		Assert.True(loose == null);
		Assert.True(a != null);
	}

	[Fact]
	public void PauseStopsGameTime_UnpauseRestoresTheNormalScale_DelaysRunOnRealTimeUnlessToldOtherwise()
	{
		Engine.Reset();
		MonoBehaviour owner = new GameObject("owner").AddComponent<Pool>();
		TimeScale.SetNormalTimeScale(1);
		TimeScale.SetPause(true);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(TimeScale.GetCurIsPause());
		bool real = false, game = false;
		// With no last argument the delay counts real time and fires even while paused; false
		// makes it count game time.
		Tool.SetCoroutine(owner, () => real = true, 0.5f);
		Tool.SetCoroutine(owner, () => game = true, 0.5f, false);
		float gameTm = Tool.time, realTm = Tool.unscaledTime;
		Engine.Run(1);
		Assert.True(real);
		Assert.False(game);
		Assert.Equal(gameTm, Tool.time);
		Assert.True(Tool.unscaledTime >= realTm + 1);

		// A slow-motion scale set while paused waits for the unpause.
		TimeScale.SetNormalTimeScale(0.5f);
		// While the pause holds, the new normal scale is stored, not applied.
		Assert.Equal(0f, Time.timeScale);
		TimeScale.SetPause(false);
		Assert.False(TimeScale.GetCurIsPause());
		Assert.Equal(0.5f, Time.timeScale);
		// At scale 0.5, 0.9 s of real time is 0.45 s of game time, short of the 0.5 s delay;
		// another 0.2 s brings it to 0.55 and the delay fires.
		Engine.Run(0.9f);
		Assert.False(game);
		Engine.Run(0.2f);
		Assert.True(game);
		TimeScale.SetNormalTimeScale(1);
		Assert.Equal(1f, Time.timeScale);

		// GamePanel.SetShowKillBoss: 0.03 slow motion for 0.06 s of real time.
		TimeScale.SetNormalTimeScale(0.03f);
		// The restore waits 0.06 s of real time; counted in game time at scale 0.03 it would need
		// 2 s.
		Tool.SetCoroutine(owner, () => TimeScale.SetNormalTimeScale(1), 0.06f);
		Engine.Run(0.1f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void WinningKnowsTheFirstPassBeforeTheRewardsRoll_RageCostsAStar_AReplayKeepsTheBestStars()
	{
		WinPanel.WinPanel win = UiMgr.Self.GameWinPanelTF;
		ChapterMgr.self.mainChapters = new[] { new ChapterMgr.Chapter { winGains = new[] {
			new ChapterMgr.Chapter.WinGain { thingType = ChapterMgr.Chapter.ThingType.Coin, minNum = 10, maxNum = 11 } } } };
		win.box.BoxTF.gameObject.AddComponent<Animator>();
		GameObject probe = new GameObject("probe");
		probe.transform.SetParent(win.transform, false);
		FirstAchieveProbe seen = probe.AddComponent<FirstAchieveProbe>();
		// The level's role and its start, whose hp and run the win's log reports.
		GameObject role = new GameObject("Player");
		role.AddComponent<CapsuleCollider>();
		role.AddComponent<Player>().enabled = false;
		UiMgr.Self.gamePanel.playerRunProgress.MapStartPointTF = role.transform;
		Data.self.curChapterI = 0;
		Data.self.curReviveNum = 0;
		// One beStrong use on this pass; it is recorded as two stars, while the replay with none
		// records three.
		Data.self.curUseBeStrongNum = 1;

		// Showing the panel runs the win: stars, coins, music and the first-pass flag.
		win.gameObject.SetActive(true);
		Assert.True(win.IsFirstAchieve && seen.seen);
		Assert.Equal(2, (int)Data.self.saveMissions[0]);
		Assert.Same(UiMgr.Self.gameWinAudioClip, Data.self.bgAS.clip);
		Engine.Run(1.5f);

		// A replay is no first pass; better stars replace the old, worse ones do not.
		Data.self.saveIsShowNewChapter = false;
		Data.self.curUseBeStrongNum = 0;
		win.gameObject.SetActive(false);
		win.gameObject.SetActive(true);
		Assert.False(win.IsFirstAchieve || seen.seen);
		Assert.True(win.box.gameObject.activeSelf);
		Assert.Equal(1020, (int)Data.self.saveCoin);
		Assert.Equal(3, (int)Data.self.saveMissions[0]);
		Assert.False(Data.self.saveIsShowNewChapter);
		// One revive on this replay; the three stars already stored in saveMissions stay.
		Data.self.curReviveNum = 1;
		win.gameObject.SetActive(false);
		win.gameObject.SetActive(true);
		Assert.Equal(3, (int)Data.self.saveMissions[0]);
		Assert.Equal(0, (int)Data.self.savePassChapterI);
	}

	[Fact]
	public void ACoinAtRestWaitsForTheMagnet_ThenFliesToThePlayerWhoPicksItUp()
	{
		GameObject coinPrefab = new GameObject("SilverCoin");
		coinPrefab.SetActive(false);
		coinPrefab.layer = LayerMask.NameToLayer("Trigger");
		coinPrefab.AddComponent<BoxCollider>().isTrigger = true;
		Coin prefabCoin = coinPrefab.AddComponent<Coin>();
		prefabCoin.coinNum = 3;
		GameObject playerObj = new GameObject("Player");
		// The player is built while inactive, so its components wake with the body, collider and
		// coin effect already in place.
		playerObj.SetActive(false);
		playerObj.layer = Data.self.playerLayer;
		playerObj.AddComponent<Rigidbody>().useGravity = false;
		playerObj.AddComponent<CapsuleCollider>();
		Player player = playerObj.AddComponent<Player>();
		player.enabled = false;
		player.CoinEffectObj = new GameObject("CoinEffect");
		playerObj.SetActive(true);
		player.bodyCenterV3 = Vector3.zero;
		int coin0 = Data.self.saveCoin;

		Coin coin = Data.self.objectPool.SetSpawn(coinPrefab, new Vector3(0, 0, 5), Quaternion.identity).GetComponent<Coin>();
		Engine.Run(0.5f);
		// Half a second on, the coin is still out: it does not fly to the player until
		// SetCoinMove.
		Assert.True(coin.gameObject.activeSelf);
		coin.SetCoinMove();
		Engine.Run(1);
		Assert.False(coin.gameObject.activeSelf);
		// The pickup hides the coin and adds its coinNum of 3 to saveCoin.
		Assert.Equal(coin0 + 3, (int)Data.self.saveCoin);
	}
}
