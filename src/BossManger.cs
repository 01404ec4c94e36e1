using UnityEngine;

public class BossManger : MonoBehaviour {
    public GameObject[] boss;
    private GameObject crrBoss;
    private int idBoss;
    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
        // Spawns when the bar reaches exactly 500; setting it to 499.8 right after keeps this from
        // firing again next frame.
        if (Data.gameControl.scoreBar.value == 500) {
            SoundManager.GetInstance().StartMusic(SoundS.bosssml1);
            // Each spawn moves to the next prefab, and after the last one back to the first.
            crrBoss = Instantiate(boss[idBoss], transform.position, Quaternion.identity) as GameObject;
            idBoss = (idBoss + 1) % boss.Length;
            Data.gameControl.scoreBar.value = 499.8f;
        }
        if (crrBoss != null) {
            // Stays set once a boss exists; it is never cleared here.
            Data.gameControl.isCheckBoss = true;
        }
	}
}
