/*
 * Controls the upgrade area for the currently selected role: an unlock button, an upgrade button
 * with its price, a one-key max-level purchase, or a full-level marker. Update polls the selected
 * role index and its saved level and redraws when either differs from the cached pair, so each
 * level change made here shows on the next frame without an explicit refresh. Upgrades cost coins
 * below a per-role threshold level and diamonds from it on. When the balance is short, a purchase
 * is offered through the SecondSure panel and Payment, and the upgrade is retried in the payment
 * callback. Each level-up is saved, logged and followed by an effect.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System;
namespace RoleSelect
{
	public class UpgradeBtn : MonoBehaviour {
        /// <summary>
        /// Per-role price table indexed by role index, so upGradeNeed needs an entry for each role.
        /// </summary>
        [Serializable]
        public class upCost
        {
            public int CoinBase;
            public int CoinAddWithLevel;
            public int DiamondBase;
            public int DiamondAddWithLevel;

            /// <summary>
            /// First level at which upgrades are paid in diamonds instead of coins.
            /// </summary>
            public int CoinBecomeDiamondLevel;

        }
        public upCost[] upGradeNeed;                        //需求列表
        private int RoleMaxlevel;
        public Button Upgrade;
        public Button Unlock;
        public GameObject FullLevel;
        public Button OneKeyBtn;
        public Text NeedText;
        public Image CoinIma;
        public Image DiamondIma;
        public Transform UpgradeEffect;
        private bool isUpTransformLevel;
        [NonSerialized]
        public Transform EffectClone;
        public Transform OneKeyTF;
        private int upCostCoin;
        private int upCostDiamond;
        private int UpTenLevelCostDiomand;
        /// <summary>
        /// Both start at -1 so the first Update always differs from real data and draws the
        /// buttons.
        /// </summary>
        int curPlayerI = -1;
        int curPlayerLevel = -1;
        void Start () {
            Upgrade.onClick.AddListener(UpgradePlayer);
            Unlock.onClick.AddListener(BuyPlayer);
            OneKeyBtn.onClick.AddListener(OneKeyAdvance);
        }

        void Update() {
            // Indexes _savePlayers with the live role index, which therefore must be valid on
            // every frame.
            if (curPlayerI != Data.self.curPlayerI || curPlayerLevel != (int)Data.self._savePlayers[Data.self.curPlayerI].level)
            {
                SetBtnShow();
            }
        }

        void GetValue()
        {
            curPlayerI = Data.self.curPlayerI;
            curPlayerLevel = (int)Data.self._savePlayers[curPlayerI].level;
            RoleMaxlevel = UiMgr.Self.PlayerProperty[curPlayerI].RoleMaxlevel;
            // Example: a threshold of 20 means levels 1 to 19 pay coins and level 20 onward pays
            // diamonds.
            isUpTransformLevel = (curPlayerLevel >= upGradeNeed[curPlayerI].CoinBecomeDiamondLevel ? true : false);
        }
        void SetBtnShow()
        {
            GetValue();
            // A level of zero or less means the role is not owned yet.
            if (curPlayerLevel <= 0)                              //未购买 显示购买
            {
                Upgrade.gameObject.SetActive(false);
                Unlock.gameObject.SetActive(true);
                FullLevel.gameObject.SetActive(false);
                OneKeyTF.gameObject.SetActive(false);
            }
            else if (curPlayerLevel > 0 && curPlayerLevel < RoleMaxlevel)           //可升级
            {
                Unlock.gameObject.SetActive(false);
                Upgrade.gameObject.SetActive(true);
                FullLevel.gameObject.SetActive(false);
                OneKeyTF.gameObject.SetActive(true);
                // Prices are only recomputed in the upgradable state; in the other states
                // upCostCoin and upCostDiamond keep their last values.
                setUpCost();
            }
            else                                                 //满级
            {
                Unlock.gameObject.SetActive(false);
                Upgrade.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(true);
                OneKeyTF.gameObject.SetActive(false);
            }
        }
        void BuyPlayer()
        {
            GetValue();
            // Only roles 1 and 2 have an unlock path, each logging a page jump and opening its own
            // pack panel; any other role does nothing here.
            if (curPlayerI == 1)                     //香橙
            {
                PageLog pl = new PageLog();
                pl.type = 2;
                if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
                {
                    pl.OriPage = "角色选择";
                }
                pl.GoalPage = "香橙王者礼包";
                pl.remark = UiMgr.Self.uId;
                Logment.self.setPageGoto(pl);
                UiMgr.Self.xcPanel.gameObject.SetActive(true);
            }
            else if (curPlayerI == 2)                    //土豪（小果）
            {
                PageLog pl = new PageLog();
                pl.type = 2;
                if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
                {
                    pl.OriPage = "角色选择";
                }
                pl.GoalPage = "小果土豪礼包";
                pl.remark = UiMgr.Self.uId;
                Logment.self.setPageGoto(pl);
                UiMgr.Self.xgPanel.gameObject.SetActive(true);
            }
        }
        void UpgradePlayer()
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
            GetValue();
            //升级时，若当前教学也为“濒死”，则跳过
            if (UiMgr.Self.teachPanel.isTeaching && UiMgr.Self.teachPanel.curTeachEnum == TeachPanel.TeachEnum.Dead)
            {
                UiMgr.Self.teachPanel.SetHideLastTeach();
            }
            // isUpTransformLevel is refreshed by GetValue above, while the cost fields come from
            // the last setUpCost, which SetBtnShow runs whenever the level changes.
            if (isUpTransformLevel)
            {
                if (!ConsumeDiamondCost())                //如果不够，就请求打开弹窗，否则直接扣掉数值
                {
                    // Asks the shop for a goods id sized to the shortfall; a cost of 150 with 100
                    // diamonds held asks for 50.
                    int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(upCostDiamond - Data.self.saveDiamond);
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    SecondSure.self.setProperty(secondSureType.Diamond,
                        UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId),
                        delegate ()
                        {
                            DiamondBuy(sdkId);
                        },null);
                }
            }
            else
            {
                if (!ConsumeCoinCost())                  //如果不够，就请求打开弹窗，否则直接扣掉数值
                {
                    int sdkId = UiMgr.Self.mallCenter.commonGoods.GetCoinSdkId(upCostCoin - Data.self.saveCoin);
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    SecondSure.self.setProperty(secondSureType.Gold,
                        UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId),
                        delegate ()
                        {
                            CoinBuy(sdkId);
                        });
                }
            }
        }
        void DiamondBuy(int sdkId)                       //钻石购买
        {
            // In the payment callback the bought currency is granted first, then the charge is
            // logged, then the same upgrade is tried again against the new balance.
            Payment.self.SetBuy(
                            sdkId, () =>
                            {
                                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                                ChargeLog log = new ChargeLog(sdkId, 0);//第二个默认为0
                                Logment.self.setCharge(log);
                                ConsumeDiamondCost();
                            }
                            );
        }
        void CoinBuy(int sdkId)                         //金币购买
        {
            Payment.self.SetBuy(
                            sdkId, () =>
                            {
                                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                                ChargeLog log = new ChargeLog(sdkId, 0);//第二个默认为0
                                Logment.self.setCharge(log);
                                ConsumeCoinCost();
                            }
                            );
        }
        bool ConsumeCoinCost()
        {
            // SetUseCoin's result decides whether the upgrade happens; on false nothing changes
            // here and the caller offers a purchase.
            if (Data.self.SetUseCoin(upCostCoin))
            {
                Data.self._savePlayers[curPlayerI].level++;
                Data.self.SetSaveData();
                //进行消费数据的上报。
                int itemId = UiMgr.Self.roleSelectPanel.PlayerItemId[curPlayerI];//gid
                // Item type 2 marks a coin spend and 1 a diamond spend; trigger way 4 is used for
                // both.
                int itemType = 2;//itemType
                int consumeCount = upCostCoin;//消费金币
                int triggerWays = 4;               //触发途径
                int triggerObj = UiMgr.Self.roleSelectPanel.PlayerItemId[curPlayerI];//触发asset
                int lv = (int)Data.self._savePlayers[Data.self.curPlayerI].level;
                ConsumeLog log = new ConsumeLog(
                    itemId,
                    itemType,
                    consumeCount,
                    triggerWays,
                    triggerObj,
                    lv);
                Logment.self.setConsumeLog(log);
                showAdvanceSuccess();
                return true;
            }
            return false;
        }
        bool ConsumeDiamondCost()
        {
            if (Data.self.SetUseDiamond(upCostDiamond))
            {
                Data.self._savePlayers[curPlayerI].level++;
                Data.self.SetSaveData();
                //进行消费数据的上报。
                int itemId = UiMgr.Self.roleSelectPanel.PlayerItemId[curPlayerI];//gid
                int itemType = 1;//itemType
                int consumeCount = upCostDiamond;//消费钻石
                int triggerWays = 4;               //触发途径
                int triggerObj = UiMgr.Self.roleSelectPanel.PlayerItemId[curPlayerI];//触发asset
                int lv = (int)Data.self._savePlayers[curPlayerI].level;
                ConsumeLog log = new ConsumeLog(
                    itemId,
                    itemType,
                    consumeCount,
                    triggerWays,
                    triggerObj,
                    lv);
                Logment.self.setConsumeLog(log);
                showAdvanceSuccess();
                return true;
            }
            return false;
        }
        void setUpCost()                    //获取当前价格
        {
            GetValue();
            if (isUpTransformLevel)         //消耗钻石
            {
                // Example: DiamondBase 10, DiamondAddWithLevel 2, threshold 20 and level 23 give
                // 10 + 3 × 2 = 16 diamonds.
                upCostDiamond = upGradeNeed[curPlayerI].DiamondBase + (curPlayerLevel - upGradeNeed[curPlayerI].CoinBecomeDiamondLevel) * upGradeNeed[curPlayerI].DiamondAddWithLevel;
                NeedText.text = upCostDiamond.ToString();
                CoinIma.gameObject.SetActive(false);
                DiamondIma.gameObject.SetActive(true);
            }
            else                            //消耗金币
            {
                // Example: CoinBase 100, CoinAddWithLevel 50 and level 3 give 100 + 3 × 50 = 250
                // coins.
                upCostCoin = upGradeNeed[curPlayerI].CoinBase + (curPlayerLevel) * upGradeNeed[curPlayerI].CoinAddWithLevel;
                NeedText.text = upCostCoin.ToString();
                CoinIma.gameObject.SetActive(true);
                DiamondIma.gameObject.SetActive(false);
            }
        }
        void OneKeyAdvance()                                //直接满级升级
        {
            GetValue();
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[2]);
            // The one-key purchase uses fixed goods id 10 and never checks the coin or diamond
            // balance.
            int SDKId = 10;
            upMaxLevel(SDKId);
        }
        void upMaxLevel(int sdkId)
        {
            Payment.self.SetBuy(
                sdkId,
                () =>
                {
                    OneKeyAdvanceCallBack();
                    // This charge log passes 50 as its second value, where the currency purchases
                    // above pass 0.
                    ChargeLog log = new ChargeLog(sdkId, 50);
                    Logment.self.setCharge(log);
                }
                );
        }
        void OneKeyAdvanceCallBack()                    //一键升级成功就执行退回回调
        {
            // Jumping straight to the max level makes the next Update switch the view to the
            // full-level state.
            Data.self._savePlayers[curPlayerI].level = (int)RoleMaxlevel;
            Data.self.SetSaveData();
            showAdvanceSuccess();
        }
        void showAdvanceSuccess()                       //升级成功显示
        {
            ShowEffect();
            // Refreshes fighting power after the level change, then plays the praise voice clip.
            UiMgr.Self.setFightingPower();
            Data.self.SetPlaySpeakAC(UiMgr.Self.roleSelectPanel.GreatAudioClip);
        }
        void ShowEffect()                                //播放升级动画
        {
            // A new upgrade replaces the previous effect, so at most one instance exists.
            if (EffectClone)
                GameObject.Destroy(EffectClone.gameObject);
            EffectClone = GameObject.Instantiate(UpgradeEffect) as Transform;
            EffectClone.SetParent(transform, false);
            UiDepth.self.SetChangeRendersDepth(UiMgr.Self.roleSelectPanel.GetComponent<RectTransform>(), EffectClone.GetComponentsInChildren<Renderer>());
        }
        void OnDisable()
        {
            // Removes a lingering effect so it does not reappear when the panel is shown again.
            if (EffectClone)
                GameObject.Destroy(EffectClone.gameObject);
        }
    }
}
