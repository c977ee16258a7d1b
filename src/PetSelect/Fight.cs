/*
 * Keeps the fight buttons in step with the selected pet: Update polls MidPetCtl's selected index
 * and that pet's saved level, and refreshes only when one of them changed. An unowned pet shows
 * neither button, and the pet already set to fight shows the marker. Any other owned pet shows the
 * go-to-fight button, which saves it as the fighting pet.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace PetSelect
{
    public class Fight : MonoBehaviour
    {
        public Transform alreadFight;
        public Button GoToFightBtn;
        /// <summary>
        /// Starting at -1 makes the first Update differ from any real index and refresh.
        /// </summary>
        int tempSelectNum = -1;
        int petLevel = -1;
        void Update()
        {
            if (tempSelectNum != UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum || petLevel != Data.self.savePetLevels[UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum])
            {
                reFreshGoToBtn();

            }



        }

        public void GotoFight()
        {
            // Also called by MidPetCtl when it is enabled on an owned pet, and by PetCtlBtn after
            // a summon.
            Data.self.savePetI = UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum;
            Data.self.SetSaveData();
            GoToFightBtn.gameObject.SetActive(false);
            alreadFight.gameObject.SetActive(true);
        }


        void reFreshGoToBtn()
        {
            tempSelectNum = UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum;
            petLevel = Data.self.savePetLevels[tempSelectNum];
            // 等级为0，两者都不显示
            if (Data.self.savePetLevels[UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum] <= 0)
            {
                GoToFightBtn.gameObject.SetActive(false);
                alreadFight.gameObject.SetActive(false);
            }
            //显示前往战斗
            else
            {
                if (Data.self.savePetI == UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum)
                {
                    GoToFightBtn.gameObject.SetActive(false);
                    alreadFight.gameObject.SetActive(true);
                }
                else
                {
                    GoToFightBtn.gameObject.SetActive(true);
                    alreadFight.gameObject.SetActive(false);
                }

            }
        }

    }
}
