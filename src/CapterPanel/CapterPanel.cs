/*
 * Manages the chapter-selection panel's entry and exit. Enabling it adjusts the saved wing
 * selection, may show an activity panel, restores the download progress bar if one was running,
 * and pushes a UI position and a Back action onto UiMgr's lists. Disabling it hides the progress
 * bar and pops one entry from each list, keeping them paired with OnEnable.
 */
using UnityEngine;

namespace CapterPanel
{
    /// <summary>
    /// 挂载在章节选择的面板
    /// </summary>
    public class CapterPanel : MonoBehaviour
    {
        [System.NonSerialized]
        public int selectLevel; //当前选中的关卡
        public Capter capterTF; //带显示的章节信息
        public BossChapter bossChapter; //boss关
        [UnityEngine.HideInInspector]
        public bool isProgressShow;
        public ShowProgress showProgress; //资源更新的进度条
        void Awake()
        {
            
        }

        void OnEnable()
        {   
            
			// Once a chapter is passed, a selected normal wing whose stageLevel is 0 or less is
			// cleared to -1.
			int normalWingI = (int)Data.self._savePlayers[Data.self.curPlayerI].normalWingI;
			if (normalWingI >= 0 
                    && (int)Data.self.saveNormalWings[normalWingI].stageLevel <= 0 
                    && (int)Data.self.savePassChapterI >= 1) {
				Data.self._savePlayers[Data.self.curPlayerI].normalWingI = -1;
			};
            if ((int)Data.self.savePassChapterI > 0)
            {
                AldeniaManager.self.showActivityPanel(3);
            }
            // isProgressShow stays set while a download is still running, so the bar reappears
            // when the panel is reopened.
            if (isProgressShow)
            {
                showProgress.gameObject.SetActive(true);
            }
            UiMgr.Self.UiPos.Add(LogUiPos.selectCapter);
			UiMgr.Self.PanelAction.Add(()=>{
				Back();
			});
        }

        public void Back()
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
            gameObject.SetActive(false);
            UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
        }

        public void beStrong()
        {
            UiMgr.Self.strongPanel.gameObject.SetActive(true);
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);

        }
        void OnDisable()
        {
            if (showProgress.gameObject.activeSelf)
            {
                showProgress.gameObject.SetActive(false);
            }
            if (UiMgr.Self.UiPos.Count >= 1)
            {
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            }
			if (UiMgr.Self.PanelAction.Count >= 1)
			{
				UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
			}
        }
    }
}
