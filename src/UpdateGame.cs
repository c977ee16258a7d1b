using UnityEngine;

// Data update: the original downloaded new data from the maker's server; here there is no network, the update just reports success.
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
