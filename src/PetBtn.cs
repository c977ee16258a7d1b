/*
 * When its button is clicked, logs a page jump and opens the pet select panel, passing ParentObj.
 * Each frame it hides itself while the game panel is active.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class PetBtn : MonoBehaviour
{
    private Button ThisBtn;
    public GameObject ParentObj;
    private void Awake()
    {
        ThisBtn = GetComponent<Button>();
        ThisBtn.onClick.AddListener(OpenPetPanel);
    }


    private void Update()
    {
        if (UiMgr.Self.gamePanel.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
    }

    private void OpenPetPanel()
    {
        PageLog log = new PageLog();
        log.type = 2;
        // The origin is the first open panel of role select, then weapon select; otherwise OriPage
        // keeps its default.
        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
        {
            log.OriPage = "角色选择";
        }
        else if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
        {
            log.OriPage = "武器选择";
        }

        log.GoalPage = "宠物选择";
        log.remark = UiMgr.Self.uId;
        Logment.self.setPageGoto(log);

        UiMgr.Self.petSelectPanel.OpenPetSelectPanel(ParentObj);
    }
}
