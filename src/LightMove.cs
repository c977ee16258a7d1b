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
    private Vector3[] ThreePos = new Vector3[4];
    public float IntervalTime;
    private Tweener tweener;
    // Use this for initialization
    void OnEnable()
    {
        GetPos();
        LightTF.localPosition = ThreePos[0];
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
        ThreePos[0] = OriPos;
        ThreePos[1] = OriPos; ThreePos[1].x = -OriPos.x;
        ThreePos[2] = -OriPos;
        ThreePos[3] = OriPos; ThreePos[3].y = -OriPos.y;
    }

    /// <summary>
    /// 到右上角
    /// </summary>
    private void ToUpRight()
    {
        // SetUpdate(true) runs on unscaled time, so the light keeps moving while the game is
        // paused; each leg chains the next for an endless loop, and the vertical legs take 1.5
        // times as long.
        LightTF.DOLocalMove(ThreePos[1], IntervalTime).SetUpdate(true).OnComplete(() => { ToDownRight(); });
    }
    /// <summary>
    /// 到右下角
    /// </summary>
    private void ToDownRight()
    {
        LightTF.DOLocalMove(ThreePos[2], 1.5f * IntervalTime).SetUpdate(true).OnComplete(() => { ToDownLeft(); });
    }
    /// <summary>
    /// 到左下角
    /// </summary>
    private void ToDownLeft()
    {
        LightTF.DOLocalMove(ThreePos[3], IntervalTime).SetUpdate(true).OnComplete(() => { ToUpLeft(); });
    }
    /// <summary>
    /// 到左上角
    /// </summary>
    private void ToUpLeft()
    {
        LightTF.DOLocalMove(ThreePos[0], 1.5f * IntervalTime).SetUpdate(true).OnComplete(() => { ToUpRight(); });
    }

    public void ShowLight()
    {
        gameObject.SetActive(true);
    }



}
