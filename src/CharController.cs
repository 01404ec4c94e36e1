/*
 * Runs the player character of a side-scrolling runner. Each frame it picks animations from the
 * shared Data flags for flying, double jump and the isUpChao form, holds the body near a fixed x
 * while the camera follows, and reacts to trigger tags for coins, hits, poison, pickups and the
 * black hole map switch. The button handlers Slash, Throw, SpecialSkill and HoaChao set Data flags
 * and start coroutines. These freeze or slow Time.timeScale and zero the world scroll speeds, then
 * restore them. Shield, magnet and poison each keep one Coroutine handle, so a new pickup or hit
 * stops the old timer before starting a fresh one. Start registers this instance as Data.player
 * and seeds the jump values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharController : MonoBehaviour
{
	public ParticleSystem smokeEffect;

	public ParticleSystem heartBuffEffect;

	/// <summary>
	/// Holds only the most recent afterimage built by Ghost; each call overwrites it.
	/// </summary>
	private GameObject ghostShadow;

	public GameObject throwBullet;

	public GameObject throwChaoBullet;

	/// <summary>
	/// Last projectile spawned by InstanceThrow or InstanceThrowChao; each throw overwrites it.
	/// </summary>
	private GameObject crrThrow;

	/// <summary>
	/// Every button here is enabled or disabled together by CheckButtonTrue and CheckButtonFales.
	/// </summary>
	public Button[] btnGame;

	public ParticleSystem particleEm;

	public GameObject slashes;

	public GameObject slashesChao;

	public GameObject slashesChao2;

	public GameObject shield;

	public GameObject magnet;

	public GameObject jumpSmoke;

	public GameObject effectSpecialAtt;

	public bool isCheckShield;

	public bool isCheckMagnet;

	/// <summary>
	/// Countdown between afterimages in Update; it is reset to 0.03 s each time one is spawned.
	/// </summary>
	private float timeGhost = 0.03f;

	/// <summary>
	/// Current uniform scale of the shield object, stepped every frame by ScaleShield and reset to
	/// 3 by DelayOffShield.
	/// </summary>
	private float scaleShield = 3f;

	private float scaleMagnet = 3f;

	/// <summary>
	/// Set by Slash, Throw and SpecialSkill and cleared 0.2 s later by DelayOffCheck; while true,
	/// Jumping stops overriding the playing clip.
	/// </summary>
	private bool isCheckSlash;

	public Animator anim;

	public Animator animCoin;

	/// <summary>
	/// True for the first 0.2 s of a throw in the isUpChao form; during that window FixedUpdate
	/// pushes the player forward.
	/// </summary>
	public bool isCheckTransf;

	/// <summary>
	/// While true, Update spawns an afterimage roughly every 0.03 s.
	/// </summary>
	public bool isGhost;

	/// <summary>
	/// While true, the animator runs on unscaled time so the HoaChao clip still plays at a time
	/// scale of 0.001.
	/// </summary>
	public bool isClickHoachao;

	private JumpControl jump;

	public GameObject specialKillAll;

	private GameObject crrspecialKillAll;

	public GameObject pointSpecialBullet;

	public GameObject noEff;

	public GameObject effPoison;

	public GameObject effRevival;

	/// <summary>
	/// Read once when DelayOffPoison starts: 5 s with PanelItem.isItem1, otherwise 10 s.
	/// </summary>
	private float timerDelayOffPoison;

	private float timerDelayOffMagnet;

	/// <summary>
	/// One handle per timed effect, used to stop a running timer before a fresh one starts.
	/// </summary>
	private Coroutine delayOffPoison, delayOffMagnet, delayOffShield;

	/// <summary>
	/// Either 0 or 1, rolled on each Slash; DelayOnOffRayChao uses the same value to choose which
	/// slash object to flash.
	/// </summary>
	public int randomSlashAnim;

	private void Start()
	{
		// Looked up once here; HoaChao disables this component and DelaySpeed enables it again.
		jump = FindObjectOfType<JumpControl>();
		// All effect objects start hidden, and the coroutines show them only for their timed
		// windows.
		effRevival.SetActive(false);
		effPoison.SetActive(false);
		magnet.SetActive(false);
		shield.SetActive(false);
		slashes.SetActive(false);
		slashesChao.SetActive(false);
		slashesChao2.SetActive(false);
		effectSpecialAtt.SetActive(false);
		noEff.SetActive(false);
		pointSpecialBullet.SetActive(false);
		Data.player = this;
		Data.jumpForce = 10f;
		Data.jumpForceHold = 12f;
		Data.maxJumpTime = 12f;
		Data.isUpChao = false;
		Data.distanceTraveled = transform.position.x;
		anim.Play("Roll");
	}

	private void Update()
	{
		// The two conditions are complementary. The animator runs on unscaled time during game
		// over or the HoaChao freeze, and on scaled time otherwise.
		if (Data.isGameOver || isClickHoachao)
		{
			anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		}
		if (!Data.isGameOver && !isClickHoachao)
		{
			anim.updateMode = AnimatorUpdateMode.Normal;
		}
		Jumping();
		if (isGhost)
		{
			// At 60 fps (deltaTime about 0.016), 0.03 drops to 0.014, then to -0.002, and the
			// third frame spawns a ghost, so there is one afterimage every third frame.
			if (timeGhost > 0f)
			{
				timeGhost -= Time.deltaTime;
			}
			else
			{
				timeGhost = 0.03f;
				Ghost();
			}
		}
		// Both scales step by a fixed 0.2 per frame, not per second, so how fast they shrink or
		// grow depends on the frame rate.
		ScaleShield();
		ScaleMagnet();
	}

	private void Jumping()
	{
		// Applies only while airborne, outside the 0.2 s attack window and not at game over. It
		// plays one of six clips, chosen by vertical direction, isUpChao and isCheckDoubleJump,
		// and a double jump shows a roll clip whether rising or falling.
		if (Data.isFly && !isCheckSlash && !Data.isGameOver)
		{
			if (gameObject.GetComponent<Rigidbody2D>().velocity.y > 0f)
			{
				if (!Data.isUpChao)
				{
					if (Data.isCheckDoubleJump)
					{
						anim.Play("Roll");
					}
					else
					{
						anim.Play("Jump");
					}
				}
				else if (Data.isCheckDoubleJump)
				{
					anim.Play("ChaoRoll");
				}
				else
				{
					anim.Play("ChaoJump");
				}
			}
			else if (!Data.isUpChao)
			{
				if (Data.isCheckDoubleJump)
				{
					anim.Play("Roll");
				}
				else
				{
					anim.Play("Jumpdown");
				}
			}
			else if (Data.isCheckDoubleJump)
			{
				anim.Play("ChaoRoll");
			}
			else
			{
				anim.Play("chaoJumpdown");
			}
		}
	}

	private void ScaleShield()
	{
		if (isCheckShield)
		{
			// While the shield is active its scale shrinks from 3 toward 0.4, taking about 13
			// frames. While inactive it grows back toward 7 even if the object is hidden.
			if (!(scaleShield > 0.4f))
			{
				return;
			}
			scaleShield -= 0.2f;
		}
		else
		{
			if (!(scaleShield < 7f))
			{
				return;
			}
			scaleShield += 0.2f;
		}
		shield.transform.localScale = new Vector3(scaleShield, scaleShield, scaleShield);
	}

	private void ScaleMagnet()
	{
		if (isCheckMagnet)
		{
			// Same scheme as ScaleShield, but the shrink stops at 0.6 instead of 0.4.
			if (!(scaleMagnet > 0.6f))
			{
				return;
			}
			scaleMagnet -= 0.2f;
		}
		else
		{
			if (!(scaleMagnet < 7f))
			{
				return;
			}
			scaleMagnet += 0.2f;
		}
		magnet.transform.localScale = new Vector3(scaleMagnet, scaleMagnet, scaleMagnet);
	}

	public void AfferSVMe()
	{
		// Revives the player: it clears poison and game over, sets the UI status value and slows
		// time to 0.3 before DelayTimeScale finishes the sequence.
		effPoison.SetActive(false);
		Data.isGameOver = false;
		MenuManager.statusGame = 5;
		Time.timeScale = 0.3f;
		Data.gameControl.animCanVasUI.Play("OnUI");
		StartCoroutine(DelayTimeScale());
	}

	private IEnumerator DelayTimeScale()
	{
		// Waits are in scaled time, so at a time scale of 0.3 this 0.05 s lasts about 0.17 real
		// seconds.
		yield return new WaitForSeconds(0.05f);
		// Calls the jump controller's touch-down and then touch-stay handlers, as if jump had been
		// pressed.
		JumpControl.jumpController.OnTouchDown();
		JumpControl.jumpController.OnTouchStay();
		effRevival.SetActive(true);
		// Spawns the kill-all object at x 0, y -5.5, on the player's z.
		crrspecialKillAll = Instantiate(specialKillAll, new Vector3(0f, -5.5f, transform.position.z), Quaternion.identity) as GameObject;
		yield return new WaitForSeconds(0.5f);
		// At a time scale of 0.3 the preceding 0.5 s wait lasts about 1.7 real seconds. Only after
		// it are the buttons re-enabled and time restored.
		CheckButtonTrue();
		Time.timeScale = 1f;
		iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("time", 1f, "z", 3f));
		SoundManager.GetInstance().StartMusic(SoundS.DieBoss);
		yield return new WaitForSeconds(0.7f);
		effRevival.SetActive(false);
	}

	private void RayCasting()
	{
		if (!Data.isUpChao)
		{
			StartCoroutine(DelayOnOffRay());
		}
		else
		{
			StartCoroutine(DelayOnOffRayChao());
		}
	}

	private IEnumerator DelayOnOffRay()
	{
		// A zero wait defers the rest of the routine to the next frame.
		yield return new WaitForSeconds(0f);
		SoundManager.GetInstance().StartMusic(SoundS.SlashAttack);
		slashes.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		slashes.SetActive(false);
	}

	private IEnumerator DelayOnOffRayChao()
	{
		yield return new WaitForSeconds(0f);
		SoundManager.GetInstance().StartMusic(SoundS.SlashAttack);
		// Uses the value rolled by the latest Slash, so the flashed object matches the chosen
		// slash clip.
		if (randomSlashAnim == 0)
		{
			slashesChao.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			slashesChao.SetActive(false);
		}
		else
		{
			slashesChao2.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			slashesChao2.SetActive(false);
		}
	}

	private void FixedUpdate()
	{
		// During the special the player lerps 2% per physics step toward y 20. Otherwise x lerps
		// 10% toward -4.05, so a player at -2.05 moves to -2.25 in one step and any drift springs
		// back.
		if (Data.isChecktimerSpecial)
		{
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 20f, transform.position.z), 0.02f);
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, new Vector3(-4.05f, transform.position.y, transform.position.z), 0.1f);
		}
		// The camera tracks the player 4.7 units ahead at y 0, except while a throw is active. If
		// isCheckTransf is also set, the player dashes 6% toward x+20, which is 1.2 units per
		// step.
		if (!Data.isThrowClick)
		{
			Camera.main.transform.position = Vector3.Lerp(new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z), new Vector3(gameObject.transform.position.x + 4.7f, 0f, Camera.main.transform.position.z), 0.05f);
		}
		else if (isCheckTransf)
		{
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x + 20f, transform.position.y, transform.position.z), 0.06f);
		}
	}

	public void SoundRun()
	{
		SoundManager.GetInstance().StartMusic(SoundS.Run);
	}

	private void OnCollisionEnter2D(Collision2D other)
	{
		// Touching any collider counts as landing: flying and double jump are cleared, smoke
		// resumes and the run clip for the current form plays.
		smokeEffect.enableEmission = true;
		Data.isFly = false;
		Data.isCheckDoubleJump = false;
		if (!Data.isUpChao)
		{
			anim.Play("Run");
		}
		else
		{
			anim.Play("ChaoRun");
		}
	}

	private void OnCollisionStay2D(Collision2D other)
	{
		Data.isFly = false;
	}

	private void OnCollisionExit2D(Collision2D other)
	{
		smokeEffect.enableEmission = false;
		Data.isFly = true;
	}

	public void Ghost()
	{
		// Builds the afterimage from the player's position, rotation and current sprite at scale 1
		// and sorting order 2; the added Ghost component handles it from there.
		ghostShadow = new GameObject();
		ghostShadow.transform.localScale = new Vector3(1f, 1f, 1f);
		ghostShadow.transform.position = transform.position;
		ghostShadow.transform.localRotation = transform.localRotation;
		ghostShadow.AddComponent<SpriteRenderer>();
		ghostShadow.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
		ghostShadow.AddComponent<Ghost>();
		ghostShadow.GetComponent<SpriteRenderer>().sortingOrder = 2;
	}

	public void Slash()
	{
		// The attack window and the 0 or 1 roll happen on every call, even when the cooldown check
		// below blocks the slash.
		isCheckSlash = true;
		randomSlashAnim = UnityEngine.Random.Range(0, 2);
		if (!Data.isUpChao)
		{
			// Data.isSlashClick acts as a cooldown flag. Setting it and filling slashImage to 1
			// blocks further slashes here until the flag is cleared.
			if (!Data.isSlashClick)
			{
				if (Data.isFly)
				{
					anim.Play("JumpSlash");
				}
				else
				{
					anim.Play("Slash");
				}
				Data.isSlashClick = true;
				Data.slashSkill.slashImage.fillAmount = 1f;
			}
		}
		else if (!Data.isSlashClick)
		{
			if (Data.isFly)
			{
				anim.Play("JumpChaoSlash");
			}
			else if (randomSlashAnim == 0)
			{
				anim.Play("ChaoSlash");
			}
			else
			{
				anim.Play("ChaoSlash2");
			}
			Data.isSlashClick = true;
			Data.slashSkill.slashImage.fillAmount = 1f;
		}
		// Started on every call, so isCheckSlash always clears 0.2 s later.
		StartCoroutine(DelayOffCheck());
	}

	private IEnumerator DelayOffCheck()
	{
		yield return new WaitForSeconds(0.2f);
		isCheckSlash = false;
	}

	public void Throw()
	{
		isCheckSlash = true;
		// A normal throw needs only that no throw is active. The isUpChao throw also needs no
		// special running, and it adds the forward dash and afterimages.
		if (!Data.isUpChao && !Data.isThrowClick)
		{
			anim.Play("Throw");
			Data.isThrowClick = true;
			Data.throwSkill.throwImage.fillAmount = 1f;
		}
		if (Data.isUpChao && !Data.isThrowClick && !Data.isSpecialSkill)
		{
			anim.Play("ChaoThrow");
			isCheckTransf = true;
			isGhost = true;
			Data.isThrowClick = true;
			Data.throwSkill.throwImage.fillAmount = 1f;
			StartCoroutine(DelayTransf());
		}
		StartCoroutine(DelayOffCheck());
	}

	private IEnumerator DelayTransf()
	{
		// The dash lasts 0.2 s, and afterimages continue for a total of 0.5 s.
		yield return new WaitForSeconds(0.2f);
		isCheckTransf = false;
		yield return new WaitForSeconds(0.3f);
		isGhost = false;
	}

	/// <summary>
	/// The special needs a fully drained special gauge (fill exactly 0), no special running and the
	/// player back near the home x of -4.05. Tapping while the player is dashed forward past -3.5
	/// does nothing.
	/// </summary>
	public void SpecialSkill()
	{
		if (Data.special.specialImage.fillAmount != 0f || Data.isSpecialSkill)
		{
			return;
		}
		if (!(transform.position.x < -3.5f))
		{
			return;
		}
		isCheckSlash = true;
		StartCoroutine(DelayOffCheck());
		anim.Play("ChaoJump");
		// Places the player straight at a fixed height for the map: -1.8 for maps 0 and 3, -2.5
		// for 1, 2, 4 and 5. Other idMap values leave y unchanged. A Lerp with t = 1 returns the
		// target.
		switch (GameController.gCtr.idMap)
		{
		case 0:
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -1.8f, transform.position.z), 1f);
			break;
		case 1:
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -2.5f, transform.position.z), 1f);
			break;
		case 2:
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -2.5f, transform.position.z), 1f);
			break;
		case 3:
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -1.8f, transform.position.z), 1f);
			break;
		case 4:
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -2.5f, transform.position.z), 1f);
			break;
		case 5:
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -2.5f, transform.position.z), 1f);
			break;
		}
		SoundManager.GetInstance().StartMusic(SoundS.DieBoss);
		iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("time", 0.5f, "x", 0.5f));
		// Nearly freezes the game: the time scale drops to 0.0005 and every scroll speed below is
		// zeroed.
		Time.timeScale = 0.0005f;
		Data.speedRoad = 0f;
		Data.speedRoad2 = 0f;
		Data.speedPane = 0f;
		Data.speedHouse = 0f;
		Data.speedEnemy1 = 0f;
		Data.speedEnemy2 = 0f;
		Data.speedEnemy3 = 0f;
		Data.speedEnemy4 = 0f;
		Data.speedCoin = 0f;
		Data.speedEnemy5 = 0f;
		Data.speedBackGroundEnd2 = 0f;
		Data.speedBackGroundEnd2_1 = 0f;
		Data.speedRoad3 = 0f;
		Data.speedBackGroundEnd3 = 0f;
		Data.speedBackGroundEnd3_1 = 0f;
		Data.speedBackGroundEnd3_2 = 0f;
		Data.speedBackGroundEnd3_3 = 0f;
		// Within this class only TutChao sets this back to false, so SpecialSkill refuses to run
		// again until then.
		Data.isSpecialSkill = true;
		isGhost = true;
		noEff.SetActive(true);
		StartCoroutine(DelayTransf());
		StartCoroutine(DelaySpecial());
	}

	private IEnumerator DelaySpecial()
	{
		// Scaled time: at a time scale of 0.0005, a 0.0005 s wait lasts about one real second.
		yield return new WaitForSeconds(0.0005f);
		SoundManager.GetInstance().StartMusic(SoundS.Throw);
		noEff.SetActive(false);
		Time.timeScale = 1f;
		// Makes the body kinematic so gravity does not fight FixedUpdate's lift toward y 20. The
		// speeds restored below match those in DelaySpeed.
		Data.isChecktimerSpecial = true;
		gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
		Data.speedRoad = 0.003f;
		Data.speedRoad2 = 0.003f;
		Data.speedPane = 0.00188f;
		Data.speedHouse = 7.5f;
		Data.speedEnemy1 = 7.5f;
		Data.speedEnemy2 = 7.5f;
		Data.speedEnemy3 = 7.5f;
		Data.speedEnemy4 = 7.5f;
		Data.speedCoin = 7.5f;
		Data.speedEnemy5 = 7.5f;
		Data.speedBackGroundEnd2 = 0.0001f;
		Data.speedBackGroundEnd2_1 = 0.0003f;
		Data.speedRoad3 = 0.003f;
		Data.speedBackGroundEnd3 = 0.0001f;
		Data.speedBackGroundEnd3_1 = 0.0003f;
		Data.speedBackGroundEnd3_2 = 0.0005f;
		Data.speedBackGroundEnd3_3 = 0.0018f;
		yield return new WaitForSeconds(0.5f);
		// The special bullet point is shown for 3.8 s while the Soundno sound plays, then both
		// stop.
		pointSpecialBullet.SetActive(true);
		SoundManager.GetInstance().StartMusic(SoundS.Soundno);
		yield return new WaitForSeconds(3.8f);
		pointSpecialBullet.SetActive(false);
		SoundManager.GetInstance().StopMusic(SoundS.Soundno);
		yield return new WaitForSeconds(0.7f);
		// Physics and the lift are released 0.7 s later, so the player falls back before the
		// kill-all spawns.
		gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
		Data.isChecktimerSpecial = false;
		yield return new WaitForSeconds(0.95f);
		crrspecialKillAll = Instantiate(specialKillAll, new Vector3(0f, -5.5f, transform.position.z), Quaternion.identity) as GameObject;
		yield return new WaitForSeconds(0.05f);
		iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("time", 1f, "z", 2f));
		SoundManager.GetInstance().StartMusic(SoundS.DieBoss);
		SoundManager.GetInstance().StartMusic(SoundS.Coin);
		// Slows time to 0.2, so the 0.2 s wait lasts about one real second before buttons and
		// normal time return.
		Time.timeScale = 0.2f;
		effectSpecialAtt.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		CheckButtonTrue();
		Time.timeScale = 1f;
		yield return new WaitForSeconds(0.5f);
		effectSpecialAtt.SetActive(false);
	}

	public void InstanceThrow()
	{
		SoundManager.GetInstance().StartMusic(SoundS.Throw);
		crrThrow = Instantiate(throwBullet, new Vector3(transform.position.x + 1.5f, transform.position.y, transform.position.z), Quaternion.identity) as GameObject;
	}

	public void InstanceThrowChao()
	{
		SoundManager.GetInstance().StartMusic(SoundS.Throw);
		crrThrow = Instantiate(throwChaoBullet, new Vector3(transform.position.x + 1.5f, transform.position.y + 0.3f, transform.position.z), Quaternion.identity) as GameObject;
	}

	public void HoaChao()
	{
		// Requires being grounded and an empty transFigure gauge. Setting specialImage fill to 0
		// below meets the fill check in SpecialSkill.
		if (!Data.isFly && Data.transFigure.transFigreImage.fillAmount == 0f)
		{
			isClickHoachao = true;
			jump.enabled = false;
			// Disabling jump, freezing time and zeroing speeds holds the world still while the
			// HoaChao clip plays on unscaled time.
			Time.timeScale = 0.001f;
			anim.Play("HoaChao");
			Data.special.specialImage.fillAmount = 0f;
			Data.speedRoad = 0f;
			Data.speedRoad2 = 0f;
			Data.speedPane = 0f;
			Data.speedBackGroundEnd2 = 0f;
			Data.speedBackGroundEnd2_1 = 0f;
			Data.speedHouse = 0f;
			Data.speedEnemy1 = 0f;
			Data.speedEnemy2 = 0f;
			Data.speedEnemy3 = 0f;
			Data.speedEnemy4 = 0f;
			Data.speedCoin = 0f;
			Data.speedEnemy5 = 0f;
			Data.speedRoad3 = 0f;
			Data.speedBackGroundEnd3 = 0f;
			Data.speedBackGroundEnd3_1 = 0f;
			Data.speedBackGroundEnd3_2 = 0f;
			Data.speedBackGroundEnd3_3 = 0f;
			Data.isUpChao = true;
			SoundManager.GetInstance().StartMusic(SoundS.UpChao);
			CheckButtonFales();
			StartCoroutine(DelaySpeed());
		}
	}

	private IEnumerator DelaySpeed()
	{
		// isUpChao is checked once, when the coroutine starts. After HoaChao it is true: at a time
		// scale of 0.001 the 0.00045 s wait is about 0.45 real seconds, then jump, time, speeds
		// and buttons come back.
		if (Data.isUpChao)
		{
			yield return new WaitForSeconds(0.00045f);
			isClickHoachao = false;
			yield return new WaitForSeconds(0.000001f);
			jump.enabled = true;
			Time.timeScale = 1f;
			Data.speedRoad = 0.003f;
			Data.speedRoad2 = 0.003f;
			Data.speedPane = 0.00188f;
			Data.speedBackGroundEnd2 = 0.0001f;
			Data.speedBackGroundEnd2_1 = 0.0003f;
			Data.speedHouse = 7.5f;
			Data.speedEnemy1 = 7.5f;
			Data.speedEnemy2 = 7.5f;
			Data.speedEnemy3 = 7.5f;
			Data.speedEnemy4 = 7.5f;
			Data.speedCoin = 7.5f;
			Data.speedEnemy5 = 7.5f;
			Data.speedRoad3 = 0.003f;
			Data.speedBackGroundEnd3 = 0.0001f;
			Data.speedBackGroundEnd3_1 = 0.0003f;
			Data.speedBackGroundEnd3_2 = 0.0005f;
			Data.speedBackGroundEnd3_3 = 0.0018f;
			CheckButtonTrue();
			yield break;
		}
		// After TutChao, isUpChao is false. This path waits one frame and restores only the
		// speeds, leaving the time scale and buttons as they are.
		yield return new WaitForSeconds(0f);
		Data.speedRoad = 0.003f;
		Data.speedRoad2 = 0.003f;
		Data.speedPane = 0.00188f;
		Data.speedBackGroundEnd2 = 0.0001f;
		Data.speedBackGroundEnd2_1 = 0.0003f;
		Data.speedHouse = 7.5f;
		Data.speedEnemy1 = 7.5f;
		Data.speedEnemy2 = 7.5f;
		Data.speedEnemy3 = 7.5f;
		Data.speedEnemy4 = 7.5f;
		Data.speedCoin = 7.5f;
		Data.speedEnemy5 = 7.5f;
		Data.speedRoad3 = 0.003f;
		Data.speedBackGroundEnd3 = 0.0001f;
		Data.speedBackGroundEnd3_1 = 0.0003f;
		Data.speedBackGroundEnd3_2 = 0.0005f;
		Data.speedBackGroundEnd3_3 = 0.0018f;
	}

	public void TutChao()
	{
		// Returns to the normal form. It zeroes most speeds (speedRoad2 and the
		// speedBackGroundEnd2 pair are left as they are), refills the special gauge and clears
		// isSpecialSkill before DelaySpeed restores motion.
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		Data.speedRoad = 0f;
		Data.speedPane = 0f;
		Data.speedHouse = 0f;
		Data.speedEnemy1 = 0f;
		Data.speedEnemy2 = 0f;
		Data.speedEnemy3 = 0f;
		Data.speedEnemy4 = 0f;
		Data.speedCoin = 0f;
		Data.speedEnemy5 = 0f;
		Data.speedRoad3 = 0f;
		Data.speedBackGroundEnd3 = 0f;
		Data.speedBackGroundEnd3_1 = 0f;
		Data.speedBackGroundEnd3_2 = 0f;
		Data.speedBackGroundEnd3_3 = 0f;
		Data.isUpChao = false;
		anim.Play("TutChao");
		Data.special.specialImage.fillAmount = 1f;
		Data.isSpecialSkill = false;
		StartCoroutine(DelaySpeed());
	}

	public void CheckButtonFales()
	{
		foreach (Button button in btnGame)
		{
			button.interactable = false;
		}
	}

	public void CheckButtonTrue()
	{
		foreach (Button button in btnGame)
		{
			button.interactable = true;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Dispatches on the other object's tag; any tag not listed is ignored.
		switch (other.gameObject.tag)
		{
		case "coin":
			// With PanelItem.isItem4 each coin counts double in both the run total and the overall
			// total.
			if (PanelItem.isItem4)
			{
				Data.coin += 2;
				Data.allCoin += 2;
			}
			else
			{
				Data.coin++;
				Data.allCoin++;
			}
			// Each coin starts its own 0.5 s off timer, so the first timer to finish turns
			// emission off even if a later coin arrived.
			ParticleSystem.EmissionModule emission = particleEm.emission;
			emission.enabled = true;
			StartCoroutine(DelayOffEmiss());
			break;
		case "throwEnemy":
			EnemyAttack();
			// Enemy projectiles always go through EnemyAttack. With a shield up they are not
			// destroyed here.
			if (!isCheckShield)
			{
				Destroy(other.gameObject);
			}
			break;
		case "throwEnemy5":
			EnemyAttack();
			if (!isCheckShield)
			{
				Destroy(other.gameObject);
			}
			break;
		case "BulletBoss":
			EnemyAttack();
			if (!isCheckShield)
			{
				Destroy(other.gameObject);
			}
			break;
		case "barrier":
			if (!isCheckShield)
			{
				// Without a shield, a barrier empties the vitality bar at once.
				HearBar.heartBar.vitalityBar.fillAmount = 0f;
			}
			break;
		case "barrierpoison":
			// Poison is ignored while shielded or during the special. A new hit stops the previous
			// timer, so the effect runs from the latest hit.
			if (!isCheckShield && !Data.isSpecialSkill)
			{
				if (PanelItem.isItem1)
				{
					timerDelayOffPoison = 5f;
				}
				else
				{
					timerDelayOffPoison = 10f;
				}
				CheckButtonFales();
				effPoison.SetActive(true);
				if (delayOffPoison != null)
				{
					StopCoroutine(delayOffPoison);
				}
				delayOffPoison = StartCoroutine(DelayOffPoison());
			}
			break;
		case "heart":
			SoundManager.GetInstance().StartMusic(SoundS.Coin);
			AddHeart();
			Destroy(other.gameObject);
			break;
		case "shield":
			SoundManager.GetInstance().StartMusic(SoundS.Coin);
			Shield();
			Destroy(other.gameObject);
			break;
		case "magnet":
			SoundManager.GetInstance().StartMusic(SoundS.Coin);
			Magnet();
			Destroy(other.gameObject);
			break;
		case "blackholdIn":
			// Entering the black hole hides everything, advances to the next map and hides the
			// kill-boss panel 1 s later.
			GameController.gCtr.HineAll();
			Data.gameControl.idMap++;
			CoinManager.isCheckIns = false;
			StartCoroutine(DelayOffPanelKillboss());
			break;
		case "blackholdOut":
			GameController.gCtr.ShowAll();
			animCoin.Play("BgCoinOff");
			SoundManager.GetInstance().CheckSoudStart();
			SoundManager.GetInstance().CheckMusicStart();
			// Two seconds after leaving the black hole, the boss flags and the score bar are
			// reset.
			StartCoroutine(DelayOffMapCoin());
			break;
		}
	}

	private IEnumerator DelayOffPoison()
	{
		yield return new WaitForSeconds(timerDelayOffPoison);
		effPoison.SetActive(false);
		CheckButtonTrue();
	}

	private IEnumerator DelayOffPanelKillboss()
	{
		yield return new WaitForSeconds(1f);
		Data.gameControl.panelKillBoss.SetActive(false);
	}

	private IEnumerator DelayOffMapCoin()
	{
		yield return new WaitForSeconds(2f);
		BossController.isStatusBoss = false;
		Data.isKillBoss = false;
		Data.gameControl.isCheckBoss = false;
		Data.gameControl.scoreBar.value = 0f;
	}

	private IEnumerator DelayOffEmiss()
	{
		yield return new WaitForSeconds(0.5f);
		ParticleSystem.EmissionModule emission = particleEm.emission;
		emission.enabled = false;
	}

	private void AddHeart()
	{
		StartCoroutine(DelayOffHeartEff());
	}

	private IEnumerator DelayOffHeartEff()
	{
		yield return new WaitForSeconds(0f);
		// Adds 0.1 to the vitality bar; Unity's Image clamps fillAmount to the 0 to 1 range.
		HearBar.heartBar.vitalityBar.fillAmount += 0.1f;
		heartBuffEffect.enableEmission = true;
		yield return new WaitForSeconds(0.5f);
		heartBuffEffect.enableEmission = false;
	}

	private void Magnet()
	{
		// The magnet lasts 17 s with PanelItem.isItem5, otherwise 13 s, plus 0.3 s before it
		// appears and 1 s of expansion after the flag clears.
		if (PanelItem.isItem5)
		{
			timerDelayOffMagnet = 17f;
		}
		else
		{
			timerDelayOffMagnet = 13f;
		}
		if (delayOffMagnet != null)
		{
			StopCoroutine(delayOffMagnet);
		}
		delayOffMagnet = StartCoroutine(DelayOffMagnet());
	}

	private IEnumerator DelayOffMagnet()
	{
		yield return new WaitForSeconds(0.2f);
		scaleMagnet = 3f;
		yield return new WaitForSeconds(0.1f);
		magnet.SetActive(true);
		isCheckMagnet = true;
		yield return new WaitForSeconds(timerDelayOffMagnet);
		isCheckMagnet = false;
		yield return new WaitForSeconds(1f);
		magnet.SetActive(false);
	}

	private void Shield()
	{
		if (delayOffShield != null)
		{
			StopCoroutine(delayOffShield);
		}
		delayOffShield = StartCoroutine(DelayOffShield());
	}

	/// <summary>
	/// The 0.2 s and 0.1 s waits reset the scale to 3 before the shield is shown. The flag clears 1
	/// s before the object hides, so ScaleShield expands it outward during that second. A second
	/// pickup stops the first one's timer and starts the count again.
	/// </summary>
	private IEnumerator DelayOffShield()
	{
		yield return new WaitForSeconds(0.2f);
		scaleShield = 3f;
		yield return new WaitForSeconds(0.1f);
		shield.SetActive(true);
		isCheckShield = true;
		// The shield duration is fixed at 10 s, unlike the magnet's, which depends on an item.
		yield return new WaitForSeconds(10f);
		isCheckShield = false;
		yield return new WaitForSeconds(1f);
		shield.SetActive(false);
	}

	private void EnemyAttack()
	{
		// Data.vitality drops on every hit, even when shielded or during the special. The bar
		// loses 0.05 in the isUpChao form and 0.1 otherwise, and nothing while shielded or, in
		// that form, during the special. The branches that assign fillAmount to itself leave it
		// unchanged.
		Data.vitality--;
		if (Data.isUpChao)
		{
			if (Data.isSpecialSkill)
			{
				HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
			}
			else if (!isCheckShield)
			{
				HearBar.heartBar.vitalityBar.fillAmount -= 0.05f;
				Data.gameControl.ShowHitPanel();
			}
			else
			{
				HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
			}
		}
		else if (!isCheckShield)
		{
			HearBar.heartBar.vitalityBar.fillAmount -= 0.1f;
			Data.gameControl.ShowHitPanel();
		}
		else
		{
			HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
		}
	}
}
