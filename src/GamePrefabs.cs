/*
 * Exposes an Inspector-set prefab array through a static instance, cleared on destroy.
 */
using UnityEngine;

public class GamePrefabs : MonoBehaviour 
{
	public static GamePrefabs instance ;
	public GameObject[] prefabs ;
	void Awake()
	{
		instance=this;
	}
	void OnDestroy()
	{
		instance=null;
	}
}
