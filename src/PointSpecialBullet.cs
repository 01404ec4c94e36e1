/*
 * Each time this object is enabled, it spawns specialBullet1 every 0.1 seconds while isCheck is
 * false, above the left side and tilted to -40 degrees so each copy travels down and right.
 */
using UnityEngine;
using System.Collections;

public class PointSpecialBullet : MonoBehaviour {
	public GameObject specialBullet1;
	
	private GameObject crrspecialBullet1;
	private bool isCheck;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable () {
		StartCoroutine(DelayIns());
	}
	
	void Update () {
	
	}
	
	IEnumerator DelayIns() {
		while(!isCheck) {
			// The integer overload picks x from -20 to -6.
			crrspecialBullet1 = Instantiate(specialBullet1, new Vector3(Random.Range(-20, -5),
				Random.Range(6.5f, 10),
				0), Quaternion.identity) as GameObject;
			crrspecialBullet1.transform.rotation = Quaternion.Euler(0 ,0 , -40);
			yield return new WaitForSeconds(0.1f);
		}
	}
}
