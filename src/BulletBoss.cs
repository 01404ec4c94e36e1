/*
 * Drives a boss projectile that aims once at the player character chosen by Panelshop.selectChar,
 * flies straight along its local right axis, and is removed once x passes -9 or 9. Trigger
 * contacts decide how it ends: a shield tag deflects it at high speed and removes it a second
 * later, while most other tags spawn effFire and destroy it at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BulletBoss : MonoBehaviour {
	public bool isCheckRotation;
	public float speedBullet;
	public GameObject effFire;
	public CircleCollider2D boxBulletBoss;
	
	private Vector3 dir;
	private float angle;
	private Quaternion rotation;
	
	// Use this for initialization
	void Start () {
		speedBullet = 20;
		isCheckRotation = false;
		boxBulletBoss.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Aiming waits for the first Update rather than Start, and the flag keeps it to once, so
		// the bullet holds that heading even as the player moves.
		if(!isCheckRotation) {
			RotationThrow();
			isCheckRotation = true;
		}
		// Translate works in local space by default, so the bullet follows its rotation at 20
		// units per second, or 100 after a deflection.
		transform.Translate(Vector3.right* speedBullet * Time.deltaTime);
		if(transform.position.x <= -9 || transform.position.x >= 9) {
			Destroy(gameObject);
		}
		
	}
	
	IEnumerator DelayDestroy() {
		yield return new WaitForSeconds(1.0f);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Atan2 turns the vector toward the player into a z rotation: a target up and to the right,
	/// dir (1,1), gives 45 degrees. For a selectChar outside 0 to 2, dir keeps its previous value.
	/// </summary>
	public void RotationThrow() {
		
		switch(Panelshop.selectChar) {
				case 0:
					dir = Data.player.transform.position - transform.position;
					break;
				case 1:
					dir = Data.player2.transform.position - transform.position;
					break;
				case 2:
					dir = Data.player3.transform.position - transform.position;
					break;
		}
		angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg ;
		rotation = new Quaternion();
		rotation.eulerAngles = new Vector3(0, 0, angle);
		transform.rotation = rotation;
	}

	/// <summary>
	/// The collider is disabled first so the deflected bullet takes no further trigger hits while
	/// it flies off 220 degrees away from the player direction.
	/// </summary>
	public void HitThrow() {
		boxBulletBoss.enabled = false;

		switch(Panelshop.selectChar) {
				case 0:
					dir = Data.player.transform.position - transform.position;
					break;
				case 1:
					dir = Data.player2.transform.position - transform.position;
					break;
				case 2:
					dir = Data.player3.transform.position - transform.position;
					break;
		}
		angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg ;
		rotation = new Quaternion();
		rotation.eulerAngles = new Vector3(0, 0, angle + 220);
		transform.rotation = rotation;
		speedBullet =100;
		
	}
	
	/// <summary>
	/// A Player hit only spawns the effect and leaves the bullet alive, and slashesBox destroys it
	/// only while Data.isUpChao is set.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		
		switch(other.gameObject.tag) {
			case "shieldEf" :
				HitThrow();
				StartCoroutine(DelayDestroy());
				break;
			case "throwchao" :
				Instantiate(effFire, transform.position, Quaternion.identity);
				Destroy(gameObject);
				break;
			case "specialKillAllbullet":
				Instantiate(effFire, transform.position, Quaternion.identity);
				Destroy(gameObject);
				break;
			case "slashesBox":
				if(Data.isUpChao) {
					Instantiate(effFire, transform.position, Quaternion.identity);
					Destroy(gameObject);
				}
				break;
			case "slashesBox2":
				Instantiate(effFire, transform.position, Quaternion.identity);
				Destroy(gameObject);
				break;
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
			case "Player" :
				Instantiate(effFire, transform.position, Quaternion.identity);
				break;
		}
	}
	
	
}
