/*
 * A spring pad on a SpringPath. When the player touches it, it spawns an optional effect and sound
 * and pulses its scale. Unless the player already rides this path, it hands the player to a path
 * tween that starts at this spring's index among the path points, and the tween's completion
 * restores control and gravity.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 弹簧
/// </summary>
public class Spring : MonoBehaviour
{
    private Transform thisTF;
    private Transform movePointTF;
    private DG.Tweening.Tween moveTween;

    public SpringPath springPath;

    private Vector3 initScale;

    public GameObject colliderEffectObj;

    public AudioClip colliderAC;

    void Awake()
    {
        thisTF = transform;
        initScale = thisTF.localScale;
        // Falls back to the parent's SpringPath, so a spring with no assignment must be a child of
        // one.
        if (springPath == null)
        {
            springPath = thisTF.parent.GetComponent<SpringPath>();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            // 碰撞生成特效
            if (colliderEffectObj != null)
            {
                Data.self.objectPool.SetSpawn(colliderEffectObj, thisTF.position, Quaternion.identity, null, true);
            }

            if (colliderAC != null)
            {
                Data.self.SetPlayEffectAC(colliderAC);
            }

            // 抖动动画
            thisTF.DOScale(initScale * 1.2f, 0.1f).OnComplete(delegate ()
            {
                thisTF.DOScale(initScale, 0.5f);
            });

            // 限制角色
            if (other.GetComponent<Player>().pathTF != springPath.thisTF)
            {
                Player player = other.GetComponent<Player>();
                player.pathTF = springPath.thisTF;
                player.IsDisControl = true;
                player.thisRigidbody.useGravity = false;
                player.thisRigidbody.velocity = Vector3.zero;
                player.SetRollLoopState(springPath.isRollLoop, springPath.rollLoopI);

                // The ride starts at this spring's own entry; if the spring isn't listed in
                // pathPointTFs, startPointI keeps its previous value.
                for (int a = 0; a < springPath.pathPointTFs.Length; a++)
                {
                    if (thisTF == springPath.pathPointTFs[a])
                    {
                        springPath.startPointI = a;
                        break;
                    }
                }

                // Kill(false) ends the old tween without completing it, so its OnComplete doesn't
                // run and undo the state set just above.
                if(player.moveTween != null)
                {
                    player.moveTween.Kill(false);
                }
                player.moveTween = springPath.SetPathMove(player.myTF).OnComplete(delegate ()
                {
                    player.pathTF = null;
                    player.moveTween = null;
                    player.IsDisControl = false;
                    player.thisRigidbody.useGravity = true;
                    player.myTF.eulerAngles = Vector3.zero;
                });
            }
        }
    }
}
