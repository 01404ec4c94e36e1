/*
 * Controls one collectible coin. It starts its animation after a random delay, pulls itself toward
 * the selected hero while that hero's magnet flag is set, and removes itself with a sound when an
 * object tagged Player touches it. Panelshop.selectChar picks which of the three hero controllers
 * in Data is read, both for the magnet check and for the target position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    private Animator anim;
    private float timeRan;

    void Start ()
    {
        anim = GetComponent<Animator>();
        // The animator stays off until DelayAnim turns it on, so the coin shows a still frame
        // during the random wait.
        anim.enabled = false;
        // A random delay of up to one second, so coins do not all animate on the same frame.
        timeRan = Random.Range(0f, 1f);
        StartCoroutine(DelayAnim());
    }

    IEnumerator DelayAnim()
    {
        yield return new WaitForSeconds(timeRan);
        anim.enabled = true;
    }

    /// <summary>
    /// While the magnet is on and the coin is left of x = 9, each physics step starts a new
    /// DelayMoving coroutine. Several can be running at once, and each moves the coin one step when
    /// it resumes. A selectChar outside 0 to 2 never attracts.
    /// </summary>
    void FixedUpdate ()
    {
        switch (Panelshop.selectChar)
        {
            case 0:
                if (Data.player.isCheckMagnet)
                {
                    if (transform.position.x < 9)
                    {
                        StartCoroutine(DelayMoving());
                    }                   
                }
                break;
            case 1:
                if (Data.player2.isCheckMagnet)
                {
                    if (transform.position.x < 9)
                    {
                        StartCoroutine(DelayMoving());
                    }
                }
                break;
            case 2:
                if (Data.player3.isCheckMagnet)
                {
                    if (transform.position.x < 9)
                    {
                        StartCoroutine(DelayMoving());
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Waits 0.1 s of scaled time and then reads the selected hero afresh. The pull therefore
    /// trails the magnet check by that delay.
    /// </summary>
    IEnumerator DelayMoving()
    {
        yield return new WaitForSeconds(0.1f);
        switch (Panelshop.selectChar)
        {
            case 0:
                // Lerp with 0.2 moves the coin a fifth of the way to a point 0.5 units right of
                // the hero. Example: coin x = 5 and hero x = 0 give a target of 0.5, so the new x
                // is 5 + (0.5 - 5) * 0.2 = 4.1.
                transform.position = Vector3.Lerp(transform.position, new Vector3(Data.player.transform.position.x + 0.5f, Data.player.transform.position.y, Data.player.transform.position.z), 0.2f);
                break;
            case 1:
                transform.position = Vector3.Lerp(transform.position, new Vector3(Data.player2.transform.position.x + 0.5f, Data.player2.transform.position.y, Data.player2.transform.position.z), 0.2f);
                break;
            case 2:
                transform.position = Vector3.Lerp(transform.position, new Vector3(Data.player3.transform.position.x + 0.5f, Data.player3.transform.position.y, Data.player3.transform.position.z), 0.2f);
                break;
        }        
    }

    /// <summary>
    /// Plays the coin sound before Destroy, so the sound comes from the SoundManager and not from
    /// this object.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            SoundManager.GetInstance().StartMusic(SoundS.Coin);
            Destroy(gameObject);
        }
    }
}
