/*
 * Scrolls a poison obstacle left at 7.5 units per second and lets it fall onto a road. Special
 * attacks or "throwchao" projectiles break it. Past x = -12, or after a boss kill, it is
 * destroyed.
 */
using UnityEngine;

public class BarrierPoison : MonoBehaviour {
    public Rigidbody2D rigBarrier;
    public GameObject effSmoke;
    public GameObject[] childObj;
    public BoxCollider2D box;
    private float speedBarrier = 7.5f;

    // Use this for initialization
    private void Start() {
        // The child visuals are switched on at start because Hit switches them off.
        foreach (var obj in childObj) {
            obj.SetActive(true);
        }
        box.enabled = true;

        rigBarrier.isKinematic = false;
    }

    private void FixedUpdate() {
        transform.Translate(Vector3.left * speedBarrier * Time.deltaTime);
        if (transform.position.x <= -12 || Data.isKillBoss) {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // Plain "throw" projectiles are not listed, so they leave this barrier intact.
        switch (other.gameObject.tag) {
            case "Road":
                rigBarrier.isKinematic = true;
                break;
            case "Road2":
                rigBarrier.isKinematic = true;
                break;
            case "Road3":
                rigBarrier.isKinematic = true;
                break;
            case "specialKillAllbullet":
                Hit();
                break;
            case "specialbullet1":
                Hit();
                break;
            case "throwchao":
                Hit();
                break;
        }
    }

    private void Hit() {
        SoundManager.GetInstance().StartMusic(SoundS.explosion);
        effSmoke.SetActive(true);
        // Disabling the box means the barrier breaks only once.
        box.enabled = false;
        foreach (var obj in childObj) {
            obj.SetActive(false);
        }
    }
}
