/*
 * Runs a limited-time weapon offer for the current player with a five-minute countdown.
 * ShowDiamond and ShowRMB open the panel in one of two modes, and BuyWeapon or RMBBuiedWeapon
 * completes the matching purchase. A diamond shortfall goes through a confirm panel and a paid
 * diamond pack, after which the diamond purchase is retried. Each purchase path saves, logs,
 * closes the panel and shows a reward popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeLimit : MonoBehaviour
{
    private int curPlayerI = -1, curWeaponI = -1;
    private const int WeaponPrice = 144;

    public Transform[] WeaponTF;//0.超级英雄 1.白熊 2独角兽 3.白蓝 空大师 红时代猫
    public Transform DiscountTF;
    public Transform[] BtnTF;

    public int[] WeaponSdkId;//0.超级英雄 1.白熊 2独角兽 3.白蓝 空大师 红时代猫

    public Text Minute;
    public Text Second;
    public Text Price;
    public Text Name;


    //倒计时数
    private int FixedTime;
    //上一次刷新的时间
    private float LastTime;

    public bool IsShow;

    private void Update()
    {
        // Ticks once per second of Tool.unscaledTime, resetting LastTime to the current time
        // rather than advancing it by exactly one.
        if (Tool.unscaledTime - LastTime >= 1.0f)
        {
            LastTime = Tool.unscaledTime;
            ShowTime();
        }
    }

    private void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(Close);
        // ShowTime decrements before displaying, so 301 shows as 05:00 when the panel opens.
        FixedTime = 301;
        LastTime = Tool.unscaledTime;
        ShowTime();
    }

    private void OnDisable()
    {
        if (UiMgr.Self.PanelAction.Count >= 1)
        {
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
    }

    #region  限时折扣武器显示
    void HideAllWeapon()//关闭所有武器显示
    {
        for (int i = 0; i < WeaponTF.Length; i++)
        {
            WeaponTF[i].gameObject.SetActive(false);
        }
    }

    private void ShowDiamondWeapon() //展示钻石武器
    {
        HideAllWeapon();
        GetValue();
        WeaponTF[curPlayerI].gameObject.SetActive(true);
    }

    private void ShowRMBWeapon() //展示RMB武器
    {
        HideAllWeapon();
        GetValue();
        // For each player, WeaponTF[curPlayerI] is the diamond-mode weapon and WeaponTF[curPlayerI
        // + 2] the RMB-mode one; for player 1 these are entries 1 and 3.
        WeaponTF[curPlayerI + 2].gameObject.SetActive(true);
    }
    #endregion

    void GetValue()
    {
        curPlayerI = Data.self.curPlayerI;
        curWeaponI = Data.self._savePlayers[curPlayerI].weaponI;
    }

    public void BuyWeapon()
    {
        GetValue();
        // On a shortfall, the confirm panel shows the price of the diamond pack for the missing
        // amount; for example, with 100 diamonds it looks up the pack for 44.
        if (ConsumeDiamond(WeaponPrice) == false)
        {
            UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
            UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond,
                UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(
                    UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(WeaponPrice - Data.self.saveDiamond)), () =>
                    {
                        DiamonBuy(WeaponPrice);
                    }, null);
        }
    }

    /// <summary>
    /// Returns false without granting anything when SetUseDiamond rejects the cost. On success it
    /// unlocks weapon slot 2 of the current player, whatever GetValue read, and clears its trial
    /// flag.
    /// </summary>
    private bool ConsumeDiamond(int DiamondNum)//钻石
    {
        if (Data.self.SetUseDiamond(DiamondNum))//根据实际拥有钻石判断是否购买
        {
            curWeaponI = 2;
            Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isHave = true;
            if (Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isTempUse)
            {
                Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].isTempUse = false;
            }
            Data.self.SetSaveData();

            int pieceNo = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
            int goodsSort = 1;
            int price = DiamondNum;
            int payWay = 1;
            int RewardId = UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[curWeaponI];
            int goodsType = 1;
            ConsumeLog log = new ConsumeLog(pieceNo, goodsSort, price, payWay, RewardId, goodsType);
            Logment.self.setConsumeLog(log);

            gameObject.SetActive(false);
            ShowSuccess(2);

            Data.self.SetPlaySpeakAC(UiMgr.Self.weaponSelectPanel.btnCtl.BuyAudioClip);
            return true;
        }
        return false;
    }

    private void DiamonBuy(int DiamondNum)
    {
        // Recomputes the shortfall from the current diamond count when confirmed. Inside the
        // callback the pack is credited first, so the retried ConsumeDiamond sees the new
        // diamonds.
        int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(DiamondNum - Data.self.saveDiamond);
        Payment.self.SetBuy(sdkId, () =>
       {
           UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
           ChargeLog log = new ChargeLog(sdkId, 0);
           Logment.self.setCharge(log);
           ConsumeDiamond(DiamondNum);
       });
    }

    public void RMBBuiedWeapon()
    {
        GetValue();
        int sdkId = WeaponSdkId[curPlayerI];
        // The callback equips slot 3 by setting weaponI and marks it owned. It reads the
        // curPlayerI field at the time the callback runs.
        Payment.self.SetBuy(sdkId, () =>
       {
           Data.self._savePlayers[curPlayerI].weaponI = 3;
           Data.self._savePlayers[curPlayerI].saveWeapons[Data.self._savePlayers[curPlayerI].weaponI].isHave = true;
           Data.self.SetSaveData();

           ChargeLog log = new ChargeLog(sdkId, 1);
           Logment.self.setCharge(log);

           gameObject.SetActive(false);
           ShowSuccess(3);
           Data.self.SetPlaySpeakAC(UiMgr.Self.weaponSelectPanel.btnCtl.BuyAudioClip);
       });
    }

    #region 限时折扣
    private void ShowTime()
    {
        FixedTime -= 1;
        // At zero the panel hides, but the text is still written and ends on 00:00.
        if (FixedTime <= 0)
        {
            gameObject.SetActive(false);
        }
        // Minutes always get one leading zero, so 300 seconds shows "05". Seconds are padded only
        // below 10, so 67 seconds shows "01" and "07".
        Minute.text = "0" + (FixedTime / 60).ToString();
        if (FixedTime % 60 >= 10)
        {
            Second.text = (FixedTime % 60).ToString();
        }
        else
        {
            Second.text = "0" + (FixedTime % 60).ToString();
        }
    }

    public void ShowDiamond()
    {
        // Does nothing unless IsShow is set. BtnTF[0] is shown only in diamond mode and BtnTF[1]
        // only in RMB mode.
        if (IsShow)
        {
            gameObject.SetActive(true);
            DiscountTF.gameObject.SetActive(true);

            BtnTF[0].gameObject.SetActive(true);
            BtnTF[1].gameObject.SetActive(false);

            Name.gameObject.SetActive(false);

            ShowDiamondWeapon();
        }
    }

    public void ShowRMB()
    {
        if (IsShow)
        {
            gameObject.SetActive(true);
            DiscountTF.gameObject.SetActive(false);

            BtnTF[0].gameObject.SetActive(false);
            BtnTF[1].gameObject.SetActive(true);

            Name.gameObject.SetActive(true);
            // Price and name come from ReadData's table keyed by the player's sdkId; a missing key
            // throws KeyNotFoundException.
            Price.text = ReadData.self.DicData[WeaponSdkId[Data.self.curPlayerI]].Price + "元购买";
            Name.text = ReadData.self.DicData[WeaponSdkId[Data.self.curPlayerI]].name.ToString();

            ShowRMBWeapon();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Achievement indices are one below the slot, so slot 2 reports 1 and slot 3 reports 2.
    /// </summary>
    private void ShowSuccess(int WeaponI)
    {
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Weapon, 1, Data.self.curPlayerI, WeaponI - 1);
        UiMgr.Self.achievePanel.hideAchieve();
    }
}
