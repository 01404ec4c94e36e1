/*
 * Spawns coin prefabs at this object's x, at a random height within 2 units of its y. It spawns
 * once at start and again every 10 to 14 seconds, but only while no boss is killed. After a boss
 * kill it spawns the next-map coin once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinManager : MonoBehaviour {
    public GameObject[] coin;
    private GameObject crrCoin;
    /// <summary>
    /// Static and true at start, so the next-map coin appears only after other code sets it false.
    /// It is set back to true right after spawning, which gives one spawn per reset.
    /// </summary>
    public static bool isCheckIns = true;
    public GameObject coinNextMap;
    private int numType;

	void Start () {
        ChooseTypecoin();
        StartCoroutine(DelayIns());
    }

    void ChooseTypecoin()
    {
        if (!Data.isKillBoss)
        {
            // The integer Random.Range excludes its maximum, so the index is 0, 1 or 2 and coin
            // needs at least three entries.
            numType = Random.Range(0, 3);
            crrCoin = Instantiate(coin[numType], new Vector3(transform.position.x, Random.Range(transform.position.y - 2f, transform.position.y + 2f), transform.position.z), Quaternion.identity) as GameObject;
        }
    }

    void FixedUpdate()
    {
        if (Data.isKillBoss && !isCheckIns)
        {
            crrCoin = Instantiate(coinNextMap, new Vector3(30, 0, 0), Quaternion.identity) as GameObject;
            isCheckIns = true;
        }
    }

    IEnumerator DelayIns()
    {
        // The integer overload is used here, so the wait is a whole 10 to 14 seconds.
        yield return new WaitForSeconds(Random.Range(10, 15));
        ChooseTypecoin(); 
        StartCoroutine(DelayIns());
    }    
}
