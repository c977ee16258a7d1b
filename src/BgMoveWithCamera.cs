/*
 * Each frame this shifts the object's local Y by the camera's vertical movement, reversed and
 * scaled by bgMoveY; it holds still in Attack mode.
 */
using UnityEngine;

public class BgMoveWithCamera : MonoBehaviour
{
    public float bgMoveY;
    float moveY;
    Vector3 initLocalV3;

    void Start()
    {
    }

    void Update()
    {
        bgMove();
    }

    void bgMove()
    {
        if (CameraMgr.self == null)
            return;
        moveY = -CameraMgr.self.curMoveV3.y;
        if (Data.self.curGameMode == GameMode.Attack)
            moveY = 0;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + moveY * bgMoveY, transform.localPosition.z);
    }
}
