/*
 * Drives a Spine-animated boss that drifts inside soft screen bounds and loses one Slider health
 * point per projectile hit. Every two seconds it randomly either drifts, swoops toward the
 * selected player character or fires a bullet. The swoop follows the player until a linecast from
 * rayStart to rayEnd finds something on lyMask. It then plays attack2, and 0.2 s later a second
 * linecast from signStart to sigEnd sets isCheckCollision; the next FixedUpdate turns that into a
 * single EnemyAttack. At zero health, DelayOffBoss runs the death sequence, records the kill,
 * raises Data.isKillBoss and replaces the boss with the blackHoldIn prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Spine.Unity;
using Spine;

public class BossController : MonoBehaviour {

    /// <summary>
    /// Drift velocity in units per second for action 0. It is re-rolled to x in [-0.5, 0.5] and y
    /// in [-1, 1] whenever timer passes sec.
    /// </summary>
    private Vector3 target;
    private float timer = 0;
    private float timerAttack = 0;
    private int sec;
    /// <summary>
    /// 0 is drift, 1 is swoop and 2 is shoot. Moving picks one of these every two seconds, and the
    /// swoop and shoot set it back to 0.
    /// </summary>
    private int randomAttack;

    public Slider heathBar;
    public GameObject blackHoldIn;
    private GameObject crrBlackHold;
    private GameObject crrBullet;
    public SkeletonAnimation animBoss;
    public GameObject signStart;
    public GameObject sigEnd;
    /// <summary>
    /// Ends of the line tested every swoop step. A hit on lyMask ends the swoop with attack2.
    /// </summary>
    public GameObject rayStart;
    public GameObject rayEnd;
    /// <summary>
    /// Set by DelayRayCastCheck and cleared by FixedUpdate after one EnemyAttack, so each positive
    /// check deals damage once.
    /// </summary>
    public bool isCheckCollision;
    /// <summary>
    /// Result of the latest swoop linecast. It is refreshed only while action 1 runs.
    /// </summary>
    public bool isCheckCollision2;
    public LayerMask lyMask;
    public GameObject bloodEffect;
    public GameObject effDie;
    public GameObject bulletBoss;
    public BoxCollider2D boxBoss;
    public static bool isStatusBoss = false;
    /// <summary>
    /// Seconds of pull toward (20, 20) allowed while health is exactly 5. It counts down only in
    /// that state.
    /// </summary>
    private float timeBoss;

    // Use this for initialization
    void Start() {
        // Fifteen seconds of pull-away time, spent only while health sits at exactly 5.
        timeBoss = 15.0f;
        // Hides the kill panel that an earlier boss's death sequence left visible.
        Data.gameControl.panelKillBoss.SetActive(false);
        effDie.SetActive(false);
        // Idle loops on track 0, while flydown, flyback, attack, hurt and die play on track 1 over
        // it.
        animBoss.state.SetAnimation(0, "idle", true);
        target = ResetTarget();
        // ResetSec zeroes timer and always returns 2, so the first drift re-roll comes about two
        // seconds after Start.
        sec = ResetSec();
        StartCoroutine(Moving());
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Data.vitality drops by one on every call. Without Data.isUpChao the bar loses 0.1, with it
    /// 0.05, unless Data.isSpecialSkill is also set. An active shield on the selected character
    /// keeps the bar's fill and skips the hit panel. A Panelshop.selectChar outside 0 to 2 changes
    /// only vitality.
    /// </summary>
    private void EnemyAttack() {
        Data.vitality--;
        if (Data.isUpChao) {
            if (Data.isSpecialSkill) {
                HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
            } else {
                switch (Panelshop.selectChar) {
                    case 0:
                        if (!Data.player.isCheckShield) {
                            HearBar.heartBar.vitalityBar.fillAmount -= 0.05f;
                            Data.gameControl.ShowHitPanel();
                        } else {
                            HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
                        }
                        break;
                    case 1:
                        if (!Data.player2.isCheckShield) {
                            HearBar.heartBar.vitalityBar.fillAmount -= 0.05f;
                            Data.gameControl.ShowHitPanel();
                        } else {
                            HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
                        }
                        break;
                    case 2:
                        if (!Data.player3.isCheckShield) {
                            HearBar.heartBar.vitalityBar.fillAmount -= 0.05f;
                            Data.gameControl.ShowHitPanel();
                        } else {
                            HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
                        }
                        break;
                }
            }
        } else {
            switch (Panelshop.selectChar) {
                case 0:
                    if (!Data.player.isCheckShield) {
                        HearBar.heartBar.vitalityBar.fillAmount -= 0.1f;
                        Data.gameControl.ShowHitPanel();
                    } else {
                        HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
                    }
                    break;
                case 1:
                    if (!Data.player2.isCheckShield) {
                        HearBar.heartBar.vitalityBar.fillAmount -= 0.1f;
                        Data.gameControl.ShowHitPanel();
                    } else {
                        HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
                    }
                    break;
                case 2:
                    if (!Data.player3.isCheckShield) {
                        HearBar.heartBar.vitalityBar.fillAmount -= 0.1f;
                        Data.gameControl.ShowHitPanel();
                    } else {
                        HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// One health point per hit; zero starts the death sequence and disables the collider. A boss
    /// already at zero takes no more hits, so a second hit before the collider goes starts nothing.
    /// </summary>
    private void Hit() {
        if (heathBar.value == 0) return;
        SoundManager.GetInstance().StartMusic(SoundS.bosssml3);
        heathBar.value--;
        bloodEffect.SetActive(true);
        animBoss.skeleton.SetToSetupPose();
        animBoss.state.SetAnimation(1, "hurt", false);
        // Each hit starts its own one-second timer, so the blood effect turns off when the
        // earliest pending timer ends.
        StartCoroutine(DelayOffEff());
        // Only the hit that brings the value from 1 to 0 gets here, so DelayOffBoss starts once.
        if (heathBar.value == 0) {
            SoundManager.GetInstance().StartMusic(SoundS.MonsterKill);
            StartCoroutine(DelayOffBoss());
        }
    }

    private IEnumerator DelayOffEff() {
        yield return new WaitForSeconds(1.0f);
        bloodEffect.SetActive(false);
    }

    private IEnumerator DelayOffBoss() {
        // A zero wait resumes on the next frame.
        yield return new WaitForSeconds(0.0f);
        GameController.gCtr.HineAll();
        Data.score += 5000;
        // At a timeScale of 0.1, the 0.07 s scaled wait below lasts about 0.7 s of real time,
        // giving a brief slow motion before normal speed returns.
        Time.timeScale = 0.1f;
        animBoss.skeleton.SetToSetupPose();
        animBoss.state.SetAnimation(1, "die", true);
        // With the collider off, no trigger hit arrives while the boss dies.
        boxBoss.enabled = false;
        // Other scripts read this static flag once the boss is dying.
        isStatusBoss = true;
        yield return new WaitForSeconds(0.07f);
        SoundManager.GetInstance().StartMusic(SoundS.DieBoss);
        Time.timeScale = 1.0f;
        // Shakes the camera's rotation about z with amount 5 for five seconds.
        iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("time", 5.0f, "z", 5));
        yield return new WaitForSeconds(3.63f);
        SoundManager.GetInstance().StartMusic(SoundS.DieBoss);
        Data.gameControl.panelKillBoss.SetActive(true);
        // Barriers read this flag and destroy themselves.
        Data.isKillBoss = true;
        yield return new WaitForSeconds(0.2f);
        CheckNameBoss();
        // Destroy takes effect at the end of the frame, so the black hole below still spawns, at
        // the world origin.
        Destroy(this.gameObject);
        crrBlackHold = Instantiate(blackHoldIn, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
    }

    /// <summary>
    /// Counts the kill by the instance's name; a spawned prefab's name is the prefab name with
    /// "(Clone)" appended. The matching total goes to its own PlayerPrefs key. Any other name
    /// records nothing.
    /// </summary>
    private void CheckNameBoss() {
        switch (this.gameObject.name) {
            case "Boss1(Clone)":
                Data.allKillBoss1++;
                PlayerPrefs.SetInt("AllKillBoss1", Data.allKillBoss1);
                break;
            case "Boss2(Clone)":
                Data.allKillBoss2++;
                PlayerPrefs.SetInt("AllKillBoss2", Data.allKillBoss2);
                break;
            case "Boss3(Clone)":
                Data.allKillBoss3++;
                PlayerPrefs.SetInt("AllKillBoss3", Data.allKillBoss3);
                break;
        }
    }

    /// <summary>
    /// In FixedUpdate, Time.deltaTime returns the fixed step. Damage from the last delayed check is
    /// applied first. Then the drift is re-rolled when due, and the rolled action is carried out
    /// while health remains; at zero the boss glides toward (6, 3) with the death effect. Last,
    /// soft bounds ease it back to x ≤ 6 and 0 ≤ y ≤ 3.5.
    /// </summary>
    private void FixedUpdate() {
        // Clearing the flag right after the call means one positive linecast costs the player a
        // single hit.
        if (isCheckCollision) {
            EnemyAttack();
            isCheckCollision = false;
        }
        if (timer > sec) {
            target = ResetTarget();
            sec = ResetSec();
        }
        timer += Time.deltaTime;
        if (heathBar.value != 0) {
            switch (randomAttack) {
                case 0:
                    // Left of x = 4, the boss is eased back toward (6, 3) while it keeps drifting.
                    if (transform.position.x <= 4) {
                        transform.position = Vector3.Lerp(transform.position, new Vector3(6, 3, transform.position.z), 0.01f);
                    }
                    transform.Translate(target * Time.deltaTime);
                    break;
                case 1:
                    // This runs on every step while action 1 lasts: flydown is set again each
                    // time, and the boss keeps closing 3% of the gap to a point 1.5 units above
                    // the selected character. The swoop ends when the linecast hits or Moving
                    // rolls again.
                    animBoss.state.SetAnimation(1, "flydown", true);
                    RayCasting();
                    // On contact, attack2 plays, the delayed damage check starts, and the action
                    // ends. Case 1 is not entered again until a later roll picks it.
                    if (isCheckCollision2) {
						animBoss.skeleton.SetToSetupPose();
						animBoss.state.SetAnimation(1, "attack2", false);
						StartCoroutine(DelayRayCastCheck());
                        randomAttack = 0;
                    }
                    // During Data.isSpecialSkill the boss hovers instead of chasing, though the
                    // linecast still runs.
                    if (!Data.isSpecialSkill) {
                        switch (Panelshop.selectChar) {
                            case 0:
                                transform.position = Vector3.Lerp(transform.position, new Vector3(Data.player.transform.position.x, Data.player.transform.position.y + 1.5f, Data.player.transform.position.z), 0.03f);
                                break;
                            case 1:
                                transform.position = Vector3.Lerp(transform.position, new Vector3(Data.player2.transform.position.x, Data.player2.transform.position.y + 1.5f, Data.player2.transform.position.z), 0.03f);
                                break;
                            case 2:
                                transform.position = Vector3.Lerp(transform.position, new Vector3(Data.player3.transform.position.x, Data.player3.transform.position.y + 1.5f, Data.player3.transform.position.z), 0.03f);
                                break;
                        }
                    }
                    break;
                case 2:
                    // This case lasts one step because the roll is spent below, so flyback moves
                    // the boss only 0.2% of the way toward (6, 3).
                    animBoss.state.SetAnimation(1, "flyback", true);
                    transform.position = Vector3.Lerp(transform.position, new Vector3(6, 3, transform.position.z), 0.002f);
                    // No bullet is fired during Data.isSpecialSkill; the roll is spent either way.
                    if (!Data.isSpecialSkill) {
                        animBoss.skeleton.SetToSetupPose();
                        animBoss.state.SetAnimation(1, "attack", false);
                        StartCoroutine(DelayBullet());
                    }
                    randomAttack = 0;
                    break;
            }
        } else {
            transform.position = Vector3.Lerp(transform.position, new Vector3(6, 3, transform.position.z), 0.03f);
            effDie.SetActive(true);
        }
        // While health sits at exactly 5, each step moves 1.2% of the way toward (20, 20), drawing
        // the boss away until timeBoss runs out. After that, the bounds below ease it back.
        if (heathBar.value == 5 && timeBoss > 0) {
            timeBoss -= Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, new Vector3(20, 20, 0), 0.012f);
        }

        // The bounds pull toward the edge by 1% of the gap per step, so the boss can cross briefly
        // before settling back.
        if (transform.position.x >= 6) {
            transform.position = Vector3.Lerp(transform.position, new Vector3(6, transform.position.y, 0), 0.01f);
        }

        if (transform.position.y >= 3.5f) {
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 3.5f, 0), 0.01f);
        }

        if (transform.position.y <= 0) {
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 0, 0), 0.01f);
        }
    }

    private void RayCasting() {
        // Returns true when the line between the two markers crosses a collider on lyMask.
        isCheckCollision2 = Physics2D.Linecast(rayStart.transform.position, rayEnd.transform.position, lyMask);
    }

    private IEnumerator DelayBullet() {
        yield return new WaitForSeconds(0.6f);
        // The bullet spawns half a unit left of the boss at its own height.
        crrBullet = Instantiate(bulletBoss, new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z), Quaternion.identity) as GameObject;
    }

    private IEnumerator Moving() {
        yield return new WaitForSeconds(2.0f);
        // The int overload excludes its maximum, so this picks 0, 1 or 2.
        randomAttack = UnityEngine.Random.Range(0, 3);
        // By restarting itself, this keeps a roll every two seconds until the boss is destroyed.
        StartCoroutine(Moving());
    }

    public Vector3 ResetTarget() {
        return new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-1f, 1f), 0);
    }

    public int ResetSec() {
        timer = 0;
        // The int overload excludes 3, so this always returns 2.
        return UnityEngine.Random.Range(2, 3);
    }

    /// <summary>
    /// Each tagged contact costs one health point. Only "throw" projectiles are destroyed; the
    /// others can hit again on a later entry.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        switch (other.gameObject.tag) {
            case "throw":
                Hit();
                Destroy(other.gameObject);
                break;
            case "throwchao":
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

    /// <summary>
    /// The 0.2 s wait lets attack2 play before the second line is tested. A miss stores false, so
    /// FixedUpdate does nothing.
    /// </summary>
    private IEnumerator DelayRayCastCheck() {
        yield return new WaitForSeconds(0.2f);
        isCheckCollision = Physics2D.Linecast(signStart.transform.position, sigEnd.transform.position, lyMask);
    }
}
