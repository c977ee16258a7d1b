/*
 * When enabled, casts 100 units straight down against the scene layers and spawns a ground marker
 * at the hit point; disabling recycles that marker.
 */
using UnityEngine;

public class CreatBulletSign : MonoBehaviour
{
    public GameObject bulletSignObj;
    private GameObject bulletSign;

    void OnEnable()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 100, (int)Data.self.sceneLayerMask))
        {
            bulletSign = Data.self.objectPool.SetSpawn(bulletSignObj, hit.point, Quaternion.identity);
        }
    }

    void OnDisable()
    {
        Pool.SetRecycleOrDestroy(bulletSign);
        bulletSign = null;
    }
}
