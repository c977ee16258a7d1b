using UnityEngine;

// Manager of the endless attack mode; Data holds it, nothing in the game calls it.
public class AttackEndlessMgr : MonoBehaviour
{
}
