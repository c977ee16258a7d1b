/*
 * Runs the weapon selection panel for the current role, whose data is in Data.self. On Start, when
 * the guidance flag is set, it may open the diamond offer for weapon slot 2 once the role has
 * passed the required chapter. GoNext and GoCapter move on when the selected weapon is slot 0,
 * owned or on trial. Otherwise they open a buy dialog whose callbacks fall back to the best owned
 * weapon, buy the weapon, or reselect. OnEnable adds a UI position and the Back handler to UiMgr
 * lists, OnDisable removes them, and OnDisable also moves an unowned selection back to an owned
 * weapon.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace WeaponSelect
{
    public class WeaponSelectPanel : MonoBehaviour
    {
        [Serializable]
        public class WeaponPrice
        {
            /// <summary>
            /// Price[k] is the price of weapon slot k + 1, because GoCapter reads Price[curWeaponI
            /// - 1] for slots 1 and 2.
            /// </summary>
            public int[] Price;
        }
        /// <summary>
        /// Indexed by role index (curPlayerI).
        /// </summary>
        public WeaponPrice[] weaponPrices;

        /// <summary>
        /// Indexed by role. Each entry is a key into ReadData.self.DicData, and that entry's Price
        /// is used for weapon indices from 3 up.
        /// </summary>
        public int[] WeaponSdkId;

        [Serializable]
        public class WeaponItemId
        {
            public int[] ItemId;
        }
        /// <summary>
        /// Indexed by role, then by weapon index with no offset. BtnCtl reads it for the item ids
        /// in its consume logs.
        /// </summary>
        public WeaponItemId[] weaponItemIds;

        public PlayerWithWeapon playerWithWeapon;
        public Weapons weapons;
        public WeaponInfo weaponInfo;
        public WeaponSelectBtnCtl btnCtl;

        /// <summary>
        /// Blocks repeat clicks on GoNext. OnEnable sets it true, and so do the dialog's second and
        /// third callbacks. After a successful continue it stays false.
        /// </summary>
        bool CanClick;
        [System.NonSerialized]
        public bool DestoryParticle;
        int curPlayerI;
        int curWeaponI;

        public AudioClip FlyAudio;

        public Transform CameraUI;

        void Start()
        {
            if (Data.self.saveIsTeachWeaponSelect)          //判断是否引导，引导时显示钻石购枪界面
            {
                // Role 0 needs savePassChapterI of at least 5 and role 1 needs at least 1; other
                // roles get no offer. The offer shows only when slot 2 is neither on trial nor
                // owned.
                curPlayerI = Data.self.curPlayerI;
                if (curPlayerI == 0)
                {
                    if (Data.self.savePassChapterI >= 5)
                    {
                        if (!Data.self._savePlayers[curPlayerI].saveWeapons[2].isTempUse)
                        {
                            if (!Data.self._savePlayers[curPlayerI].saveWeapons[2].isHave)    //武器未解锁
                            {
                                UiMgr.Self.timeLimit.ShowDiamond();
                            }
                        }
                    }
                }
                else if (curPlayerI == 1)
                {
                    if (Data.self.savePassChapterI >= 1)
                    {
                        if (!Data.self._savePlayers[curPlayerI].saveWeapons[2].isTempUse)
                        {
                            if (!Data.self._savePlayers[curPlayerI].saveWeapons[2].isHave)
                            {
                                UiMgr.Self.timeLimit.ShowDiamond();
                            }
                        }
                    }
                }
            }
        }

        public void GoNext()
        {
            if (CanClick)
            {
                CanClick = false;
                // GoCapter plays its own button sound (index 2) before this line plays the yellow
                // one.
                GoCapter();
                Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
            }
        }

        public void GoCapter()
        {
            curPlayerI = Data.self.curPlayerI;
            // Read again from save data on each call, because the selection may have changed since
            // the panel opened.
            curWeaponI = Data.self._savePlayers[curPlayerI].weaponI;
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[2]);
            // Slot 0 always passes, as does any owned or trial weapon. Moving on goes through
            // playerWithWeapon on the shared panel instance.
            if (curWeaponI == 0 || Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave || Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isTempUse)
            {
                UiMgr.Self.weaponSelectPanel.playerWithWeapon.GoNext();
            }
            else
            {
                //当前武器未购买
                bool isCurType = curWeaponI < 3;
                // Slots 1 and 2 are priced from weaponPrices; for example, role 0 slot 2 reads
                // weaponPrices[0].Price[1]. Slot 3 and above use the DicData price for the role's
                // WeaponSdkId.
                int curPrice = isCurType ? UiMgr.Self.weaponSelectPanel.weaponPrices[curPlayerI].Price[curWeaponI - 1] : (int)ReadData.self.DicData[UiMgr.Self.weaponSelectPanel.WeaponSdkId[curPlayerI]].Price;

                // First callback: select the best owned weapon, save and move on. Second: call
                // btnCtl.BuyWeapon and allow clicks again. Third: allow clicks on both panels,
                // save the best owned weapon, and reselect it without a preview.
                UiMgr.Self.tipMessage.showDiamondBuy(isCurType, curPrice, "当前武器未购买，是否购买？", () =>
                    {
                        Data.self._savePlayers[curPlayerI].weaponI = GetMaxHavaWeapon();
                        UiMgr.Self.setFightingPower();
                        Data.self.SetSaveData();
                        UiMgr.Self.weaponSelectPanel.playerWithWeapon.GoNext();
                    }, () =>
                    {
                        btnCtl.BuyWeapon();
                        CanClick = true;
                    }, () =>
                    {
                        CanClick = true;
                        weapons.IsCanClick = true;
                        Data.self._savePlayers[curPlayerI].weaponI = GetMaxHavaWeapon();
                        Data.self.SetSaveData();
                        UiMgr.Self.weaponSelectPanel.weapons.ClickWeapon(Data.self._savePlayers[curPlayerI].weaponI, false);
                    });
            }
        }
        /// <summary>
        /// Returns the highest index from 3 down to 0 that the current role owns or has on trial.
        /// For example, with only slots 0 and 2 available it returns 2; with none it returns 0.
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

        void OnEnable()
        {
            CanClick = true;
            DestoryParticle = false;

            // OnDisable removes the last entry of each list, which is this pair as long as nothing
            // was added after it.
            UiMgr.Self.UiPos.Add(LogUiPos.weaponUp);
            UiMgr.Self.PanelAction.Add(Back);

            CameraUI.gameObject.SetActive(true);
        }

        void OnDisable()
        {
            if (UiMgr.Self.UiPos.Count >= 1)
            {
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            }
            if (UiMgr.Self.PanelAction.Count >= 1)
            {
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
            }

            // If the panel closes while a weapon that is neither owned nor on trial is selected,
            // the selection goes back to the best owned weapon and is saved, so the stored weaponI
            // does not stay on a locked weapon.
            if (!Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].isHave &&
                !Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].isTempUse)
            {
                Data.self._savePlayers[Data.self.curPlayerI].weaponI = GetMaxHavaWeapon();
                UiMgr.Self.setFightingPower();
                Data.self.SetSaveData();
            }

            CameraUI.gameObject.SetActive(false);
        }

        /// <summary>
        /// Registered in PanelAction. Deactivating this object runs OnDisable before the role
        /// select panel opens.
        /// </summary>
        public void Back()
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
            gameObject.SetActive(false);
            UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
        }
    }
}
