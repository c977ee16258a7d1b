using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool ("ObjectPool" and Data.uiPool): spawns reuse a hidden instance of the same prefab
/// before making a new one.
/// </summary>
public class Pool : MonoBehaviour
{
	//所有池中物体，回收时隐藏，其余的销毁
	static HashSet<GameObject> poolObjs = new HashSet<GameObject>();
	Dictionary<GameObject, List<GameObject>> prefabObjs = new Dictionary<GameObject, List<GameObject>>();

	public GameObject SetSpawn(GameObject prefab, Vector3 pos)
	{
		return SetSpawn(prefab, pos, prefab.transform.rotation);
	}

	/// <summary>
	/// Placed (under parentTF, else under the pool) before it is shown, so OnEnable sees its place;
	/// with isActive false it stays hidden for the caller to set up and show.
	/// </summary>
	public GameObject SetSpawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parentTF = null, bool isActive = true)
	{
		List<GameObject> objs;
		if (!prefabObjs.TryGetValue(prefab, out objs))
		{
			objs = new List<GameObject>();
			prefabObjs.Add(prefab, objs);
		}
		// Instances destroyed with their parent (e.g. a scene load) are dropped.
		objs.RemoveAll(o => o == null);
		GameObject obj = objs.Find(o => !o.activeSelf);
		if (obj == null)
		{
			// Copied from the prefab while it is inactive, so the copy wakes only when shown.
			bool isPrefabActive = prefab.activeSelf;
			prefab.SetActive(false);
			obj = (GameObject)Instantiate(prefab, pos, rot);
			prefab.SetActive(isPrefabActive);
			objs.Add(obj);
			poolObjs.Add(obj);
		}
		obj.transform.SetParent(parentTF == null ? transform : parentTF, false);
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		obj.SetActive(isActive);
		return obj;
	}

	//隐藏所有池中物体（切换场景前）
	public void SetHideAll()
	{
		foreach (List<GameObject> objs in prefabObjs.Values)
		{
			foreach (GameObject obj in objs)
			{
				if (obj != null)
				{
					obj.SetActive(false);
				}
			}
		}
	}

	public static void SetRecycleOrDestroy(GameObject obj)
	{
		if (poolObjs.Contains(obj))
		{
			obj.SetActive(false);
		}
		else
		{
			Destroy(obj);
		}
	}
}
