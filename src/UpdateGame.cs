using UnityEngine;

/// <summary>
/// The data update that CapterPanel.ShowProgress starts and watches: SetDataUpdate marks it a
/// success at once; downloadWWW is never set, so no download progress shows.
/// </summary>
public class UpdateGame : MonoBehaviour
{
	[System.NonSerialized]
	public WWW downloadWWW;
	[System.NonSerialized]
	public IsDownload isDownload;
	public void SetDataUpdate()
	{
		isDownload=IsDownload.success;
	}
}
