using UnityEngine;

/// <summary>
/// Draws 3D models and particles above the Canvas of the UI panel they are shown on (renderer
/// sortingOrder follows the panel).
/// </summary>
public class UiDepth : MonoBehaviour
{
	public static UiDepth self;
	public int addOrder=1;
	void Awake()
	{
		self=this;
	}
	public void SetChangeRendersDepth(RectTransform uiPanel,Renderer[] renderers)
	{
		Canvas canvas=uiPanel.GetComponentInParent<Canvas>();
		int order=(canvas==null?0:canvas.sortingOrder)+addOrder;
		for(int i=0;i<renderers.Length;i++)
		{
			renderers[i].sortingOrder=order;
		}
	}
}
