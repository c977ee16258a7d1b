/*
 * Victory chest reward: each enable rolls the current chapter's win gains, shows the coin, diamond
 * and pet food amounts, adds them to the saved totals and saves at once. A coroutine then waits
 * one second before it fires the chest animation trigger, turns on the award effect and plays the
 * award sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace WinPanel
{
    public class Box : MonoBehaviour
    {
        public Transform BoxTF;
        public Transform BoxAwardEffect;
        public Transform getCoinTF;
        public Transform getDiamondTF;
        public Transform getFeatherTF;
        public Transform getPetFoodTF;

        public AudioClip boxAwardAudioClip;

        public Text getCoinText;
        public Text getDiamondText;
        public Text getFeatherText;
        public Text getPetFoodText;

        private int winGetCoin;
        private int winGetDiamond;
        private int winGetPetFood;

        private Animator boxAni;

        void Awake()
        {
            // Cached once here, so BoxTF must carry an Animator.
            boxAni = BoxTF.GetComponent<Animator>();
        }

        void OnEnable()
        {
            showVectoryAward();
        }

        void showVectoryAward()
        {
            StartCoroutine(showLastAward());
        }

        IEnumerator showLastAward()
        {
            showGetAward();
            // Rewards are already saved before this wait, so disabling during it does not lose
            // them.
            yield return new WaitForSeconds(1);
            boxAni.SetTrigger("1");
            BoxAwardEffect.gameObject.SetActive(true);
            Data.self.SetPlayEffectAC(boxAwardAudioClip);
            yield return new WaitForSeconds(2.5f);
        }

        //随机获取物品
        void showGetAward()
        {
            // Reset on every roll so types absent from this chapter stay 0 and their slots stay
            // hidden.
            winGetCoin = 0;
            winGetDiamond = 0;
            winGetPetFood = 0;
            int curChapterI = Data.self.curChapterI;
            int getAwardNum = ChapterMgr.self.mainChapters[curChapterI].winGains.Length;
            ChapterMgr.Chapter chapter = ChapterMgr.self.mainChapters[curChapterI];
            for (int i = 0; i < getAwardNum; i++)
            {
                // The integer Random.Range excludes maxNum; for example, minNum 10 and maxNum 20
                // gives 10 to 19.
                int getNum = Random.Range(chapter.winGains[i].minNum, chapter.winGains[i].maxNum);
                switch (chapter.winGains[i].thingType)
                {
                    case ChapterMgr.Chapter.ThingType.Coin:
                        // Assigned, not added: if a chapter lists a type twice, the later roll
                        // replaces the earlier one for both the display and the saved total.
                        winGetCoin = getNum;
                        getCoinText.text = winGetCoin.ToString();
                        break;
                    case ChapterMgr.Chapter.ThingType.Diamond:
                        winGetDiamond = getNum;
                        getDiamondText.text = winGetDiamond.ToString();
                        break;
                    case ChapterMgr.Chapter.ThingType.PetFood:
                        winGetPetFood = getNum;
                        getPetFoodText.text = winGetPetFood.ToString();
                        break;
                    default:
                        break;
                }
            }
            getCoinTF.gameObject.SetActive(winGetCoin > 0);
            getDiamondTF.gameObject.SetActive(winGetDiamond > 0);
            getPetFoodTF.gameObject.SetActive(winGetPetFood > 0);
            Data.self.saveCoin += winGetCoin;
            Data.self.saveDiamond += winGetDiamond;
            Data.self.savePetFood += winGetPetFood;
            Data.self.SetSaveData();
        }

        void OnDisable()
        {
            gameObject.SetActive(false);
            // Turning the effect off here means the next enable shows it again only after the
            // one-second wait.
            BoxAwardEffect.gameObject.SetActive(false);
        }
    }
}
