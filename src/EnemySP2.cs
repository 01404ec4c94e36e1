/*
 * Runs one melee enemy with a single attack animation: it slides left each frame, sight-casts for
 * the Player layer and swings once on contact. A line cast 0.27 seconds later decides whether the
 * swing lands, costing vitality and heart bar; trigger tags ground it or kill it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EnemySP2 : MonoBehaviour 
{
	public GameObject sighStart, sighEnd, slashStart, slashEnd;
	public GameObject bloodEffect;
	public bool isCheckcollision,isCheckcollision2,isEnAt;
	public bool isDie2;
	public Rigidbody2D rigEn2;
	public BoxCollider2D boxEn2;
	public SkeletonAnimation en2Anim;
	
	
	// Use this for initialization
	
	void Start () 
	{
		// isDie2 is this enemy's own: its death or hit blocks only its own sight checks.
		isDie2 = false;
		// Data.speedEnemy2 is one shared value, so every new instance resets the speed of all of
		// its kind.
		Data.speedEnemy2 = 7.5f;
		
		en2Anim.state.SetAnimation(0, "idle", true);
	}
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(Vector3.left * Data.speedEnemy2  * Time.deltaTime);
		// The exit path destroys the enemy, but Destroy waits until after this frame, so the sight
		// cast and Attack below still run once.
		if(transform.position.x <= -15 || Data.isGameOver || Data.isKillBoss|| BossController.isStatusBoss)
		{
			boxEn2.enabled=true;

			en2Anim.state.SetAnimation(1, "idle", true);
			isEnAt=false;
			isDie2 = false;
			rigEn2.isKinematic=false;
			Destroy(this.gameObject);
		}
		if(!isDie2)
		{
			RayCasting();
		}
		Attack();
	}

	void RayCasting()
	{
		Debug.DrawLine(sighStart.transform.position, sighEnd.transform.position, Color.green);
		// Only colliders on the Player layer count for this cast.
		isCheckcollision = Physics2D.Linecast(sighStart.transform.position, sighEnd.transform.position, 1 << LayerMask.NameToLayer("Player"));
	}
	void Hit()
	{
		SoundManager.GetInstance().StartMusic(SoundS.Hitted);
		// Setting isDie2 first means a pending DelayAttack can no longer deal damage; the collider
		// goes off and the object is removed after one second.
		isDie2 = true;
		en2Anim.state.SetAnimation(2, "die", false);
		KillNumber();
		bloodEffect.SetActive(true);
		boxEn2.enabled=false;
		StartCoroutine(DelayEnemyDead());
	}
	public void Attack()
	{
		// isEnAt is reset only on exit, so this enemy attacks at most once.
		if(isCheckcollision && isEnAt == false)
		{
			en2Anim.state.SetAnimation(1, "attack", false);
			StartCoroutine(DelayAttack());
			isEnAt=true;
		}
	}
	private IEnumerator DelayAttack()
	{
		yield return new WaitForSeconds(0.27F);
		Debug.DrawLine(slashStart.transform.position, slashEnd.transform.position, Color.red);
		isCheckcollision2 = Physics2D.Linecast(slashStart.transform.position, slashEnd.transform.position, 1 << LayerMask.NameToLayer("Player"));

		if(isCheckcollision2 && !isDie2)
		{
			EnemyAttack();
			isDie2 = true;	
		}
	}

	private void EnemyAttack()
	{
		// Every landed swing costs 1 vitality regardless of shields or skills.
		Data.vitality -=1;
		// An unshielded hit removes 0.1 of the bar normally, 0.05 under isUpChao, and nothing when
		// isSpecialSkill is also on.
		if(Data.isUpChao==false)
		{
			// Only selectChar 0, 1 and 2 are handled, each checking its own player's shield.
			switch(Panelshop.selectChar)
			{
			case 0:
				if(Data.player.isCheckShield==false)
				{
					HearBar.heartBar.vitalityBar.fillAmount -= 0.1f;
					Data.gameControl.ShowHitPanel();
				}
				else
				{
					HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;		
				}
				break;
			case 1:
				if(Data.player2.isCheckShield==false)
				{
					HearBar.heartBar.vitalityBar.fillAmount -= 0.1f;
					Data.gameControl.ShowHitPanel();
				}
				else
				{
					HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;		
				}
				break;
			case 2:
				if(Data.player3.isCheckShield==false)
				{
					HearBar.heartBar.vitalityBar.fillAmount -= 0.1f;
					Data.gameControl.ShowHitPanel();
				}
				else
				{
					HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;		
				}
				break;
			}
		}
		else if(Data.isSpecialSkill==true)
		{
			HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
		}
		else
		{
			switch(Panelshop.selectChar)
			{
			case 0:
				if(Data.player.isCheckShield==false)
				{
					HearBar.heartBar.vitalityBar.fillAmount -= 0.05f;
					Data.gameControl.ShowHitPanel();
				}
				else
				{
					HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;		
				}
				break;
			case 1:
				if(Data.player2.isCheckShield==false)
				{
					HearBar.heartBar.vitalityBar.fillAmount -= 0.05f;
					Data.gameControl.ShowHitPanel();
				}
				else
				{
					HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;		
				}
				break;
			case 2:
				if(Data.player3.isCheckShield==false)
				{
					HearBar.heartBar.vitalityBar.fillAmount -= 0.05f;
					Data.gameControl.ShowHitPanel();
				}
				else
				{
					HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;		
				}
				break;
			
			}
		}
	}
	public void KillNumber()
	{
		// A kill adds 100 points and 1 to each kill counter, and raises the multi-kill flag.
		Data.allKillKiemsy += 1;
		Data.killNumber += 1;
		Data.score += 100;
		Data.allKillNumber+= 1;
		Data.isCheckMultiKill = true;
		GameController.isCheckSound = false;
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		// The enemy jump from heigh
		switch(other.gameObject.tag)
		{
		// Road and roof tags make the body kinematic so gravity no longer pulls it down.
		case "Road":
			rigEn2.isKinematic=true;
			break;
		case "Road2":
			rigEn2.isKinematic=true;
			break;
		case "Road3":
			rigEn2.isKinematic=true;
			break;
		case "Roof1":
			rigEn2.isKinematic=true;
			break;
		case "Roof2":
			rigEn2.isKinematic=true;
			break;
		case "Roof3":
			rigEn2.isKinematic=true;
			break;
		case "Roof4":
			rigEn2.isKinematic=true;
			break;
		case "throw":
			// Only the "throw" projectile is consumed on contact; the other killing tags leave
			// their object.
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
		yield return new WaitForSeconds(1F);
		bloodEffect.SetActive(false);
		Destroy(this.gameObject);
	}
}
