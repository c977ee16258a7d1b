/*
 * Shows and drives the upgrade and unlock controls for the current role's selected weapon. Update
 * compares cached copies of the role, weapon, level and ownership with Data.self, and calls
 * ShowBtn when any of them differs. ShowBtn reads them again through GetValue, decides which of
 * the free, unlock, upgrade and full-level items are visible and which currency icon shows, then
 * fills in the price through SetUpCost. UpgradeWeapon pays with coins at level 1 and with diamonds
 * otherwise. When the balance is short, it opens a confirm panel that offers a top-up pack, and
 * after payment it retries the same consume step.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Weaponupgrade
{
    public class BtnCtl : MonoBehaviour
    {
        public Transform UpgradeBtn; public Transform UnlockBtn; public Transform FullLevel; public Transform FreeTF;
        public Image CoinImg; public Image DiamondImg;
        public Text UpgradeNum; public Text PriceMoney;
        /// <summary>
        /// The -1 starting values make the first Update redraw.
        /// </summary>
        int curPlayerI = -1; int curWeaponI = -1; int curWeaponLevel = -1; bool IsHave;
        /// <summary>
        /// Set by SetUpCost. UpgradeWeapon only calls GetValue, so ShowBtn must have filled this
        /// value before an upgrade uses it.
        /// </summary>
        int upGradeCost;
        public GameObject UnlockDiamondImg;

        /// <summary>
        /// Id of the top-up pack on offer; the confirm callback reads it.
        /// </summary>
        int sdkId;

        /// <summary>
        /// Polls every frame and redraws when the role, the selected weapon, its level or its
        /// ownership changes.
        /// </summary>
        void Update()
        {
            // The ownership test on the last line indexes with the cached fields. It is only
            // reached when the earlier tests found them equal to the live values.
            if (curPlayerI != Data.self.curPlayerI || curWeaponI != Data.self._savePlayers[Data.self.curPlayerI].weaponI ||
                curWeaponLevel != Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].weaponLevel ||
                IsHave != Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave)
            {
                ShowBtn();
            }
        }

        void GetValue()
        {
            curPlayerI = Data.self.curPlayerI;
            curWeaponI = Data.self._savePlayers[curPlayerI].weaponI;
            curWeaponLevel = Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel;
            IsHave = Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave;
        }
        void ShowBtn()
        {
            GetValue();

            // When slot 2 is on trial for role 0 or 1, only the free marker shows and every
            // purchase control is hidden.
            if ((curPlayerI == 1 && curWeaponI == 2 && Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isTempUse) || 
                (curPlayerI == 0 && curWeaponI == 2 && Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isTempUse))
            {
                FreeTF.gameObject.SetActive(true);
                UpgradeBtn.gameObject.SetActive(false);
                UnlockBtn.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(false);
            }
            else
            {
                FreeTF.gameObject.SetActive(false);

                if (!Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave)        //当前武器没有拥有
                {
                    UpgradeBtn.gameObject.SetActive(false);
                    UnlockBtn.gameObject.SetActive(true);
                    FullLevel.gameObject.SetActive(false);

                    // Locked slots 1 and 2 show the diamond icon. Slot 3 is priced from DicData
                    // and hides it.
                    if (curWeaponI >= 1 && curWeaponI < 3)
                    {
                        DiamondImg.gameObject.SetActive(true);
                    }
                    else
                    {
                        DiamondImg.gameObject.SetActive(false);
                    }
                }
                else
                {
                    UnlockBtn.gameObject.SetActive(false);
                    // Below level 2 the coin icon shows, from 2 to 4 the diamond icon, and from 5
                    // up the full-level marker.
                    if (curWeaponLevel < 2)
                    {
                        UpgradeBtn.gameObject.SetActive(true);
                        FullLevel.gameObject.SetActive(false);
                        CoinImg.gameObject.SetActive(true);
                        DiamondImg.gameObject.SetActive(false);
                    }
                    else if (curWeaponLevel >= 2 && curWeaponLevel <= 4)
                    {
                        UpgradeBtn.gameObject.SetActive(true);
                        FullLevel.gameObject.SetActive(false);
                        CoinImg.gameObject.SetActive(false);
                        DiamondImg.gameObject.SetActive(true);
                    }
                    else
                    {
                        UpgradeBtn.gameObject.SetActive(false);
                        FullLevel.gameObject.SetActive(true);
                    }
                }
            }

            // At level 5 or higher no price is read.
            if (curWeaponLevel < 5)
            {
                SetUpCost();
            }
        }

        void SetUpCost()
        {
            if (!Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave)
            {
                if (curWeaponI < 3)
                {
                    // Slot k (1 or 2) costs weaponPrices[role].Price[k - 1]; for example, slot 2
                    // reads Price[1].
                    PriceMoney.text = UiMgr.Self.weaponSelectPanel.weaponPrices[curPlayerI].Price[curWeaponI - 1].ToString();
                    UnlockDiamondImg.gameObject.SetActive(true);
                }
                else if (curWeaponI == 3)
                {
                    // Slot 3's price comes from DicData through the role's WeaponSdkId. It is
                    // shown with a currency suffix and without the diamond icon.
                    PriceMoney.text = ReadData.self.DicData[UiMgr.Self.weaponSelectPanel.WeaponSdkId[curPlayerI]].Price + "元";
                    UnlockDiamondImg.gameObject.SetActive(false);
                }
            }
            else
            {
                // oneWeaponCosts is offset by one slot and UpgradeCosts by one level. For example,
                // role 0, weapon 2 at level 3 reads oneWeaponCosts[1].UpgradeCosts[2].
                upGradeCost = UiMgr.Self.playerWeaponCosts[curPlayerI].oneWeaponCosts[curWeaponI - 1].UpgradeCosts[curWeaponLevel - 1];
                UpgradeNum.text = upGradeCost.ToString();
            }
        }

        public void UpgradeWeapon()
        {
            GetValue();
            // Only level 1 is paid in coins; every other level goes to the diamond branch.
            if (curWeaponLevel == 1)//金币升级
            {
                if (!ConsumeCoinCost())
                {
                    // Asks for a pack that covers the shortfall; for example, a cost of 500 with
                    // 200 coins requests GetCoinSdkId(300).
                    sdkId = UiMgr.Self.mallCenter.commonGoods.GetCoinSdkId(upGradeCost - Data.self.saveCoin);

                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    // Confirming buys the pack; there is no cancel action.
                    SecondSure.self.setProperty(secondSureType.Gold, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                    {
                        CoinBuy(sdkId);
                    }, null);
                }
            }
            else//钻石升级
            {
                if (!ConsumeDiamondCost())
                {
                    sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(upGradeCost - Data.self.saveDiamond);

                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                    {
                        DiamonBuy(sdkId);
                    }, null);
                }
            }
        }

        bool ConsumeCoinCost()
        {
            // The level is raised, saved and logged only when SetUseCoin returns true.
            if (Data.self.SetUseCoin(upGradeCost))
            {
                Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel++;
                Data.self.SetSaveData();
                // itemID and itemIDEx carry the same id from weaponItemIds, and num is the level
                // after the upgrade.
                int itemID = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
                int payWay = 2;//1钻石，2金币
                int price = upGradeCost;
                int costType = 3;//3购买武器
                int itemIDEx = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
                int num = Data.self._savePlayers[curPlayerI].saveWeapons[Data.self._savePlayers[curPlayerI].weaponI].weaponLevel;//升到的等级
                ConsumeLog consumeLog = new ConsumeLog(itemID, payWay, price, costType, itemIDEx, num);
                Logment.self.setConsumeLog(consumeLog);
                showSuccess(false);
                return true;
            }

            return false;
        }

        void CoinBuy(int sdkId)
        {
            // Once payment succeeds, the pack is credited through CoinDiamondBuyBack, the charge
            // is logged, and the upgrade is tried again with the cached upGradeCost.
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog charge = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(charge);
                ConsumeCoinCost();
            });
        }

        /// <summary>
        /// The diamond version of ConsumeCoinCost: the same steps with payWay 1 and the advanced
        /// success panel.
        /// </summary>
        bool ConsumeDiamondCost()
        {
            if (Data.self.SetUseDiamond(upGradeCost))
            {
                Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel++;
                Data.self.SetSaveData();
                int itemID = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
                int payWay = 1;//1钻石，2金币
                int price = upGradeCost;
                int costType = 3;//3购买武器
                int itemIDEx = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
                int num = Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel;
                ConsumeLog consumeLog = new ConsumeLog(itemID, payWay, price, costType, itemIDEx,num);
                Logment.self.setConsumeLog(consumeLog);
                showSuccess(true);
                return true;
            }

            return false;
        }

        void DiamonBuy(int sdkId)
        {
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog charge = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(charge);
                ConsumeDiamondCost();
            });
        }

        /// <summary>
        /// Hands the purchase to the selection panel's button controller, then redraws at once
        /// instead of waiting for Update.
        /// </summary>
        public void UnlockWeapon()
        {
            UiMgr.Self.weaponSelectPanel.btnCtl.BuyWeapon();
            ShowBtn();
        }

        void showSuccess(bool isAdv)
        {
            UiMgr.Self.setFightingPower();
            Data.self.SetPlayEffectAC(UiMgr.Self.upGradeAudioClip);
            // If the success panel is already open, it is hidden first and then shown again
            // through showUp.
            if (UiMgr.Self.upSuccessPanel.gameObject.activeSelf)
            {
                UiMgr.Self.upSuccessPanel.gameObject.SetActive(false);
            }
            UiMgr.Self.upSuccessPanel.showUp(isAdv);
        }
    }
}
