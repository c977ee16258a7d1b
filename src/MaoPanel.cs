/*
 * Sells a one-off pack through Payment and, when the purchase callback runs, grants its contents,
 * saves, closes the panel and shows reward popups. While open, the panel pushes Back onto
 * UiMgr.Self.PanelAction and sets the speak clip, and closing it pops the last entry.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class MaoPanel : MonoBehaviour
{
    [SerializeField]
    private int SdkId;

    public AudioClip MaoAudioClip;

    private void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(Back);
        Data.self.SetPlaySpeakAC(MaoAudioClip);
    }

    /// <summary>
    /// This pops the last entry rather than searching for Back, so it relies on panels closing in
    /// the reverse order of opening.
    /// </summary>
    private void OnDisable()
    {
        if (UiMgr.Self.PanelAction.Count >= 1)
        {
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
    }


    public void BuyBag()
    {
        Payment.self.SetBuy(SdkId, () =>
        {
            DataProcess();
            ChargeLog log = new ChargeLog(SdkId, 0);
            Logment.self.setCharge(log);
        });
    }

    private void DataProcess()
    {
        Data.self._savePlayers[0].saveWeapons[1].isHave = true;

        Data.self.saveCoin += 1000;
        Data.self.saveDiamond += 20;
        Data.self.saveYiMao = true;
        Data.self.SetSaveData();

        // Hiding the panel here runs OnDisable, which pops this panel's Back entry.
        gameObject.SetActive(false);

        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Weapon, 1, 0, 0);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Coin, 1000);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Diamond, 20);
        UiMgr.Self.achievePanel.hideAchieve();
    }

    public void Back()
    {
        gameObject.SetActive(false);

        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            Data.self.SetPlaySpeakAC(UiMgr.Self.SelectAudioClip);
        }
    }
}
