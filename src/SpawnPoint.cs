using UnityEngine;

/// <summary>
/// Enemy spawn point of an attack room (a child of SceneModePoint.SpawnPointParentTF).
/// </summary>
public class SpawnPoint : MonoBehaviour
{
	[System.NonSerialized]
	public Transform ThisTF;
	public Vector3 ForceV3;    //initial VelocityChange of spawned enemies; zero adds none
	void Awake()
	{
		ThisTF=transform;
	}
}
