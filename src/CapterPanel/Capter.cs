/*
 * Drives the chapter-selection strip. Awake wires each chapter button to SelectChapter, and
 * OnEnable paints stars, progress dots and button sprites from the saved pass state. When a new
 * chapter has just been unlocked, Update fills its progress dots one at a time. A coroutine then
 * pops the next chapter button and leaves it pulsing with a light beside it. Selecting a chapter
 * either enters the level directly or goes through the strength, coin and diamond purchase chain,
 * whose payment callbacks retry the spend and then enter the level. The background is realigned to
 * the strip's scroll position every frame.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CapterPanel
{
    /// <summary>
    /// 挂在章节选择面板
    /// </summary>
    public class Capter : MonoBehaviour
    {
        public RectTransform BgRTF;
        /// <summary>
        /// Each child is one chapter with Star, Progress and capBtn children, indexed like
        /// Data.self.saveMissions and ChapterMgr.self.mainChapters.
        /// </summary>
        public RectTransform capterRTF;
        /// <summary>
        /// Carries the ScrollRect whose inertia OnDisable stops.
        /// </summary>
        public RectTransform capterFaRTF; 
        /// <summary>
        /// Light marker that addBtnLight moves next to the chapter button being highlighted.
        /// </summary>
        public Transform capterBtnLight;
        /// <summary>
        /// 需要炫耀的加载进度章节
        /// </summary>
        private Transform ShowProgressTF;
        //需要开启加载章节的按钮
        private Transform ShowChapterBtnTF;
        private Button[] capter;
        public Sprite circle;
        /// <summary>
        /// stars[1] marks an earned star and stars[0] an unearned one.
        /// </summary>
        public Sprite[] stars;
        /// <summary>
        /// capterSprite[1] is used for boss chapters and capterSprite[0] for normal ones.
        /// </summary>
        public Sprite[] capterSprite;
        private Image[] numIma;
        /// <summary>
        /// Index of the next progress dot showProgressBtn fills; OnDisable resets it to zero.
        /// </summary>
        private int showProgressNum;
        //等级时间间隔
        public float showIntervalTime = 0.3f;
        //提示发光的时间间隔
        public float lightIntervalTime = 0.1f;
        /// <summary>
        /// Time.time of the last dot filled, the start of the next showIntervalTime wait.
        /// </summary>
        private float intervalShowTime;
        private bool showProgress;
        private bool showChapBtn;

        private float initBgX;
        private float initCapX;
        /// <summary>
        /// DiamondStrength[0] is the strength granted per purchase and DiamondStrength[1] is its
        /// diamond price, as ConsumeDiamond and BuyStrength use them.
        /// </summary>
        private int[] DiamondStrength = { 10, 20 };
        [System.NonSerialized]
        public int selectLevel;

        public AudioClip ClickAudioClip;
        public float coefficient;

        void Awake()
        {
            capter = new Button[capterRTF.childCount];
            for (int i = 0; i < capter.Length; i++)
            {
                Transform capterChidTF = capterRTF.GetChild(i);
                Button button = capterChidTF.GetComponentInChildren<Button>();
                Transform trf = button.transform.FindChild("Num");
                numIma = new Image[trf.childCount];
                for (int j = 0; j < trf.childCount; j++)
                {
                    numIma[j] = trf.GetChild(j).GetComponent<Image>();
                }
                // Passes the 1-based chapter number and the button's Num digit images to
                // SetImageNumber in red.
                UiMgr.Self.SetImageNumber(i + 1, numIma, UiMgr.NumSpriteEnum.Red);
                capter[i] = button;
                int level = i; //直接使用for循环，会导致此处的i为capter.length，不会按照循环的i值进行传值
                capter[i].onClick.AddListener(() =>
                {
                    SelectChapter(level);
                });
            }
        }

        void Start()
        {
            // These x positions are the baseline that adjustBgPos measures the scroll offset from.
            initBgX = BgRTF.anchoredPosition3D.x;
            initCapX = capterRTF.anchoredPosition3D.x;
        }

        void Update()
        {
            if (showProgress)
            {
                showProgressBtn();
            }
            adjustBgPos();
        }
        /// <summary>
        /// 进度图物体开启时
        /// </summary>
        void OnEnable()
        {
            // Stays hidden until addBtnLight places it on the chapter to highlight.
            capterBtnLight.gameObject.SetActive(false);
            int passChapter = (int)Data.self.savePassChapterI;
            // Every chapter from 0 through the last passed one is shown as unlocked; with
            // savePassChapterI at -1 this loop does nothing.
            for (int i = 0; i <= passChapter; i++)
            {
                Transform starTF = capterRTF.GetChild(i).FindChild("Star");
                Transform progressTF = capterRTF.GetChild(i).FindChild("Progress");
                Transform captButtonTF = capterRTF.GetChild(i).FindChild("capBtn");
                if (progressTF)
                {
                    for (int k = 0; k < progressTF.childCount; k++)
                    {
                        Transform prTF = progressTF.GetChild(k);
                        prTF.GetComponent<Image>().sprite = circle;
                    }
                }
                if (ChapterMgr.self.mainChapters[i].isBoss)
                {
                    captButtonTF.GetComponent<Image>().sprite = capterSprite[1];
                }
                else
                {
                    captButtonTF.GetComponent<Image>().sprite = capterSprite[0];
                }
                captButtonTF.GetComponent<Button>().enabled = true;
                if (captButtonTF.GetComponent<Animator>())
                    captButtonTF.GetComponent<Animator>().enabled = true;
                // Stops any tween still running on this button, such as the pulse addBtnLight
                // starts.
                captButtonTF.DOKill();
                for (int j = 0; j < starTF.childCount; j++)
                {
                    Image star = starTF.GetChild(j).GetComponent<Image>();
                    // The first saveMissions[i] stars are lit; a value of 2 with three star
                    // children lights two and leaves the third empty.
                    if (j < Data.self.saveMissions[i])
                    {
                        star.sprite = stars[1];
                    }
                    else
                    {
                        star.sprite = stars[0];
                    }
                }
            }

            // The chapter after the last passed one is prepared only when such a chapter exists;
            // the last index of saveMissions has no successor.
            if (passChapter >= 0 && passChapter < Data.self.saveMissions.Length - 1)
            {
                Transform progressTF = capterRTF.GetChild(passChapter + 1).FindChild("Progress");
                Transform captButtonTF = capterRTF.GetChild(passChapter + 1).FindChild("capBtn");
                ShowChapterBtnTF = captButtonTF;
                // The animated reveal runs only for a freshly unlocked chapter past the first;
                // clearing and saving saveIsShowNewChapter makes it play once.
                if (Data.self.saveIsShowNewChapter == true && passChapter > 0)
                {
                    ShowProgressTF = progressTF;
                    showProgress = true;
                    intervalShowTime = Time.time;
                    Data.self.saveIsShowNewChapter = false;
                    Data.self.SetSaveData();
                }
                else
                {

                    // Without the animation, the next chapter's dots and button are set at once
                    // and the button is highlighted immediately.
                    for (int j = 0; j < progressTF.childCount; j++)
                    {
                        Transform prTF = progressTF.GetChild(j);
                        prTF.GetComponent<Image>().sprite = circle;
                    }
                    if (ChapterMgr.self.mainChapters[passChapter + 1].isBoss)
                    {
                        captButtonTF.GetComponent<Image>().sprite = capterSprite[1];
                    }
                    else
                    {
                        captButtonTF.GetComponent<Image>().sprite = capterSprite[0];
                    }
                    captButtonTF.GetComponent<Button>().enabled = true;
                    addBtnLight();
                }
            }
            //新手引导

            if (UiMgr.Self.teachPanel.isTeaching)
            {
                // During the tutorial, opening this panel plays the click clip and passes
                // SecondCapter to SetCheckAndNextTeach.
                Data.self.SetPlaySpeakAC(ClickAudioClip);
                UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
            }
        }
        /// <summary>
        /// 添加按钮的光圈
        /// </summary>
        private void addBtnLight()
        {
            if (ShowChapterBtnTF.GetComponent<Animator>())
                ShowChapterBtnTF.GetComponent<Animator>().enabled = false;
            // Pulses between normal size and 1.2 times, each half-cycle lasting six
            // lightIntervalTime (0.6 s at the default), until OnDisable kills it.
            ShowChapterBtnTF.DOScale(Vector3.one * 1.2f, lightIntervalTime * 6).SetLoops(-1, LoopType.Yoyo);
            ShowChapterBtnTF.GetComponent<Button>().enabled = true;
            capterBtnLight.gameObject.SetActive(true);
            // The light moves under the button's parent at the button's sibling index, so the
            // button is drawn after it, and is offset -60 on z.
            capterBtnLight.SetParent(ShowChapterBtnTF.parent, false);
            capterBtnLight.SetSiblingIndex(ShowChapterBtnTF.GetSiblingIndex());
            capterBtnLight.localPosition = ShowChapterBtnTF.localPosition + new Vector3(0, 0, -60);
        }
        private void showProgressBtn()
        {
            // Called from Update while showProgress is set: each time showIntervalTime has passed
            // since the last step, one more dot is filled and popped; with three dots and 0.3 s
            // they fill at about 0.3, 0.6 and 0.9 s.
            if (showProgressNum < ShowProgressTF.childCount)
            {
                if (Time.time > intervalShowTime + showIntervalTime)
                {
                    ShowProgressTF.GetChild(showProgressNum).GetComponent<Image>().sprite = circle;
                    // Two yoyo loops scale the dot to 1.5 and back, taking 2 × lightIntervalTime.
                    ShowProgressTF.GetChild(showProgressNum).transform.DOScale(Vector3.one * 1.5f, lightIntervalTime).SetLoops(2, LoopType.Yoyo);
                    showProgressNum++;
                    intervalShowTime = Time.time;
                }
            }
            else
            {
                // Cleared before starting the coroutine so the next frame's Update does not start
                // it again.
                showProgress = false;
                StartCoroutine(showChapterBtn());
            }
        }

        IEnumerator showChapterBtn()
        {
            // Waits one dot interval after the last dot, then pops the next chapter's button,
            // using the same savePassChapterI + 1 index that OnEnable chose.
            yield return new WaitForSeconds(showIntervalTime);
            if (ChapterMgr.self.mainChapters[(int)Data.self.savePassChapterI + 1].isBoss)
            {
                ShowChapterBtnTF.GetComponent<Image>().sprite = capterSprite[1];
            }
            else
            {
                ShowChapterBtnTF.GetComponent<Image>().sprite = capterSprite[0];
            }
            if (ShowChapterBtnTF.GetComponent<Animator>())
                ShowChapterBtnTF.GetComponent<Animator>().enabled = false;
            ShowChapterBtnTF.DOScale(Vector3.one * 1.5f, lightIntervalTime).SetLoops(2, LoopType.Yoyo);
            // Lets the two-loop pop finish before addBtnLight starts the endless pulse on the same
            // transform.
            yield return new WaitForSeconds(lightIntervalTime * 2);
            addBtnLight();
        }

        private void adjustBgPos()
        {
            // Visible width in canvas units, taking the canvas as 540 units high; 1920×1080 gives
            // 960.
            float showCapWidth = (Screen.width / ((float)Screen.height)) * 540;
            // Fraction of the strip's scrollable width already scrolled, negative when scrolled
            // left; a 3000-wide strip moved 1020 left of initCapX gives -0.5.
            float capterMoveScale = (capterRTF.anchoredPosition.x - initCapX) / (capterRTF.sizeDelta.x - showCapWidth);
            // The background moves the same fraction of its own scrollable width; a 1960-wide
            // background with initBgX 0 gives -500 for that example.
            float bgMoveDis = initBgX + (BgRTF.sizeDelta.x - showCapWidth) * capterMoveScale;
            //优化：当章节超过某个章节的时候，设置背景固定
            if (bgMoveDis < 0)
                if (bgMoveDis > -(BgRTF.sizeDelta.x - showCapWidth))
                {
                    // Applied only while strictly between 0 and minus its scrollable width, scaled
                    // by coefficient; outside that range the background keeps its last position.
                    BgRTF.anchoredPosition3D = new Vector2(bgMoveDis * coefficient, BgRTF.anchoredPosition.y);
                }
        }
        //跳转到选择关卡界面
        public void goSelectChapter()
        {
            // Scrolls to the next unplayed chapter, or to the last chapter when all are passed;
            // with 10 chapters and savePassChapterI 9 the target is 9.
            UiMgr.Self.CapterPanelTF.gameObject.SetActive(true);
            if ((int)Data.self.savePassChapterI + 1 < Data.self.saveMissions.Length)
            {
                adjustCapterRTFPosition((int)Data.self.savePassChapterI + 1);
            }
            else
            {
                adjustCapterRTFPosition(Data.self.saveMissions.Length - 1);
            }
        }
        //跳转(直接跳转)至boss关卡界面
        public void goBossChapter()
        {
            UiMgr.Self.CapterPanelTF.gameObject.SetActive(true);
            int index = (int)Data.self.savePassChapterI;
            // Starts from the next chapter, clamped to the last index, and walks back to the
            // nearest boss; with savePassChapterI 4 and bosses at 2 and 6 it checks 5, 4, 3, 2 and
            // picks 2. If no boss is found, index keeps savePassChapterI.
            int passWithBossI = (index + 1 < Data.self.saveMissions.Length) ? (index + 1) : (Data.self.saveMissions.Length - 1);

            for (int i = passWithBossI; i >= 0; i--)
            {
                if (ChapterMgr.self.mainChapters[i].isBoss)
                {
                    index = i;
                    break;
                }
            }
            adjustCapterRTFPosition(index);
            SelectChapter(index);
        }

        private void adjustCapterRTFPosition(int chapterI)
        {
            // Chapters 0 and 1 leave the strip where it is.
            if (chapterI < 2)
            {
                return;
            }
            else
            {
                // Centres the chapter horizontally: its screen offset from mid-screen is converted
                // to canvas units by 540 / Screen.height, so at 1080 pixels high a button 540
                // pixels right of centre shifts the strip 270 units left. The shift adds to the
                // current position.
                Vector3 capSP = UiMgr.Self.UICamera.WorldToScreenPoint(capter[chapterI].transform.position);
                float distance = capSP.x - Screen.width * 0.5f;
                float centerDis = (540f / Screen.height) * distance;
                capterRTF.anchoredPosition3D += Vector3.left * centerDis;
                // Realigns the background at once instead of waiting for the next Update.
                adjustBgPos();
            }
        }
        //选择章节
        public void SelectChapter(int level)
        {
            selectLevel = level;
            // Before the first chapter is passed (savePassChapterI below 1), any selected chapter
            // is entered directly, with no strength or coin cost and no click sound.
            if ((int)Data.self.savePassChapterI < 0)
            {
                goIntoLevel();
            }
            else if ((int)Data.self.savePassChapterI < 1)
            {
                goIntoLevel();
            }
            else
            {
                selectLevel = level;
                if (!SetCheckDataUpdate(selectLevel))
                {
                    //判断是否是boss关卡
                    if (ChapterMgr.self.mainChapters[selectLevel].isBoss)
                    {
                        //如果是boss关，则弹出判断当前boss是否已经通关的界面
                        UiMgr.Self.CapterPanelTF.bossChapter.OpenBossPanel(selectLevel);
                    }
                    else
                    {
                        enterNormalChapter();
                    }
                }
                // The click sound plays only on this branch, after any boss panel or purchase
                // prompt has been opened.
                Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
            }

        }

        private void enterNormalChapter()
        {
            // A normal chapter costs no coins and one strength.
            CapterInWithStrength(0, 1);
        }

        private void goIntoLevel()
        {
            // Hides both the chapter and boss panels, then enters selectLevel, which callers set
            // first.
            UiMgr.Self.CapterPanelTF.gameObject.SetActive(false);
            UiMgr.Self.CapterPanelTF.bossChapter.gameObject.SetActive(false);
            UiMgr.Self.goIntoLevel(selectLevel);

        }

        public void CapterInWithStrength(int CoinNum, int StrengthNum)
        {
            // In ConsumeCoinStrength, a SetUseStrength result of 0 means the spend went through
            // and the level has been entered.
            if (ConsumeCoinStrength(CoinNum, StrengthNum))
            {
                return;
            }
            else
            {
                //判断是否足够购买当前需求的体力
                if (Data.self.SetUseStrength(CoinNum, StrengthNum) == 2)
                {
                    // A result of 2 opens a confirmation that offers DiamondStrength; confirming
                    // runs BuyStrength.
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    UiMgr.Self.secondSurePanel.setProperty(secondSureType.Strength, DiamondStrength, () =>
                    {
                        BuyStrength(CoinNum, StrengthNum);
                    });

                }
                else if (Data.self.SetUseStrength(CoinNum, StrengthNum) == 1)
                {
                    //金币不足的情况
                    int sdkId = UiMgr.Self.mallCenter.commonGoods.GetCoinSdkId(CoinNum - (int)Data.self.saveCoin);
                    // A result of 1 opens a coin purchase: the pack id is looked up from the coin
                    // shortfall (CoinNum minus saveCoin) and its price is shown; confirming runs
                    // CoinBuy.
                    UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                    SecondSure.self.setProperty(secondSureType.Gold, UiMgr.Self.mallCenter.commonGoods.GetPriceOfGoods(sdkId), () =>
                    {
                        CoinBuy(sdkId, CoinNum, StrengthNum);
                    });
                }
            }
        }

        private void BuyStrength(int CoinNum, int StrengthNum)
        {
            // Tries to pay DiamondStrength[1] diamonds; only when that fails is a diamond pack
            // offered, sized for the shortfall, e.g. 20 − 5 = 15 with 5 diamonds held.
            if (!ConsumeDiamond(DiamondStrength[1], CoinNum, StrengthNum))
            {
                UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                UiMgr.Self.secondSurePanel.setProperty(secondSureType.Diamond, UiMgr.Self.mallCenter.commonGoods.
                    GetPriceOfGoods(UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(DiamondStrength[1] - (int)Data.self.saveDiamond)), () =>
                     {
                         DiamonBuy(CoinNum, StrengthNum);
                     });
            }

        }

        private void DiamonBuy(int CoinNum, int StrengthNum)
        {
            int sdkId = UiMgr.Self.mallCenter.commonGoods.GetDiamondSdkId(DiamondStrength[1] - (int)Data.self.saveDiamond);
            // Runs only once the payment callback fires: the purchase is credited and logged, then
            // ConsumeDiamond retries the diamond spend, which in turn retries the strength spend
            // and level entry.
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);

                ChargeLog log = new ChargeLog(sdkId);
                Logment.self.setCharge(log);

                ConsumeDiamond(DiamondStrength[1], CoinNum, StrengthNum);
            });

        }
        //钻石购买
        /// <summary>
        /// 通过钻石购买体力并扣除相应额度钻石
        /// </summary>
        /// <param name="DiamondNum"></param>
        /// <param name="CoinNum"></param>
        /// <param name="StrengthNum"></param>
        /// <returns></returns>
        private bool ConsumeDiamond(int DiamondNum, int CoinNum, int StrengthNum)
        {

            // On success, strength rises by DiamondStrength[0] and is capped at 20, or 40 with
            // saveIsVip3; for a non-VIP player, 15 + 10 becomes 20.
            if (Data.self.SetUseDiamond(DiamondNum))
            {
                int maxStrength = (bool)Data.self.saveIsVip3 == false ? 20 : 40;

                Data.self.saveStrength += DiamondStrength[0]; //关卡界面增加体力数值
                Data.self.saveStrength = (int)Data.self.saveStrength < maxStrength ? (int)Data.self.saveStrength : maxStrength; //且小于20或40
                Data.self.SetSaveData(); //保存当前钻石数值和体力数值

                //购买体力之后判断是否需要体力其他方式购买的体力时否足够，不足则提示金币
                int itemID = 34;
                int consumeItemNum = 1;
                int costNum = DiamondNum;
                int startType = 1;
                int endId = 34;
                int endNum = 1;
                ConsumeLog log = new ConsumeLog(itemID, consumeItemNum, costNum, startType, endId, endNum);
                Logment.self.setConsumeLog(log);

                // Returns true once the diamonds are spent, even if this follow-up strength spend
                // does not succeed.
                ConsumeCoinStrength(CoinNum, StrengthNum);
                return true;
            }
            else
            {
                return false;
            }

        }
        //金币购买
        /// <summary>
        /// 消费金币和体力
        /// </summary>
        /// <param name="CoinNum"></param>
        /// <param name="StrengthNum"></param>
        /// <returns></returns>
        private bool ConsumeCoinStrength(int CoinNum, int StrengthNum)
        {

            // Only a result of 0 counts as success; any other result returns false and leaves the
            // caller to handle it.
            if (Data.self.SetUseStrength(CoinNum, StrengthNum) == 0)
            {
                // Coin spend is logged only when coins were part of the cost, so a strength-only
                // entry writes no log.
                if (CoinNum != 0)
                {
                    int itemID = 31;
                    int consumeItemNum = 2;
                    int costNum = CoinNum;
                    int startType = 1;
                    int endId = 31;
                    int endNum = 1;
                    ConsumeLog log = new ConsumeLog(itemID, consumeItemNum, costNum, startType, endId, endNum);
                    Logment.self.setConsumeLog(log);
                }

                // Saved before the level is entered.
                Data.self.SetSaveData();

                goIntoLevel();
                return true;
            }

            return false;
        }

        private void CoinBuy(int sdkId, int CoinNum, int StrengthNum)
        {
            // After payment the coins are credited and the charge is logged, then the original
            // coin and strength spend is retried.
            Payment.self.SetBuy(sdkId, () =>
            {
                UiMgr.Self.mallCenter.commonGoods.CoinDiamondBuyBack(sdkId);

                ChargeLog log = new ChargeLog(sdkId);
                Logment.self.setCharge(log);

                ConsumeCoinStrength(CoinNum, StrengthNum);
            });

        }

        /// <summary>
        /// 判断是否需要数据更新
        /// </summary>
        /// <param name="chapterLevel"></param>
        /// <returns></returns>
        bool SetCheckDataUpdate(int chapterLevel)
        {
            return false;

        }

        private void SetToDataUpdate()
        {
            UiMgr.Self.CapterPanelTF.showProgress.DataUpdate();
        }

        void OnDisable()
        {
            // Resets the reveal so a later enable starts from the first dot.
            showProgress = false;
            showProgressNum = 0;
            capterFaRTF.GetComponent<ScrollRect>().StopMovement();
            if (ShowChapterBtnTF)
            {
                // Restores the highlighted button's size and stops its pulse so neither carries
                // over.
                ShowChapterBtnTF.localScale = Vector3.one;
                ShowChapterBtnTF.DOKill();
            }
        }
    }
}
