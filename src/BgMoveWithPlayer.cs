/*
 * This sets a fixed scroll speed on the sibling ChangeMaterialOffest from the sign of the player's
 * or the camera's per-frame movement, chosen by moveType. The pair of speeds is pushed only when
 * it differs from the pair sent last.
 */
using UnityEngine;

public class BgMoveWithPlayer : MonoBehaviour
{
    public enum moveWithType
    {
        withPlayer,
        withCamera
    }
    public moveWithType moveType;
    ChangeMaterialOffest changeMaterialOffest;
    public float BgMoveZ;
    public float BgMoveY;
    float moveZ;
    float moveY;
    float lastMoveZ;
    float lastMoveY;
    bool curIsBgMove = true;

    void Awake()
    {
        changeMaterialOffest = GetComponent<ChangeMaterialOffest>();
    }

    void Update()
    {
        if (Player.self == null)
            return;

        if (moveType == moveWithType.withPlayer)
        {
            // Only the sign of the movement matters: a z delta of 0.3 or of 5 both give BgMoveZ. A
            // zero delta or Attack mode then forces 0 below.
            moveZ = Player.self.curMoveV3.z > 0 ? BgMoveZ : -BgMoveZ;
            moveY = Player.self.curMoveV3.y > 0 ? BgMoveY : -BgMoveY;

            if (Player.self.curMoveV3.z == 0 || Data.self.curGameMode == GameMode.Attack)
            {
                moveZ = 0;
            }

            if (Player.self.curMoveV3.y == 0 || Data.self.curGameMode == GameMode.Attack)
            {
                moveY = 0;
            }
        }
        else
        {
            moveZ = CameraMgr.self.curMoveV3.z > 0 ? BgMoveZ : -BgMoveZ;
            moveY = CameraMgr.self.curMoveV3.y > 0 ? BgMoveY : -BgMoveY;
            if (CameraMgr.self.curMoveV3.z == 0 || Data.self.curGameMode == GameMode.Attack)
            {
                moveZ = 0;
            }

            if (CameraMgr.self.curMoveV3.y == 0 || Data.self.curGameMode == GameMode.Attack)
            {
                moveY = 0;
            }
        }

        // Comparing with the last pair keeps setMove from running every frame. Both last values
        // start at 0, so nothing is sent until movement begins.
        if (lastMoveZ != moveZ || lastMoveY != moveY)
        {
            changeMaterialOffest.setMove(moveZ, moveY);
            lastMoveZ = moveZ;
            lastMoveY = moveY;
        }
    }
}
