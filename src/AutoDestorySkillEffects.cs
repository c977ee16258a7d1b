/*
 * Each frame, destroys its GameObject once the weapon select panel sets DestoryParticle or becomes
 * inactive.
 */
using UnityEngine;

public class AutoDestorySkillEffects : MonoBehaviour {
	
	void Update () {

        if (UiMgr.Self.weaponSelectPanel.DestoryParticle || !UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
        {
            Destroy(gameObject);
        }

    }

}
