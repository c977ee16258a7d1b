/*
 * Adds one click listener to each child button under the first child, and each listener calls
 * ClickWeapon with its own index. ClickWeapon stores the chosen index in the current role's save
 * entry, moves the HadTF marker over that button and shows the weapon on PlayerWithWeapon's role
 * clone. For a non-zero weapon clicked by the player, it also starts a preview skill through
 * PlayAnimator, which blocks clicks. OnEnable refreshes the role's sprites and trial marker, and
 * auto-selects the best owned weapon once chapter 1 is passed. Update resets the role's position
 * when the preview returns to Idle and keeps role 1's effect in step with its sword flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace WeaponSelect
{
    //控制武器的选择以及显示武器
    public class Weapons : MonoBehaviour
    {
        [Serializable]
        public class WeaponSprite
        {
            public Sprite[] sprites;
        }
        /// <summary>
        /// Indexed by role, then by image slot. ShowSprite copies sprites[i] into imgs[i], so each
        /// role's array needs at least imgs.Length entries.
        /// </summary>
        public WeaponSprite[] WeaponSprites;
        /// <summary>
        /// Filled in Awake from the first child's children. Btns[i] belongs to weapon index i and
        /// is used to place HadTF.
        /// </summary>
        Button[] Btns;
        /// <summary>
        /// Set by PlayAnimator and cleared in Update once the role clone reports Idle.
        /// </summary>
        bool IsPlayAnimator;

        public Image[] imgs;
        /// <summary>
        /// -1 means nothing is selected, so the first ClickWeapon after OnEnable is not skipped as
        /// a repeat.
        /// </summary>
        int HadSelectI = -1;

        public Transform HadTF;

        [System.NonSerialized]
        public bool IsCanClick = true;

        /// <summary>
        /// Stays -1 until OnEnable copies the role index, which keeps Update's role 1 branch from
        /// running before then.
        /// </summary>
        int CurPlayerI = -1;

        public GameObject Freeexperience;

        /// <summary>
        /// One flag per role index 0 to 2. PlayAnimator flips a role's flag for its two-preview
        /// weapons, so the two skills take turns.
        /// </summary>
        bool[] JudgeSkillNums = new bool[3] { true, true, true };       //判断墨镜熊的机枪动作

        public AudioClip SelectWeaponAudioClip;

        void Awake()
        {
            int m_ChildCount = transform.GetChild(0).childCount;
            Btns = new Button[m_ChildCount];
            for (int i = 0; i < m_ChildCount; i++)
            {
                // A copy made per iteration, so each listener captures its own index.
                int tem = i;
                Btns[tem] = transform.GetChild(0).GetChild(tem).GetComponent<Button>();
                Btns[tem].onClick.AddListener(() =>
                    {
                        ClickWeapon(tem, true);
                    });
            }
        }

        void Update()
        {
            if (IsPlayAnimator)
            {
                if (PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().curStateType == UIPlayers.StateEnum.Idle)
                {
                    IsPlayAnimator = false;
                    // Puts the role container back at a fixed anchored position once the preview
                    // has ended.
                    PlayerWithWeapon.self.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-152, -85, -300);
                }
            }
            if (CurPlayerI == 1)        //持续监听是否显示铠甲铠甲的时候
            {
                if (PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().IsShowSword)
                {
                    PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().ShowEffect(0, true);
                }
                if (PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().IsShowSword)
                {
                    PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().ShowEffect(0, true);
                }
                else
                {
                    PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().ShowEffect(0, false);
                }
            }
        }

        void OnEnable()
        {
            CurPlayerI = Data.self.curPlayerI;
            ShowSprite();

            IsCanClick = true;
            // Clearing the last selection lets the auto-select below run even if the same weapon
            // was chosen on the previous visit.
            HadSelectI = -1;

            int tem = GetMaxHavaWeapon();
            // Before chapter 1 is passed no weapon is auto-selected. Otherwise passing true also
            // plays the preview when the weapon index is not 0.
            if (Data.self.savePassChapterI >= 1)
            {
                ClickWeapon(tem, true);
            }
        }

        /// <summary>
        /// Same search as the panel's: the highest index from 3 down to 0 that is owned or on
        /// trial, else 0.
        /// </summary>
        int GetMaxHavaWeapon()
        {
            for (int i = 3; i > -1; i--)
            {
                if (Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].isHave || Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].isTempUse)
                    return i;
            }
            return 0;
        }

        void ShowSprite()
        {
            for (int i = 0; i < imgs.Length; i++)
            {
                imgs[i].sprite = WeaponSprites[CurPlayerI].sprites[i];
            }

            // The free-trial marker shows only for role 0 or 1 while that role's slot 2 is on
            // trial.
            Freeexperience.SetActive(ShowFreeexperience());
        }

        bool ShowFreeexperience()
        {
            if (CurPlayerI == 0 && Data.self._savePlayers[0].saveWeapons[2].isTempUse)
                return true;
            else if (CurPlayerI == 1 && Data.self._savePlayers[1].saveWeapons[2].isTempUse)
                return true;
            return false;
        }

        public void ClickWeapon(int WeaponI, bool IsDoAnimator)
        {
            UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.WeaponFreeAdvance);      //判断是否引导界面播放完毕

            // Clicking the weapon that is already selected does nothing, and clicks are ignored
            // while a preview animation runs; IsCanClick is set true again by OnEnable, the
            // purchase dialog, or the preview's UISkill hiding itself.
            if (HadSelectI != WeaponI)
            {
                if (IsCanClick)
                {
                    // Index 0, and calls with IsDoAnimator false, start no preview, so IsCanClick
                    // stays true.
                    if (WeaponI != 0 && IsDoAnimator)
                    {
                        IsCanClick = false;
                        PlayAnimator(WeaponI);
                    }
                    HadSelectI = WeaponI;

                    // Writes the selection into the current role's save entry; this method makes
                    // no SetSaveData call.
                    Data.self._savePlayers[Data.self.curPlayerI].weaponI = WeaponI;

                    UiMgr.Self.setFightingPower();
                    // Moves the selection marker onto the clicked button by copying the button's
                    // anchored position.
                    HadTF.GetComponent<RectTransform>().anchoredPosition3D = Btns[WeaponI].GetComponent<RectTransform>().anchoredPosition3D;
                    PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().ShowWeapon(WeaponI);
                }
            }
        }

        /// <summary>
        /// Turns weapon w into skill number 2w - 1 or 2w for SetControlSkill. For weapons with two
        /// previews, the role's flag flips on each call. The flag starts true, so the first click
        /// plays 2w and the next plays 2w - 1; for example, role 0 weapon 2 plays 4, then 3.
        /// </summary>
        void PlayAnimator(int WeaponI)
        {
            IsPlayAnimator = true;

            switch (CurPlayerI)
            {
                case 0:
                    if (WeaponI == 1 || WeaponI == 2)      //显示铁枝和金枝两个机枪动作
                    {
                        JudgeSkillNums[0] = !JudgeSkillNums[0];
                        if (JudgeSkillNums[0])
                        {
                            PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().SetControlSkill(2 * WeaponI - 1);
                        }
                        else
                        {
                            PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().SetControlSkill(2 * WeaponI);
                        }
                    }
                    else
                    {
                        // Role 0 weapon 3 plays 5.
                        PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().SetControlSkill(2 * WeaponI - 1);
                    }
                    break;
                case 1:
                    if (WeaponI == 1 || WeaponI == 3)           //显示烈阳铠甲和绿萤铠甲两个大招技能动作
                    {
                        JudgeSkillNums[1] = !JudgeSkillNums[1];
                        if (JudgeSkillNums[1])
                        {
                            PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().SetControlSkill(2 * WeaponI - 1);
                        }
                        else
                        {
                            PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().SetControlSkill(2 * WeaponI);
                        }
                    }
                    else
                    {
                        // Role 1 weapon 2 plays 4.
                        PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().SetControlSkill(2 * WeaponI);
                    }
                    break;
                case 2:
                    if (WeaponI == 1)           //显示木马摆动的两个动作
                    {
                        JudgeSkillNums[2] = !JudgeSkillNums[2];
                        if (JudgeSkillNums[2])
                        {
                            PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().SetControlSkill(2 * WeaponI - 1);
                        }
                        else
                        {
                            PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().SetControlSkill(2 * WeaponI);
                        }
                    }
                    else if (WeaponI == 2)
                    {
                        // Role 2 weapon 2 plays 4. Weapon 3 falls to the last branch and plays 5.
                        PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().SetControlSkill(2 * WeaponI);
                    }
                    else
                    {
                        PlayerWithWeapon.self.RoleClone.GetComponent<UIPlayers>().SetControlSkill(2 * WeaponI - 1);
                    }
                    break;
            }
        }
    }
}
