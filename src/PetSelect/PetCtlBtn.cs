/*
 * Drives the summon and upgrade buttons for the pet selected in MidPetCtl. showBtn reruns whenever
 * the selection or its level changes. It shows a money price for an unowned pet, coin and food
 * costs for an upgradable one, or the full-level marker, and it caches the coin, food and diamond
 * costs. Advance spends coins and food; on failure it either offers a diamond upgrade with a route
 * to the boss chapter, or sells a coin pack and retries. summon buys the pet for money. Each
 * success raises the saved level, saves and calls showSuccess.
 */
using UnityEngine;
using UnityEngine.UI;
namespace PetSelect
{
    public class PetCtlBtn : MonoBehaviour
    {
        public Transform SummonTF, upLevelTF, fullLevelTF;
        public Text CoinCost, FoodCost;
        public Transform NeedTF;
        //口粮显示
        public Text FoodNum;
        public Text BuyCost;
        int tempSelectNum = -1;
        int petLevel = -1;
        upPetNeedCost cost;

        int upCostCoin;
        int upCostPetFood;
        int upGradeDiomandCost;

        void OnEnable()
        {

            showBtn();
        }
        void Update()
        {
            // The level is read at the current selection, so a level change made by any path
            // triggers a redraw.
            if (tempSelectNum != UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum || petLevel != Data.self.savePetLevels[UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum])
            {
                showBtn();
            }
            //只做显示用
        }
        void showBtn()
        {
            tempSelectNum = UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum;
            petLevel = Data.self.savePetLevels[tempSelectNum];
            cost = UiMgr.Self.upPetCost[tempSelectNum];
            FoodNum.text = Data.self.savePetFood.ToString();
            //这种情况是没有购买的时候，购买按钮在这时显示价格
            if (petLevel <= 0)
            {

                SummonTF.gameObject.SetActive(true);
                upLevelTF.gameObject.SetActive(false);
                fullLevelTF.gameObject.SetActive(false);
                NeedTF.gameObject.SetActive(false);
                BuyCost.text = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].Price.ToString() + "元购买";
            }
            //说明可以升级
            else if (petLevel > 0 && petLevel < cost.maxLevel)
            {

                SummonTF.gameObject.SetActive(false);
                upLevelTF.gameObject.SetActive(true);
                fullLevelTF.gameObject.SetActive(false);
                NeedTF.gameObject.SetActive(true);


                // Coins grow linearly with level, while food and diamonds grow geometrically by
                // costCliff from level 1. For example, petFoodBase 10 and costCliff 2 at level 3
                // give 10·2² = 40 food. The costs are refreshed only here, so Advance uses the
                // values from the last redraw.
                upCostCoin = cost.coinBase + petLevel * cost.coinAddWithLevel;
                CoinCost.text = upCostCoin.ToString();

                upCostPetFood = (int)(cost.petFoodBase * Mathf.Pow(cost.costCliff, petLevel - 1));
                FoodCost.text = upCostPetFood.ToString();


                upGradeDiomandCost = (int)(cost.diamondBase * Mathf.Pow(cost.costCliff, petLevel - 1));
            }
            else
            {
                SummonTF.gameObject.SetActive(false);
                upLevelTF.gameObject.SetActive(false);
                fullLevelTF.gameObject.SetActive(true);
                NeedTF.gameObject.SetActive(false);

            }

        }


        //召唤
        public void summon()
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
            //这里花钱购买
            buyPet();
        }
        public void Advance()
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
            //先使用材料进阶，不成功则使用金币，金币不足则使用钻石
            //口粮足够的时候
            if (!ConsumeCoinCost())
            {
                //如果口粮不足
                if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == 2)
                {

                    // SetUsePetFood is asked again for its result: the code treats 0 as done, 2 as
                    // short of food and 1 as short of coins. For lack of food, the tip offers to
                    // close the panel and open the boss chapter, or to pay upGradeDiomandCost in
                    // diamonds through upgradeByDiamond.
                    UiMgr.Self.tipMessage.showBossSweepBuy(upGradeDiomandCost, "口粮不足，前往通关BOSS副本可以获得口粮", ()=>
                    {
                        UiMgr.Self.petSelectPanel.gameObject.SetActive(false);
                        UiMgr.Self.CapterPanelTF.capterTF.goBossChapter();

                    }, upgradeByDiamond);

                }
                else if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == 1)
                {
                    // Short of coins: the coin shortfall picks a pack, and its amount and price go
                    // to the confirmation dialog before payment.
                    int sdkId = UiMgr.Self.mallCenter.commonGoods.GetCoinSdkId(upCostCoin - (int)Data.self.saveCoin);
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    SecondSure.self.setProperty(secondSureType.Gold, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                    {
                        CoinBuy(sdkId);

                    });

                }

            }

        }
        //不带钻石的提升形式
        public void CoinBuy(int sdkId)
        {
            // After payment, the coins are credited by product id, the charge is logged with 0,
            // and the upgrade is tried once more.
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog temCharge = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(temCharge);
                ConsumeCoinCost();
            });
        }
        bool ConsumeCoinCost()
        {
            {
                if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == 0)
                {
                    //成功则增加等级
                    Data.self.savePetLevels[tempSelectNum]++;
                    // ItemId and Item both take the pet product's ItemId; CoinTotal logs only the
                    // coin cost, and PetLv is the level after the increment.
                    int ItemId = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId;//无则0
                    int Type = (int)PurchaseType.Food;//0：道具消费 1：钻石消费 2：金币消费
                    int CoinTotal = upCostCoin;//货币消费量
                    int Mode = (int)LogPetSource.Expvoltage;//0：商店 1：boss副本
                    int Item = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId;
                    int PetLv = (int)Data.self.savePetLevels[tempSelectNum];//生产宠物时为0；
                    ConsumeLog temLog = new ConsumeLog(ItemId, Type, CoinTotal, Mode, Item, PetLv);
                    Logment.self.setConsumeLog(temLog);
                    Data.self.SetSaveData();
                    
                    showSuccess(false);
                    return true;
                }
                else
                {
                    return false;
                }

            }

        }
        //金币不足的情况下购买或者直接使用钻石的形式
        void upgradeByDiamond()
        {
            //进阶
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(upGradeDiomandCost - (int)Data.self.saveDiamond);

            // The pack is chosen from the diamond shortfall before spending is tried. It is used
            // only if SetUseDiamond fails, after confirmation and payment, and is followed by one
            // more attempt.
            if (!ConsumeDiamondCost())
            {
                UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                {
                    Payment.self.SetBuy(sdkId, () =>
                    {
                        UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                        ChargeLog temCharge = new ChargeLog(sdkId, 0);
                        Logment.self.setCharge(temCharge);
						ConsumeDiamondCost();
                    });

                });

            }

        }
        bool ConsumeDiamondCost()
        {
            // When SetUseDiamond returns true, the level rises and the log records the diamond
            // cost.
            if (Data.self.SetUseDiamond(upGradeDiomandCost))
            {
                Data.self.savePetLevels[tempSelectNum]++;
                Data.self.SetSaveData();
                int ItemId = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId;//无则0
                int Type = (int)PurchaseType.Diamond;//0：道具消费 1：钻石消费 2：金币消费
                int ConsumeQuantity = upGradeDiomandCost;//货币消费量
                int Mode = (int)LogPetSource.Expvoltage;//0：商店 1：boss副本
                int Item = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].ItemId;
                int PetLv = (int)Data.self.savePetLevels[tempSelectNum];//生产宠物时为0；
                ConsumeLog temLog = new ConsumeLog(ItemId, Type, ConsumeQuantity, Mode, Item, PetLv);
                Logment.self.setConsumeLog(temLog);
                showSuccess(false);
                return true;
            }
            return false;

        }
        void buyPet()
        {
            int sdkId = UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum];
            Payment.self.SetBuy(sdkId, () =>
            {
                buyPetBack();
                // The pet purchase logs its charge with 1, while the coin and diamond packs log
                // with 0.
                ChargeLog temCharge = new ChargeLog(sdkId, 1);
                Logment.self.setCharge(temCharge);
            });

        }
        void buyPetBack()
        {
           // The level goes from 0 to 1, and GotoFight makes the new pet the fighting one before
           // saving.
           Data.self.savePetLevels[tempSelectNum]++;
            UiMgr.Self.petSelectPanel.fight.GotoFight();
            showSuccess(true);
            Data.self.SetSaveData();
        }

        //成功升级显示
        void showSuccess(bool isSummon)
        {
            UiMgr.Self.setFightingPower();
            Data.self.SetPlayEffectAC(UiMgr.Self.upGradeAudioClip);
            // Reshowing the avatar also plays the pet's voice. For upgrades, an already open
            // success panel is closed first so that showUp starts from an inactive panel; a summon
            // shows and then hides the pet achievement.
            UiMgr.Self.petSelectPanel.midPetCtl.showAvatar(tempSelectNum);
            if (!isSummon)
            {
                if (UiMgr.Self.upSuccessPanel.gameObject.activeSelf)
                {
                    UiMgr.Self.upSuccessPanel.gameObject.SetActive(false);
                }
                UiMgr.Self.upSuccessPanel.showUp(false);
            }
            else
            {
                UiMgr.Self.achievePanel.gameObject.SetActive(true);
                UiMgr.Self.achievePanel.showSendAchieve(achieveType.Pet, (int)achieveAction.enabealPet, tempSelectNum);
                UiMgr.Self.achievePanel.hideAchieve();
            }
        }

    }

}
