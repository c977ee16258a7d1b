/*
 * Seven-day reward panel that registers Close as the back action while active and decides for
 * itself whether it should be shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Seven : MonoBehaviour
{
    void OnEnable()
    {
        UiMgr.Self.PanelAction.Add(Close);
    }
    void OnDisable()
    {
        if (UiMgr.Self.PanelAction.Count >= 1)
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
    }
    public void JudegShowSeven()
    {
        // Hidden once all seven rewards are claimed or a claim was already made today; with
        // nothing claimed yet it always shows.
        if (Data.self.saveGotAwardNum >= 7 || (Data.self.saveGotAwardDay == DateTime.Now.DayOfYear && Data.self.saveGotAwardNum != 0))
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    } 
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
