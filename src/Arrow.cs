/*
 * Flies an arrow along its local right axis at 15 units per second and, on a shared shot signal,
 * turns it toward the selected player character; it is destroyed once no camera sees it.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

    private float speedArrow;
    private Vector3 dir;
    private float angle;
    private Quaternion rotation;
    private void Start() {
        // Publishes itself in Data.arrowObj, so the last arrow started is the one held there.
        Data.arrowObj = this;
        speedArrow = 15;
    }
	
    // Update is called once per frame
    private void Update() {
        transform.Translate (Vector3.right * speedArrow * Time.deltaTime);
        if (Data.isShootArrow) {
            switch (Panelshop.selectChar) {
                case 0:
                    dir = Data.player.transform.position - transform.position;
                    break;
                case 1:
                    dir = Data.player2.transform.position - transform.position;
                    break;
                case 2:
                    dir = Data.player3.transform.position - transform.position;
                    break;
            }
            // For example, dir (-3, 3) gives 135°, so local right points up and left.
            angle = Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg;
            rotation = new Quaternion();
            rotation.eulerAngles = new Vector3(0,0,angle);
            transform.rotation = rotation;
            // Clearing the flag means only the first arrow to update takes each shot.
            Data.isShootArrow = false;
        }
    }

    private void OnBecameInvisible() {
        Destroy(this.gameObject);
    }
}
