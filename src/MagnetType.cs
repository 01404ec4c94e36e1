using UnityEngine;

/// <summary>
/// Pickup that scrolls left at the shared magnet speed and is destroyed past x = -25.
/// </summary>
public class MagnetType : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Data.speedMagnet = 6f;
	}
	
	// Update is called once per frame
	void Update () {
        transform.Translate(Vector3.left * Data.speedMagnet * Time.deltaTime);
        if (transform.position.x <= -25f)
        {
            Destroy(this.gameObject);
        }

	}
}
