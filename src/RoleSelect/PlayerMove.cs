/*
 * Runs a three-slot carousel of playable roles on the role select screen, where each role has a
 * transformation animation and a fruit companion. Awake binds click handlers, records the three
 * slot positions and clones the role and fruit prefabs under each role's holder. ShowRole then
 * lays out the carousel at once for the saved role. Move is reached from clicks, swipes and the
 * arrow buttons: it tweens the holders into new slots, sets MidNum and Data.self.curPlayerI, and
 * starts the centre role's transformation. Update polls that transformation, and when it ends
 * AfterMecha reveals the fruit and shows wings and effects.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RoleSelect
{
    public class PlayerMove : MonoBehaviour
    {
        /// <summary>
        /// 中间角色
        /// </summary>
        [System.NonSerialized]
        public int MidNum;

        /// <summary>
        /// 各个Player克隆
        /// </summary>
        [System.NonSerialized]
        public Transform[] RolesClones = new Transform[3];
        /// <summary>
        /// 各个Fruit克隆
        /// </summary>
        [System.NonSerialized]
        public Transform[] FruitClones = new Transform[3];

        /// <summary>
        /// This effect is taken from role 1's clone in CloneRoles. It is shown when role 1 finishes
        /// its transformation, and Update hides it whenever role 1 is not centred.
        /// </summary>
        Transform GleamOfSword;
        /// <summary>
        /// Role 2's counterpart of GleamOfSword.
        /// </summary>
        Transform LightBall;

        /// <summary>
        /// Child i of this object is the clickable container of role i. Move tweens these
        /// containers between the slot positions.
        /// </summary>
        Transform[] RolesBtn = new Transform[3];
        /// <summary>
        /// Anchored positions of the three containers as laid out in the scene, read once in
        /// GetRolePos. Index 2 is the enlarged centre slot, and Move reuses all three as tween
        /// targets.
        /// </summary>
        Vector3[] RoleAnchPos = new Vector3[3];
        /// <summary>
        /// 各个角色位置移动父物体
        /// </summary>
        [System.NonSerialized]
        public RectTransform[] UIPlayer = new RectTransform[3];
        /// <summary>
        /// Particle effect under each holder. Move switches it on only for the centred role.
        /// </summary>
        Transform[] ParticalEffects = new Transform[3];
        /// <summary>
        /// Wing object of each role clone, filled in CloneRoles and read by Update, AfterMecha and
        /// HideWingAndEffects.
        /// </summary>
        Transform[] WingTF = new Transform[3];
        /// <summary>
        /// 变身结束后变身角色
        /// </summary>
        bool[] IsCanChangeAnimator = new bool[3];
        /// <summary>
        /// 变身结束后，是否转向变身角色
        /// </summary>
        bool IsChangeRotation;
        /// <summary>
        /// 第一次进来
        /// </summary>
        bool isFirst;
        /// <summary>
        /// 变身持续时间
        /// </summary>
        public float DownTime;
        /// <summary>
        /// The order matters: GetRolePos must fill UIPlayer before CloneRoles and CloneFruits
        /// parent their clones under it. MidNum 2 matches the scene, where container 2 starts in
        /// the centre slot.
        /// </summary>
        private void Awake()
        {
            MidNum = 2;
            isFirst = true;
            for (int i = 0; i < 3; i++)
            {
                // The loop variable is copied so each listener keeps its own index. If the lambda
                // captured i itself, every button would report 3.
                int iTemp = i;
                RolesBtn[i] = transform.GetChild(i);
                RolesBtn[i].GetComponent<Button>().onClick.AddListener(() => ClickRole(iTemp));
            }
            GetRolePos();
            CloneRoles();
            CloneFruits();
        }
        private void Start()
        {

        }
        private void OnEnable()
        {
            // Players at chapter 1 or below always start on role 0. Later, the last selected role
            // is restored.
            if (Data.self.savePassChapterI <= 1)
            {
                ShowRole(0);
            }
            else
            {
                ShowRole(Data.self.curPlayerI);
            }
        }
        private void OnDisable()
        {
            HideWingAndEffects();
        }

        /// <summary>
        /// Hides every wing and both role effects when the panel closes, so the next opening starts
        /// clear until a transformation or Update shows them again.
        /// </summary>
        void HideWingAndEffects()
        {
            for (int i = 0; i < WingTF.Length; i++)
            {
                WingTF[i].gameObject.SetActive(false);
            }

            LightBall.gameObject.SetActive(false);
            GleamOfSword.gameObject.SetActive(false);
        }
        private void Update()
        {
            // This runs first, so an effect that AfterMecha shows this frame is still hidden below
            // if its role is no longer in the centre.
            Animator2Fruit();

            // Every Move sets this flag and it is consumed once here. Role 1's model is turned and
            // shifted depending on whether role 1 now holds the centre slot.
            if (IsChangeRotation)
            {
                IsChangeRotation = false;
                if (MidNum == 1)
                {
                    UIPlayer[1].GetChild(1).eulerAngles = new Vector3(0, 260, 0);
                    UIPlayer[1].GetChild(1).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(33, -17, 0);
                }
                else
                {
                    UIPlayer[1].GetChild(1).eulerAngles = new Vector3(0, 200, 0);
                    UIPlayer[1].GetChild(1).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(8, -17, 0);
                }
            }
            // Wings and effects of roles outside the centre are hidden every frame.
            if (MidNum != 0)
            {
                WingTF[0].gameObject.SetActive(false);
            }
            if (MidNum != 1)
            {
                WingTF[1].gameObject.SetActive(false);
                GleamOfSword.gameObject.SetActive(false);
            }
            if (MidNum != 2)
            {
                WingTF[2].gameObject.SetActive(false);
                LightBall.gameObject.SetActive(false);
            }
            // After that, the wings of every role whose saved level has reached RoleMaxlevel are
            // forced back on, so those wings stay visible in any slot.
            for (int i = 0; i < UIPlayer.Length; i++)
            {
                if ((int)Data.self._savePlayers[i].level >= UiMgr.Self.PlayerProperty[i].RoleMaxlevel)
                {
                    WingTF[i].gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// 克隆角色
        /// </summary>
        public void CloneRoles()
        {
            for (int i = 0; i < UIPlayer.Length; i++)
            {
                int iTemp = i;
                // An existing clone is destroyed first, so calling this again replaces the models
                // rather than duplicating them.
                if (RolesClones[iTemp])
                    Destroy(RolesClones[iTemp].gameObject);
                RolesClones[iTemp] = (Instantiate(UiMgr.Self.RolesPre[i]) as Transform);
                // The clone goes under child 1 of its holder with worldPositionStays false, so it
                // keeps the prefab's local placement.
                RolesClones[iTemp].SetParent(UIPlayer[iTemp].GetChild(1), false);
                RolesClones[iTemp].GetComponent<UIPlayers>().ShowWeapon(1);
                WingTF[iTemp] = RolesClones[iTemp].GetComponent<UIPlayers>().WingPos;
                // This call includes inactive renderers, unlike the fruit call in CloneFruits, so
                // hidden parts of the model are also passed to SetChangeRendersDepth.
                UiDepth.self.SetChangeRendersDepth(UiMgr.Self.roleSelectPanel.GetComponent<RectTransform>(), RolesClones[iTemp].GetComponentsInChildren<Renderer>(true));
            }
            // These lookups run after the loop, once clones 1 and 2 exist.
            GleamOfSword = RolesClones[1].GetComponent<UIPlayers>().EffectTF[0];
            LightBall = RolesClones[2].GetComponent<UIPlayers>().EffectTF[0];
        }
        /// <summary>
        /// 克隆水果
        /// </summary>
        public void CloneFruits()
        {
            for (int i = 0; i < UIPlayer.Length; i++)
            {
                int iTemp = i;
                if (FruitClones[iTemp])
                    Destroy(FruitClones[iTemp].gameObject);
                FruitClones[iTemp] = (Instantiate(UiMgr.Self.FruitPre[i]) as Transform);
                // Fruits go under child 2 of the holder, which is the object that Move and
                // AfterMecha scale and move.
                FruitClones[iTemp].SetParent(UIPlayer[iTemp].GetChild(2), false);
                UiDepth.self.SetChangeRendersDepth(UiMgr.Self.roleSelectPanel.GetComponent<RectTransform>(), FruitClones[iTemp].GetComponentsInChildren<Renderer>());
            }
        }

        /// <summary>
        /// 获取3个角色位置
        /// </summary>
        void GetRolePos()
        {
            for (int i = 0; i < RolesBtn.Length; i++)
            {
                RoleAnchPos[i] = RolesBtn[i].GetComponent<RectTransform>().anchoredPosition3D;
                UIPlayer[i] = RolesBtn[i].GetChild(0).GetComponent<RectTransform>();
                // The particle effect is expected at child 0 of the holder's child 0.
                ParticalEffects[i] = (UIPlayer[i].GetChild(0).GetChild(0)).GetComponent<Transform>();
            }
        }

        /// <summary>
        /// 点击对应角色
        /// </summary>
        /// <param name="i"></param>
        public void ClickRole(int i)
        {
            // Clicking a side role makes it the centre. With MidNum 2, Left is 0 and Right is 1,
            // so clicking role 0 calls Move(false), which sets MidNum to 0. Clicking the centre
            // role moves nothing but still replays the voice and the teaching checks.
            int Left = (MidNum + 1) % 3;
            int Right = (Left + 1) % 3;
            if (i == Left)
            {
                //左
                Move(false, 0.2f);
            }
            else if (i == Right)
            {
                //右
                Move(true, 0.2f);
            }
            Data.self.SetPlaySpeakAC(UiMgr.Self.FruitAudioClip[Data.self.curPlayerI]);
            UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Start);
            UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="IsLeft">左移</param>
        /// <param name="intervalTime">持续时间</param>
        public void Move(bool IsLeft, float intervalTime, bool IsProcessEvent = true)
        {
            // Carousel rule: newLeft goes to slot 0, newRight to slot 1, and newMid to slot 2, the enlarged
            // centre slot. For MidNum 2 with IsLeft true: newLeft 2, newRight 0, newMid 1, and MidNum
            // becomes 1.
            int Left = (MidNum + 1) % 3;
            int Right = (Left + 1) % 3;
            int newLeft;
            int newRight;
            int newMid;
            if (IsLeft)
            {
                //左
                newLeft = MidNum;
                newRight = Left;
                newMid = Right;
            }
            else
            {
                //右
                newLeft = Right;
                newRight = MidNum;
                newMid = Left;
            }
            // Each sequence tweens one container to its slot and its holder to that slot's scale
            // and offset. SetUpdate(true) runs the tweens on unscaled time, so they play even
            // while Time.timeScale is 0. ShowRole passes intervalTime 0 for an immediate layout.
            Sequence sequence1 = DOTween.Sequence();
            // Side roles show their fruit at full size in idle, with the particle effect off.
            UIPlayer[newLeft].GetChild(2).gameObject.SetActive(true);
            UIPlayer[newLeft].GetChild(2).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, -17, -100);
            UIPlayer[newLeft].GetChild(2).GetComponent<RectTransform>().localScale = new Vector3(97, 97, 97);
            FruitClones[newLeft].GetComponent<UIFruit>().PlayIdle();
            ParticalEffects[newLeft].gameObject.SetActive(false);
            sequence1.Append(RolesBtn[newLeft].GetComponent<RectTransform>().DOAnchorPos3D(RoleAnchPos[0], intervalTime))
                .Join(UIPlayer[newLeft].DOScale(Vector3.one * 0.9f, intervalTime))
                .Join(UIPlayer[newLeft].DOAnchorPos3D(new Vector3(0, 0, 0), intervalTime))
                .SetEase(Ease.Linear)
                .SetUpdate(true);
            Sequence sequence2 = DOTween.Sequence();
            UIPlayer[newRight].GetChild(2).gameObject.SetActive(true);
            UIPlayer[newRight].GetChild(2).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, -17, -100);
            UIPlayer[newRight].GetChild(2).GetComponent<RectTransform>().localScale = new Vector3(97, 97, 97);
            FruitClones[newRight].GetComponent<UIFruit>().PlayIdle();
            ParticalEffects[newRight].gameObject.SetActive(false);
            sequence2.Append(RolesBtn[newRight].GetComponent<RectTransform>().DOAnchorPos3D(RoleAnchPos[1], intervalTime))
                .Join(UIPlayer[newRight].DOScale(Vector3.one * 0.9f, intervalTime))
                .Join(UIPlayer[newRight].DOAnchorPos3D(new Vector3(0, 0, 0), intervalTime))
                .SetEase(Ease.Linear)
                .SetUpdate(true);
            Sequence sequence3 = DOTween.Sequence();
            // The centre fruit is shrunk to 30 and hidden. AfterMecha reveals and grows it once
            // the transformation ends.
            UIPlayer[newMid].GetChild(2).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 30, -100);
            UIPlayer[newMid].GetChild(2).GetComponent<RectTransform>().localScale = new Vector3(30, 30, 30);
            ParticalEffects[newMid].gameObject.SetActive(true);
            UIPlayer[newMid].GetChild(2).gameObject.SetActive(false);
            sequence3.Append(RolesBtn[newMid].GetComponent<RectTransform>().DOAnchorPos3D(RoleAnchPos[2], intervalTime))
                .Join(UIPlayer[newMid].DOScale(Vector3.one * 1.3f, intervalTime))
                .Join(UIPlayer[newMid].DOAnchorPos3D(new Vector3(0, -65, 0), intervalTime))
                .SetEase(Ease.Linear)
                .SetUpdate(true);
            // This gives the same index as newMid: Right when IsLeft is true, Left otherwise.
            if (IsLeft)
            {
                MidNum = Right;
            }
            else
            {
                MidNum = Left;
            }
            // Keeps the saved selection equal to the centred role. LRBtn, ClickRole, ShowRole and
            // SetDrag read curPlayerI for the voice clip afterwards.
            Data.self.curPlayerI = MidNum;
            IsChangeRotation = true;
            // Starts the transformation, which Animator2Fruit then watches through Update; an
            // intermediate move (IsProcessEvent false) starts none.
            if (IsProcessEvent)
                DoAnimator();
        }

        /// <summary>
        /// 展示角色
        /// </summary>
        public void ShowRole(int PlayerI)
        {
            MonoBehaviour.print(PlayerI);
            // On later enables, SetInitPos first returns MidNum to 2, so the cases below always
            // start from the same layout. On the first call, Awake has already set MidNum to 2.
            if (!isFirst)
            {
                SetInitPos();
            }
            isFirst = false;

            // Starting from MidNum 2, Move(false) centres role 0 and Move(true) centres role 1.
            // Role 2 is reached through role 0 with a step that starts no transformation, then
            // Move(true) from 0 centres role 2. Each listed case therefore starts exactly one
            // transformation.
            switch (PlayerI)
            {
                case 0:
                    Move(false, 0);
                    break;
                case 1:
                    Move(true, 0);
                    break;
                case 2:
                    Move(false, 0, false);
                    Move(true, 0);
                    break;
            }

            // For a PlayerI outside 0 to 2 nothing moves, and the role already centred is voiced.
            Data.self.SetPlaySpeakAC(UiMgr.Self.FruitAudioClip[Data.self.curPlayerI]);
        }

        /// <summary>
        /// These steps pass IsProcessEvent false, so no transformation starts while the layout is
        /// reset.
        /// </summary>
        void SetInitPos()
        {
            switch (MidNum)
            {
                // From MidNum 0, Move(true) gives MidNum 2. From 1, Move(false) gives 2. MidNum
                // 2 needs no move.
                case 0:
                    Move(true, 0, false);
                    break;
                case 1:
                    Move(false, 0, false);
                    break;
            }
        }
        /// <summary>
        /// 中间角色动作
        /// </summary>
        public void DoAnimator()
        {
            // Starts the transformation on the centre clone and resets the other two to idle.
            // Flags for other indices are left as they are.
            RolesClones[MidNum].GetComponent<UIPlayers>().ShowStart();
            for (int i = 0; i < 3; i++)
            {
                if (i == MidNum) continue;
                RolesClones[i].GetComponent<UIPlayers>().ShowIdle();
            }
            IsCanChangeAnimator[MidNum] = true;
        }
        /// <summary>
        /// 动作结束，切换水果角色
        /// </summary>
        void Animator2Fruit()
        {
            // Each flagged role is polled until its UIPlayers reports IsStartOver. AfterMecha then
            // clears the flag, so the reveal runs once per transformation. Only roles 1 and 2 also
            // show an extra effect.
            if (IsCanChangeAnimator[0])
            {
                if (RolesClones[0].GetComponent<UIPlayers>().IsStartOver)
                {
                    AfterMecha(0);
                }
            }
            if (IsCanChangeAnimator[1])
            {
                if (RolesClones[1].GetComponent<UIPlayers>().IsStartOver)
                {
                    AfterMecha(1);
                    GleamOfSword.gameObject.SetActive(true);
                }
            }
            if (IsCanChangeAnimator[2])
            {
                if (RolesClones[2].GetComponent<UIPlayers>().IsStartOver)
                {
                    AfterMecha(2);
                    LightBall.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 动作结束，切换水果角色
        /// </summary>
        /// <param name="FruitI"></param>
        void AfterMecha(int FruitI)
        {
            // The flag is cleared first so the next Update does not restart the reveal.
            IsCanChangeAnimator[FruitI] = false;
            UIPlayer[FruitI].GetChild(2).gameObject.SetActive(true);
            FruitClones[FruitI].GetComponent<UIFruit>().PlayJump();
            // The fruit grows from the scale of 30 set in Move to 97 while rising to y 120 over
            // DownTime, then falls to y -17 over twice that time. With DownTime 0.5, the rise
            // takes 0.5 s, the fall takes 1 s, and PlayWin fires at 1.5 s, all on unscaled time.
            UIPlayer[FruitI].GetChild(2).GetComponent<RectTransform>().DOScale(new Vector3(97f, 97f, 97f), DownTime).SetUpdate(true);
            UIPlayer[FruitI].GetChild(2).GetComponent<RectTransform>().DOLocalMove(new Vector3(0, 120, -100), DownTime)
                .OnComplete(() =>
                {
                    UIPlayer[FruitI].GetChild(2).GetComponent<RectTransform>().DOLocalMove(new Vector3(0, -17, -100), 2 * DownTime)
                    .OnComplete(() => {
                        FruitClones[FruitI].GetComponent<UIFruit>().PlayWin();
                    }).SetUpdate(true);//看水果镜头
                }).SetUpdate(true);
            WingTF[FruitI].gameObject.SetActive(true);
        }
        /// <summary>
        /// Horizontal pointer position at the previous drag event, in screen pixels.
        /// </summary>
        float LastMousePositionX;
        /// <summary>
        /// 开始鼠标拖拽
        /// </summary>
        /// <param name="baseEventData"></param>
        public void SetBeginDrag(BaseEventData baseEventData)
        {
            // On Android only a single touch is tracked, and on other platforms the mouse is used.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount == 1)
                {
                    LastMousePositionX = Input.GetTouch(0).position.x;
                }
            }
            else
            {
                LastMousePositionX = Input.mousePosition.x;
            }
        }
        /// <summary>
        /// 鼠标拖拽
        /// </summary>
        /// <param name="baseEventData"></param>
        public void SetDrag(BaseEventData baseEventData)
        {
            // The reference is reset after every event, so a move needs 100 pixels between two
            // consecutive drag events rather than across the whole swipe. For example, a delta of
            // 120 calls Move(false), which centres index (MidNum + 1) % 3.
            float xTemp = 0f;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount == 1)
                {
                    xTemp = Input.GetTouch(0).position.x - LastMousePositionX;
                    MonoBehaviour.print(xTemp);
                    if (xTemp >= 100)
                    {
                        Move(false, 0.2f);
                    }
                    else if (xTemp <= -100)
                    {
                        Move(true, 0.2f);
                    }
                    LastMousePositionX = Input.GetTouch(0).position.x;
                }
            }
            else
            {
                xTemp = Input.mousePosition.x - LastMousePositionX;
                if (xTemp >= 100)
                {
                    Move(false, 0.2f);
                }
                else if (xTemp <= -100)
                {
                    Move(true, 0.2f);
                }
                LastMousePositionX = Input.mousePosition.x;
            }
            // Voices the centred role on every drag event, whether or not a move happened.
            Data.self.SetPlaySpeakAC(UiMgr.Self.FruitAudioClip[Data.self.curPlayerI]);
        }
    }
}
