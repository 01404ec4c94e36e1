/*
 * Moves the next-map coin left at 15 units per second and destroys it once it passes x = -200 or
 * Data.isKillBoss turns false.
 */
using UnityEngine;

public class CoinNextMap : MonoBehaviour {
    private float speedCoinNextMap = 15f;	
	
	void Start () {
		
	}
	
	void Update () {
        transform.Translate(Vector3.left * speedCoinNextMap * Time.deltaTime);
        if (transform.position.x <= -200 || !Data.isKillBoss)
        {                      
            Destroy(gameObject);
        }
    }
}
