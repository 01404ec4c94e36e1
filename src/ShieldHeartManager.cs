/*
 * Every 25 seconds, spawns one randomly chosen pickup prefab at this object's x, at a random
 * height within two units of it.
 */
using UnityEngine;
using System.Collections;

public class ShieldHeartManager : MonoBehaviour {

    public GameObject[] typeObj;

    GameObject crrTypeObj;

    int numType;

	// Use this for initialization
	void Start () {

        StartCoroutine(DelayIns());

	}

    void ChooseTypeObj()
    {
        // Integer Random.Range excludes its upper bound, so only typeObj indices 0 to 2 are
        // picked.
        numType = Random.Range(0, 3);
        crrTypeObj = Instantiate(typeObj[numType], new Vector3(transform.position.x, Random.Range(transform.position.y - 2,transform.position.y + 2), transform.position.z), Quaternion.identity) as GameObject;
    }

	// Update is called once per frame
	void Update () {
	
	}
    IEnumerator DelayIns()
    {
        yield return new WaitForSeconds(25f);

        ChooseTypeObj();
        StartCoroutine(DelayIns());
    }
}
