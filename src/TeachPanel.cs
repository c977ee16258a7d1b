/*
 * Runs step-by-step tutorials: each TeachEnum picks one inspector-filled TeachStage array, and the
 * panel shows one stage at a time. Showing a stage moves that stage's UI transforms under the
 * panel, tweens a hand pointer to the first of them, places the explanation text and can pause
 * time. SetStartTeach starts or restarts a sequence. SetCheckAndNextTeach moves on when the
 * matching enum reports a step done. SetHideTeach puts the moved transforms back under their
 * original parents and in their original sibling order. curTeachStages, curStageI, curTeachEnum
 * and isTeaching are the shared state, and the panel turns itself off once the index passes the
 * end of the array.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TeachPanel : MonoBehaviour
{

    public RectTransform BgRTF;
    public RectTransform HandParentRTF;
    public RectTransform HandRTF;
    /// <summary>
    /// Only one of these two hand animations is enabled per stage. Click stages enable the scale
    /// pulse and Drag stages enable the rect movement.
    /// </summary>
    public DoScale handDoScale;
    public DoMoveRect handDoMoveRect;
    public Text explainText;
    /// <summary>
    /// 整个游戏的教程
    /// </summary>
    public TeachStage[] gameTeachStages;
    /// <summary>
    /// 普通攻击的教程
    /// </summary>
    public TeachStage[] AttackTeachStages;
    /// <summary>
    /// 技能1的教程
    /// </summary>
    public TeachStage[] skill1TeachStages;
    /// <summary>
    /// 宠物的教程
    /// </summary>
    public TeachStage[] petTeachStages;
    /// <summary>
    /// 第一关的教程
    /// </summary>
    public TeachStage[] startTeachStages;
    /// <summary>
    /// 玩家升级的教程
    /// </summary>
    public TeachStage[] playerUpTeachStages;
    /// <summary>
    /// 武器升级教程
    /// </summary>
    public TeachStage[] weaponUpTeachStages;
    /// <summary>
    /// 第二关教程
    /// </summary>
    public TeachStage[] secondCapterTeachStages;
    /// <summary>
    /// 武器免费预览教程
    /// </summary>
    public TeachStage[] WeaponFreeAdvanceTeachStages;
    /// <summary>
    /// 羽翼体验教程
    /// </summary>
    public TeachStage[] WingExperienceTeachStages;
    /// <summary>
    /// 死亡教程
    /// </summary>
    public TeachStage[] DeadTeachStages;

    /// <summary>
    /// Set by SetStartTeach. SetCheckAndNextTeach and SetHideLastTeach index into it, so they
    /// depend on SetStartTeach having run first.
    /// </summary>
    private TeachStage[] curTeachStages;
    public Transform explainTF;

    /// <summary>
    /// Index of the stage now shown in curTeachStages. NonSerialized keeps it out of the saved
    /// inspector data, so it always starts at 0.
    /// </summary>
    [NonSerialized]public int curStageI;
    [NonSerialized]public TeachEnum curTeachEnum;
    [NonSerialized]
	public bool isTeaching;
    /// <summary>
    /// Cached panel transform. While a stage is shown, its targets are reparented under it.
    /// </summary>
    private Transform thisTF;
    /// <summary>
    /// 手初始化的位置
    /// </summary>
    private Vector3 initHandTFV3;

    void Awake()
    {
        thisTF = transform;
        // Captured once in Awake. Every stage restarts the hand from this world position before
        // tweening it to the stage's first target.
        initHandTFV3 = HandParentRTF.position;
    }

    void OnEnable()
    {
        // The hand stays hidden until SetShowCurTeach reaches a stage with at least one move.
        HandParentRTF.gameObject.SetActive(false);
    }

    /// <summary>
    /// 发送教程,可以连续不断发送相同枚举教程
    /// </summary>
    public void SetStartTeach(TeachEnum teachEnum)
    {
        // A running tutorial is restarted from stage 0 when the same enum is sent again, after the
        // stage it shows is hidden, while a different enum is ignored until the current one finishes.
        if (isTeaching)
        {
            if (curTeachEnum == teachEnum)
            {
                // The enum matches, so curTeachStages is still the same array. The old stage's
                // transforms are returned and any pause it set is lifted before the restart.
                SetHideTeach(curTeachStages[curStageI]);
                curStageI = 0;
            }
            else
                return;
        }
        else
        {
            curTeachEnum = teachEnum;
            curStageI = 0;
            isTeaching = true;
        }

        switch (teachEnum)
        {
            case TeachEnum.Game:
                curTeachStages = gameTeachStages;
                break;
            case TeachEnum.NormalAttack:
                curTeachStages = AttackTeachStages;
                break;
            case TeachEnum.Skill1:
                curTeachStages = skill1TeachStages;
                break;
            case TeachEnum.Pet:
                curTeachStages = petTeachStages;
                break;
            case TeachEnum.Start:
                curTeachStages = startTeachStages;
                break;
            case TeachEnum.PlayerUp:
                curTeachStages = playerUpTeachStages;
                break;
            case TeachEnum.WeaponUp:
                curTeachStages = weaponUpTeachStages;
                break;
            case TeachEnum.SecondCapter:
                curTeachStages = secondCapterTeachStages;
                break;
            case TeachEnum.WeaponFreeAdvance:
                curTeachStages = WeaponFreeAdvanceTeachStages;
                break;
            case TeachEnum.WingExperience:
                curTeachStages=WingExperienceTeachStages;
                break;
            case TeachEnum.Dead:
                curTeachStages = DeadTeachStages;
                break;
            default:return;
        }

        //显示当前教程
        if (curStageI < curTeachStages.Length)
        {
            gameObject.SetActive(true);
            SetShowCurTeach(curTeachStages[curStageI]);
        }
        else
        {
            // An empty stage array ends the tutorial at once: 0 < 0 is false, so nothing is shown.
            isTeaching = false;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 如果完成当前教程，则发送教程
    /// </summary>
    public void SetCheckAndNextTeach(TeachEnum teachEnum)
    {
        if (isTeaching)
        {
            if (teachEnum != curTeachEnum)
                return;

            // The index is raised before hiding, so curStageI - 1 names the stage just finished.
            // Example with 3 stages at index 2: the index becomes 3, stage 2 is hidden, and 3 < 3
            // fails, so the tutorial ends.
            curStageI++;
        }
        else
        {
            return;
        }

        //隐藏当前阶段的移动UI
        SetHideTeach(curTeachStages[curStageI - 1]);
        if (curStageI < curTeachStages.Length)
        {
            gameObject.SetActive(true);
            SetShowCurTeach(curTeachStages[curStageI]);
        }
        else
        {
            isTeaching = false;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the current stage and the panel but leaves isTeaching and curStageI untouched.
    /// </summary>
    public void SetHideLastTeach()
    {
        SetHideTeach(curTeachStages[curStageI]);
        gameObject.SetActive(false);
    }

    void SetHideTeach(TeachStage teachStage)
    {
        // Each move is parented back to OriginalParentTF with its scale reset to one. It is then
        // placed right after OriginalTopTF, or first among its siblings when OriginalTopTF is
        // null.
        for (int i = 0; i < teachStage._teachMoves.Length; i++)
        {
			teachStage._teachMoves[i].TeachTF.SetParent(teachStage._teachMoves[i].OriginalParentTF);
			teachStage._teachMoves[i].TeachTF.localScale=Vector3.one;
            if (teachStage._teachMoves[i].OriginalTopTF==null)
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(0);
            else
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(teachStage._teachMoves[i].OriginalTopTF.GetSiblingIndex() + 1);
        }

        //判断本次是否暂停
        if (teachStage.isPause)
        {
            // Unpauses only when this stage paused, mirroring the pause in SetShowCurTeach.
            TimeScale.SetPause(false);
        }
    }
    void SetShowCurTeach(TeachStage teachStage)
    {
        for (int i = 0; i < teachStage._teachMoves.Length; i++)
        {
            // SetParent keeps the world position by default, so the target stays where it was on
            // screen. It now draws as part of the panel.
            teachStage._teachMoves[i].TeachTF.SetParent(thisTF);
            if (i == 0)
            {
                // The target's x and y are used with the hand's own z. SetUpdate(true) runs the
                // 0.3 s tween on unscaled time, so it still moves when the stage pauses the game.
                var tempV3 = teachStage._teachMoves[i].TeachTF.position;
                tempV3.z = HandParentRTF.position.z;
                HandParentRTF.position = initHandTFV3;
                HandParentRTF.DOMove(tempV3, 0.3f).SetUpdate(true);
                HandParentRTF.gameObject.SetActive(true);
            }

            // Sibling order inside the panel: first child when TargetTopTF is null, otherwise
            // directly after TargetTopTF.
            if (teachStage._teachMoves[i].TargetTopTF == null)
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(0);
            else
                teachStage._teachMoves[i].TeachTF.SetSiblingIndex(teachStage._teachMoves[i].TargetTopTF.GetSiblingIndex() + 1);
        }
        //显示详细信息
        explainText.text = teachStage.ExplainString;
        // Local y offsets of 150, -50 and -220 place the explanation at the top, middle or bottom
        // of the panel.
        switch (teachStage._explainEnum)
        {
		case ExplainEnum.Top://头部
            explainTF.localPosition = new Vector3(0,150,0);
                break;
		case ExplainEnum.Middle://中部
            explainTF.localPosition = new Vector3(0,-50,0);
                break;
            case ExplainEnum.Bottom:
            explainTF.localPosition=new Vector3(0,-220,0);
                break;
		}
        //设置手的点击或拖动方式
        switch (teachStage._handEnum)
        {
            // Click sets a fixed local offset on the hand. Drag instead scales the hand's parent
            // to 0.65.
            case HandEnum.Click:
                HandRTF.localPosition = new Vector3(20,-53,0);
                handDoScale.enabled = true;
                handDoMoveRect.enabled = false;
                break;
            case HandEnum.Drag:
                HandParentRTF.localScale = new Vector3(0.65f, 0.65f, 1f);
                handDoScale.enabled = false;
                handDoMoveRect.enabled = true;
                break;
        }

        //判断本次是否暂停
        if (teachStage.isPause)
        {
            TimeScale.SetPause(true);
        }

    }

    /// <summary>
    /// One tutorial step: the transforms to lift into the panel, the explanation text with its
    /// position, the hand style and whether time is paused.
    /// </summary>
    [Serializable]
    public class TeachStage
    {
        public TeachMove[] _teachMoves;
        public string ExplainString;
        public ExplainEnum _explainEnum;
        public HandEnum _handEnum;
        public bool isPause;
    }

    /// <summary>
    /// TeachTF is the moved transform. OriginalParentTF and OriginalTopTF restore it on hide, and
    /// TargetTopTF orders it while it is shown.
    /// </summary>
    [Serializable]
    public class TeachMove
    {
        public Transform TeachTF;
        public Transform OriginalTopTF;
        public Transform OriginalParentTF;
        public Transform TargetTopTF;
    }

	/// <summary>
	/// 解释枚举.
	/// </summary>
	public enum ExplainEnum
    {
        Top,
        Middle,
        Bottom,
    }
    /// <summary>
    /// 手枚举
    /// </summary>
    public enum HandEnum
    {
        Click,
        Drag,
    }
    /// <summary>
    /// 教程枚举
    /// </summary>
    public enum TeachEnum
    {
        /// <summary>
        /// Each value maps to one stage array in SetStartTeach's switch.
        /// </summary>
        Game,
        NormalAttack,
        Skill1,
        Pet,
        Start,
        PlayerUp,
        WeaponUp,
        SecondCapter,
        WeaponFreeAdvance,
        WingExperience,
        Dead
    }

}
