using System.Collections;
using UnityEngine;

namespace WinPanel
{
	/// <summary>
	/// The victory panel: records the pass and the stars (saved) before its Box and DropedThings roll
	/// the rewards; back to the chapter map, or to "become stronger".
	/// </summary>
	public class WinPanel : MonoBehaviour
	{
		//开宝箱（关闭时自己隐藏，每次胜利重新打开）
		public Box box;

		//本关是否首次通关（奖励掉落用）
		[System.NonSerialized]
		public bool IsFirstAchieve;

		/// <summary>
		/// Runs before the children's OnEnable, so IsFirstAchieve is known when the rewards roll.
		/// Stars: 1 for the pass, +1 without a revive, +1 without "be strong"; the best result is kept.
		/// </summary>
		void OnEnable()
		{
			int curChapterI = Data.self.curChapterI;
			IsFirstAchieve = curChapterI > Data.self.savePassChapterI;
			if (IsFirstAchieve)
			{
				Data.self.savePassChapterI = curChapterI;
				// The chapter map reveals the next chapter once.
				Data.self.saveIsShowNewChapter = true;
			}
			int starNum = 1 + (Data.self.curReviveNum == 0 ? 1 : 0) + (Data.self.curUseBeStrongNum == 0 ? 1 : 0);
			if (starNum > Data.self.saveMissions[curChapterI])
			{
				Data.self.saveMissions[curChapterI] = starNum;
			}
			Data.self.SetSaveData();
			UiMgr.Self.gamePanel.gameObject.SetActive(false);
			Data.self.SetPlayBgAC(UiMgr.Self.gameWinAudioClip);
			box.gameObject.SetActive(true);
		}

		//返回章节选择
		public void Back()
		{
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
			StartCoroutine(StartGoBackCapter());
		}

		//我要变强
		public void BecomeStrong()
		{
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
			UiMgr.Self.strongPanel.gameObject.SetActive(true);
		}

		IEnumerator StartGoBackCapter()
		{
			Data.self.isGameOver = true;
			Data.self.objectPool.SetHideAll();
			Data.self.uiPool.SetHideAll();
			UiMgr.Self.loadPanel.gameObject.SetActive(true);
			yield return StartCoroutine(UiMgr.Self.loadPanel.StartLoadScene("Clear"));
			Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
			UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
			gameObject.SetActive(false);
		}
	}
}
