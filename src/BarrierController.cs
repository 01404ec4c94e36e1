/*
 * Moves an obstacle left at 7.5 units per second, lets it fall until it lands on a road, and
 * breaks it when player projectiles or special attacks touch it. Past x = -12, or once a boss is
 * killed, it is destroyed.
 */
using UnityEngine;

public class BarrierController : MonoBehaviour {
    public Rigidbody2D rigBarrier;
    public GameObject effSmock;
    public PolygonCollider2D boxBarrier;
    private float speedBarrier = 7.5f;
    // Use this for initialization
    private void Start() {
        boxBarrier.enabled = true;
        effSmock.SetActive(false);
        rigBarrier.isKinematic = false;
    }

    private void FixedUpdate() {
        transform.Translate(Vector3.left * speedBarrier * Time.deltaTime);
        if (transform.position.x <= -12 || Data.isKillBoss) {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        switch (other.gameObject.tag) {
            case "Road":
                // Kinematic bodies ignore gravity, so the barrier stops falling at any of the
                // three road tags.
                rigBarrier.isKinematic = true;
                break;
            case "Road2":
                rigBarrier.isKinematic = true;
                break;
            case "Road3":
                rigBarrier.isKinematic = true;
                break;
            case "throwchao":
                Hit();
                break;
            case "throw":
                Hit();
                // Only "throw" projectiles are destroyed here.
                Destroy(other.gameObject);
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

    /// <summary>
    /// The transparent sprite and disabled collider make each barrier break only once; it keeps
    /// scrolling until it is removed.
    /// </summary>
    private void Hit() {
        effSmock.SetActive(true);
        gameObject.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        SoundManager.GetInstance().StartMusic(SoundS.explosion);
        boxBarrier.enabled = false;
    }
}
