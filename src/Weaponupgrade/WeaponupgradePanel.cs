/*
 * Enabling pushes the weaponUp tag and the Back handler onto UiMgr's UiPos and PanelAction lists,
 * and disabling pops the last entry of each. If the equipped weapon is not owned, disabling also
 * re-equips an owned weapon and saves.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Weaponupgrade
{
    public class WeaponupgradePanel : MonoBehaviour
    {
        void OnEnable()
        {
            UiMgr.Self.UiPos.Add(LogUiPos.weaponUp);
            UiMgr.Self.PanelAction.Add(Back);
        }
        void OnDisable()
        {
            // Pops from the end of each list, so panels must be disabled in the reverse order they
            // were enabled.
            if (UiMgr.Self.UiPos.Count >= 1)
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            if (UiMgr.Self.PanelAction.Count >= 1)
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);

            //如果用户未持有玩家正在装备的武器，重新装备
            if (!Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].isHave)
            {
                Data.self._savePlayers[Data.self.curPlayerI].weaponI = GetMaxHavaWeapon();
                Data.self.SetSaveData();
            }
        }
        //返回事件函数
        public void Back()
        {
            //隐藏自己
            gameObject.SetActive(false);
            //显示武器选择界面
            if (!UiMgr.Self.CapterPanelTF.gameObject.activeSelf && !UiMgr.Self.gamePanel.gameObject.activeSelf)
                UiMgr.Self.weaponSelectPanel.gameObject.SetActive(true);
        }
        //获取当前最上层的武器
        private int GetMaxHavaWeapon()
        {
            // Scans indices 3 down to 1 and returns the first one owned, with 0 only as the
            // fallback; for example, owning 1 and 2 returns 2.
            for (int i = 3; i > 0; i--)
            {
                if (Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[i].isHave)
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
