/*
 * Places the slash hitbox beside the selected character each time it is enabled, and slides it
 * right while Data.isUpChao holds.
 */
using UnityEngine;

public class SlashesBox : MonoBehaviour {


	// Use this for initialization
	void Start () {

	
	}
	
	void FixedUpdate () {
		if (Data.isUpChao)
		{
			
			// Translate works in local space here, moving 0.5 per physics step, which is 25 units
			// a second at the default 0.02 s step.
			this.transform.Translate (Vector3.right * 0.5f);
		}
	}
	
	void OnEnable()
	{
		// Offsets from the character: isUpChao gives (+2, +0.5). Otherwise character 0 uses (+1.5,
		// +1), and character 2 uses x +1.1 with y +1.2 when randomSlashAnim is 0, or y +0.1 when
		// it is not. Character 1 always uses (+2, +0.5).
		switch (Panelshop.selectChar)
		{
		case 0:
			

			if(Data.isUpChao)
				this.transform.position = new Vector3(Data.player.transform.position.x+2, Data.player.transform.position.y+0.5f, Data.player.transform.position.z);
			else
				this.transform.position = new Vector3(Data.player.transform.position.x+1.5f, Data.player.transform.position.y+1f, Data.player.transform.position.z);
			
			break;
		case 1:
			this.transform.position = new Vector3(Data.player2.transform.position.x+2, Data.player2.transform.position.y+0.5f, Data.player2.transform.position.z);
			break;
		case 2:
			if(Data.isUpChao)
			{
				this.transform.position = new Vector3(Data.player3.transform.position.x+2, Data.player3.transform.position.y+0.5f, Data.player3.transform.position.z);
			}
			else
			if (Data.player3.randomSlashAnim == 0)
				this.transform.position = new Vector3(Data.player3.transform.position.x+1.1f, Data.player3.transform.position.y+1.2f, Data.player3.transform.position.z);
			else
				this.transform.position = new Vector3(Data.player3.transform.position.x+1.1f, Data.player3.transform.position.y+0.1f, Data.player3.transform.position.z);
			
			break;

		default:
			break;
		}
	}
}
