/*
 * At Start, sets the sorting order of every active Renderer on this object and its children to
 * order.
 */
using UnityEngine;

public class ParticleDepth : MonoBehaviour
{
    public int order;

	void Start ()
	{
        Renderer[] spriteRenders = GetComponentsInChildren<Renderer>();
        foreach (var spriteRender in spriteRenders)
	    {
            spriteRender.sortingOrder = order;
        }
	}
}
