/*
 * Picks which widget the selected weapon shows: free trial, unlock with price, upgrade or full
 * level. It also handles buying. Update polls Data.self and calls ShowBtn when the player, weapon,
 * level, owned flag or temp-use flag differs from the cache that GetValue refreshes. Weapons 1 and
 * 2 are bought with diamonds and weapon 3 with real money through Payment. A successful purchase
 * marks the weapon owned, clears temp use, saves, logs and plays a sound. If diamonds run short, a
 * confirm panel offers to buy the difference and then retries.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WeaponSelect
{
	public class WeaponSelectBtnCtl : MonoBehaviour
	{

		public Transform UnlockBtn;
		public Transform UpgradeBtn;
		public Transform FullLevel;
        public Transform FreeTF;//武器免费

		int curPlayerI = -1;
		int curWeaponI = -1;
		int curWeaponLevel = -1;
		bool IsHave = false;
		bool IsTemUse = false;
		public Text PriceMoney;
		public GameObject DiamondImg;
		public AudioClip BuyAudioClip;

		void Update ()
		{
			// Each test reads Data.self afresh. ShowBtn then calls GetValue, which refreshes all
			// five cached values at once.
			if (curPlayerI != Data.self.curPlayerI || curWeaponI != Data.self._savePlayers [Data.self.curPlayerI].weaponI || curWeaponLevel != Data.self._savePlayers [Data.self.curPlayerI].saveWeapons [Data.self._savePlayers [Data.self.curPlayerI].weaponI].weaponLevel || IsHave != Data.self._savePlayers [Data.self.curPlayerI].saveWeapons [Data.self._savePlayers [Data.self.curPlayerI].weaponI].isHave || IsTemUse != Data.self._savePlayers [Data.self.curPlayerI].saveWeapons [Data.self._savePlayers [Data.self.curPlayerI].weaponI].isTempUse) {
				ShowBtn ();
			}
		}

		void GetValue ()
		{
			curPlayerI = Data.self.curPlayerI;
			curWeaponI = Data.self._savePlayers [curPlayerI].weaponI;
			curWeaponLevel = Data.self._savePlayers [curPlayerI].saveWeapons [curWeaponI].weaponLevel;
			IsHave = Data.self._savePlayers [Data.self.curPlayerI].saveWeapons [Data.self._savePlayers [Data.self.curPlayerI].weaponI].isHave;
			IsTemUse = Data.self._savePlayers [Data.self.curPlayerI].saveWeapons [Data.self._savePlayers [Data.self.curPlayerI].weaponI].isTempUse;
		}

		void ShowBtn ()
		{
			GetValue ();
            // The free-trial marker only appears for weapon 2 of players 0 and 1 while it is in
            // temporary use. It hides all other widgets.
            if ((curPlayerI == 1 && curWeaponI == 2 && Data.self._savePlayers[1].saveWeapons[2].isTempUse) || (curPlayerI == 0 && curWeaponI == 2 && Data.self._savePlayers[0].saveWeapons[2].isTempUse)){
                FreeTF.gameObject.SetActive(true);
                UpgradeBtn.gameObject.SetActive(false);
                UnlockBtn.gameObject.SetActive(false);
                FullLevel.gameObject.SetActive(false);
            }else {
                FreeTF.gameObject.SetActive(false);
                // Weapon 0 counts as full level, so it never shows unlock or upgrade. Level 5 is
                // the weapon cap.
                if (curWeaponI == 0 || curWeaponLevel == 5) {
                    UpgradeBtn.gameObject.SetActive(false);
                    UnlockBtn.gameObject.SetActive(false);
                    FullLevel.gameObject.SetActive(true);
                }else if (!Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave) {
                    UpgradeBtn.gameObject.SetActive(false);
                    UnlockBtn.gameObject.SetActive(true);
                    FullLevel.gameObject.SetActive(false);
                    SetUpCost();
                }else {
                    UnlockBtn.gameObject.SetActive(false);
                    UpgradeBtn.gameObject.SetActive(true);
                    FullLevel.gameObject.SetActive(false);
                }
            }


		}


		void SetUpCost ()
		{
            // Weapon 0 is handled earlier, so here weapon 1 reads Price[0] and weapon 2 reads
            // Price[1]. Indices above 3 leave the text unchanged.
            if (curWeaponI < 3) {//前三把武器
				PriceMoney.text = UiMgr.Self.weaponSelectPanel.weaponPrices [curPlayerI].Price [curWeaponI - 1].ToString ();
				DiamondImg.gameObject.SetActive (true);
            } else if (curWeaponI == 3) {//第四把武器
				PriceMoney.text = ReadData.self.DicData [UiMgr.Self.weaponSelectPanel.WeaponSdkId [curPlayerI]].Price + "元";
				DiamondImg.gameObject.SetActive (false);
			}
				
		}

		public void BuyWeapon ()
		{
			GetValue ();
			// Uses the same price mapping as SetUpCost: weapons below 3 go to diamonds and weapon
			// 3 goes to real money.
			if (curWeaponI < 3) {
				//前三把武器
				int WeaponPrice = UiMgr.Self.weaponSelectPanel.weaponPrices [curPlayerI].Price [curWeaponI - 1];
				DiamondBuiedWeapon (WeaponPrice);
			} else if (curWeaponI == 3) {
				//第四把武器
				int sdkId = UiMgr.Self.weaponSelectPanel.WeaponSdkId [curPlayerI];
				RMBBuiedWeapon (sdkId);
			}
		}

        /// <summary>
        /// 钻石购买武器
        /// </summary>
        private void DiamondBuiedWeapon(int WeaponPrice)
        {
            if (!ConsumeDiamond(WeaponPrice))
            {
                //不足自动钻石购买，二次确认提示框
                UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                // The prompt prices only the shortfall. For example, a price of 300 with 120
                // diamonds looks up the pack for 180. Confirming calls DiamonBuy with the full
                // price.
                UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(WeaponPrice - Data.self.saveDiamond)), () => DiamonBuy(WeaponPrice), null);
            }
        }

		/// <summary>
		/// 使用人民币来购买武器
		/// </summary>
		private void RMBBuiedWeapon (int sdkId)
		{

			// This callback is handed to Payment.SetBuy, and ownership changes only inside it.
			Payment.self.SetBuy (sdkId, () => {
				Data.self._savePlayers [curPlayerI].saveWeapons [curWeaponI].isHave = true;
				if (Data.self._savePlayers [curPlayerI].saveWeapons [curWeaponI].isTempUse) {
					Data.self._savePlayers [curPlayerI].saveWeapons [curWeaponI].isTempUse = false;
				}
				Data.self.SetSaveData ();
                ChargeLog charge = new ChargeLog(sdkId, 1);
                Logment.self.setCharge(charge);
				ShowSuccess ();
			});
		}
			
		private bool ConsumeDiamond (int DiamondNum)
		{
			// When SetUseDiamond returns false, nothing is changed and false tells the caller to
			// show the top-up prompt.
			if (Data.self.SetUseDiamond (DiamondNum)) {
				Data.self._savePlayers [curPlayerI].saveWeapons [curWeaponI].isHave = true;
				if (Data.self._savePlayers [curPlayerI].saveWeapons [curWeaponI].isTempUse) {
					Data.self._savePlayers [curPlayerI].saveWeapons [curWeaponI].isTempUse = false;
				}
				Data.self.SetSaveData ();

                // itemID and itemIDEx carry the same weapon item id. Pay way, cost type and count
                // are fixed at 1.
                int itemID = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
                int payWay = 1;
                int price = DiamondNum;
                int costType = 1;
                int itemIDEx = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
                int num = 1;
                ConsumeLog consum = new ConsumeLog(itemID, payWay, price, costType, itemIDEx, num);
                Logment.self.setConsumeLog(consum);
                ShowSuccess();
				return true;
			} else {
				
				return false;
			}
		}

        //钻石购买
		private void DiamonBuy (int DiamondNum)
		{
            // The shortfall is worked out again at click time. After payment, ConsumeDiamond
            // retries with the full price, and its result is ignored.
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(DiamondNum - (int)Data.self.saveDiamond);
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                ChargeLog charge = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(charge);
                ConsumeDiamond(DiamondNum);
            });
		}

		/// <summary>
		/// 升级武器
		/// </summary>
		public void UpgradeWeapon ()
		{
			// Upgrading only swaps panels. The upgrade itself happens in the other panel.
			UiMgr.Self.weaponSelectPanel.gameObject.SetActive (false);
			UiMgr.Self.weaponupgradePanel.gameObject.SetActive (true);
		}

		void ShowSuccess ()
		{
			// On success, the only step is playing the purchase sound.
			Data.self.SetPlaySpeakAC (BuyAudioClip);
		}
	}
}
