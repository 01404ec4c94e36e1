/*
 * Moves a thrown projectile along its right axis and destroys it once it passes an x bound that
 * depends on its tag.
 */
using UnityEngine;

public class ThrowController : MonoBehaviour {

	// Use this for initialization
	public TrailRenderer trailThrow;
	public float speedThrow;

	void Start () {

		// Tag "throw" gets 10 units a second, a trail drawn at order 10, and removal at x 9. Any
		// other tag gets 100 units a second and removal at x 5.
		if (this.gameObject.tag == "throw") {
						speedThrow = 10.0f;
				trailThrow.sortingOrder = 10;
		
				}
		else
			speedThrow = 100.0f;
	
	}
	
	void FixedUpdate () {
		if (this.gameObject.tag == "throw") {
			if (this.transform.position.x >= 9f)
			{
				Destroy(this.gameObject);
			}
		}
		else
		if (this.transform.position.x >= 5f)
		{
			Destroy(this.gameObject);
		}
		
		
		// Destroy is deferred until the end of the frame, so this final move still runs. Inside
		// FixedUpdate, Time.deltaTime returns the fixed step.
		this.transform.Translate (Vector3.right * speedThrow * Time.deltaTime);
	
	}
}
