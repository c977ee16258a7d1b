/*
 * A modal confirm dialog with a main button and an optional second button. Each show method
 * activates it, fills in the texts and stores the callbacks. OnSure, diamondBuyBtn and OnBack hide
 * the dialog and then call the matching stored callback. While enabled, it pushes an OnBack
 * handler onto UiMgr.Self.PanelAction and pops the last entry when disabled, so a back action
 * behaves like cancel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TipMessage : MonoBehaviour
{
    public Text messageText;
    //点击确定时，要做的事
    [NonSerialized]
    public Action actionSure;
    //点击取消时，要做的事
    [NonSerialized]
    public Action actioNo;

    public Button sureBtn;

    public Button buyByDiamondBtn;//钻石购买按钮
    public Text buyByDiamondText;//钻石购买文本
    public Text SureBtnText;
    /// <summary>
    /// Set by the three two-button show methods. showTips leaves it as it was but hides the button
    /// that would call it.
    /// </summary>
    private Action diamondBuyAction;

	public GameObject[] BtnImgs;

    void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(() =>
        {
            OnBack();
        }
        );
        ShowBtn(true);

    }
	
    /// <summary>
    /// BtnImgs[0] and BtnImgs[1] are always set to opposite states. OnEnable resets them to true.
    /// </summary>
    void ShowBtn(bool IsActive)
    {
		BtnImgs [0].SetActive (IsActive);
		BtnImgs [1].SetActive (!IsActive);
    }
    void OnDisable()
    {
        // Removes the most recent entry. That is the one OnEnable pushed, if nothing else was
        // pushed since.
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }
    /// <summary>
    /// 弹出购买提示面板
    /// </summary>
    public void showTips(string s, Action act, Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(false);
        SureBtnText.text = "购买";
        messageText.text = s;
        actionSure = act;
        actioNo = actno;
    }
    public void showBossSweepBuy(int costNum, string s, Action sureAct, Action diamondAct, Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
        buyByDiamondText.text = "钻石升级(" + costNum.ToString() + "钻)";
        SureBtnText.text = "是";
        messageText.text = s;
        actionSure = sureAct;
        diamondBuyAction = diamondAct;
        actioNo = actno;
    }
    public void showDiamondBuy(bool IsDiamond,int costNum, string s, Action sureAct, Action diamondAct, Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
		if (IsDiamond) {
			buyByDiamondText.text = costNum.ToString () + "钻石购买";
		} else {
			buyByDiamondText.text = costNum.ToString () + "元购买";
		}
        SureBtnText.text = "继续游戏";
        messageText.text = s;
        actionSure = sureAct;
        diamondBuyAction = diamondAct;
        actioNo = actno;
    }
    //弹出下载面板
    public void showDownLoadTips(string s, Action sureAct, Action cancelAct = null, Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
        buyByDiamondText.text = "确定";
        SureBtnText.text = "取消";
        messageText.text = s;
        // The callbacks are swapped against the labels. The main button, labelled cancel, runs
        // cancelAct, and the second button, labelled confirm, runs sureAct.
        actionSure = cancelAct;
        diamondBuyAction = sureAct;
        actioNo = actno;
		// Must come after SetActive(true), because OnEnable runs inside that call and resets the
		// images to true.
		ShowBtn (false);
    }
    /// <summary>
    /// 钻石购买
    /// </summary>
    public void diamondBuyBtn()
    {
        // Hiding first means a callback that reopens this dialog with new content is not closed
        // again afterwards.
        gameObject.SetActive(false);
        if (diamondBuyAction != null)
        {
            diamondBuyAction();
        }
    }
    public void OnSure()
    {
        gameObject.SetActive(false);
        if (actionSure != null)
            actionSure();
    }
    public void OnBack()
    {
        gameObject.SetActive(false);
        if (actioNo != null)
            actioNo();
    }
}
