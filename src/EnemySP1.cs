/*
 * Drives one melee enemy that walks left each frame, casts a sight line for the Player layer and
 * swings once when that line finds the player. A second cast 0.27 seconds into the swing decides
 * whether the blow lands and drains the shared vitality and heart bar. Trigger contacts either
 * ground it on roads and roofs or kill it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class EnemySP1 : MonoBehaviour 
{
	public GameObject sighStart, sighEnd, slashStart, slashEnd;
	public GameObject bloodEffect;
	public bool isCheckcollision,isCheckcollision2,isEnAt;
	public bool isDie1;
	public Rigidbody2D rigEn1;
	public BoxCollider2D boxEn1;
	public SkeletonAnimation en1Anim;
	void Start () 
	{
		// isDie1 is this enemy's own: its death or landed hit stops only its own sight checks.
		isDie1=false;
		// Data.speedEnemy1 is shared by every instance, so each new enemy resets the speed of all
		// of its kind to 7.5.
		Data.speedEnemy1 = 7.5f;
		en1Anim.state.SetAnimation(0, "idle", true);
	}
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(Vector3.left * Data.speedEnemy1  * Time.deltaTime);
		// Passing x = -15 or any end-of-stage flag removes the enemy; Destroy takes effect after
		// this frame, so RayCasting and Attack still run once below.
		if(transform.position.x <= -15 || Data.isGameOver || Data.isKillBoss || BossController.isStatusBoss)
		{
			boxEn1.enabled=true;	
			en1Anim.skeleton.SetToSetupPose();
			en1Anim.state.SetAnimation(1, "idle", true);
			isEnAt=false;
			isDie1 = false;
			rigEn1.isKinematic=false;
			Destroy(this.gameObject);
		}
		if(!isDie1)
		{
			RayCasting();
		}
		Attack();

	}

	void RayCasting()
	{
		Debug.DrawLine(sighStart.transform.position, sighEnd.transform.position, Color.green);
		// The mask 1 << layer makes the cast report only colliders on the Player layer; the result
		// stays latched once isDie1 stops these casts.
		isCheckcollision = Physics2D.Linecast(sighStart.transform.position, sighEnd.transform.position, 1 << LayerMask.NameToLayer("Player"));
	}
	void Hit()
	{
		SoundManager.GetInstance().StartMusic(SoundS.Hitted);
		isDie1 = true;
		en1Anim.skeleton.SetToSetupPose();
		en1Anim.state.SetAnimation(2, "die", false);
		KillNumber();
		bloodEffect.SetActive(true);
		boxEn1.enabled=false;
		StartCoroutine(DelayEnemyDead());
	}
	public void Attack()
	{
		// isEnAt is cleared only on the exit path, so each enemy swings at most once in its life.
		if(isCheckcollision && isEnAt == false)
		{
			en1Anim.skeleton.SetToSetupPose();
			// Integer Random.Range(0,2) yields 0 or 1, picking attack1 or attack2 with even odds.
			int i = UnityEngine.Random.Range(0,2);
			if(i == 0)
			{
				en1Anim.state.SetAnimation(1, "attack1", false);
			}
			else
			{
				en1Anim.state.SetAnimation(1, "attack2", false);
			}
			StartCoroutine(DelayAttack());
			isEnAt=true;
		}
	}
	private IEnumerator DelayAttack()
	{
		// After 0.27 seconds the slash line is cast; a Hit during that wait sets isDie1 and
		// cancels the damage.
		yield return new WaitForSeconds(0.27F);
		Debug.DrawLine(slashStart.transform.position, slashEnd.transform.position, Color.red);
		isCheckcollision2 = Physics2D.Linecast(slashStart.transform.position, slashEnd.transform.position, 1 << LayerMask.NameToLayer("Player"));

		if(isCheckcollision2 && !isDie1)
		{
			EnemyAttack();
			isDie1 = true;	
		}
	}
	private void EnemyAttack()
	{
		// vitality drops by 1 on every landed blow, whatever the shield or skill state; only the
		// heart bar depends on those.
		Data.vitality -=1;
		// Without isUpChao an unshielded hit takes 0.1 of the bar (1.0 to 0.9); with isUpChao it
		// takes 0.05 (1.0 to 0.95), and nothing while isSpecialSkill is also set.
		if(Data.isUpChao==false)
		{
			// selectChar 0, 1 and 2 read the shield of player, player2 and player3; any other
			// value leaves the bar untouched.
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
		// A kinematic body ignores gravity, so touching any road or roof tag stops the fall and
		// leaves Translate as the only movement.
		case "Road":
			rigEn1.isKinematic=true;
			break;
		case "Road2":
			rigEn1.isKinematic=true;
			break;
		case "Road3":
			rigEn1.isKinematic=true;
			break;
		case "Roof1":
			rigEn1.isKinematic=true;
			break;
		case "Roof2":
			rigEn1.isKinematic=true;
			break;
		case "Roof3":
			rigEn1.isKinematic=true;
			break;
		case "Roof4":
			rigEn1.isKinematic=true;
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
		yield return new WaitForSeconds(1F);
		bloodEffect.SetActive(false);
		Destroy(this.gameObject);
	}

}
