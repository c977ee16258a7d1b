/*
 * Drops coins along a path. Nothing happens until the path has at least two points and the player
 * is within 50 units of the first point on z. Then a new child point is tweened along the
 * inherited path, and a pooled coin is spawned at that point every CoinSpawnCd seconds. When the
 * tween completes, the point is destroyed and this object deactivates itself.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 横版下洒金币
/// </summary>
public class CoinSpawn : PathBase
{
    private Transform thisTF;
    public GameObject CoinObj;
    public float CoinSpawnCd;
    private float curCoinSpawnTime;
    private bool isCoinSpawning;
    private Transform movePointTF;
    private DG.Tweening.Tween moveTween;

    private void Awake()
    {
        thisTF = transform;
    }

    private void Update()
    {
        if (pathPointTFs.Length <= 1 || Player.self == null || pathPointTFs[0].position.z > Player.self.myTF.position.z + 50)
        { return; }

        if (moveTween == null)
        {
            movePointTF = new GameObject("MovePoint").transform;
            movePointTF.SetParent(thisTF);
            moveTween = SetPathMove(movePointTF);
            moveTween.OnComplete(delegate ()
            {
                Destroy(movePointTF.gameObject);
                moveTween = null;
                gameObject.SetActive(false);
            });
        }
        else if (curCoinSpawnTime <= Tool.time)
        {
            Data.self.objectPool.SetSpawn(CoinObj, movePointTF.position, Quaternion.identity,null,true);
            curCoinSpawnTime = Tool.time + CoinSpawnCd;
        }
    }
}
