/*
 * Shows the current role's equipped weapon twice: slot 0 under WeaponPos[0] for the upgrade panel
 * and slot 1 under WeaponPos[1] for role select. OnEnable builds both. Update then compares the
 * cached role, weapon and level indices with Data and rebuilds when any of them differs. Each
 * rebuild destroys the old instances, spawns new ones, sorts their renderers against the upgrade
 * panel, and switches effects on according to the weapon level.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Weaponupgrade
{
    //在升级界面中显示当前武器的脚本
    public class Weapons : MonoBehaviour
    {
        //在挂载脚本后，请在Inspector中拉入武器预制体！
        //按角色顺序排序！
        [System.Serializable]
        public class RoleWeaponPrefab
        {
            public Transform[] WeaponPrefabs;
        }
        /// <summary>
        /// Indexed first by role (Data.self.curPlayerI), then by weapon index minus one.
        /// </summary>
        public RoleWeaponPrefab[] weaponPrefab;
        //武器位置
        /// <summary>
        /// 0:在武器升级界面中的位置 1：在角色选择中的位置
        /// </summary>
        public Transform[] WeaponPos;
        //存储实例化好的武器
        /// <summary>
        /// 0：在武器升级界面中的武器 1：在角色选择界面中的武器
        /// </summary>
        private Transform[] WeaponsClone = new Transform[2];
        //检测当前实例化的武器
        private int selectRoleNum = -1;
        private int selectWeaponNum = -1;
        private int selectWeaponLevel = -1;
        void OnEnable()
        {
            showWeapon();
        }
        /// <summary>
        /// The role is compared first. The weapon and level reads use the cached role and weapon
        /// indices, so a role change rebuilds before those reads are reached.
        /// </summary>
        void Update()
        {
            //当角色、武器或武器等级变化后，刷新武器以及视觉效果
            if (selectRoleNum != Data.self.curPlayerI || selectWeaponNum != Data.self._savePlayers[selectRoleNum].weaponI ||
                selectWeaponLevel != Data.self._savePlayers[selectRoleNum].saveWeapons[selectWeaponNum].weaponLevel)
            {
                showWeapon();
            }
        }
        private void GetValue()
        {
            selectRoleNum = Data.self.curPlayerI;
            selectWeaponNum = Data.self._savePlayers[selectRoleNum].weaponI;
            selectWeaponLevel = Data.self._savePlayers[selectRoleNum].saveWeapons[selectWeaponNum].weaponLevel;
        }
        private void showWeapon()
        {
            // Caches the indices first, so that the loop and showWeaponEffect read the cached
            // values instead of Data.
            GetValue();
            // Both slots come from the same prefab, WeaponPrefabs[weaponI - 1]; for example,
            // weaponI 2 picks element 1.
            for (int i = 0; i < 2; i++)
            {
                //删除当前实例化出来的构造
                if (WeaponsClone[i])
                {
                    Destroy(WeaponsClone[i].gameObject);
                }
                //实例化构造
                WeaponsClone[i] = Instantiate(weaponPrefab[selectRoleNum].WeaponPrefabs[selectWeaponNum - 1]) as Transform;
                //设置已实例化的构造参数
                WeaponsClone[i].SetParent(WeaponPos[i], false);
                // Includes inactive renderers and uses the upgrade panel's RectTransform for both
                // slots.
                UiDepth.self.SetChangeRendersDepth(UiMgr.Self.weaponupgradePanel.GetComponent<RectTransform>(), WeaponsClone[i].GetComponentsInChildren<Renderer>(true));
                UiMgr.Self.SetParticleUnscaleTime(WeaponsClone[i].gameObject);
            }
            showWeaponEffect();
        }
        private void showWeaponEffect()
        {
            // Clears every effect first so a level change never leaves a higher level's effects
            // on.
            WeaponsClone[0].GetComponent<WeaponEffects>().ShowAllEffects(false);
            WeaponsClone[1].GetComponent<WeaponEffects>().ShowAllEffects(false);
            // Level 1 lights only slot 1's material effects, and level 2 lights the materials on
            // both slots. Level 3 lights slot 0's materials and all of slot 1. Levels 4 and 5 turn
            // on all effects on both slots, and any other level leaves everything off.
            switch (selectWeaponLevel)
            {
                case 1:
                    WeaponsClone[1].GetComponent<WeaponEffects>().ShowMaterialEffects(true);
                    break;
                case 2:
                    WeaponsClone[0].GetComponent<WeaponEffects>().ShowMaterialEffects(true);
                    WeaponsClone[1].GetComponent<WeaponEffects>().ShowMaterialEffects(true);
                    break;
                case 3:
                    WeaponsClone[0].GetComponent<WeaponEffects>().ShowMaterialEffects(true);
                    WeaponsClone[1].GetComponent<WeaponEffects>().ShowAllEffects(true);
                    break;
                case 4:
                    WeaponsClone[0].GetComponent<WeaponEffects>().ShowAllEffects(true);
                    WeaponsClone[1].GetComponent<WeaponEffects>().ShowAllEffects(true);
                    break;
                case 5:
                    WeaponsClone[0].GetComponent<WeaponEffects>().ShowAllEffects(true);
                    WeaponsClone[1].GetComponent<WeaponEffects>().ShowAllEffects(true);
                    break;
            }
        }
    }
}
