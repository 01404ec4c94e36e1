/*
 * Moves a regular coin left at the shared Data.speedCoin, which each coin resets to 7.5 on start.
 * The coin is destroyed past x = -25 or once a boss is killed.
 */
using UnityEngine;

public class CoinType : MonoBehaviour {

	void Start () {
        Data.speedCoin = 7.5f;
	}

    void FixedUpdate()
    {
        transform.Translate(Vector3.left * Data.speedCoin * Time.deltaTime);
        if (transform.position.x <= -25 || Data.isKillBoss)
        {         
            Destroy(gameObject);
        }
    }

}
