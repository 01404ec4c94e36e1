/*
 * Moves a bullet a fixed 0.3 units along its local right axis each physics step, so its speed
 * follows the physics rate rather than frame time; any road tag spawns effFire and destroys it.
 */
using UnityEngine;

public class BulletSpecial1 : MonoBehaviour
{
	public GameObject effFire;

	// Use this for initialization
	void Start ()
	{
	
	}

	void FixedUpdate() {
		transform.Translate(Vector3.right* 0.3f);
	}

	void OnTriggerEnter2D(Collider2D other) {
		switch(other.gameObject.tag) {
			case "Road" :
				Instantiate(effFire, transform.position, Quaternion.identity);
				Destroy(gameObject);
				break;
			case "Road2" :
				Instantiate(effFire, transform.position, Quaternion.identity);
				Destroy(gameObject);
				break;
			case "Road3" :
				Instantiate(effFire, transform.position, Quaternion.identity);
				Destroy(gameObject);
				break;
		}
	}
}
