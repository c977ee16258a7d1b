using System.Collections;
using UnityEngine;

/// <summary>
/// The chapter table, and entering a main chapter: the round's state, the chapter scene through the
/// load panel, then the chosen role and pet.
/// </summary>
public class ChapterMgr : MonoBehaviour
{
	public static ChapterMgr self;

	//房间战斗时场上敌人数量上限
	public int maxEnemyNum;

	public Chapter[] mainChapters;
	[System.Serializable]
	public class Chapter
	{
		//章节场景的下标
		public int sceneI;
		//敌人等级
		public int enemyLevelI;
		public bool isBoss;
		//boss关再次进入花费的金币
		public int needCoin;
		//推荐战力
		public int needPowerNum;
		//扫荡花费的钻石
		public int sweepDiamond;
		public WinGain[] winGains;

		public enum ThingType
		{
			Coin,
			Diamond,
			PetFood,
		}

		//胜利奖励：数量 minNum 到 maxNum（不含），掉落概率 achiveMultiple（0-1），isFirstAchive 首次通关必得
		[System.Serializable]
		public class WinGain
		{
			public ThingType thingType;
			public int minNum;
			public int maxNum;
			public float achiveMultiple;
			public bool isFirstAchive;
		}
	}

	void Awake()
	{
		self = this;
	}

	/// <summary>
	/// Enters main chapter chapterI; yield on the result to wait until the role stands in the loaded chapter.
	/// </summary>
	public Coroutine SetLoadMainChapter(int chapterI)
	{
		return StartCoroutine(StartLoadMainChapter(chapterI));
	}

	IEnumerator StartLoadMainChapter(int chapterI)
	{
		Data.self.curChapterI = chapterI;
		Data.self.curEnemyLevelI = mainChapters[chapterI].enemyLevelI;
		Data.self.isBossChapter = mainChapters[chapterI].isBoss;
		Data.self.curChapterMode = ChapterMode.Main;
		Data.self.curGameMode = GameMode.Run;
		Data.self.curPetI = Data.self.savePetI;
		UiMgr.Self.loadPanel.gameObject.SetActive(true);
		yield return StartCoroutine(UiMgr.Self.loadPanel.StartLoadScene(mainChapters[chapterI].sceneI));
		// The round's counters are reset once the old scene is gone.
		Data.self.SetInitData();
		// The role starts at the chapter's "StartPoint" (where it has one).
		Transform playerTF = Data.self.players[Data.self.curPlayerI].transform;
		GameObject startPoint = GameObject.Find("StartPoint");
		Instantiate(playerTF.gameObject, startPoint ? startPoint.transform.position : playerTF.position, playerTF.rotation);
		if (Data.self.savePetI >= 0)
		{
			Instantiate(Data.self.pets[Data.self.savePetI].gameObject);
		}
	}
}
