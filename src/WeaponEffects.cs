/*
 * Switches two groups of effect objects on or off. ShowMaterialEffects changes only the material
 * group, ShowAllEffects changes both groups, and disabling this component turns both groups off.
 */
using UnityEngine;

public class WeaponEffects : MonoBehaviour
{
    public Transform[] MaterialEffects;
    public Transform[] ParticleEffects;
    public void ShowMaterialEffects(bool IsShow)
    {
        for (int i = 0; i < MaterialEffects.Length; i++)
        {
            MaterialEffects[i].gameObject.SetActive(IsShow);
        }
    }

    public void ShowAllEffects(bool IsShow)
    {
        for (int i = 0; i < MaterialEffects.Length; i++)
        {
            MaterialEffects[i].gameObject.SetActive(IsShow);
        }

        for (int i = 0; i < ParticleEffects.Length; i++)
        {
            ParticleEffects[i].gameObject.SetActive(IsShow);
        }
    }

    void OnDisable()
    {
        ShowAllEffects(false);
    }
}
