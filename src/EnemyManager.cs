/*
 * Spawns enemies in an endless loop that reschedules itself and begins when the object is enabled;
 * the current map's idMap picks both the prefab pool and the delay range.
 */
using UnityEngine;
using System;

public class EnemyManager : MonoBehaviour 
{
	public float Timemin;
	public float Timemax;
	GameObject SpawnObject;
	public GameObject[] SpawnObjects;
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnEnable () 
	{
		Spawn();
	}

	void Update()
	{
		
	}
	void Spawn()
	{
		switch(GameController.gCtr.idMap)
		{
		case 0:
			Timemin = 0.2f; Timemax = 3;
			// Integer Random.Range excludes its upper bound, so map 0 picks among SpawnObjects
			// 0–3; an idMap outside 0–3 reuses the last prefab and delays.
			SpawnObject = SpawnObjects[UnityEngine.Random.Range(0,4)];
			break;

		case 1:
			Timemin = 0.2f; Timemax = 2;
			SpawnObject = SpawnObjects[UnityEngine.Random.Range(0,6)];
			break;

		case 2:
			Timemin = 0.2f; Timemax = 1.5f;
			SpawnObject = SpawnObjects[UnityEngine.Random.Range(0,7)];
			break;

		case 3:
			Timemin = 0.2f; Timemax = 1f;
			SpawnObject = SpawnObjects[UnityEngine.Random.Range(0,7)];
			break;

		}
		Instantiate(SpawnObject, transform.position + new Vector3(6,5,0), Quaternion.identity);

		Invoke("Spawn",UnityEngine.Random.Range(Timemin,Timemax));
	}
}
