// Stands in for the inspector attribute KV.VisibilityWithBool: it only hid fields in the editor; no behaviour.
namespace KV
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class VisibilityWithBoolAttribute : System.Attribute
	{
		public VisibilityWithBoolAttribute(string boolFieldName, bool showWhenValue) { }
	}
}
