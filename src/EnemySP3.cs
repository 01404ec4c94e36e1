/*
 * Runs one ranged enemy that slides left and, when the scene's shared RaycastEnemy reports the
 * player, throws a single throwEnemy projectile 0.1 seconds into its attack. Trigger contacts
 * ground it or kill it, scoring 175 and removing it after 0.833 seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EnemySP3 : MonoBehaviour 
{
	public GameObject bloodEffect;
	public GameObject throwEnemy;
	GameObject crrThrow;
	public bool isEnAt;
	public static EnemySP3 enemy3;
	public Rigidbody2D rigEn3;
	public BoxCollider2D boxEn3;
	public SkeletonAnimation en3Anim;
	RaycastEnemy ray;
	public bool isDie3;
	void Start () 
	{
		isDie3=false;
		// enemy3 holds whichever instance ran Start last.
		enemy3 = this;
		Data.speedEnemy3 = 7.5f;
		en3Anim.state.SetAnimation(0, "idle", true);
		// FindObjectOfType returns one RaycastEnemy, so all instances of this enemy read the same
		// sight flag.
		ray = FindObjectOfType(typeof(RaycastEnemy)) as RaycastEnemy;
	}
	

	void Update () 
	{
		transform.Translate(Vector3.left * Data.speedEnemy3  * Time.deltaTime);
		if(transform.position.x <= -15 || Data.isGameOver || Data.isKillBoss || BossController.isStatusBoss)
		{
			en3Anim.state.SetAnimation(1, "idle", true);
			// Clearing the shared flag here changes it for every instance that reads it.
			ray.isCheckCollision=false;
			isEnAt=false;
			isDie3 = false;
			rigEn3.isKinematic=false;
			Destroy(this.gameObject);
		}
		Attack();
	}

	void Hit()
	{
		SoundManager.GetInstance().StartMusic(SoundS.Hitted);
		isDie3 = true;
		en3Anim.state.SetAnimation(2, "die", false);
		KillNumber();
		bloodEffect.SetActive(true);
		boxEn3.enabled=false;
		StartCoroutine(DelayEnemyDead());
	}
	public void Attack()
	{
		// isEnAt is reset only on exit, so each enemy throws at most once.
		if(ray.isCheckCollision && isEnAt == false && !isDie3)
		{
			SoundManager.GetInstance().StartMusic(SoundS.Throw);
			en3Anim.state.SetAnimation(1, "attack", false);
			StartCoroutine(Delayattack());
			isEnAt=true;
		}
	}
	IEnumerator Delayattack()
	{
		yield return new WaitForSeconds(0.1f);
		// A Hit during the 0.1-second wait sets isDie3 and cancels the throw; the projectile
		// starts 0.5 left of and 0.7 above the enemy.
		if (!isDie3)
		{
			crrThrow = Instantiate(throwEnemy, new Vector3(transform.position.x - 0.5f,
				transform.position.y + 0.7f, transform.position.z), Quaternion.identity) as GameObject;
		}
	}
	public void KillNumber()
	{
		Data.allKillAmsat += 1;
		Data.killNumber += 1;
		Data.score += 175;
		Data.allKillNumber+= 1;
		Data.isCheckMultiKill = true;
		GameController.isCheckSound = false;
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		// The enemy jump from heigh
		switch(other.gameObject.tag)
		{
		case "Road":
			rigEn3.isKinematic=true;
			break;
		case "Road2":
			rigEn3.isKinematic=true;
			break;
		case "Road3":
			rigEn3.isKinematic=true;
			break;
		case "Roof1":
			rigEn3.isKinematic=true;
			break;
		case "Roof2":
			rigEn3.isKinematic=true;
			break;
		case "Roof3":
			rigEn3.isKinematic=true;
			break;
		case "Roof4":
			rigEn3.isKinematic=true;
			break;
		case "throw":
			Hit();
			Destroy(other.gameObject);
			break;
		case "throwchao":
			Hit();
			break;
		case "specialKillAllbullet":
			Hit();
			break;
		case "specialbullet1":
			Hit();
			break;
		case "slashesBox":
			Hit();
			break;
		}
	}
	private IEnumerator DelayEnemyDead()
	{
		yield return new WaitForSeconds(0.833F);
		bloodEffect.SetActive(false);
		Destroy(this.gameObject);
	}
}
