/*
 * Enabling this object sets timeScale to 0. Each frame it snaps to FollowTargetTF, and once the
 * state on animator layer 0 reaches normalized time 1, it hides itself and sets timeScale back to
 * 1.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    private Animator ThisAnim;

    private Transform ThisTF;

    public Transform FollowTargetTF;

    private AnimatorStateInfo CurAnimatorStateInfo;

    // Use this for initialization
    void Awake()
    {
        ThisAnim = GetComponent<Animator>();
        ThisTF = this.transform;
    }


    void OnEnable()
    {
        Time.timeScale = 0;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        ThisTF.position = FollowTargetTF.position;
        CurAnimatorStateInfo = ThisAnim.GetCurrentAnimatorStateInfo(0);
        if (CurAnimatorStateInfo.normalizedTime >= 1)
        {
            this.gameObject.SetActive(false);
            Time.timeScale = 1;
        }
    }
}
