/*
 * A PathBase that also carries the roll settings passed to the player, and caches its own
 * transform so Spring can compare it with the player's pathTF.
 */
using UnityEngine;

/// <summary>
/// 弹簧
/// </summary>
public class SpringPath : PathBase
{
    [Tooltip("0滚着转1竖着转")]
    public int rollLoopI;
    public bool isRollLoop;

    [System.NonSerialized]
    public Transform thisTF;

    void Awake()
    {
        thisTF = transform;
    }
}
