/*
 * On trigger entry, a player already in FlyMode regains control; any other player has its roll
 * loop stopped and control disabled.
 */
using UnityEngine;

public class FlyModeP : MonoBehaviour
{

    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            if (other.GetComponent<Player>().curStateType == Player.StateEnum.FlyMode)
            {
                other.GetComponent<Player>().IsDisControl = false;
            }
            else
            {
                other.GetComponent<Player>().SetRollLoopState(false, 0);
                other.GetComponent<Player>().IsDisControl = true;
            }

        }
    }
}
