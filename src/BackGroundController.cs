/*
 * Shows one of three background groups, chosen by the current map index on the GameController
 * singleton. Every frame Update reads idMap, turns on each object in the chosen array and turns
 * off each object in the other two. Because it polls, the display follows idMap changes made
 * anywhere without any notification. Map indices cycle in threes: 0 and 3 choose bg1, 1 and 4
 * choose bg2, 2 and 5 choose bg3.
 */
using UnityEngine;

public class BackGroundController : MonoBehaviour {

    /// <summary>
    /// Background objects shown for maps 0 and 3 and hidden for the other handled indices; bg2
    /// belongs to maps 1 and 4, bg3 to maps 2 and 5.
    /// </summary>
    public GameObject[] bg1;
    public GameObject[] bg2;
    public GameObject[] bg3;

    void Start () {
		
	}
	
	/// <summary>
	/// Runs every frame rather than once per map change, so it calls SetActive on every listed
	/// object each frame. An idMap outside 0 to 5 matches no case and leaves all objects as they
	/// were.
	/// </summary>
	void Update () {
        // Example: idMap 4 lands in case 4, so bg2 is activated while bg1 and bg3 are deactivated,
        // the same result as map 1.
        switch (GameController.gCtr.idMap)
        {
            case 0:
                foreach(GameObject i in bg1)
                {
                    i.SetActive(true);
                }
                foreach (GameObject i in bg2)
                {
                    i.SetActive(false);
                }
                foreach (GameObject i in bg3)
                {
                    i.SetActive(false);
                }
                break;
            case 1:
                foreach (GameObject i in bg1)
                {
                    i.SetActive(false);
                }
                foreach (GameObject i in bg2)
                {
                    i.SetActive(true);
                }
                foreach (GameObject i in bg3)
                {
                    i.SetActive(false);
                }
                break;
            case 2:
                foreach (GameObject i in bg1)
                {
                    i.SetActive(false);
                }
                foreach (GameObject i in bg2)
                {
                    i.SetActive(false);
                }
                foreach (GameObject i in bg3)
                {
                    i.SetActive(true);
                }
                break;
            case 3:
                foreach (GameObject i in bg1)
                {
                    i.SetActive(true);
                }
                foreach (GameObject i in bg2)
                {
                    i.SetActive(false);
                }
                foreach (GameObject i in bg3)
                {
                    i.SetActive(false);
                }
                break;
            case 4:
                foreach (GameObject i in bg1)
                {
                    i.SetActive(false);
                }
                foreach (GameObject i in bg2)
                {
                    i.SetActive(true);
                }
                foreach (GameObject i in bg3)
                {
                    i.SetActive(false);
                }
                break;
            case 5:
                foreach (GameObject i in bg1)
                {
                    i.SetActive(false);
                }
                foreach (GameObject i in bg2)
                {
                    i.SetActive(false);
                }
                foreach (GameObject i in bg3)
                {
                    i.SetActive(true);
                }
                break;
        }
        
    }
}
