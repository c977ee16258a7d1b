/*
 * Shows one pet of petAvatar at a time and slides petFather so that pet is in view; tempSelectNum
 * is the selection that Fight, PetCtlBtn and PetProperty poll each frame. Left and right wrap
 * around the list, and each display refreshes fighting power and plays the pet's voice clip.
 */
using UnityEngine;
using DG.Tweening;
namespace PetSelect
{
    public class MidPetCtl : MonoBehaviour
    {
        public RectTransform petFather;
        public Transform[] petAvatar;
        public float showMove;
        public float moveTm;
        [System.NonSerialized]
        public int tempSelectNum;
        int petLevel;
        bool IsDoEnable;
        void Awake()
        {
            // The first OnEnable runs before Start, so this flag keeps it from showing a pet;
            // Start shows it instead, and later re-enables show it directly.
            IsDoEnable = false;
        }
        void Start()
        {
            showAvatar(tempSelectNum);
            IsDoEnable = true;
        }
        void OnEnable()
        {
           
            // A negative saved pet index falls back to the first pet.
            tempSelectNum = Data.self.savePetI < 0 ? 0 : (int)Data.self.savePetI;
                    
            if (IsDoEnable)
            {
                showAvatar(tempSelectNum);
            }

            if (Data.self.savePetLevels[tempSelectNum] > 0)
            {
                UiMgr.Self.petSelectPanel.fight.GotoFight();
            }
        }
        void Update()
        {

        }

        public void selectRight()
        {
            petAvatar[tempSelectNum].gameObject.SetActive(false);
            tempSelectNum += 1;
            if (tempSelectNum > petAvatar.Length - 1)
            {
                tempSelectNum = 0;
                // On wrapping to the first pet, petFather is first placed one step beyond it so
                // the tween slides in from that side; selectLeft does the same beyond the last
                // pet.
                petFather.localPosition = new Vector3(-showMove, -110, 0);
            }
            showAvatar(tempSelectNum);


        }
        public void selectLeft()
        {

            petAvatar[tempSelectNum].gameObject.SetActive(false);
            tempSelectNum -= 1;
            if (tempSelectNum < 0)
            {
                tempSelectNum = petAvatar.Length - 1;
                petFather.localPosition = new Vector3(showMove * petAvatar.Length, -110, 0);
            }
            showAvatar(tempSelectNum);

        }
        public void showAvatar(int num)
        {
            tempSelectNum = num;
            hidePetAvatar();
            petAvatar[tempSelectNum].gameObject.SetActive(true);
            // SetUpdate(true) lets the tween run while time is paused.
            petFather.DOLocalMoveX(showMove * tempSelectNum, moveTm).SetUpdate(true);



            UiMgr.Self.setFightingPower();
            Data.self.SetPlaySpeakAC(UiMgr.Self.petAudioClip[num]);

        }

        void hidePetAvatar()
        {

            for (int i = 0; i < petAvatar.Length; i++)
            {
                petAvatar[i].gameObject.SetActive(false);
            }
        }

    }
}
