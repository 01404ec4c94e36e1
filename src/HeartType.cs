using UnityEngine;

/// <summary>
/// Pickup that scrolls left at the shared heart speed and removes itself once off screen.
/// </summary>
public class HeartType : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Data.speedHeart = 6f;
	}
	
	// Update is called once per frame
	void Update () {
        transform.Translate(Vector3.left * Data.speedHeart * Time.deltaTime);
        if (transform.position.x <= -25f)
        {
            Destroy(this.gameObject);
        }
	
	}
}
