using UnityEngine;

/// <summary>
/// Pickup that moves left with the shared shield speed and destroys itself past x = -25.
/// </summary>
public class ShieldType : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Data.speedShield = 6f;
	}
	
	// Update is called once per frame
	void Update () {
        transform.Translate(Vector3.left * Data.speedShield * Time.deltaTime);
        if (transform.position.x <= -25f)
        {
            Destroy(this.gameObject);
        }

	}
}
