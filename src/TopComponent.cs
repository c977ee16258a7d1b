/*
 * Shows coin, diamond and current strength in a top bar, repainting each Text only when Update
 * sees the saved value change, and lets the player buy strength with diamonds. A buy first asks
 * for confirmation. If diamonds run short, a second confirm offers a paid diamond pack, after
 * which the diamond spend is retried. The strength cap is 40 with saveIsVip3 and 20 otherwise, and
 * it is set each time the component is enabled.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class TopComponent : MonoBehaviour
{
    /// <summary>
    /// Starting at -1 makes the first refresh write every Text, unless a saved value is itself -1.
    /// </summary>
    private int StrengthNowShow = -1;
    private int StrengthTotalShow = -1;
    private int CoinShow = -1;
    private int DiamondShow = -1;

    public Text StrengthNow;
    public Text StrengthTotal;
    public Text CoinText;
    public Text DiamondText;

    public GameObject ParentObj;

    /// <summary>
    /// Element 0 is the strength gained and element 1 the diamond cost, as ConsumeDiamond and
    /// BuyStrengthWithDiamond use them.
    /// </summary>
    private int[] DiamondStrength = { 10, 20 };

    [System.NonSerialized]
    public int StrengthItemId = 34;

    public static TopComponent self;

    private void Awake()
    {
        self = this;
        refresh();
    }

    private void OnEnable()
    {
        updateStrengthTotal();
    }

    private void Update()
    {
        refresh();
    }

    void refresh()
    {
        if (CoinShow != (int)Data.self.saveCoin)
        {
            CoinShow = Data.self.saveCoin;
            // The null checks let a bar leave out any of the Text fields.
            if (CoinText != null)
            {
                CoinText.text = CoinShow.ToString();
            }
        }

        if (DiamondShow != Data.self.saveDiamond)
        {
            DiamondShow = Data.self.saveDiamond;
            if (DiamondText != null)
            {
                DiamondText.text = DiamondShow.ToString();
            }
        }

        if (StrengthNowShow != Data.self.saveStrength)
        {
            StrengthNowShow = Data.self.saveStrength;
            if (StrengthNow != null)
            {
                StrengthNow.text = StrengthNowShow.ToString();
            }
        }
    }

    public void updateStrengthTotal()
    {
        StrengthTotalShow = Data.self.saveIsVip3 ? 40 : 20;
        if (StrengthTotal != null)
        {
            StrengthTotal.text = "/" + StrengthTotalShow;
        }
    }

    public void GoMall()
    {
        UiMgr.Self.mallCenter.OpenMallPanel(ParentObj);
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
    }

    private bool ConsumeDiamond(int DiamondNum)//钻石
    {
        if (Data.self.SetUseDiamond(DiamondNum))//根据实际拥有钻石判断是否购买
        {
            Data.self.saveStrength += DiamondStrength[0];
            // The gain is clamped to the cap: without VIP, 15 strength plus 10 gives 20, not 25.
            Data.self.saveStrength = Data.self.saveStrength < StrengthTotalShow ? Data.self.saveStrength : StrengthTotalShow;
            Data.self.SetSaveData();

            ConsumeLog log = new ConsumeLog(StrengthItemId, 1, DiamondNum, 1, StrengthItemId, 1);
            Logment.self.setConsumeLog(log);
            return true;
        }

        return false;
    }

    public void BuyStrength()
    {
        // Uses the same 40 and 20 caps as updateStrengthTotal, read directly rather than from
        // StrengthTotalShow.
        if ((Data.self.saveIsVip3 && Data.self.saveStrength >= 40) || (!Data.self.saveIsVip3 && Data.self.saveStrength >= 20))
        {
            UiMgr.Self.tipPanel.SetTip("当前体力已满！");
        }
        else
        {
            UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
            UiMgr.Self.secondSurePanel.setProperty(secondSureType.Strength, DiamondStrength, () =>
            {
                BuyStrengthWithDiamond();
            }, null);
        }
    }

    private void BuyStrengthWithDiamond()
    {
        if (ConsumeDiamond(DiamondStrength[1]) == false)
        {
            UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
            UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond,
                UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(
                    UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(DiamondStrength[1] - Data.self.saveDiamond)), () =>
                    {
                        DiamonBuy();
                    }, null);
        }
    }

    private void DiamonBuy()
    {
        int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(DiamondStrength[1] - Data.self.saveDiamond);
        Payment.self.SetBuy(sdkId, () =>
        {
            // The pack is credited before the retry, so ConsumeDiamond sees the new diamonds.
            UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);
            ChargeLog log = new ChargeLog(sdkId, 0);
            Logment.self.setCharge(log);
            ConsumeDiamond(DiamondStrength[1]);
        });
    }
}
