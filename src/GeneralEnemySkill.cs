using UnityEngine;

public class GeneralEnemySkill : MonoBehaviour
{
    private GeneralEnemy myEnemy;

    private void Awake()
    {
        // Searches this object and its parents, so the enemy may sit higher up.
        myEnemy = GetComponentInParent<GeneralEnemy>();
    }

    private void setChoiceSkill()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
