/*
 * Kills any enemy tagged NormalEnemy that enters this trigger by dealing int.MaxValue damage with
 * no push force.
 */
using UnityEngine;

public class HideEnemy : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == Data.self.enemyLayer && other.CompareTag("NormalEnemy"))
        {
            other.GetComponent<Enemy>().SetReceiveAttack(int.MaxValue, Vector3.zero);
        }
    }
}
