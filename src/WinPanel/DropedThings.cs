/*
 * Drop reward display: on enable it rolls each win gain of the current chapter and keeps those
 * that pass a drop check. The kept amounts are added to the saved coin, diamond and pet food
 * totals, then it records the death log and saves. Finally, each type that dropped shows its slot
 * with the count, where slots 0, 1 and 2 hold coin, diamond and pet food.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WinPanel
{
    public class DropedThings : MonoBehaviour
    {
        int selectLevel;
        Transform[] dropedThings = new Transform[3];
        Text[] NumText = new Text[3];
        int[] dropedNum = new int[3];

        void Awake()
        {
            for (int i = 0; i < 3; i++)
            {
                // Expects at least three children in slot order, each with a Text on its second
                // child.
                dropedThings[i] = transform.GetChild(i);
                NumText[i] = dropedThings[i].GetChild(1).GetComponent<Text>();
            }
        }

        void OnEnable()
        {
            selectLevel = Data.self.curChapterI;
            // Starts from fresh zeros on each enable, because only counts above 0 turn a slot on.
            dropedNum = new int[3];
            showGetAward();
        }

        void OnDisable()
        {
            for (int i = 0; i < 3; i++)
            {
                dropedThings[i].gameObject.SetActive(false);
            }
        }

        //随机掉落物品并显示
        void showGetAward()
        {
            int getAwardNum = ChapterMgr.self.mainChapters[selectLevel].winGains.Length;
            ChapterMgr.Chapter chapter = ChapterMgr.self.mainChapters[selectLevel];
            for (int i = 0; i < getAwardNum; i++)
            {
                // The amount is rolled before the drop check, with maxNum excluded as in the
                // integer Random.Range.
                int getNum = Random.Range(chapter.winGains[i].minNum, chapter.winGains[i].maxNum);
                switch (chapter.winGains[i].thingType)
                {
                    case ChapterMgr.Chapter.ThingType.Coin:
                        if (JudgeDropThing(i))
                        {
                            Data.self.saveCoin += getNum;
                            dropedNum[0] = getNum;
                        }
                        break;
                    case ChapterMgr.Chapter.ThingType.Diamond:
                        if (JudgeDropThing(i))
                        {
                            Data.self.saveDiamond += getNum;
                            dropedNum[1] = getNum;
                        }
                        break;
                    case ChapterMgr.Chapter.ThingType.PetFood:
                        if (JudgeDropThing(i))
                        {
                            Data.self.savePetFood += getNum;
                            dropedNum[2] = getNum;
                        }
                        break;
                    default:
                        break;
                }
            }
            // Runs whether or not anything dropped.
            Data.self.SetDeathLog();
            Data.self.SetSaveData();
            for (int i = 0; i < 3; i++)
            {
                if (dropedNum[i] > 0)
                {
                    dropedThings[i].gameObject.SetActive(true);
                    NumText[i].text = dropedNum[i].ToString();
                }
            }
        }

        //计算物品是否掉落
        bool JudgeDropThing(int i)
        {
            // Gives 1 to 99. The normal chance is achiveMultiple times 100: 0.3 gives 30, so 30 of
            // the 99 values drop, and a multiple of 1 or more always drops.
            int num = Random.Range(1, 100);
            // On a first clear, a gain flagged isFirstAchive always drops regardless of the roll.
            if (UiMgr.Self.GameWinPanelTF.IsFirstAchieve && ChapterMgr.self.mainChapters[selectLevel].winGains[i].isFirstAchive)
            {
                return true;
            }
            else if (num <= ChapterMgr.self.mainChapters[selectLevel].winGains[i].achiveMultiple * 100)
            {
                return true;
            }
            return false;
        }
    }
}
