/*
 * Sells the pet pack through Payment, and the purchase callback unlocks pets, saves, logs the
 * charge, closes the panel and shows one reward popup for each pet 0 to 4. Opening the panel
 * pushes Back onto UiMgr.Self.PanelAction and plays the pack clip, and closing it pops the last
 * entry.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PetBagPanel : MonoBehaviour
{
    [SerializeField]
    private int SdkId;

    private void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(Back);
        Data.self.SetPlaySpeakAC(UiMgr.Self.BagAudioClip);
    }

    private void OnDisable()
    {
        if (UiMgr.Self.PanelAction.Count >= 1)
        {
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
    }


    public void BuyBag()
    {
        Buy();
        // The button sound plays as soon as SetBuy returns, whether or not the purchase callback
        // runs.
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
    }

    void Buy()
    {
        Payment.self.SetBuy(SdkId, () =>
        {
            DataProcess();
            ChargeLog log = new ChargeLog(SdkId,0);
            Logment.self.setCharge(log);
        });
    }

    private void DataProcess()
    {
        for (int i = 0; i < Data.self.savePetLevels.Length; i++)
        {
            // Only pets at level zero or below gain one level, so owned pets keep theirs: levels 0
            // and 2 become 1 and 2. Fighting power is recomputed afterwards.
            if ((int)Data.self.savePetLevels[i]<=0)
            {
                Data.self.savePetLevels[i]++;
            }
        }
        UiMgr.Self.setFightingPower();

        Data.self.savePetBag = true;
        Data.self.savePetI = 4;
        Data.self.curPetI = Data.self.savePetI;
        Data.self.SetSaveData();

        gameObject.SetActive(false);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Pet, 1, 0);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Pet, 1, 1);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Pet, 1, 2);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Pet, 1, 3);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Pet, 1, 4);
        UiMgr.Self.achievePanel.hideAchieve();
        Data.self.SetPlayEffectAC(UiMgr.Self.upGradeAudioClip);
    }

    public void Back()
    {
        gameObject.SetActive(false);
    }
}
