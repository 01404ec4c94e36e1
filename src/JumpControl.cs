/*
 * Drives the selected character's jump from either the space key or touch callbacks, using state
 * shared through the static Data and Panelshop.selectChar. A press while Data.isFly is false adds
 * an upward force and fills the hold budget Data.maxJumpTimeIver. A press while Data.isFly is set
 * and no second jump has been used replaces the velocity, shortens the budget, plays an animation
 * and flashes the smoke. Holding the input keeps resetting vertical velocity to
 * Data.jumpForceHold, spending one unit of budget per call, until the budget runs out or the body
 * falls faster than -1.
 */
using UnityEngine;
using System.Collections;

public class JumpControl : MonoBehaviour {

	/// <summary>
	/// Set in Start to the instance that started last; null until then.
	/// </summary>
	public static JumpControl jumpController;

	void Start () {
		jumpController = this;
	}
	

	void Update () {
		// This keyboard branch mirrors OnTouchDown, so any change to the jump rules has to be made
		// in both places.
		if (Input.GetKeyDown("space")) {
			// The two ifs are tested in order with no else, but the first does not write
			// Data.isFly, so one press takes at most one branch.
			if(!Data.isFly){
                SoundManager.GetInstance().StartMusic(SoundS.Jump);
				// A selectChar outside 0 to 2 matches no case, so no force is applied but the
				// budget is still refilled below.
				switch(Panelshop.selectChar){
					case 0:
						Data.player.GetComponent<Rigidbody2D>().AddForce(new Vector3(0, Data.jumpForce, 0));
						break;
					case 1:
						Data.player2.GetComponent<Rigidbody2D>().AddForce(new Vector3(0, Data.jumpForce, 0));
						break;
					case 2:
						Data.player3.GetComponent<Rigidbody2D>().AddForce(new Vector3(0, Data.jumpForce, 0));
						break;
				}

				Data.maxJumpTimeIver = Data.maxJumpTime;
			}
		
			if(Data.isFly && !Data.isCheckDoubleJump){

                SoundManager.GetInstance().StartMusic(SoundS.Jump);
				switch(Panelshop.selectChar){
					case 0:
						// Setting velocity rather than adding force discards any current fall
						// speed, so the air jump starts the same whether rising or falling.
						Data.player.GetComponent<Rigidbody2D>().velocity = new Vector3(0, Data.jumpForce, 0);
						break;
					case 1:
						Data.player2.GetComponent<Rigidbody2D>().velocity = new Vector3(0, Data.jumpForce, 0);
						break;
					case 2:
						Data.player3.GetComponent<Rigidbody2D>().velocity = new Vector3(0, Data.jumpForce, 0);
						break;
				}
				// The air jump gets 7 fewer hold steps; if maxJumpTime were 20 the budget would be
				// 13. isCheckDoubleJump then blocks more air jumps until something else clears it.
				Data.maxJumpTimeIver = Data.maxJumpTime - 7 ;
				Data.isCheckDoubleJump = true;

				if(!Data.isUpChao){
					switch(Panelshop.selectChar){
						case 0:
							Data.player.anim.Play("Jump");
							break;
						case 1:
							Data.player2.anim.Play("Jump");
							break;
						case 2:
							Data.player3.anim.Play("Jump");
							break;
					}
				}else{
					switch(Panelshop.selectChar){
						case 0:
							Data.player.anim.Play("ChaoJump");
							break;
						case 1:
							Data.player2.anim.Play("ChaoJump");
							break;
						case 2:
							Data.player3.anim.Play("ChaoJump");
							break;
					}
				}
				
				StartCoroutine(DelayOffJumpSmoke());
			}
		}
		
		// GetKey is true on every frame space is held, including the press frame, so the budget
		// drains once per frame.
		if (Input.GetKey("space")) {
			switch(Panelshop.selectChar){
			case 0:
				// The y > -1 test stops the hold boost once the character is clearly falling; each
				// boost costs one unit of budget.
				if(Data.player.GetComponent<Rigidbody2D>().velocity.y>-1 && Data.maxJumpTimeIver > 0){
					Data.player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, Data.jumpForceHold);
					Data.maxJumpTimeIver--;
				}
				break;
			case 1:
				if(Data.player2.GetComponent<Rigidbody2D>().velocity.y>-1 && Data.maxJumpTimeIver > 0){
					Data.player2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, Data.jumpForceHold);
					Data.maxJumpTimeIver--;
				}
				break;
			case 2:
				if(Data.player3.GetComponent<Rigidbody2D>().velocity.y>-1 && Data.maxJumpTimeIver > 0){
					Data.player3.GetComponent<Rigidbody2D>().velocity = new Vector2(0, Data.jumpForceHold);
					Data.maxJumpTimeIver--;
				}
				break;
			}
		}		
	}

	public void OnTouchDown(){
		if(!Data.isFly){
            SoundManager.GetInstance().StartMusic(SoundS.Jump);
			switch(Panelshop.selectChar){
				case 0:
					Data.player.GetComponent<Rigidbody2D>().AddForce(new Vector3(0, Data.jumpForce, 0));
					break;
				case 1:
					Data.player2.GetComponent<Rigidbody2D>().AddForce(new Vector3(0, Data.jumpForce, 0));
					break;
				case 2:
					Data.player3.GetComponent<Rigidbody2D>().AddForce(new Vector3(0, Data.jumpForce, 0));
					break;
			}

			Data.maxJumpTimeIver = Data.maxJumpTime;
		}
		
		
		if(Data.isFly && !Data.isCheckDoubleJump){

            SoundManager.GetInstance().StartMusic(SoundS.Jump);
			switch(Panelshop.selectChar){
				case 0:
					Data.player.GetComponent<Rigidbody2D>().velocity = new Vector3(0, Data.jumpForce, 0);
					break;
				case 1:
					Data.player2.GetComponent<Rigidbody2D>().velocity = new Vector3(0, Data.jumpForce, 0);
					break;
				case 2:
					Data.player3.GetComponent<Rigidbody2D>().velocity = new Vector3(0, Data.jumpForce, 0);
					break;
			}
			Data.maxJumpTimeIver = Data.maxJumpTime - 7 ;
			Data.isCheckDoubleJump = true;

			if(!Data.isUpChao){
				switch(Panelshop.selectChar){
					case 0:
						Data.player.anim.Play("Jump");
						break;
					case 1:
						Data.player2.anim.Play("Jump");
						break;
					case 2:
						Data.player3.anim.Play("Jump");
						break;
				}
			}else{
				switch(Panelshop.selectChar){
					case 0:
						Data.player.anim.Play("ChaoJump");
						break;
					case 1:
						Data.player2.anim.Play("ChaoJump");
						break;
					case 2:
						Data.player3.anim.Play("ChaoJump");
						break;
				}
			}

			StartCoroutine(DelayOffJumpSmoke());
		}
	}

	IEnumerator DelayOffJumpSmoke(){
		// A zero-second wait still defers showing the smoke to a later frame.
		yield return new WaitForSeconds(0);

		switch(Panelshop.selectChar){
			case 0:
				Data.player.jumpSmoke.SetActive(true);
				break;
			case 1:
				Data.player2.jumpSmoke.SetActive(true);
				break;
			case 2:
				Data.player3.jumpSmoke.SetActive(true);
				break;
		}
		// The smoke stays on for 0.2 seconds of scaled time before being hidden.
		yield return new WaitForSeconds(0.2f);
		switch(Panelshop.selectChar){
			case 0:
				Data.player.jumpSmoke.SetActive(false);
				break;
			case 1:
				Data.player2.jumpSmoke.SetActive(false);
				break;
			case 2:
				Data.player3.jumpSmoke.SetActive(false);
				break;
		}
	}
		
	/// <summary>
	/// Same hold logic as the space-held branch in Update.
	/// </summary>
	public void OnTouchStay(){
			switch(Panelshop.selectChar){
			case 0:
				if(Data.player.GetComponent<Rigidbody2D>().velocity.y>-1 && Data.maxJumpTimeIver > 0){
					Data.player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, Data.jumpForceHold);
					Data.maxJumpTimeIver--;
				}
				break;
			case 1:
				if(Data.player2.GetComponent<Rigidbody2D>().velocity.y>-1 && Data.maxJumpTimeIver > 0){
					Data.player2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, Data.jumpForceHold);
					Data.maxJumpTimeIver--;
				}
				break;
			case 2:
				if(Data.player3.GetComponent<Rigidbody2D>().velocity.y>-1 && Data.maxJumpTimeIver > 0){
					Data.player3.GetComponent<Rigidbody2D>().velocity = new Vector2(0, Data.jumpForceHold);
					Data.maxJumpTimeIver--;
				}
				break;
			}

	}
	
	/// <summary>
	/// Zeroing the budget makes later OnTouchStay calls do nothing until a new press refills it.
	/// </summary>
	void OnTouchUp(){
		Data.maxJumpTimeIver = 0;
	}

}
