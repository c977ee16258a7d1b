/*
 * Confirmation popup shown before a paid purchase or a mobile-data download. A caller activates
 * the panel and fills it through the static self reference; OnSure and OnBack hide it and run the
 * stored callbacks. While active, its back handler sits on UiMgr.Self.PanelAction so a shared back
 * action can close it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using RoleSelect;

public class SecondSure : MonoBehaviour {

    public Image Gold;
    public Image Diamond;
    public Text ConstText;
    public Text SureText;
    [NonSerialized]
    public Action actionSure;
    [NonSerialized]
    public Action actioNo;
    public static SecondSure self;

    void Awake()
    {
        // Set in Awake, so the panel must have been activated once before self is used; callers
        // activate it first and then call setProperty.
        self = this;
    }

    void Update()
    {

    }
    void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(delegate ()
        {
            OnBack();
        });
    }
    /// <summary>
    /// num[0] is the amount bought and num[1] the price; for Strength the price is shown in
    /// diamonds, for the other types in yuan.
    /// </summary>
    public void setProperty(secondSureType sureType, int[] num, Action act, Action actno = null)
    {
        #region 不同的判断来
        switch (sureType)
        {
            case secondSureType.Gold:
                Gold.gameObject.SetActive(true);
                Diamond.gameObject.SetActive(false);
                ConstText.text = "金币不足，是否确认花费 " + num[1] + " 元购买 " + num[0];
                break;
            case secondSureType.Diamond:
                Gold.gameObject.SetActive(false);
                Diamond.gameObject.SetActive(true);
                ConstText.text = "钻石不足，是否确认花费 " + num[1] + " 元购买 " + num[0];
                break;
            case secondSureType.Shield:
                Gold.gameObject.SetActive(false);
                Diamond.gameObject.SetActive(false);
                ConstText.text = "是否花费 " + num[1] + " 元购买 " + num[0] + "个潜力爆发？";
                break;
            case secondSureType.Strength:
                Gold.gameObject.SetActive(false);
                Diamond.gameObject.SetActive(false);
                ConstText.text = "是否花费 " + num[1] + " 钻石购买 " + num[0] + "点体力？";
                break;
            default:
                break;
        }
        #endregion
        SureText.text = "购买";
        actionSure = act;
        actioNo = actno;
    }
    /// <summary>
    /// 设置数据通过流量下载,数据是从sdk取的
    /// </summary>
    /// <param name="s">补充的描述</param>
    /// <param name="act">成功回调</param>
    public void setDownloadByCarrierDataNetwork(string s, Action act, Action actno = null)
    {
        ConstText.text = s;
        SureText.text = "确定";
        actionSure = act;
        actioNo = actno;
    }
    public void OnSure()
    {
        // Hides first, so OnDisable pops this panel's back handler before the callback can open
        // another panel.
        gameObject.SetActive(false);
        actionSure();
    }
    public void OnBack()
    {
        gameObject.SetActive(false);
        if (actioNo != null)
            actioNo();
    }
    void OnDisable()
    {
        // Removes the last entry, relying on the handler added in OnEnable still being on top.
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }
}
