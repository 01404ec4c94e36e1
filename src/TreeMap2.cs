/*
 * Scrolls this object left at the shared house speed and destroys it after nine seconds.
 */
using UnityEngine;

public class TreeMap2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Data.speedHouse = 7.5f;
        Destroy(this.gameObject,9f);
	}

    void FixedUpdate()
    {
        transform.Translate(Vector3.left * Data.speedHouse * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        
    }

}
