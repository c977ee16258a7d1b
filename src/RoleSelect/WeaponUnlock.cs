/*
 * Plays a one-off weapon-unlock popup: the first child scales to full size over one second, then
 * DoScaleMove is enabled, and after about 3.5 seconds the saved unlock flag is cleared, saved, and
 * the popup hides itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
namespace RoleSelect
{
    public class WeaponUnlock : MonoBehaviour {
        Transform WeaponImg;
    
        void Start () {
            WeaponImg = transform.GetChild(0);
            StartCoroutine(Move());
        }

        IEnumerator Move()
        {
            WeaponImg.DOScale(Vector3.one, 1).SetUpdate(true);
            yield return new WaitForSeconds(2.5f);
            WeaponImg.GetComponent<DoScaleMove>().enabled = true;
            yield return new WaitForSeconds(1);
            Data.self.saveIsWeaponUnlock = false;
            Data.self.SetSaveData();
            gameObject.SetActive(false);
        }
    }
}
