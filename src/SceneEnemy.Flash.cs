using System.Collections;
using UnityEngine;

/// <summary>
/// The other part of SceneEnemy: the short hit flash.
/// </summary>
public partial class SceneEnemy
{
    public Transform hurtSkinEffectTF;
    private float curChangeMaterialTime;

    /// <summary>
    /// Each hit restarts the 0.15 s flash; the flash object is only switched on when no flash runs.
    /// </summary>
    private void SetChangeMaterial()
    {
        if (curChangeMaterialTime <= 0)
        {
            hurtSkinEffectTF.gameObject.SetActive(true);
            curChangeMaterialTime = 0.15f;
            StartCoroutine(StartChangeMaterial());
        }
        else
        {
            curChangeMaterialTime = 0.15f;
        }
    }

    private IEnumerator StartChangeMaterial()
    {
        while (curChangeMaterialTime > 0)
        {
            yield return null;
            curChangeMaterialTime -= Tool.deltaTime;
        }
        hurtSkinEffectTF.gameObject.SetActive(false);
    }
}
