/*
 * Recolours a UI graphic's vertices by height, from bottomColor at the lowest vertex to topColor
 * at the highest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseVertexEffect
{
	[SerializeField]
	private Color32 topColor = Color.white;
	[SerializeField]
	private Color32 bottomColor = Color.black;

	public override void ModifyVertices(List<UIVertex> vertexList)
	{
		if (!IsActive())
		{
			return;
		}
		
		int count = vertexList.Count;
		if (count > 0)
		{
			float bottomY, topY;
            bottomY = vertexList[0].position.y;
			topY = vertexList[0].position.y;
			// One pass finds the lowest and highest y, starting from vertex 0.
			for (int i = 1; i < count; i++)
			{
				float y = vertexList[i].position.y;
				if (y > topY)
				{
					topY = y;
				}
				else if (y < bottomY)
				{
					bottomY = y;
				}
			}
			// Zero when all vertices share one y; then every vertex takes bottomColor.
			float height = topY - bottomY;
			for (int i = 0; i < count; i++)
			{
				UIVertex vertexHolder = vertexList[i];
				// The blend factor is the vertex's fraction of the height: with bottom 0 and top
				// 100, a vertex at y 25 gets 25% of the way to topColor.
				vertexHolder.color = Color32.Lerp(bottomColor, topColor, height == 0 ? 0 : (vertexHolder.position.y - bottomY) / height);
				vertexList[i] = vertexHolder;
			}

		}

	}
}
