/*
 * Runs the player character in a Unity 2D side-scroller and keeps the shared static Data flags
 * (isFly, isUpChao, isSpecialSkill, isThrowClick and the world speed fields) in step with its
 * collisions and actions. Update sets the animator clock, picks airborne animations and steps the
 * shield and magnet scale each frame, while FixedUpdate eases the body and camera. Actions such as
 * Slash, Throw, HoaChao and SpecialSkill switch effect objects on, change Time.timeScale or world
 * speeds, then undo that in coroutines after WaitForSeconds delays. Trigger tags route to coin
 * counting, damage through EnemyAttack and HearBar, a poison lockout of the btnGame buttons, and
 * restartable shield and magnet timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharController2 : MonoBehaviour {

	public ParticleSystem smokeEffect;

	public ParticleSystem heartBuffEffect;

	public GameObject effExplosive;

	/// <summary>
	/// Holds only the most recently spawned afterimage; Ghost replaces it on each call.
	/// </summary>
	private GameObject ghostShadow;

	public GameObject throwBullet;

	public GameObject throwChaoBullet;

	private GameObject crrThrow;

	/// <summary>
	/// Every button here is disabled and re-enabled together by CheckButtonFales and
	/// CheckButtonTrue.
	/// </summary>
	public Button[] btnGame;

	public ParticleSystem particleEm;

	public GameObject slashes;

	public GameObject attack2;

	public GameObject boxAttack2;

	public GameObject slashesChao;

	public GameObject slashesChao2;

	public GameObject shield;

	public GameObject magnet;

	public GameObject jumpSmoke;

	public GameObject effectSpecialAtt;

	/// <summary>
	/// Countdown between afterimages while isGhost is set; Update resets it to 0.03 each time it
	/// spawns one.
	/// </summary>
	private float timeGhost = 0.03f;

	/// <summary>
	/// Current uniform scale of the shield object, stepped by 0.2 per frame in ScaleShield;
	/// DelayOffShield sets it back to 3 before showing the shield.
	/// </summary>
	private float scaleShield = 3f;

	/// <summary>
	/// Same role as scaleShield for the magnet object, set back to 3 by DelayOffMagnet.
	/// </summary>
	private float scaleMagnet = 3f;

	/// <summary>
	/// While true, hits leave the vitality bar unchanged, projectiles are not destroyed, barriers
	/// and poison are ignored, and the shield shrinks instead of growing.
	/// </summary>
	public bool isCheckShield;

	public bool isCheckMagnet;

	/// <summary>
	/// Set for 0.2 s by Slash, Throw and SpecialSkill so Jumping does not overwrite their
	/// animations with jump or roll clips.
	/// </summary>
	private bool isCheckSlash;

	private float timer = 0.2f;

	public Animator anim;

    public Animator animCoin;

	public bool isCheckTransf;

	public bool isGhost;

	/// <summary>
	/// True while the HoaChao sequence runs; Update then drives the animator on unscaled time so it
	/// keeps playing while Time.timeScale is 0.001.
	/// </summary>
	public bool isClickHoachao;

    private JumpControl jump;

	public GameObject specialKillAll;

	private GameObject crrspecialKillAll;

	public GameObject pointSpecialBullet;

	public GameObject noEff;

	public GameObject effPoison;

	public GameObject effRevival;

	public GameObject[] pointMoving;

	/// <summary>
	/// 0 or 1, chosen in Slash; DelayOnOffRayChao reads it so the hitbox matches the ChaoSlash or
	/// ChaoSlash2 clip that was played.
	/// </summary>
	public int randomSlashAnim;

	private int numPoint;

    public TrailRenderer trRent;

    public GameObject trRnt;

	/// <summary>
	/// Poison duration in seconds, written before DelayOffPoison starts and read when its wait
	/// begins.
	/// </summary>
	private float timerDelayOffPoison;

	private float timerDelayOffMagnet;
	/// <summary>
	/// Handles kept so a new pickup or poison hit can stop the running timer and start a fresh one
	/// instead of stacking two.
	/// </summary>
	private Coroutine delayOffPoison, delayOffMagnet, delayOffShield;

	// Use this for initialization
	void Start () {
        // Every effect and hitbox object starts hidden; the coroutines below switch them on only
        // for short windows.
        attack2.SetActive(false);
        boxAttack2.SetActive(false);
        effExplosive.SetActive(false);
        jump = FindObjectOfType<JumpControl>();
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
        // Registers this instance in the shared Data class and sets the jump tuning values before
        // play begins.
        Data.player2 = this;


        Data.jumpForce = 10;
        Data.jumpForceHold = 12;
        Data.maxJumpTime = 12;


        Data.isUpChao = false;
        // Distance tracking starts from the current x instead of 0.
        Data.distanceTraveled = transform.position.x;
        anim.Play("Roll");

	}
	
	// Update is called once per frame
	void Update () {
		// Game over and HoaChao run with a near-zero or slowed time scale, so the animator
		// switches to unscaled time there and back to normal otherwise.
		if(Data.isGameOver || isClickHoachao)
		{
			anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		}
		if(!Data.isGameOver && !isClickHoachao)
		{
			anim.updateMode = AnimatorUpdateMode.Normal;
		}

		Jumping();
		// Spawns one afterimage each time the 0.03 s countdown runs out, so the trail density
		// follows frame time; at 60 fps that is about one every other frame.
		if(isGhost)
		{
			if(timeGhost>0)
			{
				timeGhost-=Time.deltaTime;
			} else {
				timeGhost = 0.03f;
				Ghost();
			}
		} 
		ScaleShield();
		ScaleMagnet();
	}

	/// <summary>
	/// Picks one of four airborne clips from the vertical velocity sign, Data.isCheckDoubleJump and
	/// Data.isUpChao; for example rising, not double-jumping and in the Chao form plays "ChaoJump".
	/// Nothing is played on the ground, and grounded clips come from OnCollisionEnter2D.
	/// </summary>
	void Jumping() {
		if(Data.isFly && !isCheckSlash && !Data.isGameOver)
		{
			if (GetComponent<Rigidbody2D>().velocity.y > 0){
                if(!Data.isUpChao)
                {
                    if(Data.isCheckDoubleJump)
                    {
                        anim.Play("Roll");
                    } else {
                        anim.Play("Jump");
                    }
                } else if(Data.isCheckDoubleJump)
                {
                    anim.Play("RollChao");
                } else {
                    anim.Play("ChaoJump");
                }
			} else {
                if(!Data.isUpChao)
                {
                    if(Data.isCheckDoubleJump)
                    {
                        anim.Play("Roll");
                    } else {
                        anim.Play("Jumpdown");
                    }
                } else if(Data.isCheckDoubleJump)
                {
                    anim.Play("RollChao");
                } else {
                    anim.Play("chaoJumpdown");
                }
			}
		}
	}

    /// <summary>
    /// Steps per frame, not per second: while isCheckShield is set the shield shrinks from 3 toward
    /// 0.4 in about 13 frames, otherwise it grows back toward 7 in 0.2 steps, which is what shows
    /// during the last second before DelayOffShield hides it.
    /// </summary>
    void ScaleShield()
    {
        if(isCheckShield)
        {
            if(scaleShield>0.4f)
            {
            scaleShield-=0.2f;
            shield.transform.localScale = new Vector3(scaleShield,scaleShield,scaleShield);
            }
            
        } else {
            if(scaleShield<7)
            {
            scaleShield+=0.2f;
            shield.transform.localScale = new Vector3(scaleShield,scaleShield,scaleShield);
            }
        }
    }
    /// <summary>
    /// Mirrors ScaleShield for the magnet with a lower limit of 0.6; from 3 that is about 12 frames
    /// of shrinking.
    /// </summary>
    void ScaleMagnet()
    {
        if(isCheckMagnet)
        {
            if(scaleMagnet>0.6f)
            {
                scaleMagnet-=0.2f;
                magnet.transform.localScale = new Vector3(scaleMagnet,scaleMagnet,scaleMagnet);
            }
        } else {
            if(scaleMagnet<7)
            {
                scaleMagnet+=0.2f;
                magnet.transform.localScale = new Vector3(scaleMagnet,scaleMagnet,scaleMagnet);
            }
        }
    }

	/// <summary>
	/// Places the attack2 hitbox at a fixed spot for each map id 0 to 5; any other id keeps its
	/// previous position. The collider and boxAttack2 stay on for 0.2 s and the visual for 1.5 s in
	/// total.
	/// </summary>
	public void Attack2()
    {
        SoundManager.GetInstance().StartMusic(SoundS.explosion);
        iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("time", 0.5f, "x", 1f));
        switch (GameController.gCtr.idMap)
		{
			case 0: attack2.transform.position = new Vector3(6, -2.5f, 0);
			break;
			case 1: attack2.transform.position = new Vector3(6, -3.4f, 0);
			break;
			case 2: attack2.transform.position = new Vector3(6, -3.1f, 0);
			break;
			case 3: attack2.transform.position = new Vector3(6, -2.5f, 0);
			break;
			case 4: attack2.transform.position = new Vector3(6, -3.4f, 0);
			break;
			case 5: attack2.transform.position = new Vector3(6, -3.1f, 0);
			break;
		}
		attack2.GetComponent<PolygonCollider2D>().enabled = true;
        boxAttack2.SetActive(true);
		attack2.SetActive(true);
		StartCoroutine(DelayOffAttack2());
	}
	IEnumerator DelayOffAttack2()
	{
		yield return new WaitForSeconds(0.2f);
			attack2.GetComponent<PolygonCollider2D>().enabled = false;
            boxAttack2.SetActive(false);
		yield return new WaitForSeconds(1.3f);
			attack2.SetActive(false);
	}
	
	/// <summary>
	/// Shows the explosion only when grounded; while airborne it makes sure the effect is hidden
	/// instead.
	/// </summary>
	public void EffExplosive() {
		if(!Data.isFly)
		{
            iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("time", 0.1f, "x", 0.5f));
            effExplosive.SetActive(true);
            SoundManager.GetInstance().StartMusic(SoundS.explosion);
			StartCoroutine(DelayOffEffExplosive());
		}
		else
		{
			effExplosive.SetActive(false);
		}
	}
	IEnumerator DelayOffEffExplosive() {
        yield return new WaitForSeconds(0.5f);
        effExplosive.SetActive(false);
    }
	/// <summary>
	/// Revives the player: clears game over, sets status 5 and slows time to 0.3 before
	/// DelayTimeScale plays out the revival.
	/// </summary>
	public void AfferSVMe() {
        effPoison.SetActive(false);
        Data.isGameOver = false;
        MenuManager.statusGame = 5;
		Time.timeScale = 0.3f;
		Data.gameControl.animCanVasUI.Play("OnUI");
		StartCoroutine(DelayTimeScale());
	}
	/// <summary>
	/// WaitForSeconds uses scaled time, so at timeScale 0.3 the 0.05 s wait is about 0.17 s real
	/// and the 0.5 s wait about 1.7 s real. The simulated touch down and stay make JumpControl
	/// start a jump, and the spawned specialKillAll clears the area before buttons and normal time
	/// come back.
	/// </summary>
	IEnumerator DelayTimeScale() {
		yield return new WaitForSeconds(0.05f);
        JumpControl.jumpController.OnTouchDown();
        JumpControl.jumpController.OnTouchStay();
        effRevival.SetActive(true);
        crrspecialKillAll = Instantiate(specialKillAll, new Vector3(0, -5.5f, transform.position.z), Quaternion.identity) as GameObject;
		yield return new WaitForSeconds(0.5f);
		CheckButtonTrue();
		Time.timeScale = 1;
        iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("time", 1f, "z", 3f));
    SoundManager.GetInstance().StartMusic(SoundS.explosion);
		yield return new WaitForSeconds(0.7f);
		effRevival.SetActive(false);
	}
	/// <summary>
	/// Chooses the slash hitbox by form: the plain slashes object, or one of two Chao variants.
	/// </summary>
	void RayCasting() {
        if(!Data.isUpChao)
        {
			StartCoroutine(DelayOnOffRay());
        } else {
			StartCoroutine(DelayOnOffRayChao());
        }
	}
	/// <summary>
	/// The hitbox is active for only 0.05 s, long enough to register overlaps for a few physics
	/// steps.
	/// </summary>
	IEnumerator DelayOnOffRay() {
		yield return new WaitForSeconds(0f);
        SoundManager.GetInstance().StartMusic(SoundS.SlashAttack);
		slashes.SetActive(true);
        yield return new WaitForSeconds(0.05f);
		slashes.SetActive(false);
	}
	IEnumerator DelayOnOffRayChao() {
		yield return new WaitForSeconds(0f);
    	SoundManager.GetInstance().StartMusic(SoundS.SlashAttack);
		// Uses the variant picked in Slash, so the hitbox shape follows the clip that is playing.
		if(randomSlashAnim == 0)
		{
			slashesChao.SetActive(true);
        yield return new WaitForSeconds(0.1f);
			slashesChao.SetActive(false);
		} else {
			slashesChao2.SetActive(true);
        yield return new WaitForSeconds(0.1f);
			slashesChao2.SetActive(false);
		}
	}
	/// <summary>
	/// During the special the body drifts up toward y = 20 by 2% of the gap per physics step;
	/// otherwise it is pulled back toward x = -4.05 by 10% per step, which is what keeps
	/// SpecialSkill's x &lt; -3.5 check true at rest.
	/// </summary>
	void FixedUpdate() {
		if(Data.isChecktimerSpecial)
		{
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 20, transform.position.z), 0.02f);
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, new Vector3(-4.05f, transform.position.y, transform.position.z), 0.1f);
		}
		// The camera follows 4.7 units ahead of the player at y 0 unless a throw is active; during
		// the Chao dash window each step also moves the player 6% of 20, about 1.2 units, forward.
		if (!Data.isThrowClick) {
			Camera.main.transform.position = Vector3.Lerp (new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z), new Vector3 (gameObject.transform.position.x + 4.7f, 0, Camera.main.transform.position.z), 0.05f);
        }
        else if(isCheckTransf)
        {
			transform.position = Vector3.Lerp (transform.position, new Vector3 (transform.position.x + 20, transform.position.y, transform.position.z), 0.06f);
        }
	}
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so numPoint is 0 to 3.
	/// </summary>
	public void CheckPont() {
		timer -=Time.deltaTime;
        numPoint = Random.Range(0,4);
    }
	public void SoundRun() {
    SoundManager.GetInstance().StartMusic(SoundS.Run);
	}
	/// <summary>
	/// Any collision counts as landing: it starts the run smoke, clears the airborne and
	/// double-jump flags and plays the run clip for the current form.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other) {
		smokeEffect.enableEmission = true;
		Data.isFly = false;
        Data.isCheckDoubleJump = false;
		if(!Data.isUpChao)
		{
			anim.Play("Run");
		} else {
			anim.Play("ChaoRun");
		}
	}
	void OnCollisionStay2D(Collision2D other) {
		Data.isFly = false;
	}
    /// <summary>
    /// Leaving any contact marks the player airborne, which enables Jumping and blocks the
    /// grounded-only actions.
    /// </summary>
    void OnCollisionExit2D(Collision2D other)
    {
        smokeEffect.enableEmission = false;
		Data.isFly = true;

    }

	/// <summary>
	/// Builds an afterimage from a new GameObject holding a copy of the current sprite at the same
	/// position and rotation, drawn at sorting order 2, with a Ghost component attached.
	/// </summary>
	public void Ghost()
    {
        ghostShadow = new GameObject();
        ghostShadow.transform.localScale = new Vector3(1f,1f,1f);
        ghostShadow.transform.position = transform.position;
        ghostShadow.transform.localRotation = transform.localRotation;
        ghostShadow.AddComponent<SpriteRenderer>();
        ghostShadow.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
        ghostShadow.AddComponent<Ghost>();
        ghostShadow.GetComponent<SpriteRenderer>().sortingOrder = 2;
    }

	/// <summary>
	/// Always sets the 0.2 s animation lock, but plays a slash clip and fills the slash gauge to 1
	/// only when Data.isSlashClick is clear; the clip depends on form, airborne state and, for the
	/// grounded Chao slash, the random variant.
	/// </summary>
	public void Slash() {
		randomSlashAnim = Random.Range(0,2);
		isCheckSlash = true;
        if(!Data.isUpChao)
        {
            if(!Data.isSlashClick)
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
                Data.slashSkill.slashImage.fillAmount = 1;
            }
        } else {
            if(!Data.isSlashClick)
            {
                if (Data.isFly)
                {
                	anim.Play("JumpChaoSlash");
                }
                else
                {
					if(randomSlashAnim == 0)
					{
						anim.Play("ChaoSlash");
					} else {
						anim.Play("ChaoSlash2");
					}
                }
                Data.isSlashClick = true;
                Data.slashSkill.slashImage.fillAmount = 1;
            }
        }
        StartCoroutine(DelayOffCheck());
	}
	IEnumerator DelayOffCheck() {
		yield return new WaitForSeconds(0.2f);
		isCheckSlash = false;
	}


    /// <summary>
    /// The normal throw needs the ground; the Chao throw works in the air but not during the
    /// special, and also starts a dash with trail, afterimages and shield protection that
    /// DelayTransf removes.
    /// </summary>
    public void Throw() {
		isCheckSlash = true;
        
        if(!Data.isUpChao && !Data.isThrowClick && !Data.isFly)
        {
            anim.Play("Throw");
            Data.isThrowClick = true;
            Data.throwSkill.throwImage.fillAmount = 1;
        }
        if(Data.isUpChao && !Data.isThrowClick && !Data.isSpecialSkill)
        {
            anim.Play("ChaoThrow");
            isCheckTransf = true;
            trRnt.SetActive(true);
            trRent.sortingOrder = 3;
            isGhost = true;
            isCheckShield = true;
			Data.isThrowClick = true;
			Data.throwSkill.throwImage.fillAmount = 1;
            StartCoroutine(DelayTransf());
        }
        StartCoroutine(DelayOffCheck());
	}
    /// <summary>
    /// The dash push in FixedUpdate lasts 0.2 s, and the trail and afterimages a further 0.3 s.
    /// </summary>
    IEnumerator DelayTransf() {
        yield return new WaitForSeconds(0.2f);
        isCheckTransf = false;
        yield return new WaitForSeconds(0.3f);
        trRnt.SetActive(false);
        // A picked-up shield makes the shield object active. In that case the flag is left on so
        // the dash does not cut the pickup's protection short; DelayOffShield clears it when it
        // hides the shield.
        if(shield.activeSelf != true) {
			isCheckShield = false;
        }
        isGhost = false;
	}
	

	public void SpecialSkill()//special
	{
		// Ready only when the special gauge is fully drained to 0 and no special is running.
		// HoaChao sets it to 0 and TutChao refills it to 1.
		if(Data.special.specialImage.fillAmount == 0 && !Data.isSpecialSkill)
		{
            // The player sits near x = -4.05 at rest, so this blocks the special while a dash or
            // other push has moved it forward.
            if(transform.position.x < -3.5f)
            {
			isCheckSlash = true;
			StartCoroutine(DelayOffCheck());
			anim.Play("ChaoJump");
			switch (GameController.gCtr.idMap)
			{
				case 0:
					// Lerp with t = 1 returns the target, so this snaps the player to the ground
					// height for the map; ids outside 0 to 5 keep the current y.
					transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -1.8f, transform.position.z), 1);
					break;
				case 1:
					transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -2.5f, transform.position.z), 1);
					break;
				case 2:
					transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -2.5f, transform.position.z), 1);
					break;
				case 3:
					transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -1.8f, transform.position.z), 1);
                    break;
				case 4:
					transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -2.5f, transform.position.z), 1);
                    break;
				case 5:
					transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -2.5f, transform.position.z), 1);
					break;
			}
            SoundManager.GetInstance().StartMusic(SoundS.DieBoss);
            iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("time", 0.5f, "x", 0.5f));
			// Time almost stops and all world speeds go to zero; at this scale DelaySpecial's
			// 0.0005 s wait lasts about one real second.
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
			noEff.SetActive(true);
			StartCoroutine(DelayTransf());
			StartCoroutine(DelaySpecial());
            }
		}
	}
	/// <summary>
	/// Restores normal time and speeds, then makes the body kinematic and lets FixedUpdate lift it
	/// for 5 s (0.5 + 3.8 + 0.7), with pointSpecialBullet active for 3.8 s of that. It spawns
	/// specialKillAll 0.95 s after landing starts and ends with a 0.2 s slow-motion flash.
	/// Data.isSpecialSkill stays true; only TutChao clears it.
	/// </summary>
	IEnumerator DelaySpecial() {
	  yield return new WaitForSeconds(0.0005f);
	  SoundManager.GetInstance().StartMusic(SoundS.Throw);
	  noEff.SetActive(false);
	  Time.timeScale = 1;
	  Data.isChecktimerSpecial = true;
	  GetComponent<Rigidbody2D>().isKinematic = true;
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
	  pointSpecialBullet.SetActive(true);
	  SoundManager.GetInstance().StartMusic(SoundS.Soundno);
	  yield return new WaitForSeconds(3.8f);
	  pointSpecialBullet.SetActive(false);
	  SoundManager.GetInstance().StopMusic(SoundS.Soundno);
	  yield return new WaitForSeconds(0.7f);
	  GetComponent<Rigidbody2D>().isKinematic = false;
	  Data.isChecktimerSpecial = false;
	  yield return new WaitForSeconds(0.95f);
	  crrspecialKillAll = Instantiate(specialKillAll, new Vector3(0,-5.5f, transform.position.z), Quaternion.identity) as GameObject;
	  yield return new WaitForSeconds(0.05f);
	  iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("time", 1f, "z",2f));
      SoundManager.GetInstance().StartMusic(SoundS.DieBoss);
	  SoundManager.GetInstance().StartMusic(SoundS.Coin);
	  Time.timeScale = 0.2f;
	  effectSpecialAtt.SetActive(true);
	  yield return new WaitForSeconds(0.2f);
	  CheckButtonTrue();
	  Time.timeScale = 1;
	  yield return new WaitForSeconds(0.5f);
	  effectSpecialAtt.SetActive(false);
	}

	/// <summary>
	/// Spawns the bullet 1.5 units in front of the player; the Chao version also starts 0.3 units
	/// higher.
	/// </summary>
	public void InstanceThrow() {
        SoundManager.GetInstance().StartMusic(SoundS.Throw);
        crrThrow = Instantiate(throwBullet, new Vector3(transform.position.x + 1.5f, transform.position.y, transform.position.z), Quaternion.identity) as GameObject;
    }
	public void InstanceThrowChao() {
        SoundManager.GetInstance().StartMusic(SoundS.Throw);
        crrThrow = Instantiate(throwChaoBullet, new Vector3(transform.position.x + 1.5f, transform.position.y + 0.3f, transform.position.z), Quaternion.identity) as GameObject;
    }
	
	/// <summary>
	/// Allowed only on the ground with the transFigure gauge at 0. Setting Data.isUpChao before
	/// DelaySpeed starts sends DelaySpeed into its timed branch, and setting the special gauge to 0
	/// makes SpecialSkill available.
	/// </summary>
	public void HoaChao() {
        if(!Data.isFly)
        {
            if(Data.transFigure.transFigreImage.fillAmount == 0)
            {
            isClickHoachao = true;
            jump.enabled = false;
            // JumpControl is disabled and the buttons locked so no input acts during the transform
            // clip, which plays on unscaled time through isClickHoachao.
            Time.timeScale = 0.001f;
            anim.Play("HoaChao");
            Data.special.specialImage.fillAmount = 0;
            Data.speedRoad = 0;
            Data.speedRoad2 = 0;
            Data.speedPane = 0f;
            Data.speedBackGroundEnd2 = 0f;
            Data.speedBackGroundEnd2_1 = 0f;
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
             SoundManager.GetInstance().StartMusic(SoundS.UpChao);
            CheckButtonFales();
            StartCoroutine(DelaySpeed());
            }
        }
	}
	/// <summary>
	/// The branch is chosen once from Data.isUpChao. After HoaChao, the 0.00045 s wait at timeScale
	/// 0.001 is about 0.45 s real before the animator returns to normal time, and the next tiny
	/// wait ends a frame later with time, speeds, jumping and buttons restored.
	/// </summary>
	IEnumerator DelaySpeed() {
	  if(Data.isUpChao)
	  {
	  		yield return new WaitForSeconds (0.00045f);
	  		isClickHoachao = false;
          	yield return new WaitForSeconds (0.000001f);
	  		jump.enabled = true;
	  		Time.timeScale = 1;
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
	  	} else {
            // After TutChao, a zero wait yields one frame, then the same speed values are restored
            // without touching time scale, jumping or buttons.
            yield return new WaitForSeconds(0);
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
	/// Leaves the Chao form: resets the sprite tint to opaque white, freezes most world speeds for
	/// one frame and refills the special gauge to 1, which keeps SpecialSkill locked until the next
	/// HoaChao.
	/// </summary>
	public void TutChao() {
        GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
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
		anim.Play("TutChao");
		Data.special.specialImage.fillAmount = 1;
		Data.isSpecialSkill = false;
		StartCoroutine(DelaySpeed());
	}
	/// <summary>
	/// Called by poison, HoaChao and, through CheckButtonTrue, undone by the revival, special and
	/// speed-restore coroutines.
	/// </summary>
	public void CheckButtonFales() {
		foreach (Button button in btnGame)
		{
			button.interactable = false;
		}
	}
	public void CheckButtonTrue() {
		foreach (Button button in btnGame)
		{
			button.interactable = true;
		}
	}
	void OnTriggerEnter2D (Collider2D other)
    {
		switch(other.gameObject.tag) {
			
			case "coin":
			// Each coin is worth 2 instead of 1 when PanelItem.isItem4 is set, added to both the
			// run total and the overall total.
			if(PanelItem.isItem4)
			{
			Data.coin+=2;
			Data.allCoin+=2;
			} else {
			Data.coin++;
			Data.allCoin++;
			}
			ParticleSystem.EmissionModule emission = particleEm.emission;
				emission.enabled = true;
			// The coin particle burst stays on for 0.5 s after each pickup.
			StartCoroutine(DelayOffEmiss());
			break;
			
			case "throwEnemy":
			EnemyAttack();
			// A shielded hit leaves the projectile in place; otherwise it is destroyed after
			// dealing damage.
			if(!isCheckShield)
			{
				Destroy(other.gameObject);
			}
			break;
			
			case "barrier":
			if(!isCheckShield)
			{
				// An unshielded barrier empties the vitality bar at once.
				HearBar.heartBar.vitalityBar.fillAmount= 0;
			}
			break;

			case "barrierpoison":
			// Poison locks the buttons for 5 s with PanelItem.isItem1, otherwise 10 s; a new hit
			// restarts the timer with the new length rather than adding to it.
			if(!isCheckShield && !Data.isSpecialSkill)
			{
				if(PanelItem.isItem1)
				{
					timerDelayOffPoison = 5;
				} else {
					timerDelayOffPoison = 10;
				}
				CheckButtonFales();
				effPoison.SetActive(true);
				if(delayOffPoison != null) StopCoroutine(delayOffPoison);
				delayOffPoison = StartCoroutine(DelayOffPoison());
			}
			break;
			
			case "throwEnemy5":
			EnemyAttack();			
			if(!isCheckShield)
			{
				Destroy(other.gameObject);
			}
			break;

			case "BulletBoss":
			EnemyAttack();
			if(!isCheckShield)
			{
			Destroy(other.gameObject);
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

            // Entering the black hole hides the scene, moves on to the next map id and closes the
            // boss panel after 1 s.
            case "blackholdIn":
                GameController.gCtr.HineAll();
                Data.gameControl.idMap++;
                CoinManager.isCheckIns = false;
				StartCoroutine(DelayOffPanelKillboss());
            break;

            // Leaving it shows the scene again, restarts sound and music, and clears the boss
            // state 2 s later.
            case "blackholdOut":
                GameController.gCtr.ShowAll();
		   		animCoin.Play("BgCoinOff");
            	SoundManager.GetInstance().CheckSoudStart();
            	SoundManager.GetInstance().CheckMusicStart();
				StartCoroutine(DelayOffMapCoin());
            break;

			case "box1":
				print(1);
			break;

			case "box2":
				print(2);
			break;
			case "box3":
				print(3);
			break;
			case "box4":
				print(4);
			break;
		}	
    }
	IEnumerator DelayOffPoison() {
        yield return new WaitForSeconds(timerDelayOffPoison);
        effPoison.SetActive(false);
        CheckButtonTrue();
	}
	/// <summary>
	/// Both panel and boss resets run on scaled time, so slow motion stretches these delays.
	/// </summary>
	IEnumerator DelayOffPanelKillboss() {
        yield return new WaitForSeconds(1f);
        Data.gameControl.panelKillBoss.SetActive(false);
	}
	IEnumerator DelayOffMapCoin() {
        yield return new WaitForSeconds(2f);
        BossController.isStatusBoss = false;
        Data.isKillBoss = false;
        Data.gameControl.isCheckBoss = false;
        // Resets the boss flags on all three holders and empties the score bar.
        Data.gameControl.scoreBar.value = 0;
	}
	IEnumerator DelayOffEmiss() {
        yield return new WaitForSeconds(0.5f);
			ParticleSystem.EmissionModule emission = particleEm.emission;
				emission.enabled = false;
	}
	void AddHeart()
	{
		StartCoroutine(DelayOffHeartEff());
	}
	/// <summary>
	/// Image.fillAmount is clamped to 0..1, so a bar at 0.95 ends at 1. The heart particles run for
	/// 0.5 s after the one-frame wait.
	/// </summary>
	IEnumerator DelayOffHeartEff()
	{
		yield return new WaitForSeconds (0);
		HearBar.heartBar.vitalityBar.fillAmount += 0.1f;
		print (1212);
		heartBuffEffect.enableEmission = true;
		yield return new WaitForSeconds (0.5f);
		heartBuffEffect.enableEmission = false;
	}
    /// <summary>
    /// Magnet lasts 23 s with PanelItem.isItem5, otherwise 19 s; a new pickup stops the running
    /// timer so only the latest duration applies.
    /// </summary>
    void Magnet() {
		if(PanelItem.isItem5)
		{
			timerDelayOffMagnet = 23;
		} else {
			timerDelayOffMagnet = 19;
		}
		if(delayOffMagnet != null) StopCoroutine(delayOffMagnet);
		delayOffMagnet = StartCoroutine(DelayOffMagnet());
	}
    /// <summary>
    /// Resets the scale to 3 before showing the magnet so the shrink in ScaleMagnet starts fresh;
    /// after the duration the flag drops and the magnet grows for 1 s before it is hidden.
    /// </summary>
    IEnumerator DelayOffMagnet() {
        yield return new WaitForSeconds(0.2f);
        scaleMagnet = 3;
        yield return new WaitForSeconds(0.1f);
        magnet.SetActive(true);
        isCheckMagnet = true;
        yield return new WaitForSeconds(timerDelayOffMagnet);
		isCheckMagnet = false;
		yield return new WaitForSeconds(1);
		magnet.SetActive(false);
	}

    void Shield() {
		if(delayOffShield != null) StopCoroutine(delayOffShield);
		delayOffShield = StartCoroutine(DelayOffShield());
	}
    /// <summary>
    /// Same sequence as the magnet with a fixed 19 s; clearing isCheckShield here also ends
    /// protection that a Chao dash left on.
    /// </summary>
    IEnumerator DelayOffShield() {
        yield return new WaitForSeconds(0.2f);
        scaleShield = 3;
        yield return new WaitForSeconds(0.1f);
        shield.SetActive(true);
        isCheckShield = true;
        yield return new WaitForSeconds(19);
		isCheckShield = false;
		yield return new WaitForSeconds(1);
		shield.SetActive(false);
		isCheckShield = false;
	}
	/// <summary>
	/// Data.vitality drops by one on every hit, even when shielded or during the special. The bar
	/// loses 0.05 per unshielded hit in the Chao form outside the special and 0.1 in the normal
	/// form, so a full bar lasts 20 or 10 hits, and only those hits show the hit panel.
	/// </summary>
	void EnemyAttack() {
		Data.vitality--;
        if (Data.isUpChao)
        {
			if(Data.isSpecialSkill)
			{
				HearBar.heartBar.vitalityBar.fillAmount -= 0;
			} else if(!isCheckShield) {
				HearBar.heartBar.vitalityBar.fillAmount -= 0.05f;
				Data.gameControl.ShowHitPanel();
			} else {
				HearBar.heartBar.vitalityBar.fillAmount -= 0;
			}
        } else {
			if(!isCheckShield)
			{
            HearBar.heartBar.vitalityBar.fillAmount -= 0.1f;
				Data.gameControl.ShowHitPanel();
			} else {
			HearBar.heartBar.vitalityBar.fillAmount -= 0;
			}
        }
	}
}
