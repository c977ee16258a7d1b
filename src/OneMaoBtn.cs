/*
 * Opens the pack panel from a button, logging the page jump first, and keeps the button and its
 * Buied marker in step with Data.self.saveYiMao every frame. Once the pack is owned, the marker
 * shows while the mall is open and the button hides itself anywhere else.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class OneMaoBtn : MonoBehaviour
{
    private Button ThisBtn;
    public GameObject Buied;
    private void Awake() {
        ThisBtn=GetComponent<Button>();
        ThisBtn.onClick.AddListener(OpenMaoPanel);
    }

    private void Update()
    {
        if (Data.self.saveYiMao)
        {
            if (UiMgr.Self.mallCenter.gameObject.activeSelf)
            {
                if (Buied != null && !Buied.activeSelf)
                {
                    Buied.SetActive(true);
                }
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            if (Buied != null && Buied.activeSelf)
            {
                Buied.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clicks after purchase do nothing. OriPage takes the first open panel in the order role
    /// select, weapon select, mall, and keeps its default if none is open.
    /// </summary>
    private void OpenMaoPanel() {

        if (Data.self.saveYiMao == false)
        {
            PageLog log = new PageLog();
            log.type = 2;
            if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
            {
                log.OriPage = "角色选择";
            }
            else if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
            {
                log.OriPage = "武器选择";
            }
            else if (UiMgr.Self.mallCenter.gameObject.activeSelf)
            {
                log.OriPage = "商店界面";
            }

            log.GoalPage = "0.1元礼包";
            log.remark = UiMgr.Self.uId;
            Logment.self.setPageGoto(log);

            UiMgr.Self.maoPanel.gameObject.SetActive(true);
        }
    }
}
