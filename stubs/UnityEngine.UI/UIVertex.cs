// Stands in for Unity's UnityEngine.UIVertex: a UI mesh vertex.
namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
}
