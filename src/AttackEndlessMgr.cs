using UnityEngine;

/// <summary>
/// Manager of the endless attack mode; Data holds it, nothing in the game calls it.
/// </summary>
public class AttackEndlessMgr : MonoBehaviour
{
}
