/*
 * Drives the in-game HUD for a run. It mirrors shared state held on Data.self and Player.self into
 * on-screen controls, skill cooldown fills, combo digits, currency counts and boss health bars,
 * and sends button presses back to Player, Pet, Payment and the teach panel. Awake stores the
 * instance in Self and applies the saved handedness. OnEnable resets per-run state and rebuilds
 * skill sprites and cooldown lists, and Update then polls every frame. Coroutines sequence timed
 * overlays such as the room-clear box reward, typed dialogue and skill unlocks, pausing through
 * TimeScale where the player must not act.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
#pragma warning disable 618
/// <summary>
/// Holds the single active HUD instance in Self; most other members read Data.self and Player.self
/// directly, so both must exist before Update runs.
/// </summary>
public class GamePanel : MonoBehaviour {

    /// <summary>
    /// Indexed by the current player index; SetSkillSprite reads one entry per enable to skin the
    /// three skill buttons.
    /// </summary>
    public PlayerSkillSprite[] playerSkillSprite;
    /// <summary>
    /// Sprite pair for skill buttons 1 and 2 under one weapon.
    /// </summary>
    [Serializable]
    public class WeaponSkillSprite {
        public Sprite FirstSkillSprite;
        public Sprite SecondSkillSprite;
    }

    [Serializable]
    public class PlayerSkillSprite {
        public Sprite DefaultSprite;
        /// <summary>
        /// Indexed by weaponI minus one, because weapon 0 only uses DefaultSprite and has no entry
        /// here.
        /// </summary>
        public WeaponSkillSprite[] weaponSkillSprite;
    }

    public static GamePanel Self;

    /// <summary>
    /// Parallel arrays; ChangeHand walks LeftHand.Length, so RightHand needs at least as many
    /// entries.
    /// </summary>
    public Image[] LeftHand, RightHand;
    public GameObject ComboObj;
    public GameObject ComboNumObj;
    public GameObject ComboObjChild;

    public Transform RunTF, AttackTF, FlyTF, StrongTF, GoNextTF;
    public Transform stopPanel;
    public Transform CarnegeTF;
    public Transform BoxAward, Box, BoxAwardEffect;
    public Transform setStartRunIma, setStartAttackIma;
    public Transform[] BossHP;
    public PlayerRunProgress playerRunProgress;
    public Transform DialogueTF, SkillUnLockTF, petIma, petSkillEffect, BossComeTF;
    public Transform petMaskTF;

    public RectTransform[] dialogheHeadIma;

    public RectTransform leftBtn, rightBtn, SkillIma, joyStick, BossSkillWarning;

    public Transform DropedWeapon, Tip;
    public Text GoldText, JewelText, BoxAwardText, dialogueText, defenCntTxt;
    public Image[] ComboNumImage, skillCDTmImage;
    public Image FlySkillCDImage;
    public Image[] btnSwitchIma;
    public Image beStrongCDTmImage, petSkillCDTmImage, curHpIma, headIma, vipReliveIma;
    public Image[] bossHpIma;
    public RawImage beAttack;

    public Button[] skillBtn;
    public Button defenBtn, petSkillBtn, StopBtn;

    public Sprite[] headSprite, skillImaSprite, petImaSprite, AttackOrJumpIma;

    public AudioClip[] startGameAudioClip;
    public AudioClip startAttackAudioClip;
    /// <summary>
    /// Captured once in initAllComponent so the joystick and the unlock icon can snap back to their
    /// starting places.
    /// </summary>
    private Vector3 initJoystickV3, initSkillImaV3;
    private Animator boxAni;
    [NonSerialized]
    public float Xmove = 960F;
    /// <summary>
    /// bgRefreshPlay holds the seconds left before background volume is restored after a skill
    /// sound; speakRapTm holds the seconds left of the start voice clip.
    /// </summary>
    private float minSkillCD, bgRefreshPlay, speakRapTm;
    /// <summary>
    /// Full cooldown per skill button, paired by index with skillIsInCD (seconds remaining);
    /// getSkillCD rebuilds both with 1 or 3 entries.
    /// </summary>
    private List<float> _skillCD = new List<float>(3);
    public List<float> skillIsInCD = new List<float>(3);
    [NonSerialized]
    public bool isDown;
    private bool isRight, bgAudioPuase, joySticMove;
    public float hideGoNexttm;
    private float petSkillInCd, FlySkillInCd;

    /// <summary>
    /// The Show fields start at -1 so the first refresh differs from any non-negative saved amount
    /// and writes the text; curAttackRoomI counts rooms cleared this run.
    /// </summary>
    private int Combo, CoinShow = -1, DiamondShow = -1, ShieldNumShow = -1, defenCnt, curAttackRoomI;

    public string[] petSkill;

    private int curPlayerI = -1, curWeaponI = -1;

    public bool IsPetSkilllLight;

    private string dialogueString;

    private bool showBeAttack;
    private string BossName;
    private int bossI;

    /// <summary>
    /// One flag per BossHP slot: slot 0 belongs to the first boss name seen, slot 1 to any other
    /// name.
    /// </summary>
    private bool[] isBossHpShow = new bool [2];

    private void Awake() {
        Self = this;
        initAllComponent();
    }

    private void initAllComponent() {
        // The saved flag and the ChangeHand argument are opposite: a false saveIsLeftHand shows
        // the LeftHand images.
        if (!Data.self.saveIsLeftHand) {
            btnSwitchIma[0].gameObject.SetActive(true);
            btnSwitchIma[1].gameObject.SetActive(false);
            ChangeHand(true);
        } else {
            btnSwitchIma[0].gameObject.SetActive(false);
            btnSwitchIma[1].gameObject.SetActive(true);
            ChangeHand(false);
        }
        initSkillImaV3 = SkillIma.position;
        initJoystickV3 = joyStick.anchoredPosition3D;
        boxAni = Box.GetComponent<Animator>();

        // Primes the coin, diamond and shield texts before the first Update.
        refreshCoinDiamond();
    }

    private void ChangeHand(bool isLeft) {
        for (int i = 0; i < LeftHand.Length; i++) {
            LeftHand[i].gameObject.SetActive(isLeft);
            RightHand[i].gameObject.SetActive(!isLeft);
        }
    }

    /// <summary>
    /// Parks the next-room banner off-screen and lays out the controls for the current game mode.
    /// </summary>
    private void reSetAllComponent() {
        GoNextTF.localPosition = new Vector3(-Xmove, 0, 0);
        SetChangeGamePanel(Data.self.curGameMode);
    }

    /// <summary>
    /// Pushes this panel onto the UiPos stack; OnDisable pops the last entry. GetValue must run
    /// before getSkillCD, which reads curPlayerI and curWeaponI.
    /// </summary>
    private void OnEnable () {
        UiMgr.Self.UiPos.Add(LogUiPos.gamePanel);
        GetValue();
        reSetAllComponent();
        curHpIma.fillAmount = 1F;
        SetSkillSprite();
        headIma.sprite = headSprite[Data.self.curPlayerI];
        // Locked skills get disabled buttons; this assumes saveIsSkills is no longer than
        // skillBtn.
        for (int i = 0; i < Data.self.saveIsSkills.Length; i++) {
            skillBtn[i].enabled = Data.self.saveIsSkills[i];
        }
        SkillUnLockTF.gameObject.SetActive(false);
        // A negative pet index means no pet; the button then shows the sprite at the last pet
        // index, the same index setPetSkill passes to the recommend panel.
        if (Data.self.curPetI >= 0) {
            petSkillBtn.GetComponent<Image>().sprite = petImaSprite[Data.self.curPetI];
        } else {
            petSkillBtn.GetComponent<Image>().sprite = petImaSprite[Data.self.savePetLevels.Length - 1];
        }


        speakRapTm = 0;
        for (int i = 0; i < BossHP.Length; i++) {
            BossHP[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < isBossHpShow.Length; i++) {
            isBossHpShow[i] = false;
        }
        playerRunProgress.gameObject.SetActive(Data.self.curChapterMode == ChapterMode.Main);

        Data.self.SetPlayBgAC(UiMgr.Self.gameBgAudioClip);

        setStartRunIma.gameObject.SetActive(false);
        // Zeroes any leftover cooldowns; getSkillCD below clears and rebuilds the list anyway.
        for (int i = 0; i < skillIsInCD.Count; i++) {
            skillIsInCD[i] = 0;
        }
        StopBtn.enabled = true;
        petSkillInCd = 0;
        FlySkillInCd = 0;
        // Clearing this lets the first switch into Attack mode start the pet button countdown
        // again.
        IsPetSkilllLight = false;
        getSkillCD();
        curAttackRoomI = 0;
        BossName = null;
        BoxAward.gameObject.SetActive(false);
    }

    private void GetValue() {
        curPlayerI = Data.self.curPlayerI;
        curWeaponI = (int) Data.self._savePlayers[curPlayerI].weaponI;
    }

    /// <summary>
    /// Hides transient overlays, pops the UiPos entry pushed in OnEnable, and restores normal time
    /// scale in case slow motion was active.
    /// </summary>
    private void OnDisable () {
        vipReliveIma.gameObject.SetActive(false);
        AttackTF.GetComponent<PanelMove>().hideThisTF();
        FlyTF.GetComponent<PanelMove>().hideThisTF();
        petSkillEffect.gameObject.SetActive(false);
        if (UiMgr.Self.UiPos.Count >= 1) {
            UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
        }
        TimeScale.SetNormalTimeScale(1);
    }

    /// <summary>
    /// Weapon 0 shows only button 0. Otherwise weapon w uses sprite pair w-1; for example weaponI 2
    /// reads weaponSkillSprite[1] for buttons 1 and 2.
    /// </summary>
    private void SetSkillSprite() {
        int curP = Data.self.curPlayerI;
        int curW = (int)Data.self._savePlayers[curP].weaponI;
        if (curW == 0) {
            skillBtn[0].GetComponent<Image>().sprite = playerSkillSprite[curP].DefaultSprite;
            skillBtn[1].gameObject.SetActive(false);
            skillBtn[2].gameObject.SetActive(false);
        } else {
            curW--;
            skillBtn[1].gameObject.SetActive(true);
            skillBtn[2].gameObject.SetActive(true);
            skillBtn[0].GetComponent<Image>().sprite = playerSkillSprite[curP].DefaultSprite;
            skillBtn[1].GetComponent<Image>().sprite = playerSkillSprite[curP].weaponSkillSprite[curW].FirstSkillSprite;
            skillBtn[2].GetComponent<Image>().sprite = playerSkillSprite[curP].weaponSkillSprite[curW].SecondSkillSprite;
        }
    }

    /// <summary>
    /// Each mode hides the other two control groups through PanelMove and shows its own; the strong
    /// button appears only in Attack mode.
    /// </summary>
    public void SetChangeGamePanel(GameMode gameMode) {
        switch (gameMode) {
            case GameMode.Run :
                ComboObj.SetActive(false);
                AttackTF.GetComponent<PanelMove>().hideThisTF();
                FlyTF.GetComponent<PanelMove>().hideThisTF();
                RunTF.gameObject.SetActive(true);
                StrongTF.gameObject.SetActive(false);
                break;
            case GameMode.Attack:
                ComboObj.SetActive(false);
                RunTF.GetComponent<PanelMove>().hideThisTF();
                FlyTF.GetComponent<PanelMove>().hideThisTF();
                AttackTF.gameObject.SetActive(true);
                StrongTF.gameObject.SetActive(true);
                // Starts the pet button countdown only once per enable, on the first switch into
                // Attack mode.
                if (!IsPetSkilllLight) {
                    IsPetSkilllLight = true;
                    StartCoroutine(showPetSkillBtn());
                }
                break;
            case GameMode.Fly :
                ComboObj.SetActive(false);
                AttackTF.GetComponent<PanelMove>().hideThisTF();
                RunTF.GetComponent<PanelMove>().hideThisTF();
                FlyTF.gameObject.SetActive(true);
                StrongTF.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// The pet button shows only once at least one chapter is passed; it stays disabled with a full
    /// cooldown fill for 5 scaled seconds, then glows and unlocks.
    /// </summary>
    IEnumerator showPetSkillBtn() {
        petSkillBtn.gameObject.SetActive((int) Data.self.savePassChapterI >= 1);
        petSkillCDTmImage.fillAmount = 1;
        petSkillBtn.enabled = false;
        yield return new WaitForSeconds(5);
        petSkillCDTmImage.fillAmount = 0;
        petSkillEffect.gameObject.SetActive(true);
        petSkillBtn.enabled = true;
    }

    /// <summary>
    /// Called when a room is cleared; the counter is raised first so IsDrop inside showAward sees
    /// the new count, and pausing stays off until the sequence ends.
    /// </summary>
    public void showGoNext() {
        curAttackRoomI++;
        StartCoroutine(showAward());
        StopBtn.enabled = false;
    }

    private IEnumerator showAward() {
        BoxAward.gameObject.SetActive(true);
        // rand spans 0..99 and the integer Range excludes its max, so 30% of rolls (70..99) give
        // 100..149 gold and the rest give 50..99.
        int rand = UnityEngine.Random.Range(0, 100);
        int awrdGold = rand >= 70 ? UnityEngine.Random.Range(100, 150) : UnityEngine.Random.Range(50, 100);
        // The gold is added and saved before any animation plays.
        Data.self.saveCoin += awrdGold;
        Data.self.SetSaveData();
        BoxAwardText.text = awrdGold.ToString();
        yield return new WaitForSeconds(1);
        boxAni.SetTrigger("1");
        BoxAward.FindChild("CoinDrop").gameObject.SetActive(true);
        Data.self.SetPlayEffectAC(boxAwardAudioClip);
        // The drop path waits 1 + 2.5 + 1 seconds after the box opens, the plain path 2.5 seconds;
        // both then run the banner below.
        if (IsDrop()) {
            yield return new WaitForSeconds(1);
            Tip.gameObject.SetActive(true);
            DropedWeapon.gameObject.SetActive(true);
            DropedWeapon.GetComponent<DoScaleMove>().enabled = false;
            DropedWeapon.GetComponent<DoRotate>().enabled = true;
            ShowDropWeapon();
            yield return new WaitForSeconds(2.5F);
            BoxAward.FindChild("CoinDrop").gameObject.SetActive(false);
            Tip.gameObject.SetActive(false);
            DropedWeapon.GetComponent<DoRotate>().enabled = false;
            DropedWeapon.GetComponent<DoScaleMove>().enabled = true;
            yield return new WaitForSeconds(1);
            DropedWeapon.gameObject.SetActive(false);
            BoxAward.gameObject.SetActive(false);
        } else {
            yield return new WaitForSeconds(2.5F);
            BoxAward.FindChild("CoinDrop").gameObject.SetActive(false);
            BoxAward.gameObject.SetActive(false);
        }
        // Banner slides in over 0.5 s, holds, slides out to +Xmove and is re-parked at -Xmove so
        // the next clear starts from the left.
        GoNextTF.DOLocalMoveX(0, 0.5F).SetEase(Ease.InOutQuart);
        yield return new WaitForSeconds(1.5F);
        GoNextTF.DOLocalMoveX(Xmove, 0.5F).OnComplete(()=> {
            GoNextTF.localPosition = new Vector3(-Xmove, 0, 0);
        });
        yield return new WaitForSeconds(0.5f);
        // Hands control back: run mode, player moving, input re-enabled.
        Data.self.curGameMode = GameMode.Run;
        Player.self.SetState(Player.StateEnum.Move);
        Player.self.IsDisControl = false;
        // The run progress bar returns only while attack rooms remain.
        if (curAttackRoomI < playerRunProgress.attackRoomCount) {
            playerRunProgress.gameObject.SetActive(true);
        }
        StopBtn.enabled = true;
    }

    /// <summary>
    /// A weapon can drop only after the last attack room, and only in two fixed cases: chapter 1
    /// with no chapter passed and player 1 lacking weapon 2, or chapter 4 with three chapters
    /// passed and player 0 lacking weapon 2.
    /// </summary>
    private bool IsDrop() {
        if (curAttackRoomI < playerRunProgress.attackRoomCount) {
            return false;
        }
        if (Data.self.curChapterI == 1 && (int) Data.self.savePassChapterI == 0 && !Data.self._savePlayers[1].saveWeapons[2].isTempUse && !Data.self._savePlayers[1].saveWeapons[2].isHave) {
            return true;
        }
        if (Data.self.curChapterI == 4 && (int)Data.self.savePassChapterI == 3 && !Data.self._savePlayers[0].saveWeapons[2].isTempUse && !Data.self._savePlayers[0].saveWeapons[2].isHave) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows the weapon child for the chapter, flags that weapon isTempUse so IsDrop returns false
    /// next time, sets the tip text and saves.
    /// </summary>
    private void ShowDropWeapon() {
        if (Data.self.curChapterI == 1) {
            DropedWeapon.GetChild(0).gameObject.SetActive(true);
            DropedWeapon.GetChild(1).gameObject.SetActive(false);
            Data.self._savePlayers[1].saveWeapons[2].isTempUse = true;
            Tip.GetChild(1).GetComponent<Text>().text = "恭喜获得武器“弧齿雷刀（残）”！";
        }
        if (Data.self.curChapterI == 4) {
            DropedWeapon.GetChild(0).gameObject.SetActive(false);
            DropedWeapon.GetChild(1).gameObject.SetActive(true);
            Data.self._savePlayers[0].saveWeapons[2].isTempUse = true;
            Tip.GetChild(1).GetComponent<Text>().text = "恭喜获得武器“铁鲨银钩（残）”！";
        }
        Data.self.SetSaveData();
    }

    public void showCarnege() {
        StartCoroutine(showCarnegeTF());
    }

    private IEnumerator showCarnegeTF() {
        CarnegeTF.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        CarnegeTF.GetComponent<PanelMove>().hideThisTF();
    }

    /// <summary>
    /// Skips everything until a Player exists. The combo display is redrawn only when the count
    /// changes, and its animator restarts from the first state each time.
    /// </summary>
    private void Update() {
        if (Player.self == null) return;
        if (Combo != Data.self.curComboNum) {
            Combo = Data.self.curComboNum;
            if (Combo < 1) {
                ComboObj.SetActive(false);
                ComboObjChild.SetActive(false);
            } else {
                UiMgr.Self.SetImageNumber(Combo, ComboNumImage, UiMgr.NumSpriteEnum.Red, false);
                ComboObj.SetActive(true);
                ComboObjChild.SetActive(true);
                ComboNumObj.GetComponent<Animator>().Play(0);
            }
        }
        // In Attack mode the touch buttons steer unless keyboard control is on; in other modes the
        // player is pushed right every frame.
        if (Data.self.curGameMode == GameMode.Attack) {
            if (!Player.self.isKeyBoardControl)
                Player.self.SetControlMove(isDown, isRight);
            setSprintDelayTm();
        } else {
            Player.self.SetControlMove(true, true);
        }


        refreshCoinDiamond();
        // The float cast keeps the ratio fractional when the HP values are integers, e.g. 30 of
        // 120 gives 0.25.
        tempFillAmount = Player.self.curHp / (float) Player.self.maxHp;
        if (tempFillAmount != curHpIma.fillAmount)
            curHpIma.fillAmount = tempFillAmount;
        // After a skill sound, the background volume returns to 1 once bgRefreshPlay runs out, and
        // only if music is enabled.
        if (bgAudioPuase) {
            if (bgRefreshPlay > 0) {
                bgRefreshPlay -= Tool.deltaTime;
            } else {
                if (Data.self.saveIsMusic) {
                    Data.self.SetBgAudioVolume(1);
                }
                bgAudioPuase = false;
            }
        }
        speakRAP();
        // While a move button is held the joystick follows the first touch on Android or the mouse
        // elsewhere; on release it goes back to its captured anchored position.
        if (joySticMove) {
            if (Application.platform == RuntimePlatform.Android) {
                joyStick.position = UiMgr.Self.UICamera.ScreenToWorldPoint(Input.GetTouch(0).position);
            } else {
                joyStick.position = UiMgr.Self.UICamera.ScreenToWorldPoint(Input.mousePosition);
            }
        } else {
            joyStick.anchoredPosition3D = initJoystickV3;
        }

        showSkillCD();
    }

    /// <summary>
    /// Compares against the cached values so the texts are rewritten only on change rather than
    /// every frame.
    /// </summary>
    private void refreshCoinDiamond() {
        if (CoinShow != Data.self.saveCoin.GetDecrypted()) {
            CoinShow = Data.self.saveCoin.GetDecrypted();
            GoldText.text = CoinShow.ToString();
        }
        if (DiamondShow != Data.self.saveDiamond.GetDecrypted()) {
            DiamondShow = Data.self.saveDiamond.GetDecrypted();
            JewelText.text = DiamondShow.ToString();
        }
        if (ShieldNumShow != Data.self.saveBeStrongNum.GetDecrypted()) {
            ShieldNumShow = Data.self.saveBeStrongNum.GetDecrypted();
            defenCntTxt.text = ShieldNumShow.ToString();
        }
    }

    public void SetAttack() {
        Player.self.SetControlAttack();
        UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.NormalAttack);
    }

    /// <summary>
    /// Ignored when saveGameTeachI is negative. Handedness swaps which action this button performs;
    /// at teach index 0 it hides the last hint and moves the index to -1.
    /// </summary>
    public void SetRunAttack() {
        if (Data.self.saveGameTeachI < 0) return;
        if (Data.self.saveIsLeftHand) {
            Player.self.SetControlJump();
        } else {
            Player.self.SetControlRunAttack();
        }
        if (Data.self.saveGameTeachI == 0) {
            UiMgr.Self.teachPanel.SetHideLastTeach();
            Data.self.saveGameTeachI--;
        }
    }

    /// <summary>
    /// Mirror of SetRunAttack with the actions swapped. From teach index 1 up it advances the Game
    /// tutorial, below that it hides the last hint.
    /// </summary>
    public void SetRunJump() {
        if (Data.self.saveGameTeachI < 0) return;
        if (!Data.self.saveIsLeftHand) {
            Player.self.SetControlJump();
        } else {
            Player.self.SetControlRunAttack();
        }
        if (Data.self.saveGameTeachI < 1) {
            UiMgr.Self.teachPanel.SetHideLastTeach();
            if (Data.self.saveGameTeachI == 0) {
                Data.self.saveGameTeachI--;
            }
        } else {
            UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Game);
        }
    }

    /// <summary>
    /// Refused while the buff is active, the game is paused, control is disabled, a skill is
    /// playing, or the player is dead or frozen. With no shields left it pauses and asks to buy;
    /// cancel unpauses.
    /// </summary>
    public void setBeStrong() {
        if (Player.self.beStrongTm > 0 || TimeScale.GetCurIsPause() || Player.self.IsDisControl || Player.self.curStateType == Player.StateEnum.Skill ||
            Player.self.curStateType == Player.StateEnum.Dead || Player.self.curDebuffType == DeBuff.Forzen) return;
        if (Data.self.saveBeStrongNum <= 0) {
            TimeScale.SetPause(true);
            UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
            SecondSure.self.setProperty(secondSureType.Shield,new[]{10,5}, ()=> {
                buyBeStrong();
            },()=> {TimeScale.SetPause(false);});
        } else {
            consumeCallBack();
        }
    }

    /// <summary>
    /// A successful purchase adds 10 shields and then spends one at once through consumeCallBack, a
    /// net gain of 9. Both outcomes unpause.
    /// </summary>
    private void buyBeStrong() {
        int sdkId = 9;
        Payment.self.SetBuy(sdkId, () => {
            Data.self.saveBeStrongNum += 10;
            ChargeLog chargeLog = new ChargeLog(sdkId, 0);
            Logment.self.setCharge(chargeLog);
            TimeScale.SetPause(false);
            consumeCallBack();
        }, () => { TimeScale.SetPause(false); });
    }

    /// <summary>
    /// The fill set to 1 is overwritten next frame by showSkillCD from the buff's remaining time.
    /// One shield is taken from the saved stock, the run's usage counter rises, and the result is
    /// saved.
    /// </summary>
    private void consumeCallBack() {
        beStrongCDTmImage.fillAmount = 1;
        Player.self.setBeStrong();
        Data.self.saveBeStrongNum -= 1;
        Data.self.curUseBeStrongNum += 1;
        Data.self.SetSaveData();
    }


    /// <summary>
    /// Dialogue plays only for chapters that have an entry and are not yet passed, and the game
    /// stays paused until it ends. The returned Coroutine lets callers yield on it; otherwise a
    /// no-op coroutine from Tool is returned so callers can yield either way.
    /// </summary>
    public Coroutine setPlayerDialogue(UiMgr.DialogueEnum diaEnum) {
        if (Data.self.curChapterI < UiMgr.Self.PlayerDialogues.Length && (int) Data.self.savePassChapterI < Data.self.curChapterI) {
            TimeScale.SetPause(true);
            dialogueString = string.Empty;
            DialogueTF.gameObject.SetActive(true);
            return StartCoroutine(hideDialogue(diaEnum));
        }
        return Tool.SetCoroutine(this,null,0);
    }

    /// <summary>
    /// Defaults to the start lines, then picks by diaEnum. Waits use unscaled time because the game
    /// is paused.
    /// </summary>
    private IEnumerator hideDialogue(UiMgr.DialogueEnum diaEnum) {
        var lines = UiMgr.Self.PlayerDialogues[Data.self.curChapterI].start;
        switch (diaEnum) {
            case UiMgr.DialogueEnum.StartDia:
                lines = UiMgr.Self.PlayerDialogues[Data.self.curChapterI].start;
                break;
            case UiMgr.DialogueEnum.EndDia:
                lines = UiMgr.Self.PlayerDialogues[Data.self.curChapterI].end;
                break;
            case UiMgr.DialogueEnum.BossDia:
                lines = UiMgr.Self.PlayerDialogues[Data.self.curChapterI].boss;
                break;
        }
        int lineI = 0;
        while (lineI < lines.Length) {
            string diaStr = lines[lineI].word;
            dialogheHeadIma[(int)lines[lineI].speaker].gameObject.SetActive(true);
            // Each pass either types the whole line at 0.05 s per character, or, once the built
            // string matches the line length, holds 0.5 s and moves to the next line. A
            // 20-character line takes about 1 s to type plus the hold.
            if (dialogueString.Length != diaStr.Length) {
                foreach (var s in lines[lineI].word.ToCharArray()) {
                    dialogueString += s;
                    dialogueText.text = dialogueString;
                    float tempTime = Tool.unscaledTime + 0.05F;
                    while (Tool.unscaledTime < tempTime) {
                        yield return null;
                    }
                }
            } else {
                float tempTime = Tool.unscaledTime + 0.5F;
                while (Tool.unscaledTime < tempTime) {
                    yield return null;
                }
                // The last speaker's head stays up through the final hold.
                if (lineI != lines.Length - 1) {
                    dialogheHeadIma[(int)lines[lineI].speaker].gameObject.SetActive(false);
                }
                lineI++;
                dialogueString = string.Empty;
            }
        }
        // Reached after every line is shown; all heads and the dialogue box are hidden and the
        // game unpauses.
        if (lineI >= lines.Length) {
            float tempTime = Tool.unscaledTime + 0.5F;
            while (Tool.unscaledTime < tempTime) {
                yield return null;
            }
            for (int i = 0; i < dialogheHeadIma.Length; i++) {
                dialogheHeadIma[i].gameObject.SetActive(false);
            }
            DialogueTF.gameObject.SetActive(false);
            TimeScale.SetPause(false);
        }
    }
    /// <summary>
    /// Plays the current player's start voice and records its length so continueGame knows whether
    /// to resume it.
    /// </summary>
    public void SetBeginRun() {
        playStartSpeak();
    }

    public AudioClip boxAwardAudioClip;

    private void playStartSpeak() {
        Data.self.SetPlaySpeakAC(startGameAudioClip[Data.self.curPlayerI]);
        speakRapTm = startGameAudioClip[Data.self.curPlayerI].length;
    }

    /// <summary>
    /// Counts the start voice's remaining time down with Tool's frame delta.
    /// </summary>
    private void speakRAP() {
        if (speakRapTm > 0) {
            speakRapTm -= Tool.deltaTime;
        }
    }

    public void StartAttack() {
        StartCoroutine(hideAttackIma());
    }

    /// <summary>
    /// After a 1 s banner, chapter 0 starts the normal-attack tutorial once. Chapter 1, if skill 1
    /// is still locked, flies an icon onto skill button 1 and unlocks skills 1 and 2 when the tween
    /// completes.
    /// </summary>
    private IEnumerator hideAttackIma() {
        setStartAttackIma.gameObject.SetActive(true);
        Data.self.SetPlayEffectAC(startAttackAudioClip);
        CameraMgr.self.shakeScreen();
        yield return new WaitForSeconds(1);
        setStartAttackIma.gameObject.SetActive(false);
        if (Data.self.curChapterI == 0) {
            if (!Data.self.saveIsTeachNormalAttack) {
                Data.self.saveIsTeachNormalAttack = true;
                UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.NormalAttack);
            }
        } else if (Data.self.curChapterI == 1) {
            if (!Data.self.saveIsSkills[1]) {
                SkillUnLockTF.gameObject.SetActive(true);
                SkillIma.GetComponent<Image>().sprite = skillImaSprite[0];
                yield return new WaitForSeconds(1);
                SkillIma.DOMove(skillBtn[1].transform.position, 0.7f).OnComplete(()=> {
                    SkillIma.position = initSkillImaV3;
                    SkillUnLockTF.gameObject.SetActive(false);
                    Data.self.saveIsSkills[1] = true;
                    Data.self.saveIsSkills[2] = true;
                    skillBtn[1].enabled = Data.self.saveIsSkills[1];
                    skillBtn[2].enabled = Data.self.saveIsSkills[2];
                    Data.self.SetPlaySpeakAC(UiMgr.Self.UseSkillAudioClip);
                    UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Skill1);
                });
            }
        }
    }
    public void SetVipRelive() {
        StartCoroutine(hideReliveIma());
    }

    private IEnumerator hideReliveIma() {
        vipReliveIma.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        vipReliveIma.gameObject.SetActive(false);
    }

    /// <summary>
    /// The showBeAttack flag blocks a new flash until the current 0.2 s fade in and 0.2 s fade out
    /// finishes.
    /// </summary>
    public void setBeAttack() {
        if(!showBeAttack) {
            showBeAttack = true;
            beAttack.DOColor(new Color(255, 255, 255, 1), 0.2f).OnComplete(()=> {
                beAttack.DOColor(new Color(255, 255, 255, 0), 0.2f).OnComplete(()=> {
                    showBeAttack = false;
                });
            });
        }
    }

    /// <summary>
    /// The first boss name is latched to slot 0 until OnEnable clears BossName; any other name uses
    /// slot 1. A value of 0 or below hides that bar. For example BossA at 0.5 fills slot 0 halfway,
    /// and BossB then appears in slot 1.
    /// </summary>
    public void setShowBossHp(float bossHpMultiple,string bossName) {
        if (BossName == null) {
            BossName = bossName;
        }
        if (BossName == bossName) {
            bossI = 0;
        } else {
            bossI = 1;
        }
        if (bossHpMultiple <= 0) {
            BossHP[bossI].gameObject.SetActive(false);
            isBossHpShow[bossI] = false;
            return;
        }
        if (!isBossHpShow[bossI]) {
            BossHP[bossI].gameObject.SetActive(true);
            // The run progress bar makes room the first time a boss bar appears.
            playerRunProgress.gameObject.SetActive(false);
            isBossHpShow[bossI] = true;
        }
        bossHpIma[bossI].fillAmount = bossHpMultiple;
    }

    /// <summary>
    /// Ignored while that button is cooling down or a skill is playing. The tutorial check below
    /// still runs when the player refuses the skill.
    /// </summary>
    public void SetReleaseSkills(int i) {
        if (skillIsInCD[i] != 0 || Player.self.curStateType == Player.StateEnum.Skill) return;
        if (Player.self.SetControlSkill(i)) {
            skillIsInCD[i] = _skillCD[i];
            skillCDTmImage[i].fillAmount = 1;
            int curW = (int) Data.self._savePlayers[Data.self.curPlayerI].weaponI;
            int index = 0;
            if (curW <= 0) {
                if (i == 0) {
                    index = 0;
                }
            } else {
                // Button 0 always uses clip 0; with weapon w, buttons 1 and 2 map to i+(w-1)*2.
                // For example w=2 gives clips 3 and 4.
                index = i == 0 ? i : i + (curW - 1) * 2;
            }
            Data.self.SetPlayEffectAC(UiMgr.Self.skillAudios[Data.self.curPlayerI].audioClips[index]);

            // Background volume restoration waits for the skill clip's length.
            bgRefreshPlay = UiMgr.Self.skillAudios[Data.self.curPlayerI].audioClips[index].length;
            bgAudioPuase = true;
        }
        UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Skill1);
    }

    /// <summary>
    /// Clears the glow. Without a pet it opens the recommend panel; otherwise it uses the pet skill
    /// when off cooldown, taking the cooldown from the pet's own skill.
    /// </summary>
    public void setPetSkill() {
        petSkillEffect.gameObject.SetActive(false);
        if (Data.self.curPetI < 0) {
            UiMgr.Self.recommdItemPanel.showRecommdItem(Data.self.savePetLevels.Length - 1);
            return;
        }
        if (petSkillInCd <= 0) {
            petSkillInCd = Pet.self.skill.SkillCd;
            Data.self.SetPlaySpeakAC(UiMgr.Self.petAudioClip[Data.self.curPetI]);
            Pet.self.SetSkill();
        }
    }

    /// <summary>
    /// Pauses while the store purchase runs; success applies the pet and logs the charge with type
    /// 1, and either outcome unpauses.
    /// </summary>
    private void buyPet(int i) {
        TimeScale.SetPause(true);
        int SdkId = UiMgr.Self.petSelectPanel.PetSdkId[i];
        Payment.self.SetBuy(SdkId, () => {
            buyPetBack(i);
            ChargeLog chargeLog = new ChargeLog(SdkId, 1);
            Logment.self.setCharge(chargeLog);
            TimeScale.SetPause(false);
        }, () => { TimeScale.SetPause(false); });
    }

    /// <summary>
    /// Raises the pet's level, selects and saves it, spawns its object, and briefly shows the pet
    /// achievement.
    /// </summary>
    private void buyPetBack(int i) {
        Data.self.savePetLevels[i]++;
        Data.self.savePetI = (ObscuredInt) i;
        Data.self.SetSaveData();
        Data.self.curPetI = i;
        Instantiate(Data.self.pets[Data.self.curPetI].gameObject);
        UiMgr.Self.achievePanel.gameObject.SetActive(true);
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Pet,1,i);
        UiMgr.Self.achievePanel.hideAchieve();
    }

    /// <summary>
    /// Weapon 0 yields one skill; weapon w yields skill 0 plus skills 2w-1 and 2w, e.g. w=2 gives
    /// 0, 3 and 4. Each cooldown is raised to at least minSkillCD, and a matching zero is added to
    /// skillIsInCD.
    /// </summary>
    private void getSkillCD() {
        _skillCD.Clear();
        skillIsInCD.Clear();
        int count = curWeaponI == 0 ? 1 : 3;
        Skill[] skills = new Skill[count];
        skills[0] = Data.self.players[curPlayerI]._Skills[0];
        if (curWeaponI != 0) {
            skills[1] = Data.self.players[curPlayerI]._Skills[2 * curWeaponI - 1];
            skills[2] = Data.self.players[curPlayerI]._Skills[2 * curWeaponI];
        }
        for (int i = 0; i < skills.Length; i++) {
            if (skills[i].SkillCd < minSkillCD) {
                _skillCD.Add(minSkillCD);
            } else {
                _skillCD.Add(skills[i].SkillCd);
            }
            skillIsInCD.Add(0);
        }
    }

    /// <summary>
    /// Scratch value shared by Update and showSkillCD, so it can carry over between sections.
    /// </summary>
    private float tempFillAmount;

    /// <summary>
    /// Counts each cooldown down, clamping at 0, and fills by the remaining share, e.g. 2 s left of
    /// 8 gives 0.25. A disabled (locked) button shows a full fill.
    /// </summary>
    private void showSkillCD() {
        for (int i = 0; i < skillIsInCD.Count; i++) {
            if (skillIsInCD[i] > 0) {
                skillIsInCD[i] -= Tool.deltaTime;
            } else if (skillIsInCD[i] <= 0) {
                skillIsInCD[i] = 0;
            }
            tempFillAmount = skillBtn[i].enabled ? skillIsInCD[i] / _skillCD[i] : 1;
            if (skillCDTmImage[i].fillAmount != tempFillAmount)
                skillCDTmImage[i].fillAmount = tempFillAmount;
        }

        tempFillAmount = Player.self.beStrongTm / Player.self.beStrongBuffTime;
        if (tempFillAmount != beStrongCDTmImage.fillAmount)
            beStrongCDTmImage.fillAmount = tempFillAmount;

        // The pet button is visible only after a passed chapter and only in Attack mode; its fill
        // stays full while the button is disabled.
        if ((int) Data.self.savePassChapterI >= 1) {
            petSkillBtn.gameObject.SetActive(Data.self.curGameMode == GameMode.Attack);
            if (Data.self.curPetI >= 0) {
                if (petSkillInCd > 0) {
                    petSkillInCd -= Tool.deltaTime;
                } else {
                    petSkillInCd = 0;
                }

                if (Pet.self != null) {
                    tempFillAmount = petSkillInCd / Pet.self.skill.SkillCd;
                }
                if (tempFillAmount != petSkillCDTmImage.fillAmount)
                    petSkillCDTmImage.fillAmount = petSkillBtn.enabled ? tempFillAmount : 1;
            }
        }
        if (FlySkillInCd > 0) {
            FlySkillInCd -= Tool.deltaTime;
        } else {
            FlySkillInCd = 0;
        }
        // The fly button's cooldown comes from the player's skill at index 7.
        tempFillAmount = FlySkillInCd / Data.self.players[Data.self.curPlayerI]._Skills[7].SkillCd;
        if (tempFillAmount != FlySkillCDImage.fillAmount)
            FlySkillCDImage.fillAmount = tempFillAmount;
    }

    /// <summary>
    /// Makes every skill button usable at once; the fills catch up on the next showSkillCD.
    /// </summary>
    public void reSetSkillCd() {
        for (int i = 0; i < skillIsInCD.Count; i++) {
            skillIsInCD[i] = 0;
        }
    }

    /// <summary>
    /// Pausing is refused until skill 0 is unlocked and while the player is dead. Background music
    /// is paused and the start voice is stopped.
    /// </summary>
    public void stopGame() {
        if (!Data.self.saveIsSkills[0] || Player.self.curStateType == Player.StateEnum.Dead) return;
        stopPanel.gameObject.SetActive(true);
        TimeScale.SetPause(true);
        Data.self.bgAS.Pause();
        Data.self.speakAS.Stop();
    }


    /// <summary>
    /// The voice clip restarts only if its recorded time had not run out.
    /// </summary>
    public void continueGame() {
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
        stopPanel.gameObject.SetActive(false);
        TimeScale.SetPause(false);
        Data.self.bgAS.Play();
        if (speakRapTm > 0) {
            Data.self.speakAS.Play();
        }
    }

    public void reStartGame() {
        TimeScale.SetPause(false);
        stopPanel.gameObject.SetActive(false);
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
        StartCoroutine(StartReStartGame());
    }

    /// <summary>
    /// Flags game over, hides pooled objects and waits for the chapter to reload, then toggles this
    /// object off and on so OnDisable and OnEnable reset the HUD.
    /// </summary>
    IEnumerator StartReStartGame() {
        Data.self.isGameOver = true;
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();
        yield return ChapterMgr.self.SetLoadMainChapter(Data.self.curChapterI);
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    public void exitGame() {
        TimeScale.SetPause(false);
        stopPanel.gameObject.SetActive(false);
        StartCoroutine(StartGoBackCapter());
        Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
    }

    /// <summary>
    /// Like the restart path, but also logs the death, loads the "Clear" scene through the load
    /// panel, opens role selection and switches to menu music before hiding.
    /// </summary>
    IEnumerator StartGoBackCapter() {
		Data.self.isGameOver = true;
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();
        Data.self.SetDeathLog();
        UiMgr.Self.loadPanel.gameObject.SetActive(true);
        yield return StartCoroutine(UiMgr.Self.loadPanel.StartLoadScene("Clear"));
        UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
        Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The shop opens only after at least one chapter is passed.
    /// </summary>
    public void goShop() {
        if ((int) Data.self.savePassChapterI < 1) {
            return;
        }
        UiMgr.Self.mallCenter.OpenMallPanel(null);
    }

    /// <summary>
    /// Toggles and saves handedness, using the same flag-to-image mapping as initAllComponent.
    /// </summary>
    public void setBtnLeft() {
        if (Data.self.saveIsLeftHand) {
            Data.self.saveIsLeftHand = false;
            Data.self.SetSaveData();
            btnSwitchIma[0].gameObject.SetActive(true);
            btnSwitchIma[1].gameObject.SetActive(false);
            ChangeHand(true);
        } else {
            Data.self.saveIsLeftHand = true;
            Data.self.SetSaveData();
            btnSwitchIma[0].gameObject.SetActive(false);
            btnSwitchIma[1].gameObject.SetActive(true);
            ChangeHand(false);
        }
    }

    /// <summary>
    /// Disabling the opposite button's EventTrigger keeps both directions from being held at once;
    /// the joystick starts following the pointer.
    /// </summary>
    public void LeftDown() {
        isDown = true;
        isRight = false;
        rightBtn.GetComponent<EventTrigger>().enabled = false;
        joySticMove = true;
    }

    public void RightDown() {
        isDown = true;
        isRight = true;
        leftBtn.GetComponent<EventTrigger>().enabled = false;
        joySticMove = true;
    }

    /// <summary>
    /// Releasing sends the stop to Player right away, since Update forwards isDown only in Attack
    /// mode.
    /// </summary>
    public void LeftUp() {
        isDown = false;
        isRight = false;
        rightBtn.GetComponent<EventTrigger>().enabled = true;
        joySticMove = false;
        Player.self.SetControlMove(isDown, isRight);
    }

    public void RightUp() {
        isDown = false;
        isRight = false;
        leftBtn.GetComponent<EventTrigger>().enabled = true;
        joySticMove = false;
        Player.self.SetControlMove(isDown, isRight);
    }

    /// <summary>
    /// Distance travelled along the world z axis from the map start point.
    /// </summary>
    public float GetPlayerRunDistance() {
        return Player.self.myTF.position.z - playerRunProgress.MapStartPointTF.position.z;
    }

    /// <summary>
    /// Drops the time scale to 0.03 and restores it to 1 after a 0.06 delay from Tool.SetCoroutine.
    /// </summary>
    public void SetShowKillBoss() {
        TimeScale.SetNormalTimeScale(0.03F);
        Tool.SetCoroutine(this, () => {
            TimeScale.SetNormalTimeScale(1);
        }, 0.06f);
    }

    public void SetShowBossCome() {
        BossComeTF.gameObject.SetActive(true);
        Tool.SetCoroutine(this, () => {
            BossComeTF.gameObject.SetActive(false);
        }, 1.5f);
    }

    public void showPetMask(bool isShow) {
        petMaskTF.gameObject.SetActive(isShow);
    }

    public void SetShowProgress(bool isRunProgress) {
        playerRunProgress.gameObject.SetActive(isRunProgress);
    }

    private float sprintDelayTm;

    /// <summary>
    /// Double-tap detector: the first call opens a 0.5 s window, and a second call within it
    /// sprints with i and closes the window. The window only counts down in Attack mode.
    /// </summary>
    public void setPlayerSprint(int i) {
        if (sprintDelayTm > 0) {
            Player.self.setSprintState(i);
            sprintDelayTm = 0;
        } else {
            sprintDelayTm = 0.5f;
        }
    }

    private void setSprintDelayTm() {
        if (sprintDelayTm > 0) {
            sprintDelayTm -= Tool.deltaTime;
        } else {
            sprintDelayTm = 0;
        }
    }

    /// <summary>
    /// Used only when FlySkillInCd has run out; the cooldown restarts from skill 7's value.
    /// </summary>
    public void setFlySkill() {
        if (FlySkillInCd <= 0) {
            FlySkillInCd = Data.self.players[Data.self.curPlayerI]._Skills[7].SkillCd;
            Player.self.setFlySkill();
        }
    }

    public void showBossWarning(bool isShow) {
        BossSkillWarning.gameObject.SetActive(isShow);
    }
}
