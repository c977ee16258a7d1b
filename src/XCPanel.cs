/*
 * Sells the gift tracked by saveXiangchengBag and joins the UiMgr back stack while enabled. A
 * confirmed purchase unlocks character 1 and its weapon 1, adds coins, raises pet 1 to at least
 * level 1 and equips it, sets the gift flag, saves, closes the panel and shows the rewards.
 */
using UnityEngine;

public class XCPanel : MonoBehaviour
{
	/// <summary>
	/// 商品ID
	/// </summary>
	[SerializeField]
	private int SdkId;

    void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(Back);
        Data.self.SetPlaySpeakAC(UiMgr.Self.BagAudioClip);
    }
    void OnDisable()
    {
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
        // Rewards and the charge log run only in the callback handed to Payment.
        Payment.self.SetBuy(SdkId, () =>
        {
            DataProcess();
            ChargeLog chargelog = new ChargeLog(SdkId, 0);
            Logment.self.setCharge(chargelog);
        });
    }
    /// <summary>
    /// 区分数据
    /// </summary>
    private void DataProcess()
    {
        if (Data.self._savePlayers[1].level <= 0)
        {
            Data.self._savePlayers[1].level = 1;
        }
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            UiMgr.Self.roleSelectPanel.playerMove.ShowRole(1);
        }
        // Weapon 1 of character 1 is marked owned.
        Data.self._savePlayers[1].saveWeapons[1].isHave = true;
        Data.self.saveCoin = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(Data.self.saveCoin + 10000);
        if (Data.self.savePetLevels[1] < 1)
        {
            Data.self.savePetLevels[1] = 1;
        }
        // Pet 1 is equipped in both the saved and the current selection.
        Data.self.savePetI = 1;
        Data.self.curPetI = Data.self.savePetI;
        Data.self.saveXiangchengBag = true;
        // All grants are written in one save before the panel closes and the reward popups are
        // shown.
        Data.self.SetSaveData();
        gameObject.SetActive(false);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Coin, 10000);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Player, 1, 0);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Weapon, 1, 1, 0);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Pet, 1, 1);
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
