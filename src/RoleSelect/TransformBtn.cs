/*
 * Switches the role-select view between the player card and a Mars card by sliding both
 * RectTransforms sideways with DOTween. Child 0 is the back button and child 1 the Mars button;
 * each switch shows one of them and hides the other. Awake spawns a Mars model from
 * UiMgr.Self.RolesPre[3] under ParentPos and records the starting positions that OnDisable
 * restores. When the slide to Mars finishes, its start animation plays, and Update then shows
 * MarsDress once the Mars component reports IsStartOver.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;
namespace RoleSelect
{
    public class TransformBtn : MonoBehaviour {
    
        public RectTransform Player;
        public RectTransform Mars;
        public Transform NeedHide;
        Transform MarsClone;
        public Transform ParentPos;                                 //火星实例化父物体位置
        public Transform MarsDress;
        private bool CanShowComingSoon;                             //是否可以出现coming soon
        public float MoveTime;                                      //出现时间
        Vector3[] InitPos = new Vector3[2];
        
    
    #region 火星出现动画
        void Awake()
        {
            CloneMars();
            transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
            {
                ToGB();
            }
            );
            transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
            {
                ToMars();
            }
            );
            InitPos[0] = Player.anchoredPosition3D;
            InitPos[1] = Mars.anchoredPosition3D;
        }
        void OnEnable()
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
        }
        void Update()
        {
            // CanShowComingSoon is set only when the Mars slide completes and cleared here, so
            // MarsDress is switched on once per visit rather than every frame.
            if (CanShowComingSoon == true && MarsClone.GetComponent<Mars>().IsStartOver)
            {
                CanShowComingSoon = false;
                MarsDress.gameObject.SetActive(true);
            }
        }
        void CloneMars()
        {
            // Destroys any earlier instance so only one Mars model exists under ParentPos.
            if (MarsClone != null) GameObject.Destroy(MarsClone.gameObject);
            MarsClone = GameObject.Instantiate(UiMgr.Self.RolesPre[3]) as Transform;
            MarsClone.SetParent(ParentPos, false);
            UiDepth.self.SetChangeRendersDepth(UiMgr.Self.roleSelectPanel.GetComponent<RectTransform>(), MarsClone.GetComponentsInChildren<Renderer>());
        }
        void ToGB()
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            MarsDress.gameObject.SetActive(false);
            CanShowComingSoon = false;
            // SetUpdate(true) runs these tweens on unscaled time, so they still move while
            // Time.timeScale is zero.
            Player.DOAnchorPos3D(new Vector3(0, 270, -300), MoveTime)
            .OnComplete(() =>
            {
                NeedHide.gameObject.SetActive(true);
            }).SetUpdate(true);
            Mars.DOAnchorPos3D(new Vector3(960, 270, -300), MoveTime).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                MarsClone.GetComponent<Mars>().PlayIdle();
            }).SetUpdate(true);

        }
        void ToMars()
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
            // NeedHide is hidden immediately here but only shown again when the player slide back
            // in ToGB completes.
            NeedHide.gameObject.SetActive(false);
            Player.DOAnchorPos3D(new Vector3(-960, 270, -300), MoveTime).SetEase(Ease.Linear)
             .SetUpdate(true);
            Mars.DOAnchorPos3D(new Vector3(0, 270, -300), MoveTime).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                MarsClone.GetComponent<Mars>().PlayStart();
                CanShowComingSoon = true;
            }).SetUpdate(true);
        }
        void OnDisable()
        {
            // Kills running tweens without completing them, so their OnComplete callbacks cannot
            // fire after the positions below are reset.
            Player.DOKill();
            Mars.DOKill();
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            NeedHide.gameObject.SetActive(true);
            Player.anchoredPosition3D = InitPos[0];
            Mars.anchoredPosition3D = InitPos[1];
            MarsDress.gameObject.SetActive(false);
            CanShowComingSoon = false;
        }
    }
#endregion
}
