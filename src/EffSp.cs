using UnityEngine;

public class EffSp : MonoBehaviour {

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update () {
        // Each frame moves 2% of the remaining distance toward (0, 5), so it slows as it nears and
        // never quite arrives; speed depends on frame rate.
        transform.position = Vector3.Lerp (transform.position, new Vector3 (0, 5, transform.position.z), 0.02f);
	}
}
