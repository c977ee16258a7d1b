/*
 * Runs the death screen. While it is active, time is paused, background music is stopped and a
 * back action is registered. The first revive is free and sets saveIsFirstDead. Later revives cost
 * reLiveCostDiamond diamonds, and a purchase prompt appears when the balance is short. Going back
 * through close loads the Clear scene and returns to role selection. OnDisable unpauses time and
 * pops the entries that OnEnable pushed.
 */
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DeadPanel : MonoBehaviour {
    /// <summary>
    /// Diamonds spent on each paid revive; also used to pick the top-up package when the balance is
    /// too low.
    /// </summary>
    public int reLiveCostDiamond;
    public AudioClip DeadAudioClip;

    void Start() {
    }

    private void OnEnable()
    {
        TimeScale.SetPause(true);
        Data.self.bgAS.Stop();
        // The tutorial step appears only while the free revive is unused and the current role is
        // below its max level.
        if (!Data.self.saveIsFirstDead && 
            Data.self._savePlayers[Data.self.curPlayerI].level < UiMgr.Self.PlayerProperty[Data.self.curPlayerI].RoleMaxlevel)
        {
            UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Dead);
        }
        // Once the free revive is spent, a time-limited offer may appear instead.
        if (Data.self.saveIsFirstDead) {
            ShowTimeLimit();
        }
        UiMgr.Self.UiPos.Add(LogUiPos.dead);
        // OnDisable removes the last entry from this list, so every push here needs a matching pop
        // there.
        UiMgr.Self.PanelAction.Add(()=> {
            close();
        });
        Data.self.SetPlaySpeakAC(DeadAudioClip);
    }
    void ShowTimeLimit() {
        int pI = Data.self.curPlayerI;
        int wI = Data.self._savePlayers[pI].weaponI;
        // No offer is shown when the current role already owns its equipped weapon.
        if (Data.self._savePlayers[pI].saveWeapons[wI].isHave)return;
        UiMgr.Self.timeLimit.ShowRMB();
    }
    public void BecomeStrong()
    {
        int pI = Data.self.curPlayerI;
        UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
        UiMgr.Self.roleSelectPanel.playerMove.ShowRole(pI);
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
        Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
    }
    public void Relive()
    {
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
        UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Dead);
        if (!Data.self.saveIsFirstDead)
        {
            Data.self.saveIsFirstDead = true;
            Player.self.SetRevive();
            Data.self.SetPlayBgAC(UiMgr.Self.gameBgAudioClip);
            this.gameObject.SetActive(false);
            return;
        }
        else {
            // The package is chosen from the shortfall, taken before any spend: with a cost of 20
            // and 5 held, it asks for 15.
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(reLiveCostDiamond - Data.self.saveDiamond); 
            // If the spend fails, nothing is deducted. After a successful payment, the callback
            // credits the package and retries the same spend, which revives the player and closes
            // the panel.
            if (!ConsumeDiamondCost()) {
                UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                {
                    Payment.self.SetBuy(sdkId, () =>
                    {
                        UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
                        ChargeLog chargeLog = new ChargeLog(sdkId, 0);
                        Logment.self.setCharge(chargeLog);
                        ConsumeDiamondCost();
                    });
                }, null);
            }
        }      
    }
    bool ConsumeDiamondCost() {
        if (Data.self.SetUseDiamond(reLiveCostDiamond))
        {
            //继续
            Player.self.SetRevive();
            // Fixed codes recorded in the consume log for each diamond revive.
            int cType = 8;
            int cuType = 1;
            int cPlace = 100;
            int cDoing = 1;
            int cPlaceDoing = 8;
            int cDoingType = 1;
            ConsumeLog consumeLog = new ConsumeLog(cType, cuType, cPlace, cDoing, cPlaceDoing, cDoingType);
            Logment.self.setConsumeLog(consumeLog);

            Data.self.SetPlayBgAC(UiMgr.Self.gameBgAudioClip);
            this.gameObject.SetActive(false);
            return true;
        }
        return false;
    }
    public void close()
    {
        UiMgr.Self.gamePanel.gameObject.SetActive(false);
        StartCoroutine(StartGoBackCapter());
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
    }
    private void OnDisable()
    {
        TimeScale.SetPause(false);
        // Only the newest entry is removed, and an empty list is skipped so a pop without a
        // matching push cannot throw.
        if (UiMgr.Self.UiPos.Count >= 1)
        {
            UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
        }
        if (UiMgr.Self.PanelAction.Count >= 1)
        {
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
    }
    IEnumerator StartGoBackCapter()
    {
        // Game over is flagged and both pools are hidden before the loading panel opens.
        Data.self.isGameOver = true;
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();
        Data.self.SetDeathLog();
        UiMgr.Self.loadPanel.gameObject.SetActive(true);
        // Waits for the Clear scene to finish loading before restoring menu music and showing role
        // selection.
        yield return StartCoroutine(UiMgr.Self.loadPanel.StartLoadScene("Clear"));
        Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
        this.gameObject.SetActive(false);
        UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
    }
}
