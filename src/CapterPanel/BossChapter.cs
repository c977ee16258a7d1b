/*
 * Runs the dialog for entering a boss chapter or sweeping one already passed. OpenBossPanel stores
 * the chapter index and works out the coin entry cost and the sweep price, which the other methods
 * reuse. Entering passes the coin cost on to the chapter panel. Sweeping spends diamonds, and when
 * they fall short it offers a purchase whose callback retries the spend. A successful sweep rolls
 * each of the chapter's win gains, saves, and shows the gains on the shared achieve panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CapterPanel{
	public class BossChapter : MonoBehaviour {
		public Text sweepText;
		public Transform[] avilableGet;
		public Transform sweepBtn;
		public Text playNeedCostCoin;
		public Text playNeedPower;
		public Text theChapterNum;
		int playBossNeedCost;
		int sweepBossNeedCost;
		int selectLevel;

		void OnEnable(){
			// Pushes Close onto the shared PanelAction list. OnDisable pops the last entry, so
			// panels must close in reverse opening order for each to remove its own action.
			UiMgr.Self.PanelAction.Add (() => {
				Close();
			});
		}

		void OnDisable(){
			if (UiMgr.Self.PanelAction.Count >= 1) {
				UiMgr.Self.PanelAction.RemoveAt (UiMgr.Self.PanelAction.Count-1);
			}
		}

		public void OpenBossPanel(int Level){
			selectLevel = Level;
			gameObject.SetActive (true);
			// A chapter beyond savePassChapterI has not been passed, so entering it costs nothing,
			// while replays cost the chapter's needCoin. The sweep button appears only on passed
			// chapters.
			if (Data.self.savePassChapterI < selectLevel) {
				playBossNeedCost = 0;
			}else{
				playBossNeedCost = ChapterMgr.self.mainChapters [selectLevel].needCoin;
			}
			// selectLevel is zero-based, so chapter 0 is labelled 1.
			theChapterNum.text = "第" + (selectLevel + 1).ToString () + "关";
			playNeedCostCoin.text = playBossNeedCost.ToString ();
			playNeedPower.text = "推荐战力：" + ChapterMgr.self.mainChapters [selectLevel].needPowerNum;
			sweepBtn.gameObject.SetActive (false);
			if (Data.self.savePassChapterI >= selectLevel) {
				sweepBtn.gameObject.SetActive (true);
				sweepText.text = "扫荡(" + ChapterMgr.self.mainChapters [selectLevel].sweepDiamond.ToString () + "钻)";
			}
		}

		public void SureCapterIn(){
			Data.self.SetPlayEffectAC (UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
			// The coin cost is handed on here without being deducted.
			UiMgr.Self.CapterPanelTF.capterTF.CapterInWithStrength (playBossNeedCost, 2);
		}

		void CoinBuy(int sdkId){
			// Inside the payment callback the goods are credited and the charge is logged, then
			// the coin spend is retried. If the spend succeeds, the panel closes and the chapter
			// is entered.
			Payment.self.SetBuy (sdkId, () => {
				UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack (sdkId);
				ChargeLog chargeLog = new ChargeLog (sdkId, 0);
				Logment.self.setCharge (chargeLog);
				ConsumeCoinCost (playBossNeedCost);
			});	
		}

		//计算消费金币是否足够
		bool ConsumeCoinCost(int playCost){
			// Nothing is logged, saved or started when SetUseCoin refuses the deduction. On
			// success the save comes before the panel closes and the chapter starts.
			if (Data.self.SetUseCoin (playCost)) {
				//表示扣除成功
				int itemID = 2;
				int consumeItemNum = 2;
				int costNum = playCost;
				int startType = 1;
				int endId = 31;
				int endNum = 1;
				ConsumeLog consumeLog = new ConsumeLog (itemID, consumeItemNum, costNum, startType, endId, endNum);
				Logment.self.setConsumeLog (consumeLog);
				Data.self.SetSaveData ();
				gameObject.SetActive (false);
				UiMgr.Self.CapterPanelTF.capterTF.CapterInWithStrength (playCost, 2); 
			return true;
			} 
			return false;
		}

		public void Sweep(){
			// The sweep price is re-read from the chapter on each press. If diamonds fall short,
			// the confirm panel prices a pack for the gap: with a cost of 30 and 10 held, it looks
			// up a pack for 20.
			sweepBossNeedCost = ChapterMgr.self.mainChapters [selectLevel].sweepDiamond;
			if(!ConsumeDiamondCost()){
				UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
				UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond,
					UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(sweepBossNeedCost - Data.self.saveDiamond)), 
					()=>{SweepDiamondBuy();}, null);
			}
		}

		void SweepDiamondBuy(){
			// The shortfall is recomputed at purchase time. After payment the spend is retried,
			// and on success the rewards are rolled and shown.
			int tempSdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId (sweepBossNeedCost - Data.self.saveDiamond);
			Payment.self.SetBuy(tempSdkId, () => {
				UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(tempSdkId);
				ChargeLog chargeLog = new ChargeLog (tempSdkId, 0);
				Logment.self.setCharge (chargeLog);
				ConsumeDiamondCost ();
			});	
		}

		//计算消费钻石是否足够
		bool ConsumeDiamondCost(){
			// Rewards are rolled and saved only after SetUseDiamond reports success. A refusal
			// leaves everything unchanged and returns false, which makes Sweep open the purchase
			// offer.
			if (Data.self.SetUseDiamond (sweepBossNeedCost)) {
				//表示扣除成功
				int itemID = 30;
				int consumeItemNum = 1;
				int costNum = sweepBossNeedCost;
				int startType = 1;
				int endId = 30;
				int endNum = 1;
				ConsumeLog consumeLog = new ConsumeLog (itemID, consumeItemNum, costNum, startType, endId, endNum);
				Logment.self.setConsumeLog (consumeLog);
				showGetAward ();
				Data.self.SetSaveData ();
			return true;
			}
			return false;
		}

		/// <summary>
		/// 抽取奖励
		/// </summary>
		void showGetAward(){
			// Each winGain entry rolls its amount first and its drop chance second. An entry whose
			// type is not Coin, Diamond or PetFood is rolled but grants nothing. Totals add every
			// dropped entry, while sendCoin and its siblings keep the last dropped amount of their
			// type for the popup.
			int sendCoin = 0;
			int sendDiamond = 0;
			int sendPetFood = 0;
			int lenI = ChapterMgr.self.mainChapters [selectLevel].winGains.Length;
			for (int i = 0; i < lenI; i++) {
				// Unity's integer Random.Range excludes the upper bound, so minNum 10 and maxNum
				// 20 yield 10 to 19.
				int randomNum = Random.Range (ChapterMgr.self.mainChapters [selectLevel].winGains [i].minNum, ChapterMgr.self.mainChapters [selectLevel].winGains [i].maxNum);
				switch (ChapterMgr.self.mainChapters [selectLevel].winGains [i].thingType) {
				case ChapterMgr.Chapter.ThingType.Coin:
					if (JudgeDropThing (i)) {
						Data.self.saveCoin += randomNum;
						sendCoin = randomNum;
					}
					break;
				case ChapterMgr.Chapter.ThingType.Diamond:
					if (JudgeDropThing (i)) {
						Data.self.saveDiamond += randomNum;
						sendDiamond = randomNum;
					}
					break;
				case ChapterMgr.Chapter.ThingType.PetFood:
					if (JudgeDropThing (i)) {
						Data.self.savePetFood += randomNum;
						sendPetFood = randomNum;
					}
					break;
				}
			}
			Data.self.SetSaveData ();
			if (sendCoin > 0)
				UiMgr.Self.achievePanel.showSendAchieve (achieveType.Coin, sendCoin);
			if (sendDiamond > 0)
				UiMgr.Self.achievePanel.showSendAchieve (achieveType.Diamond, sendDiamond);
			if (sendPetFood > 0)
				UiMgr.Self.achievePanel.showSendAchieve (achieveType.PetFood, sendPetFood);
			// Icons are lit first, and then the achieve panel is told to hide after its waitTime.
			UiMgr.Self.achievePanel.hideAchieve ();
		}

		/// <summary>
		/// 判断是否掉落道具
		/// </summary>
		/// <returns><c>true</c>, if drop thing was judged, <c>false</c> otherwise.</returns>
		/// <param name="i">Index of the win gain.</param>
		bool JudgeDropThing(int i){
			// The integer roll runs from 1 to 99. With achiveMultiple 0.3 the threshold is 30, so
			// 30 of the 99 rolls drop. A value of 0.99 or more always drops, and 0 never does.
			int randomNum = Random.Range (1, 100);
			if(randomNum<=ChapterMgr.self.mainChapters[selectLevel].winGains[i].achiveMultiple*100f)
				return true;
			return false;
		}

		public void Close(){
			gameObject.SetActive (false);
		}
	}
}
