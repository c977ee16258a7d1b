/*
 * Controls the role select panel. On enable it registers itself for back navigation, starts any
 * teaching step that is due, and shows the weapon unlock marker according to save data. GoNext
 * routes the player onward based on whether a game is open, chapter progress and the selected
 * role's level, and opens a gift panel for unowned roles 1 and 2. Back closes the panel and shows
 * the start panel when neither the game nor the chapter panel is open. On disable it undoes its
 * registration and replaces an unowned selection with an owned role.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RoleSelect
{
    public class RoleSelectPanel : MonoBehaviour
    {
        public PlayerMove playerMove;
        /// <summary>
        /// 武器解锁需要物品id
        /// </summary>
        public int[] PlayerItemId;
        /// <summary>
        /// 武器解锁
        /// </summary>
        public Transform WeaponUnlock;
        /// <summary>
        /// 宠物按钮
        /// </summary>
        public Transform PetBtn;
        /// <summary>
        /// 是否检查教学
        /// </summary>
        bool IsCheckTeach;
        public AudioClip GreatAudioClip;
        public AudioClip NextAudioClip;
        private void Awake()
        {
            // This is reset only here, so the Dead teaching step is checked at most once per
            // lifetime of this component, across repeated enables.
            IsCheckTeach = false;
            if (Data.self.savePassChapterI >= 1)
            {
                UiMgr.Self.seven.JudegShowSeven();
            }
        }
        private void OnEnable()
        {
            // These pushes pair with the pops in OnDisable, which remove the last entries and so
            // rely on this panel's entries being on top.
            UiMgr.Self.UiPos.Add(LogUiPos.selectRole);
            UiMgr.Self.PanelAction.Add(Back);
            Tool.SetCoroutine(this, () => { GameTech(); });
            if (Data.self.saveIsWeaponUnlock)
            {
                WeaponUnlock.gameObject.SetActive(true);
            }
            else
            {
                WeaponUnlock.gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            Data.self.speakAS.Stop();
            if (UiMgr.Self.UiPos.Count > 0)
            {
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            }
            if (UiMgr.Self.PanelAction.Count > 0)
            {
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
            }
            if (UiMgr.Self.gamePanel.gameObject.activeSelf)
            {
                PetBtn.gameObject.SetActive(true);
            }
            // A selected role with level 0 or below is treated as unowned. Once a chapter is
            // passed, the selection falls back to GetMaxHavaPlayer and is saved.
            if ((int)Data.self._savePlayers[Data.self.curPlayerI].level <= 0 && (int)Data.self.savePassChapterI >= 1)
            {
                Data.self.curPlayerI = GetMaxHavaPlayer();
                Data.self.SetSaveData();
            }
        }

        /// <summary>
        /// Scans indices 3 down to 1 and returns the first one with a level above 0. Index 0 is
        /// never checked and is the fallback.
        /// </summary>
        int GetMaxHavaPlayer()
        {
            for (int i = 3; i > 0; i--)
            {
                if ((int)Data.self._savePlayers[i].level > 0)
                {
                    return i;
                }
            }
            return 0;
        }
        /// <summary>
        /// 游戏教学
        /// </summary>
        void GameTech()
        {
            // A chapter below 0 starts the Start lesson and chapter 0 starts the SecondCapter
            // lesson. The Dead check below runs independently of both.
            if ((int)Data.self.savePassChapterI < 0)
            {
                Data.self.SetPlaySpeakAC(NextAudioClip);
                UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Start);
            }
            else if ((int)Data.self.savePassChapterI < 1)
            {
                Data.self.SetPlaySpeakAC(UiMgr.Self.SelectRoleAudioClip);
                UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.SecondCapter);
            }
            if (!IsCheckTeach && UiMgr.Self.teachPanel.curTeachEnum == TeachPanel.TeachEnum.Dead)
            {
                IsCheckTeach = true;
                Data.self.SetPlaySpeakAC(UiMgr.Self.BeforeUpgradeAudioClip);
                UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Dead);
            }
        }
        /// <summary>
        /// 前进
        /// </summary>
        public void GoNext()
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
            // A level above 0 means the selected role is owned.
            int lvlTemp = (int)Data.self._savePlayers[Data.self.curPlayerI].level;
            // When opened from inside a game, the panel only closes, and the Dead lesson advances
            // if it is the one being taught.
            if (UiMgr.Self.gamePanel.gameObject.activeSelf)
            {
                if (UiMgr.Self.teachPanel.isTeaching && UiMgr.Self.teachPanel.curTeachEnum == TeachPanel.TeachEnum.Dead)
                {
                    UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Dead);
                }
                gameObject.SetActive(false);
            }
            else if ((int)Data.self.savePassChapterI < 0)
            {
                gameObject.SetActive(false);
                UiMgr.Self.CapterPanelTF.capterTF.SelectChapter(0);
            }
            else if ((int)Data.self.savePassChapterI == 0)
            {
                gameObject.SetActive(false);
                // After chapter 0, role 1's weapon index is set to 1 and saved before chapter
                // selection opens.
                Data.self._savePlayers[1].weaponI = 1;
                Data.self.SetSaveData();
                UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
            }
            else if (lvlTemp > 0 || (int)Data.self.savePassChapterI < 1)
            {
                // Owned roles continue to weapon selection.
                gameObject.SetActive(false);
                UiMgr.Self.weaponSelectPanel.gameObject.SetActive(true);
            }
            else
            {
                // For an unowned role, the panel stays open, a page jump is logged with the user
                // id, and the gift panel for role 1 or 2 opens. Role 0 has no branch here, so
                // nothing happens for it.
                if (Data.self.curPlayerI == 1)
                {
                    PageLog tempPageOri = new PageLog();
                    tempPageOri.type = 2;
                    if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
                    {
                        tempPageOri.OriPage = "角色选择";
                    }
                    tempPageOri.GoalPage = "香橙王者礼包";
                    tempPageOri.remark = UiMgr.Self.uId;
                    Logment.self.setPageGoto(tempPageOri);
                    UiMgr.Self.xcPanel.gameObject.SetActive(true);
                }
                else if (Data.self.curPlayerI == 2)
                {
                    PageLog tempPageOri = new PageLog();
                    tempPageOri.type = 2;
                    if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
                    {
                        tempPageOri.OriPage = "角色选择";
                    }
                    tempPageOri.GoalPage = "小果土豪礼包";
                    tempPageOri.remark = UiMgr.Self.uId;
                    Logment.self.setPageGoto(tempPageOri);
                    UiMgr.Self.xgPanel.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 回退
        /// </summary>
        public void Back()
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
            UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Dead);
            // Disabling first runs OnDisable, which pops this panel's navigation entries before
            // the start panel may be shown.
            gameObject.SetActive(false);
            if (!UiMgr.Self.gamePanel.gameObject.activeSelf && !UiMgr.Self.CapterPanelTF.gameObject.activeSelf)
            {
                UiMgr.Self.startPanel.gameObject.SetActive(true);
            }
        }
    }
}
