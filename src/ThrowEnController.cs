/*
 * Enemy projectile that aims once at the selected character and then flies along its local right
 * axis until its x leaves -9 to 9. When it touches a shield, slash, player throw or kill-all
 * object, HitThrow deflects it and DelayDestroy removes it a second later, unless the x bound
 * removes it first.
 */
using UnityEngine;
using System.Collections;

public class ThrowEnController : MonoBehaviour {

	public bool isCheckRotation;
	public float speedThrowEn;
	public GameObject effectThrow;
	public CircleCollider2D boxThrowEn;
	Vector3 dir;
	float angle;
	Quaternion rotation;
	// Use this for initialization
	void Start () {
	
		effectThrow.SetActive (false);

		speedThrowEn = 18f;
		isCheckRotation = false;
		boxThrowEn.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Aiming waits for the first Update rather than Start. Setting isCheckRotation back to
		// false makes it re-aim on the next frame.
		if (!isCheckRotation) {
			RotationThrow ();
			isCheckRotation = true;
				}
		this.transform.Translate (Vector3.right * speedThrowEn * Time.deltaTime);
		if (this.transform.position.x <= -9f || this.transform.position.x >= 9f) {
			Destroy(this.gameObject);	
				}
	
	}

	IEnumerator DelayDestroy()
	{

		yield return new WaitForSeconds (1f);
		Destroy(this.gameObject);	
	}

	public void RotationThrow()
	{
		switch (Panelshop.selectChar)
		{
		case 0:
			dir = Data.player.transform.position - this.transform.position;
			break;
		case 1:
			dir = Data.player2.transform.position - this.transform.position;
			break;
		case 2:
			dir = Data.player3.transform.position - this.transform.position;
			break;

		}

		// Atan2 gives the heading toward the character in degrees, so local right points at it.
		// For example, dir (-3, 3) gives 135.
		angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
		rotation = new Quaternion ();
		rotation.eulerAngles = new Vector3 (0, 0, angle);
		this.transform.rotation = rotation;
	}

	public void HitThrow()
	{
		// Disabling the collider first stops further trigger contacts from calling HitThrow again.
		boxThrowEn.enabled = false;
		SoundManager.GetInstance ().StartMusic (SoundS.HitWeaponThrow);
		effectThrow.SetActive (true);
		switch (Panelshop.selectChar) {
				case 0:
						dir = Data.player.transform.position - this.transform.position;
						break;
				case 1:
						dir = Data.player2.transform.position - this.transform.position;
						break;
				case 2:
						dir = Data.player3.transform.position - this.transform.position;
						break;
			
				}
		
		angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
		rotation = new Quaternion ();
		// Turns it 220 degrees round from the character, which is 40 degrees past pointing
		// straight away, and speeds it up to 100.
		rotation.eulerAngles = new Vector3 (0, 0, angle + 220);
		this.transform.rotation = rotation;
		speedThrowEn = 100.0f;
	}

	void OnTriggerEnter2D(Collider2D other)
	{

		// All four handled tags deflect the projectile the same way, and any other tag is ignored.
		switch (other.gameObject.tag)
		{
		case "shieldEf":
			HitThrow();
			StartCoroutine(DelayDestroy());
			break;

		case "throwchao":
			HitThrow();
			StartCoroutine(DelayDestroy());

			break;

		case "slashesBox":
			
			HitThrow();
			StartCoroutine(DelayDestroy());

			break;

		case "specialKillAllbullet":
			HitThrow();
			StartCoroutine(DelayDestroy());

			break;
		default:
			break;


		}
	}
}
