/*
 * Handles the player falling into a hole. The player takes level-based damage, loses control and
 * gravity, and the camera glides for one second toward a revive point ahead. A coroutine then
 * moves the player there and restores control, gravity and camera follow, and it hides the revive
 * effect two seconds later.
 */
using DG.Tweening;
using UnityEngine;

public class Hole : MonoBehaviour
{
    public Transform[] points;
    public int[] attackWithLevels;
    private Vector3 reviveV3;
    private Player player;
    public GameObject reviveEffectObj;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            player = other.GetComponent<Player>();
            // The damage comes from the entry at Data.self.curEnemyLevelI, so attackWithLevels
            // needs an entry for every level index in use.
            player.SetReceiveAttack(attackWithLevels[Data.self.curEnemyLevelI], Vector3.zero);
            player.IsDisControl = true;
            player.thisRigidbody.useGravity = false;
            player.thisRigidbody.velocity = Vector3.zero;
            CameraMgr cm = Camera.main.GetComponent<CameraMgr>();
            cm.lookTarget = null;
            reviveV3 = GetReviveV3(other.transform.position);
            Camera.main.transform.DOMove(reviveV3 + new Vector3(cm.deepth, cm.heigh, cm.wide), 1).SetEase(Ease.Linear);
            StartCoroutine(move());
        }
    }

    private System.Collections.IEnumerator move()
    {
        Transform reviveEffectTF = Data.self.objectPool.SetSpawn(reviveEffectObj, reviveV3, Quaternion.identity, null, true).transform;
        yield return new WaitForSeconds(1);
        player.transform.position = reviveV3;
        Camera.main.GetComponent<CameraMgr>().lookTarget = player.myTF;
        player.IsDisControl = false;
        player.thisRigidbody.useGravity = true;
        player.myTF.eulerAngles = Vector3.zero;
        yield return new WaitForSeconds(2);
        reviveEffectTF.gameObject.SetActive(false);
    }

    /// <summary>
    /// 获得复活坐标
    /// </summary>
    private Vector3 GetReviveV3(Vector3 playerV3)
    {
        // Returns the first point whose z lies past the player's, or the last point if none does.
        // For example, with points at z 10, 20 and 30, a player at 25 gets the point at 30, and so
        // does a player at 35. An empty array gives Vector3.zero.
        for (int a = 0; a < points.Length; a++)
        {
            // 最后一个坐标
            if (a == points.Length - 1)
            {
                return points[a].position;
            }

            // 找到复活坐标
            if (points[a].position.z > playerV3.z)
            {
                return points[a].position;
            }
        }
        return Vector3.zero;
    }
}
