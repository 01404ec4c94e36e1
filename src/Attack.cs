/*
 * Applies enemy hits to the heart bar, counts kills for the multi-kill check, and destroys either
 * kind of throw projectile that touches this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Attack : MonoBehaviour {
    public static bool isCheckMultiKill;
    private GameObject currentArrow;

    // Use this for initialization
    private void Start() {
    }
	
    // Update is called once per frame
    private void Update(){
	}

    /// <summary>
    /// Vitality drops by one on every call. The bar loses 0.05 with Data.isUpChao and 0.1 without
    /// it. When isUpChao and isSpecialSkill are both set, the bar keeps its fill and the hit panel
    /// is skipped.
    /// </summary>
    public void EnemyAttack() {
        Data.vitality--;
        if (Data.isUpChao) {
            if (Data.isSpecialSkill) {
                HearBar.heartBar.vitalityBar.fillAmount = HearBar.heartBar.vitalityBar.fillAmount;
            } else {
                HearBar.heartBar.vitalityBar.fillAmount -= 0.05f;
                Data.gameControl.ShowHitPanel();
            }
        } else {
            HearBar.heartBar.vitalityBar.fillAmount -= 0.1f;
            Data.gameControl.ShowHitPanel ();
        }
    }

    public void KillNumber() {
        Data.killNumber++;
        Data.allKillNumber++;
        // GameController.NumBerKill reads and clears it.
        Data.isCheckMultiKill = true;
    }

    private void OnTriggerEnter2D(Collider2D other) {
        switch (other.gameObject.tag) {
            case "throw":
                Destroy(other.gameObject);
                break;
            case "throwchao":
                Destroy(other.gameObject);
                break;
        }
    }
}
