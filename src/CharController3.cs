/*
 * Drives the third playable character. It registers itself in Data.player3, picks animations each
 * frame from shared Data flags such as isFly, isUpChao and isCheckDoubleJump, and runs the skills
 * that ControlSkill forwards: slash, throw, special and transformation. Freezing and restoring the
 * world is done by writing the static Data speed fields. Timed effects run as coroutines on
 * WaitForSeconds, which counts scaled time, so each wait lasts longer or shorter in real time as
 * Time.timeScale changes. Pickups, hazards and map changes arrive through OnTriggerEnter2D and are
 * dispatched by tag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CharController3 : MonoBehaviour {
	/// <summary>
	/// Shown on the character while isRoll2 is true; otherwise FixedUpdate hides it and parks it at
	/// (20,20,20).
	/// </summary>
	public GameObject throwChar3;
	public ParticleSystem smokeEffect;
	public ParticleSystem heartBuffEffect;
	/// <summary>
	/// Holds only the latest afterimage made by Ghost; each call overwrites it.
	/// </summary>
	private GameObject ghostShadow;
	public GameObject throwBullet;
	public GameObject throwChaoBullet;
	private GameObject crrThrow;
	/// <summary>
	/// Disabled as a group by CheckButtonFales and re-enabled by CheckButtonTrue.
	/// </summary>
	public Button[] btnGame;
	public ParticleSystem particleEm;
	public GameObject slashes1;
	public GameObject slashes2;
	public GameObject slashesChao;
	public GameObject slashesChao2;
	public GameObject shield;
	public GameObject magnet;
	public GameObject jumpSmoke;
	public GameObject effectSpecialAtt;
	public bool isCheckShield;
	public bool isCheckMagnet;
	/// <summary>
	/// True for 0.2 s after Slash, Throw or SpecialSkill (DelayOffCheck clears it), so Jumping does
	/// not replace the attack animation with an air pose.
	/// </summary>
	private bool isCheckSlash;
	public Animator anim;
	public Animator animCoin;
	public bool isCheckTransf;
	public bool isGhost;
	public bool isClickHoachao;
	JumpControl jump;
	public GameObject specialKillAll;
	GameObject crrspecialKillAll;
	public GameObject pointSpecialBullet;
	public GameObject noEff;
	public GameObject effPoison;
	public GameObject effRevival;
	/// <summary>
	/// Countdown between afterimages; while isGhost is set, Update spawns one every 0.03 s.
	/// </summary>
	private float timeGhost = 0.03f;
	/// <summary>
	/// Current uniform scale of the shield sphere. It shrinks toward 0.4 while active and grows
	/// back to 7 when off.
	/// </summary>
	private float scaleShield = 3f;
	private float scaleMagnet = 3f;
	public int randomSlashAnim;
	private float timerDelayOffPoison;
	private float timerDelayOffMagnet;
	/// <summary>
	/// Kept so that a new pickup or hit can stop the running countdown before starting a fresh one.
	/// </summary>
	private Coroutine delayOffPoison, delayOffMagnet, delayOffShield;
	/// <summary>
	/// Set during a normal-form throw; FixedUpdate replays Roll2 every step and Jumping stands
	/// aside while it holds.
	/// </summary>
	public bool isRoll2;

	// Use this for initialization
	void Start () {
		jump = FindObjectOfType<JumpControl> ();
		effRevival.SetActive (false);
		effPoison.SetActive (false);
		magnet.SetActive (false);
		shield.SetActive (false);
		slashesChao.SetActive(false);
		slashesChao2.SetActive(false);
		slashes1.SetActive(false);
		slashes2.SetActive(false);
		effectSpecialAtt.SetActive(false);
		noEff.SetActive(false);
		pointSpecialBullet.SetActive(false);

		// Registering here lets ControlSkill reach this character through Data.player3.
		Data.player3 = this;
		Data.jumpForce = 10;
		Data.jumpForceHold = 12;
		Data.maxJumpTime = 12;
		Data.isUpChao = false;
		Data.distanceTraveled = transform.position.x;

		anim.Play ("Roll");
	}
	
	// Update is called once per frame
	void Update () {
		// While the game is over or the transformation is playing, the animator runs on unscaled
		// time, so it keeps moving even when HoaChao drops timeScale to 0.001.
		if (Data.isGameOver || isClickHoachao) {
			anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		}
		if (Data.isGameOver == false && isClickHoachao == false) {
			anim.updateMode = AnimatorUpdateMode.Normal;
		}
		Jumping ();
		if (isGhost) {
			if (timeGhost > 0) {
				timeGhost -= Time.deltaTime;
			} else {
				timeGhost = 0.03f;
				Ghost ();
			}
		}
		// Both are called once per frame and change scale by 0.2 each time. From 3, the shield
		// reaches 0.4 after about 13 frames.
		ScaleShield ();
		ScaleMagnet ();
	}
	/// <summary>
	/// Chooses the air animation from the sign of vertical velocity, the transformed flag and the
	/// double-jump flag. A velocity of exactly 0 counts as falling.
	/// </summary>
	void Jumping()
	{
		if (Data.isFly == true && isCheckSlash == false && Data.isGameOver == false && !isRoll2) {
			if (gameObject.GetComponent<Rigidbody2D> ().velocity.y > 0) {
				if (!Data.isUpChao) {
					if (Data.isCheckDoubleJump) {
						anim.Play ("Roll");
					} else {
						anim.Play ("Jump");
					}
				} else {
					if (Data.isCheckDoubleJump) {
						anim.Play ("RollChao");
					} else {
						anim.Play ("ChaoJump");
					}
				}
			} else {
				if (!Data.isUpChao) {
					if (Data.isCheckDoubleJump) {
						anim.Play ("Roll");
					} else {
						anim.Play ("Jumpdown");
					}
				} else {
					if (Data.isCheckDoubleJump) {
						anim.Play ("RollChao");
					} else {
						anim.Play ("chaoJumpdown");
					}
				}
			}

		}
	}
	void ScaleShield()
	{
		if (isCheckShield == true) {
			if (scaleShield > 0.4f) {
				scaleShield -= 0.2f;
				shield.transform.localScale = new Vector3 (scaleShield, scaleShield, scaleShield);
			}
		} else {
			if (scaleShield < 7f) {
				scaleShield += 0.2f;
				shield.transform.localScale = new Vector3 (scaleShield, scaleShield, scaleShield);
			}
		}
	}
	void ScaleMagnet()
	{
		if (isCheckMagnet == true) {
			if (scaleMagnet > 0.6f) {
				scaleMagnet -= 0.2f;
				magnet.transform.localScale = new Vector3 (scaleMagnet, scaleMagnet, scaleMagnet);
			}
		} else {
			if (scaleMagnet < 7f) {
				scaleMagnet += 0.2f;
				magnet.transform.localScale = new Vector3 (scaleMagnet, scaleMagnet, scaleMagnet);
			}
		}
	}
	/// <summary>
	/// Revives the character: it clears poison, resumes the game, and slows time to 0.3 before
	/// DelayTimeScale finishes the sequence.
	/// </summary>
	public void AfferSVMe()
	{
		effPoison.SetActive (false);
		Data.isGameOver = false;
		MenuManager.statusGame = 5;
		Time.timeScale = 0.3f;
		Data.gameControl.animCanVasUI.Play ("OnUI");
			StartCoroutine (DelayTimeScale ());
	}
	/// <summary>
	/// At timeScale 0.3 the first 0.05 s wait lasts about 0.17 s in real time. The simulated
	/// touch-down and touch-stay then lift the character, and specialKillAll is spawned below it.
	/// Buttons and normal time return after a further 0.5 s.
	/// </summary>
	IEnumerator DelayTimeScale()
	{
		yield return new WaitForSeconds (0.05f);
		JumpControl.jumpController.OnTouchDown ();
		JumpControl.jumpController.OnTouchStay ();
		effRevival.SetActive (true);
		crrspecialKillAll = Instantiate (specialKillAll, new Vector3 (0, -5.5f,transform.position.z), Quaternion.identity) as GameObject;
		yield return new WaitForSeconds (0.5f);
		CheckButtonTrue ();
		Time.timeScale = 1f;
		iTween.ShakeRotation (Camera.main.gameObject,
			iTween.Hash ("time", 1f, "z", 3f));
		SoundManager.GetInstance ().StartMusic (SoundS.DieBoss);
		yield return new WaitForSeconds (0.7f);
		effRevival.SetActive (false);
	}
	/// <summary>
	/// Picks the normal or transformed slash flash from Data.isUpChao.
	/// </summary>
	void RayCasting()
	{
		if (!Data.isUpChao) {
			StartCoroutine (DelayOnOffRay ());
		} else {
			StartCoroutine (DelayOnOffRayChao ());
		}
	}
	/// <summary>
	/// Shows one of two slash sprites, chosen by randomSlashAnim from the last Slash call, for 0.05
	/// s. The transformed version holds its sprite for 0.1 s.
	/// </summary>
	IEnumerator DelayOnOffRay()
	{
		yield return new WaitForSeconds (0);
		SoundManager.GetInstance ().StartMusic (SoundS.SlashAttack);
		if (randomSlashAnim == 0) {
			slashes1.SetActive (true);
			yield return new WaitForSeconds (0.05f);
			slashes1.SetActive (false);
		} else {
			slashes2.SetActive (true);
			yield return new WaitForSeconds (0.05f);
			slashes2.SetActive (false);
		}
	}
	IEnumerator DelayOnOffRayChao()
	{
		yield return new WaitForSeconds (0);
		SoundManager.GetInstance ().StartMusic (SoundS.SlashAttack);
		if (randomSlashAnim == 0) {
			slashesChao.SetActive (true);
			yield return new WaitForSeconds (0.1f);
			slashesChao.SetActive (false);
		} else {
			slashesChao2.SetActive (true);
			yield return new WaitForSeconds (0.1f);
			slashesChao2.SetActive (false);
		}
	}
	/// <summary>
	/// During the special, the character eases upward toward y=20 by 2% of the gap per physics
	/// step. Otherwise x is pulled toward -4.05 by 10% per step, so x=-3.05 becomes -3.15.
	/// </summary>
	void FixedUpdate()
	{
		if (Data.isChecktimerSpecial) {
			transform.position = Vector3.Lerp (transform.position, 
				new Vector3 (transform.position.x, 20f , transform.position.z), 0.02f);
		} else {
			transform.position = Vector3.Lerp (transform.position, 
				new Vector3 (-4.05f, transform.position.y , transform.position.z), 0.1f);
		}

		// The camera trails to x+4.7 and y=0 at 5% per step, but only while no throw is active.
		// During a transformed throw the character is pushed forward instead.
		if (Data.isThrowClick == false) {
			Camera.main.transform.position = Vector3.Lerp (
				new Vector3 (Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z), 
				new Vector3 (gameObject.transform.position.x + 4.7f, 0, Camera.main.transform.position.z), 0.05f);
		} else {
			if (isCheckTransf) {
				transform.position = Vector3.Lerp (transform.position, 
					new Vector3 (transform.position.x + 20, transform.position.y , transform.position.z), 0.06f);
			}
		}
		if (isRoll2) {
			anim.Play("Roll2");
			throwChar3.SetActive (true);
			throwChar3.transform.position = transform.position;
		} else {
			throwChar3.SetActive (false);
			throwChar3.transform.position = new Vector3 (20,20,20);
		}
	}
	public void SoundRun()
	{
		SoundManager.GetInstance ().StartMusic (SoundS.Run);
	}
	/// <summary>
	/// Any contact is treated as landing: the flight and double-jump flags are cleared and the run
	/// animation plays.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other)
	{
		smokeEffect.enableEmission = true;
		Data.isFly = false;
		Data.isCheckDoubleJump = false;
		if (!Data.isUpChao) {
			anim.Play ("Run");
		} else {
			anim.Play ("ChaoRun");
		}
	}
	void OnCollisionStay2D(Collision2D other)
	{
		Data.isFly = false;
	}
	void OnCollisionExit2D(Collision2D other)
	{
		smokeEffect.enableEmission = false;
		Data.isFly = true;
	}
	/// <summary>
	/// Makes a sprite-only copy of the current frame at the character's pose and attaches a Ghost
	/// component, drawn at sorting order 2.
	/// </summary>
	public void Ghost()
	{
		ghostShadow = new GameObject ();
		ghostShadow.transform.localScale = new Vector3 (1f, 1f, 1f);
		ghostShadow.transform.position = this.transform.position;
		ghostShadow.transform.localRotation = this.transform.localRotation;
		ghostShadow.AddComponent<SpriteRenderer> ();
		ghostShadow.GetComponent<SpriteRenderer> ().sprite = this.GetComponent<SpriteRenderer> ().sprite;
		ghostShadow.AddComponent<Ghost> ();
		ghostShadow.GetComponent<SpriteRenderer> ().sortingOrder = 2;
	}
	public void Slash()
	{
		// Random.Range with int bounds excludes the upper bound, so this is 0 or 1.
		randomSlashAnim = Random.Range (0, 2);
		isCheckSlash = true;
		if (!Data.isUpChao) {
			// The slash plays only when Data.isSlashClick is false. Setting it true and filling
			// the cooldown image to 1 blocks repeats until something clears it.
			if (Data.isSlashClick == false) {
				if (Data.isFly) {
					if (randomSlashAnim == 0) {
						anim.Play ("JumpSlash");
					} else {
						anim.Play ("JumpSlash2");
					}
				} else {
					if (randomSlashAnim == 0) {
						anim.Play ("Slash");
					} else {
						anim.Play ("Slash2");
					}
				}
				Data.isSlashClick = true;
				Data.slashSkill.slashImage.fillAmount = 1;
			}
		} else {
			if (Data.isSlashClick == false) {
				if (Data.isFly) {
					// An airborne transformed slash has a single animation, whatever
					// randomSlashAnim is.
					anim.Play ("JumpChaoSlash");
				}else {
					if (randomSlashAnim == 0) {
						anim.Play ("ChaoSlash");
					} else {
						anim.Play ("ChaoSlash2");
				}
				}
				Data.isSlashClick = true;
				Data.slashSkill.slashImage.fillAmount = 1;
			}
		}
		// Runs even when the slash was refused by the cooldown, so isCheckSlash is always cleared
		// 0.2 s later.
		StartCoroutine (DelayOffCheck ());
	}
	IEnumerator DelayOffCheck()
	{
		yield return new WaitForSeconds (0.2f);
		isCheckSlash = false;
	}
	public void Throw()
	{
		isCheckSlash = true;
		// In normal form the throw is a Roll2 spin with time sped to 1.2. In transformed form it
		// is a forward dash with afterimages, and it is refused while a special is running.
		if (Data.isUpChao == false) {
			if (Data.isThrowClick == false) {
				Data.isThrowClick = true;
				isRoll2 = true;
				Data.throwSkill.throwImage.fillAmount = 1;
				Time.timeScale = 1.2f;
				StartCoroutine (DelayThrow ());
			}
		}
		if (Data.isUpChao == true) {
			if (Data.isThrowClick == false && Data.isSpecialSkill == false) {
					anim.Play ("ChaoThrow");
					isCheckTransf = true;
					isGhost = true;
					Data.isThrowClick = true;
					Data.throwSkill.throwImage.fillAmount = 1;
					StartCoroutine (DelayTransf ());
			}
		}
		StartCoroutine (DelayOffCheck ());
	}
	/// <summary>
	/// At timeScale 1.2 the 2.7 s wait ends after about 2.25 s of real time; Roll2 stops 0.3 s
	/// later.
	/// </summary>
	IEnumerator DelayThrow()
	{
		yield return new WaitForSeconds (2.7f);
		Time.timeScale = 1f;
		yield return new WaitForSeconds (0.3f);
		isRoll2 = false;
	}
	/// <summary>
	/// The forward push in FixedUpdate lasts 0.2 s; afterimages continue until 0.5 s.
	/// </summary>
	IEnumerator DelayTransf()
	{
		yield return new WaitForSeconds (0.2f);
		isCheckTransf = false;
		yield return new WaitForSeconds (0.3f);
		isGhost = false;
	}
	public void SpecialSkill()
	{
		// Allowed only when the special cooldown image is empty, no special is running and the
		// character is at its home x. A fill of 0 means the skill is ready.
		if (Data.special.specialImage.fillAmount == 0 && !Data.isSpecialSkill) {
			// FixedUpdate holds x near -4.05, so this refuses the special while a dash has carried
			// the character forward.
			if (gameObject.transform.position.x < -3.5f) {
				isCheckSlash = true;
				StartCoroutine (DelayOffCheck ());
				anim.Play ("ChaoJump");
				// Lerp with t=1 returns the target, so y snaps straight to the map's height. An
				// idMap outside 0–5 leaves y unchanged.
				switch (GameController.gCtr.idMap) {
				case 0:
					gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, new Vector3 (gameObject.transform.position.x, -1.8f, gameObject.transform.position.z), 1f);
					break;
				case 1:
					gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, new Vector3 (gameObject.transform.position.x, -2.5f, gameObject.transform.position.z), 1f);
					break;
				case 2:
					gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, new Vector3 (gameObject.transform.position.x, -2.5f, gameObject.transform.position.z), 1f);
					break;
				case 3:
					gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, new Vector3 (gameObject.transform.position.x, -1.8f, gameObject.transform.position.z), 1f);
					break;
				case 4:
					gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, new Vector3 (gameObject.transform.position.x, -2.5f, gameObject.transform.position.z), 1f);
					break;
				case 5:
					gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, new Vector3 (gameObject.transform.position.x, -2.5f, gameObject.transform.position.z), 1f);
					break;
				}
				SoundManager.GetInstance ().StartMusic (SoundS.DieBoss);
				iTween.ShakeRotation (Camera.main.gameObject,
					iTween.Hash ("time", 0.5f, "x", 0.5f));
				// Time nearly stops and every scrolling speed is zeroed, freezing the world for
				// the wind-up.
				Time.timeScale = 0.0005f;
				Data.speedRoad = 0;
				Data.speedRoad2 = 0;
				Data.speedPane = 0;
				Data.speedHouse = 0;
				Data.speedEnemy1 = 0;
				Data.speedEnemy2 = 0;
				Data.speedEnemy3 = 0;
				Data.speedEnemy4 = 0;
				Data.speedCoin = 0;
				Data.speedEnemy5 = 0;
				Data.speedBackGroundEnd2 = 0;
				Data.speedBackGroundEnd2_1 = 0;
				Data.speedRoad3 = 0;
				Data.speedBackGroundEnd3 = 0;
				Data.speedBackGroundEnd3_1 = 0;
				Data.speedBackGroundEnd3_2 = 0;
				Data.speedBackGroundEnd3_3 = 0;
				Data.isSpecialSkill = true;
				isGhost = true;
				noEff.SetActive (true);
				StartCoroutine (DelayTransf ());
				StartCoroutine (DelaySpecial ());
			}
		}
	}

	/// <summary>
	/// The first 0.0005 s wait at timeScale 0.0005 lasts about 1 s of real time. Then the character
	/// is made kinematic and rises while speeds return. pointSpecialBullet stays on for 3.8 s,
	/// gravity returns, and specialKillAll lands with a 0.2 slow-motion burst. isSpecialSkill is
	/// not cleared here; TutChao clears it.
	/// </summary>
	IEnumerator DelaySpecial()
	{
		yield return new WaitForSeconds (0.0005f);
		SoundManager.GetInstance ().StartMusic (SoundS.Throw);
		noEff.SetActive (false);
		Time.timeScale = 1f;
		Data.isChecktimerSpecial = true;
		gameObject.GetComponent<Rigidbody2D> ().isKinematic = true;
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
		yield return new WaitForSeconds (0.5f);
		pointSpecialBullet.SetActive (true);
		SoundManager.GetInstance ().StartMusic (SoundS.Soundno);
		yield return new WaitForSeconds (3.8f);
		pointSpecialBullet.SetActive (false);
		SoundManager.GetInstance ().StopMusic (SoundS.Soundno);
		yield return new WaitForSeconds (0.7f);
		gameObject.GetComponent<Rigidbody2D> ().isKinematic = false;
		Data.isChecktimerSpecial = false;
		yield return new WaitForSeconds (0.95f);
		crrspecialKillAll = Instantiate (specialKillAll, new Vector3 (0, -5.5f,transform.position.z), Quaternion.identity) as GameObject;
		yield return new WaitForSeconds (0.05f);
		iTween.ShakeRotation (Camera.main.gameObject,
			iTween.Hash ("time", 1f, "z", 2f));
		SoundManager.GetInstance ().StartMusic (SoundS.DieBoss);
		SoundManager.GetInstance ().StartMusic (SoundS.Coin);
		Time.timeScale = 0.2f;
		effectSpecialAtt.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		CheckButtonTrue ();
		Time.timeScale = 1f;
		yield return new WaitForSeconds (0.5f);
		effectSpecialAtt.SetActive (false);
	}
	public void InstanceThrow()
	{
		SoundManager.GetInstance ().StartMusic (SoundS.Throw);
		crrThrow = Instantiate(throwBullet,new Vector3(transform.position.x + 1.5f, transform.position.y+0.1f, transform.position.z),Quaternion.identity) as GameObject;
	}
	public void InstanceThrowChao()
	{
		SoundManager.GetInstance ().StartMusic (SoundS.Throw);
		crrThrow = Instantiate(throwChaoBullet,new Vector3(transform.position.x + 1.5f, transform.position.y+0.3f, transform.position.z),Quaternion.identity) as GameObject;
	}
	/// <summary>
	/// Allowed only on the ground and when the transform cooldown image reads 0. Time is nearly
	/// frozen, jumping is disabled and every button is locked until DelaySpeed restores them.
	/// </summary>
	public void HoaChao()
	{
		if (!Data.isFly) {
			if (Data.transFigure.transFigreImage.fillAmount == 0) {
				isClickHoachao = true;

				jump.enabled = false;
				Time.timeScale = 0.001f;
				anim.Play ("HoaChao");
				Data.special.specialImage.fillAmount = 0;
				Data.speedRoad = 0;
				Data.speedRoad2 = 0;
				Data.speedPane = 0;
				Data.speedBackGroundEnd2 = 0;
				Data.speedBackGroundEnd2_1 = 0;
				Data.speedHouse = 0;
				Data.speedEnemy1 = 0;
				Data.speedEnemy2 = 0;
				Data.speedEnemy3 = 0;
				Data.speedEnemy4 = 0;
				Data.speedCoin = 0;
				Data.speedEnemy5 = 0;
				Data.speedRoad3 = 0;
				Data.speedBackGroundEnd3 = 0;
				Data.speedBackGroundEnd3_1 = 0;
				Data.speedBackGroundEnd3_2 = 0;
				Data.speedBackGroundEnd3_3 = 0;
				Data.isUpChao = true;
				SoundManager.GetInstance ().StartMusic (SoundS.UpChao);
				CheckButtonFales ();
				StartCoroutine (DelaySpeed ());
			}
		}
	}
	/// <summary>
	/// Branches on isUpChao. After HoaChao, the 0.00045 s wait at timeScale 0.001 is about 0.45 s
	/// of real time before control, time and speeds return. After TutChao, speeds return at once
	/// and buttons are left as they are.
	/// </summary>
	IEnumerator DelaySpeed()
	{
		if (Data.isUpChao ==true) {
			yield return new WaitForSeconds (0.00045f);
			isClickHoachao = false;
			yield return new WaitForSeconds (0.000001f);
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
			CheckButtonTrue ();
		} else {
			yield return new WaitForSeconds (0f);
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
	}
	/// <summary>
	/// Reverts the transformation. isUpChao must be cleared before DelaySpeed starts, or DelaySpeed
	/// would take the transformation branch and reset the time scale and buttons.
	/// </summary>
	public void TutChao()
	{
		gameObject.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
		Data.speedRoad = 0;
		Data.speedPane = 0;
		Data.speedHouse = 0;
		Data.speedEnemy1 = 0;
		Data.speedEnemy2 = 0;
		Data.speedEnemy3 = 0;
		Data.speedEnemy4 = 0;
		Data.speedCoin = 0;
		Data.speedEnemy5 = 0;
		Data.speedRoad3 = 0;
		Data.speedBackGroundEnd3 = 0;
		Data.speedBackGroundEnd3_1 = 0;
		Data.speedBackGroundEnd3_2 = 0;
		Data.speedBackGroundEnd3_3 = 0;
		Data.isUpChao = false;
		anim.Play ("TutChao");
		// Refills the special cooldown image, so SpecialSkill stays refused until something drains
		// it back to 0.
		Data.special.specialImage.fillAmount = 1;
		Data.isSpecialSkill = false;
		StartCoroutine (DelaySpeed ());
	}
	public void CheckButtonFales()
	{
		foreach (Button btn in btnGame) {
			btn.interactable = false;
		}
	}
	public void CheckButtonTrue()
	{
		foreach (Button btn in btnGame) {
			btn.interactable = true;
		}
	}
	/// <summary>
	/// Dispatches on the tag of whatever trigger the character enters.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		switch (other.gameObject.tag) {
		case "coin":
			// With PanelItem.isItem4 set, each coin counts double in both totals.
			if (PanelItem.isItem4) {
				Data.coin+=2;
				Data.allCoin+=2;
			} else {
				Data.coin++;
				Data.allCoin++;
			}
			// Coin particles switch on and DelayOffEmiss turns them off 0.5 s later.
			ParticleSystem.EmissionModule emission = particleEm.emission;
			emission.enabled = true;
			StartCoroutine (DelayOffEmiss ());
			break;
		case "throwEnemy":
			EnemyAttack ();
			// With the shield up the projectile is left in place, and EnemyAttack takes nothing
			// from the bar.
			if (!isCheckShield) {
				Destroy (other.gameObject);
			}
			break;
		case "barrier":
			if (!isCheckShield) {
				// Hitting a barrier empties the vitality bar unless shielded.
				HearBar.heartBar.vitalityBar.fillAmount = 0;
			}
			break;
		case "barrierpoison":
			if (!isCheckShield) {
				// Poison is ignored during the special. It lasts 5 s with PanelItem.isItem1 and 10
				// s otherwise, and locks every button. A second hit restarts the full duration.
				if (!Data.isSpecialSkill) {
					if (PanelItem.isItem1) {
						timerDelayOffPoison = 5;
					} else {
						timerDelayOffPoison = 10;
					}
					CheckButtonFales ();
					effPoison.SetActive (true);
					if (delayOffPoison != null) StopCoroutine (delayOffPoison);
					delayOffPoison = StartCoroutine (DelayOffPoison ());
				}
			}
			break;
		case "throwEnemy5":
			EnemyAttack ();
			if (!isCheckShield) {
				Destroy (other.gameObject);
			}
			break;

		case "BulletBoss":
			EnemyAttack ();
			if (!isCheckShield) {
				Destroy (other.gameObject);
			}
			break;

		case "heart":
			SoundManager.GetInstance ().StartMusic (SoundS.Coin);
			AddHeart ();
			Destroy (other.gameObject);
			break;
		case "shield":
			SoundManager.GetInstance ().StartMusic (SoundS.Coin);
			this.Shield ();
			Destroy (other.gameObject);
			break;
		case "magnet":
			SoundManager.GetInstance ().StartMusic (SoundS.Coin);
			Magnet ();
			Destroy (other.gameObject);
			break;
		case "blackholdIn":
			// Entering the hole hides the scene, advances the map id and hides the kill-boss panel
			// after 1 s.
			GameController.gCtr.HineAll ();
			Data.gameControl.idMap++;
			CoinManager.isCheckIns = false;
			StartCoroutine (DelayOffPanelKillboss ());
			break;
		case "blackholdOut":
			// Leaving the hole shows the scene again, restarts sound, and after 2 s resets the
			// boss state and the score bar.
			GameController.gCtr.ShowAll ();
			animCoin.Play ("BgCoinOff");
			SoundManager.GetInstance ().CheckSoudStart ();
			SoundManager.GetInstance ().CheckMusicStart ();
			StartCoroutine (DelayOffMapCoin ());
			break;
		}
	}
	IEnumerator DelayOffPoison()
	{
		yield return new WaitForSeconds (timerDelayOffPoison);
			effPoison.SetActive (false);
			CheckButtonTrue ();
	}
	IEnumerator DelayOffPanelKillboss()
	{
		yield return new WaitForSeconds (1);
		Data.gameControl.panelKillBoss.SetActive (false);
	}
	IEnumerator DelayOffMapCoin()
	{
		yield return new WaitForSeconds (2);
		BossController.isStatusBoss = false;
		Data.isKillBoss = false;
		Data.gameControl.isCheckBoss = false;
		Data.gameControl.scoreBar.value = 0;
	}
	IEnumerator DelayOffEmiss()
	{
		yield return new WaitForSeconds (0.5f);
		ParticleSystem.EmissionModule emission = particleEm.emission;
		emission.enabled = false;
	}
	void AddHeart()
	{
		StartCoroutine (DelayOffHeartEff ());
	}
	IEnumerator DelayOffHeartEff()
	{
		yield return new WaitForSeconds (0);
		// Each heart adds 0.1 to the vitality bar and shows the heal particles for 0.5 s.
		HearBar.heartBar.vitalityBar.fillAmount += 0.1f;
		heartBuffEffect.enableEmission = true;
		yield return new WaitForSeconds (0.5f);
		heartBuffEffect.enableEmission = false;
	}
	void Magnet()
	{
		// The magnet lasts 23 s with PanelItem.isItem5 and 19 s otherwise.
		if (PanelItem.isItem5) {
			timerDelayOffMagnet = 23f;
		} else {
			timerDelayOffMagnet = 19f;
		}
		if (delayOffMagnet != null) StopCoroutine (delayOffMagnet);
		delayOffMagnet = StartCoroutine (DelayOffMagnet ());
	}
	IEnumerator DelayOffMagnet()
	{
		// Restarting resets the sphere to scale 3. A new pickup stops the earlier coroutine, so
		// the count starts again.
		yield return new WaitForSeconds (0.2f);
		scaleMagnet = 3f;
		yield return new WaitForSeconds (0.1f);
		magnet.SetActive (true);
		isCheckMagnet = true;
		yield return new WaitForSeconds (timerDelayOffMagnet);
		// Clearing the flag lets ScaleMagnet grow the sphere back toward 7, which takes about 32
		// frames from 0.6, before it is hidden 1 s later.
		isCheckMagnet = false;
		yield return new WaitForSeconds (1);
		magnet.SetActive (false);
	}
	void Shield()
	{
		if (delayOffShield != null) StopCoroutine (delayOffShield);
		delayOffShield = StartCoroutine (DelayOffShield ());
	}
	/// <summary>
	/// Same timing as the magnet, with a fixed 19 s of protection.
	/// </summary>
	IEnumerator DelayOffShield()
	{
		yield return new WaitForSeconds (0.2f);
		scaleShield = 3f;
		yield return new WaitForSeconds (0.1f);
		shield.SetActive (true);
		isCheckShield = true;
		yield return new WaitForSeconds (19f);
		isCheckShield = false;
		yield return new WaitForSeconds (1);
		shield.SetActive (false);
	}
	/// <summary>
	/// Data.vitality drops on every hit. The bar loses 0.05 in transformed form and 0.1 in normal
	/// form, and nothing when shielded or, while transformed, during the special.
	/// </summary>
	void EnemyAttack()
	{
		Data.vitality--;
		if (Data.isUpChao == true) {
			if (Data.isSpecialSkill) {
				HearBar.heartBar.vitalityBar.fillAmount -= 0;
			} else if (!isCheckShield) {
				HearBar.heartBar.vitalityBar.fillAmount -= 0.05f;
				Data.gameControl.ShowHitPanel ();
			} else {
				HearBar.heartBar.vitalityBar.fillAmount -= 0;
			}
		} else if (!isCheckShield) {
			HearBar.heartBar.vitalityBar.fillAmount -= 0.1f;
			Data.gameControl.ShowHitPanel ();
		} else {
			HearBar.heartBar.vitalityBar.fillAmount -= 0;
		}
	}
}
