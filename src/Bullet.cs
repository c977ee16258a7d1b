/*
 * Base for projectiles that holds the owner side and turns it into the layer a target must be on.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    #region Fields
    protected Transform thisTF;
    public SelfType selfType;
    protected int attackTargetLayer;
    #endregion Fields

    #region EnumStruct

    public enum SelfType
    {
        Player,
        Enemy,
        Pet
    }

    #endregion EnumStruct

    #region Methods
    /// <summary>
    /// Player and Pet shots target the enemy layer and Enemy shots target the player layer; the
    /// result is a layer index, compared for equality with a collider's layer.
    /// </summary>
    protected void SetCheckTargetLayerMask()
    {
        if (selfType == SelfType.Player || selfType == SelfType.Pet)
        {
            attackTargetLayer = Data.self.enemyLayer;
        }
        else if (selfType == SelfType.Enemy)
        {
            attackTargetLayer = Data.self.playerLayer;
        }
    }
    #endregion Methods
}
