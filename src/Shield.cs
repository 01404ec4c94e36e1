/*
 * Keeps this object centred on the selected character by copying that character's world position
 * on each physics step. selectChar 0, 1 and 2 pick Data.player, player2 and player3.
 */
using UnityEngine;

public class Shield : MonoBehaviour {


	// Use this for initialization
	void Start () {

	
	}
	
	void FixedUpdate () {
		switch(Panelshop.selectChar)
		{
		case 0:
			this.transform.position = Data.player.transform.position;
			break;
		case 1:
			this.transform.position = Data.player2.transform.position;
			break;
		case 2:
			this.transform.position = Data.player3.transform.position;
			break;
		}
	}
	
	void OnEnable()
	{
	

	}
}
