/*
 * Turns this object's 2D box collider into a one-way platform for the character that
 * Panelshop.selectChar picks (0, 1 and 2 map to Data.player, player2 and player3). The collider
 * starts as a trigger, so bodies pass through it. Each physics step compares the character's world
 * y with the roof's local y: when the character is well above, the collider becomes solid to stand
 * on, and when it is below, the collider turns back into a trigger.
 */
using UnityEngine;

public class RoofControl : MonoBehaviour {

	public BoxCollider2D box2D;
	
	void Start () {
		box2D.isTrigger = true;
	}


	/// <summary>
	/// Only the tags Roof1, Roof3 and Roof4 are handled, so any other tag leaves the collider as
	/// the trigger Start made it. A selectChar outside 0 to 2 changes nothing.
	/// </summary>
	void FixedUpdate () {
		switch(this.gameObject.tag)
		{
		// Roof1 thresholds: solid once the character is more than 0.1 above, trigger once it is
		// more than 0.2 below. Between those values neither branch runs and the last state holds,
		// so a difference of -0.1 keeps whatever the previous step set.
		case "Roof1":
			switch(Panelshop.selectChar)
			{
			case 0:
				if(Data.player.transform.position.y - this.transform.localPosition.y > 0.1f) //up -> false
				{
					box2D.isTrigger = false;
				}
				// This check runs after the solid test, so Data.isKillBoss wins: once that flag is
				// set, the roof stays a trigger even with the character above it.
				if(Data.player.transform.position.y - this.transform.localPosition.y < -0.2f || Data.isKillBoss) // down -> true
				{
					box2D.isTrigger = true;
				}
				break;
			case 1:
				if(Data.player2.transform.position.y - this.transform.localPosition.y > 0.1f) //up -> false
				{
					box2D.isTrigger = false;
				}
				if(Data.player2.transform.position.y - this.transform.localPosition.y < -0.2f || Data.isKillBoss) // down -> true
				{
					box2D.isTrigger = true;
				}
				break;
			case 2:
				if(Data.player3.transform.position.y - this.transform.localPosition.y > 0.1f) //up -> false
				{
					box2D.isTrigger = false;
				}
				if(Data.player3.transform.position.y - this.transform.localPosition.y < -0.2f || Data.isKillBoss) // down -> true
				{
					box2D.isTrigger = true;
				}
				break;
			}
			break;
		case "Roof3":
			switch(Panelshop.selectChar)
			{
			case 0:
				// Roof3 and Roof4 use a higher band: above 1.6 the roof is solid, below 1.3 it is
				// a trigger, and from 1.3 to 1.6 it is unchanged. For example, a difference of
				// 1.45 keeps the prior state.
				if(Data.player.transform.position.y - this.transform.localPosition.y > 1.6f) //up -> false
				{
					box2D.isTrigger = false;
				}
				if(Data.player.transform.position.y - this.transform.localPosition.y < 1.3 || Data.isKillBoss) // down -> true
				{
					box2D.isTrigger = true;
				}
				break;
			case 1:
				if(Data.player2.transform.position.y - this.transform.localPosition.y > 1.6f) //up -> false
				{
					box2D.isTrigger = false;
				}
				if(Data.player2.transform.position.y - this.transform.localPosition.y < 1.3 || Data.isKillBoss) // down -> true
				{
					box2D.isTrigger = true;
				}
				break;
			case 2:
				if(Data.player3.transform.position.y - this.transform.localPosition.y > 1.6f) //up -> false
				{
					box2D.isTrigger = false;
				}
				if(Data.player3.transform.position.y - this.transform.localPosition.y < 1.3 || Data.isKillBoss) // down -> true
				{
					box2D.isTrigger = true;
				}
				break;
			}
			break;
		case "Roof4":
			switch(Panelshop.selectChar)
			{
			case 0:
				if(Data.player.transform.position.y - this.transform.localPosition.y > 1.6f) //up -> false
				{
					box2D.isTrigger = false;
				}
				if(Data.player.transform.position.y - this.transform.localPosition.y < 1.3 || Data.isKillBoss) // down -> true
				{
					box2D.isTrigger = true;
				}
				break;
			case 1:
				if(Data.player2.transform.position.y - this.transform.localPosition.y > 1.6f) //up -> false
				{
					box2D.isTrigger = false;
				}
				if(Data.player2.transform.position.y - this.transform.localPosition.y < 1.3 || Data.isKillBoss) // down -> true
				{
					box2D.isTrigger = true;
				}
				break;
			case 2:
				if(Data.player3.transform.position.y - this.transform.localPosition.y > 1.6f) //up -> false
				{
					box2D.isTrigger = false;
				}
				if(Data.player3.transform.position.y - this.transform.localPosition.y < 1.3 || Data.isKillBoss) // down -> true
				{
					box2D.isTrigger = true;
				}
				break;
			}
			break;
		}
	}
}
