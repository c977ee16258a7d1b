/*
 * A panel that sells a one-time bag. The purchase goes through Payment, and only its success
 * callback grants, saves and announces the rewards. While the panel is active, Back sits on the
 * shared PanelAction list.
 */
using UnityEngine;

public class XGPanel : MonoBehaviour {
    /// <summary>
    /// Purchase id set in the inspector; it is used for both the payment and the charge log.
    /// </summary>
    [SerializeField]
    private int SdkId;
    private void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(Back);
        Data.self.SetPlaySpeakAC(UiMgr.Self.BagAudioClip);
    }
    private void OnDisable()
    {
        // Pops the newest back action, which OnEnable pushed; an empty list is skipped.
        if (UiMgr.Self.PanelAction.Count >= 1)
        {
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
    }
    public void BuyBag()
    {
        Buy();
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
    }
    void Buy()
    {
        Payment.self.SetBuy(SdkId, () =>
        {
            DataProcess();
            ChargeLog chargeLog = new ChargeLog(SdkId, 0);
            Logment.self.setCharge(chargeLog);
        });
    }
    void DataProcess()
    {
        //收集
        if (Data.self._savePlayers[(int)Uprotector.小果].level <= 0)
        {
			// The role is unlocked at level 1 only if its level is 0 or below, so an existing
			// level is kept.
			Data.self._savePlayers[(int)Uprotector.小果].level = 1;
        }
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            UiMgr.Self.roleSelectPanel.playerMove.ShowRole((int)Uprotector.小果);
        }
        // Grants weapon slots 1 and 2, then adds fixed coin and diamond amounts that match the
        // achievements shown below.
        Data.self._savePlayers[(int)Uprotector.小果].saveWeapons[1].isHave = true;
        Data.self._savePlayers[(int)Uprotector.小果].saveWeapons[2].isHave = true;
        Data.self.saveCoin += 15000;
        Data.self.saveDiamond += 50;
        // The pet's level is raised to 1 only if it is lower, and that pet then becomes both the
        // saved and the current pet.
        if (Data.self.savePetLevels[(int)Upet.橙子] < 1)
        {
            Data.self.savePetLevels[(int)Upet.橙子] = 1;
        }
        Data.self.savePetI = (int)Upet.橙子;
        Data.self.curPetI = (int)Data.self.savePetI;
        Data.self.saveXiaoguoBag = true;
        // All changes are saved before the panel closes and the achievements are shown.
        Data.self.SetSaveData();

        this.gameObject.SetActive(false);

        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Coin, 15000);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Diamond, 50);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Player, 1, 1);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Weapon, 1, (int)Uprotector.小果, 0);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Weapon, 1, (int)Uprotector.小果, 1);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Pet, 1, (int)Upet.橙子);
        UiMgr.Self.achievePanel.hideAchieve();
    }
    public void Back()
    {
        this.gameObject.SetActive(false);
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            Data.self.SetPlaySpeakAC(UiMgr.Self.SelectAudioClip);
        }
    }
}
