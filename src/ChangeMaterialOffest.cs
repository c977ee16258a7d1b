using UnityEngine;

/// <summary>
/// Scrolls the background material's texture offset at the speeds BgMoveWithPlayer sets from the
/// movement direction.
/// </summary>
public class ChangeMaterialOffest : MonoBehaviour
{
	private Material _material;
	private Vector2 moveV2;
	void Awake()
	{
		_material=GetComponent<Renderer>().material;
	}
	public void setMove(float moveZ,float moveY)
	{
		moveV2=new Vector2(moveZ,moveY);
	}
	void Update()
	{
		_material.mainTextureOffset+=moveV2*Tool.deltaTime;
	}
}
