/*
 * Cycles the current role's selected weapon through indices 1 to 3 with two child buttons,
 * wrapping at each end, then recomputes fighting power and saves. The buttons never select index
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Weaponupgrade
{
    public class WeaponUpgradeLRBtn : MonoBehaviour
    {
        Button[] LRBtns = new Button[2];
        int selectRoleNum;
        int selectWeaponNum;

        void Awake()
        {
            LRBtns[0] = transform.GetChild(0).GetComponent<Button>();
            LRBtns[0].onClick.AddListener(LBtn);
            LRBtns[1] = transform.GetChild(1).GetComponent<Button>();
            LRBtns[1].onClick.AddListener(RBtn);
        }

        void OnEnable()
        {
            // Cached on enable, so the next press starts from this value even if the selection
            // changes elsewhere.
            selectRoleNum = Data.self.curPlayerI;
            selectWeaponNum = Data.self._savePlayers[selectRoleNum].weaponI;
        }

        void LBtn()
        {
            // For example, 1 goes to 3 and 2 goes to 1.
            selectWeaponNum = selectWeaponNum == 1 ? 3 : selectWeaponNum - 1;
            Data.self._savePlayers[selectRoleNum].weaponI = selectWeaponNum;
            UiMgr.Self.setFightingPower();
            Data.self.SetSaveData();
        }

        void RBtn()
        {
            selectWeaponNum = selectWeaponNum == 3 ? 1 : selectWeaponNum + 1;
            Data.self._savePlayers[selectRoleNum].weaponI = selectWeaponNum;
            UiMgr.Self.setFightingPower();
            Data.self.SetSaveData();
        }
    }
}
