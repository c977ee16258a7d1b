using DG.Tweening;
using UnityEngine;

public class LightMove : MonoBehaviour
{
    [System.NonSerialized]
    public Vector3 OriPos;
    public Transform LightTF;
    /// <summary>
    /// Four corners built from OriPos by mirroring its x and y.
    /// </summary>
    private Vector3[] CornerPos = new Vector3[4];
    public float IntervalTime;
    private Tweener tweener;
    // Use this for initialization
    void OnEnable()
    {
        GetPos();
        LightTF.localPosition = CornerPos[0];
        LightTF.gameObject.SetActive(true);
        // The chain of an earlier enabling is killed, so one chain moves the light.
        LightTF.DOKill();
        ToUpRight();
    }

    /// <summary>
    /// 四个角的坐标
    /// </summary>
    private void GetPos()
    {
        CornerPos[0] = OriPos;
        CornerPos[1] = OriPos; CornerPos[1].x = -OriPos.x;
        CornerPos[2] = -OriPos;
        CornerPos[3] = OriPos; CornerPos[3].y = -OriPos.y;
    }

    /// <summary>
    /// 到右上角
    /// </summary>
    private void ToUpRight()
    {
        // SetUpdate(true) runs on unscaled time, so the light keeps moving while the game is
        // paused; each leg chains the next for an endless loop, and the vertical legs take 1.5
        // times as long.
        LightTF.DOLocalMove(CornerPos[1], IntervalTime).SetUpdate(true).OnComplete(() => { ToDownRight(); });
    }
    /// <summary>
    /// 到右下角
    /// </summary>
    private void ToDownRight()
    {
        LightTF.DOLocalMove(CornerPos[2], 1.5f * IntervalTime).SetUpdate(true).OnComplete(() => { ToDownLeft(); });
    }
    /// <summary>
    /// 到左下角
    /// </summary>
    private void ToDownLeft()
    {
        LightTF.DOLocalMove(CornerPos[3], IntervalTime).SetUpdate(true).OnComplete(() => { ToUpLeft(); });
    }
    /// <summary>
    /// 到左上角
    /// </summary>
    private void ToUpLeft()
    {
        LightTF.DOLocalMove(CornerPos[0], 1.5f * IntervalTime).SetUpdate(true).OnComplete(() => { ToUpRight(); });
    }

    public void ShowLight()
    {
        gameObject.SetActive(true);
    }



}
