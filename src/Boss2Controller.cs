/*
 * Drives a Spine-animated boss that drifts inside soft screen bounds and loses one Slider health
 * point per projectile hit. Every two seconds Moving rolls randomAttack, and FixedUpdate acts on
 * it: drift, summon a fox, or fire a bullet. The one-shot actions set randomAttack back to 0 so
 * they fire once per roll. When health reaches zero, DelayOffBoss runs a death sequence that
 * records the kill in PlayerPrefs, raises Data.isKillBoss and replaces the boss with the
 * blackHoldIn prefab at the origin. Start publishes the instance through the static boss2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Spine.Unity;
using Spine;

public class Boss2Controller : MonoBehaviour {

    /// <summary>
    /// Drift velocity in units per second, applied with Translate in action 0. It is re-rolled to x
    /// in [-0.5, 0.5] and y in [-1, 1] each time timer passes sec.
    /// </summary>
    private Vector3 target;
    /// <summary>
    /// Seconds since the last drift re-roll. FixedUpdate adds to it and ResetSec sets it back to
    /// zero.
    /// </summary>
    private float timer = 0;
    private float timerAttack = 0;
    private int sec;
    /// <summary>
    /// 0 is drift, 1 is summon, 2 is shoot and 3 is reset pose. Moving only rolls 0 to 2;
    /// DelayBullet sets 3 after the bullet spawns.
    /// </summary>
    private int randomAttack;

    public Slider heathBar;
    public GameObject blackHoldIn;
    private GameObject crrBlackHold;
    private GameObject crrBullet;
    private GameObject crrFox;
    public SkeletonAnimation animBoss;
    public GameObject bloodEffect;
    public GameObject effDie;
    public GameObject bulletBoss;
    public GameObject fox;
    public BoxCollider2D boxBoss;
    public static bool isStatusBoss = false;
    /// <summary>
    /// Seconds during which, with health at exactly 5, the boss is pulled toward (20, 20). It only
    /// counts down while that holds, so the pull lasts 5 s of such time in total.
    /// </summary>
    private float timeBoss;
    /// <summary>
    /// Set in Start, so it refers to the most recently started instance.
    /// </summary>
    public static Boss2Controller boss2;

    // Use this for initialization
    void Start() {
        boss2 = this;
        timeBoss = 5.0f;
        // Hides the kill panel that an earlier boss's death sequence showed.
        Data.gameControl.panelKillBoss.SetActive(false);
        effDie.SetActive(false);
        // Idle loops on track 0, while hurt, summon, attack and die play on track 1 over it.
        animBoss.state.SetAnimation(0, "idle", true);
        target = ResetTarget();
        // ResetSec also zeroes timer, so the first drift re-roll comes about two seconds after
        // Start.
        sec = ResetSec();
        // Moving restarts itself, so this one call keeps the two-second rolls going while the boss
        // exists.
        StartCoroutine(Moving());
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Data.vitality drops by one on every call. Without Data.isUpChao the bar loses 0.1, with it
    /// 0.05, unless Data.isSpecialSkill is also set. The selected character's active shield keeps
    /// the bar's fill and skips the hit panel. A Panelshop.selectChar outside 0 to 2 changes only
    /// vitality.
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
    /// One health point per hit; at zero the death sequence starts once: a boss already at zero
    /// takes no more hits, and the sequence disables the collider.
    /// </summary>
    public void Hit() {
        if (heathBar.value == 0) return;
        SoundManager.GetInstance().StartMusic(SoundS.bosssml3);
        heathBar.value--;
        bloodEffect.SetActive(true);
        animBoss.skeleton.SetToSetupPose();
        animBoss.state.SetAnimation(1, "hurt", false);
        // Each hit starts its own one-second timer, so the effect turns off when the earliest
        // pending timer ends.
        StartCoroutine(DelayOffEff());
        // This is checked after the decrement, so only the hit that reaches zero starts
        // DelayOffBoss. For example, at value 1 this hit brings it to 0 and starts the sequence,
        // and the guard at the top drops any later hit.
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
        // A zero wait resumes on the next frame, so the sequence starts one frame after the
        // killing hit.
        yield return new WaitForSeconds(0.0f);
        GameController.gCtr.HineAll();
        Data.score += 5000;
        // This slows the game to a tenth of normal speed. The 0.07 s wait below runs in scaled
        // time, so it lasts about 0.7 s of real time before the speed is restored.
        Time.timeScale = 0.1f;
        animBoss.skeleton.SetToSetupPose();
        animBoss.state.SetAnimation(1, "die", true);
        // With the collider off, no trigger hits arrive during the sequence.
        boxBoss.enabled = false;
        // The flag the enemies read and the map change resets.
        BossController.isStatusBoss = true;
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
        // Destroy takes effect at the end of the frame, so the kill count above and the black hole
        // spawn below still run.
        CheckNameBoss();
        Destroy(this.gameObject);
        crrBlackHold = Instantiate(blackHoldIn, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
    }

    /// <summary>
    /// Counts the kill by the instance's name, which for a spawned prefab is the prefab name with
    /// "(Clone)" appended. Each of the three totals is stored under its own PlayerPrefs key. Any
    /// other name records nothing.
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
    /// In FixedUpdate, Time.deltaTime returns the fixed step. Each step re-rolls the drift once
    /// timer passes sec. While health remains it acts on randomAttack; at zero it glides toward (6,
    /// 3) and shows the death effect. It then applies soft bounds that ease the boss back to x ≤ 6
    /// and 0 ≤ y ≤ 3.5 by 1% of the gap per step.
    /// </summary>
    private void FixedUpdate() {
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
                    animBoss.skeleton.SetToSetupPose();
                    // Summon plays once, the fox appears 0.5 s later, and the roll is spent at
                    // once.
                    animBoss.state.SetAnimation(1, "summon", false);
                    StartCoroutine(DelayCallFox());
                    randomAttack = 0;
                    break;
                case 2:
                    // No bullet is fired during Data.isSpecialSkill, but the roll is spent either
                    // way.
                    if (!Data.isSpecialSkill) {
                        animBoss.skeleton.SetToSetupPose();
                        animBoss.state.SetAnimation(1, "attack", false);
                        StartCoroutine(DelayBullet());
                    }
                    randomAttack = 0;
                    break;
                case 3:
                    animBoss.skeleton.SetToSetupPose();
                    // This step only follows DelayBullet, so each bullet is followed by one reset
                    // animation.
                    animBoss.state.SetAnimation(1, "reset", false);
                    randomAttack = 0;
                    break;
            }
        } else {
            transform.position = Vector3.Lerp(transform.position, new Vector3(6, 3, transform.position.z), 0.03f);
            effDie.SetActive(true);
        }
        // While health sits at exactly 5, each step moves 5% of the way toward (20, 20), which
        // carries the boss away until timeBoss runs out. After that, the bounds below ease it
        // back.
        if (heathBar.value == 5 && timeBoss > 0) {
            timeBoss -= Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, new Vector3(20, 20, 0), 0.05f);
        }

        // The bounds pull toward the edge without snapping, so the boss can overshoot briefly and
        // settle back.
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

    private IEnumerator DelayCallFox() {
        yield return new WaitForSeconds(0.5f);
        // The fox spawns at a fixed point, x 15 and y -2.5, at the boss's depth.
        crrFox = Instantiate(fox, new Vector3(15, -2.5f, transform.position.z), Quaternion.identity) as GameObject;
    }

    private IEnumerator DelayBullet() {
        yield return new WaitForSeconds(0.6f);
        // The bullet spawns half a unit left of the boss and one unit below it. Setting 3 then
        // plays the reset animation on the next step.
        crrBullet = Instantiate(bulletBoss, new Vector3(transform.position.x - 0.5f, transform.position.y - 1, transform.position.z), Quaternion.identity) as GameObject;
        randomAttack = 3;
    }

    private IEnumerator Moving() {
        yield return new WaitForSeconds(2.0f);
        // The int overload excludes its maximum, so this picks 0, 1 or 2, and never 3.
        randomAttack = UnityEngine.Random.Range(0, 3);
        // By restarting itself, this keeps a new roll every two seconds until the boss is
        // destroyed.
        StartCoroutine(Moving());
    }

    public Vector3 ResetTarget() {
        return new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-1f, 1f), 0);
    }

    public int ResetSec() {
        timer = 0;
        // The int overload excludes 3, so this always returns 2, and the drift is re-rolled about
        // every two seconds.
        return UnityEngine.Random.Range(2, 3);
    }

    /// <summary>
    /// Each tagged contact costs one health point. Only "throw" projectiles are destroyed, so the
    /// other sources can hit again on a later entry.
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
}
