/*
 * Sells the VIP gift. While it is enabled, the panel plays its voice clip and sits on the UiMgr
 * back stack. A confirmed purchase unlocks characters 1 and 2, adds coins and diamonds, sets VIP,
 * saves, closes the panel and shows the rewards. A purchase made during play also hides the death
 * and role panels and revives the player when the panel closes.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class VIPPanel : MonoBehaviour
{
	/// <summary>
	/// 商品ID
	/// </summary>
	[SerializeField]
	private int SdkId;
    /// <summary>
    /// VIP是否已完成
    /// </summary>
    private bool IsVIP;
    public AudioClip VIPAudioClip;
    void OnEnable()
    {
        Data.self.SetPlaySpeakAC(VIPAudioClip);
        UiMgr.Self.PanelAction.Add(Back);
    }
   
    void OnDisable()
    {
        // IsVIP marks a purchase made while this panel was open, so the revive runs only on the
        // close that follows buying, and only while the game panel is up.
        if (IsVIP&&UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            IsVIP = false;
            UiMgr.Self.roleSelectPanel.gameObject.SetActive(false);
            UiMgr.Self.DeadPanelTF.gameObject.SetActive(false);
            Player.self.SetRevive();
        }
        // Pops the back handler pushed in OnEnable.
        if (UiMgr.Self.PanelAction.Count >= 1) UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }
    public void BuyBag()
    {
        Buy();
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
    }
    void Buy()
    {
        
        // Rewards and the charge log run only in the callback handed to Payment, not when the
        // button is pressed.
        Payment.self.SetBuy(SdkId, () =>
        {
            DataProcess();
            ChargeLog chargelog = new ChargeLog(SdkId, 0);
            Logment.self.setCharge(chargelog);
        });

    }
    /// <summary>
    /// 数据处理
    /// </summary>
    private void DataProcess()
    {
        // Unlocks a character by raising a level of 0 or less to 1; higher levels are kept.
        if (Data.self._savePlayers[1].level <= 0)
        {
            Data.self._savePlayers[1].level = 1;
        }
        if (Data.self._savePlayers[2].level <= 0)
        {
            Data.self._savePlayers[2].level = 1;

        }
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf) {
            UiMgr.Self.roleSelectPanel.playerMove.ShowRole(2);
        }
        Data.self.saveCoin =(ObscuredInt)( Data.self.saveCoin + 20000);
        Data.self.saveDiamond = (ObscuredInt)(Data.self.saveDiamond + 200);
        Data.self.saveIsVip3 = true;
        Data.self.SetSaveData();
        // Set before the panel is deactivated, so OnDisable already sees the purchase.
        IsVIP = true;
        TopComponent.self.updateStrengthTotal();
        gameObject.SetActive(false);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Coin, 20000);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Diamond, 200);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Player, 1, 0);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Player, 1, 1);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Resurgence, 1);
        UiMgr.Self.achievePanel.hideAchieve();
    }
    /// <summary>
    /// 返回
    /// </summary>
    public void Back()
    {
        gameObject.SetActive(false);
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            Data.self.SetPlaySpeakAC(UiMgr.Self.SelectAudioClip);
        }
    }


}
