/*
 * Opens the pet pack panel from a button after logging the page jump. Each frame it treats the
 * pack as owned when either savePetBag is set or every pet is already unlocked. When owned, the
 * Buied marker shows inside the mall and the button hides itself elsewhere.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class PetBagBtn : MonoBehaviour
{
    private Button ThisBtn;
    public GameObject Buied;
    private void Awake()
    {
        ThisBtn = GetComponent<Button>();
        ThisBtn.onClick.AddListener(OpenPetBagPanel);
    }


    private void Update()
    {
        if (Data.self.savePetBag || CheckBuyAllPet())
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
    /// Returns true only when every entry of savePetLevels is above zero; for example, levels 1, 3,
    /// 0 return false. An empty array returns true.
    /// </summary>
    bool CheckBuyAllPet()
    {
        for (int i = 0; i < Data.self.savePetLevels.Length; i++)
        {
            if ((int)Data.self.savePetLevels[i]<=0)
            {
                return false;
            }
        }
        return true;
    }

    private void OpenPetBagPanel()
    {
        // This checks only savePetBag, so the panel can still open when all pets are unlocked but
        // the pack was never bought.
        if (Data.self.savePetBag == false)
        {
            PageLog log = new PageLog();
            log.type = 2;
            if (UiMgr.Self.petSelectPanel.gameObject.activeSelf)
            {
                log.OriPage = "宠物选择";
            }
            else if (UiMgr.Self.mallCenter.gameObject.activeSelf)
            {
                log.OriPage = "商店界面";
            }

            log.GoalPage = "宠物礼包";
            log.remark = UiMgr.Self.uId;
            Logment.self.setPageGoto(log);
            UiMgr.Self.petBagPanel.gameObject.SetActive(true);
        }
    }
}
