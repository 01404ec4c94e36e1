/*
 * Scrolls a tiled background, wall or road texture sideways by moving its material's main texture
 * offset. Start maps the object's tag to a case number, writes that layer's scroll speed into a
 * shared Data field, and sets the layer's scale and draw order. Go then adds the speed read from
 * Data to a per-instance offset on each physics step while Data.isGameOver is false. Because the
 * speeds live in Data, any code that changes them changes the scroll rate here.
 */
using UnityEngine;
using System.Collections;

public class ScollingBgr : MonoBehaviour {

	/// <summary>
	/// Case number chosen from the tag in Start. An unlisted tag leaves it at 0, which makes Go do
	/// nothing.
	/// </summary>
	int tagNum;
	/// <summary>
	/// Horizontal texture offset, kept at or below 1 by the wrap in Go.
	/// </summary>
	float pos=0f;

	Renderer currentRenderer;

	public MeshRenderer me;
	
	bool isUpdate = false;
	void Start () {
		currentRenderer = GetComponent<Renderer> ();

		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		float modelWidth = meshRenderer.bounds.size.x;
		float modelHeight = meshRenderer.bounds.size.y;

		// get screen width and height in world space coordinate
		float screenHeight = Camera.main.orthographicSize * 2f;
		// World width comes from the aspect ratio. For example, orthographicSize 5 gives a height
		// of 10, and a 1920 by 1080 screen then gives 10 / 1080 * 1920 ≈ 17.8.
		float screenWidth = screenHeight / Screen.height * Screen.width;
				
		float widthScale = screenWidth / modelWidth;
		// here we to scale our model's height to screen height
		float heightScale = screenHeight / modelHeight;
		// The far layers use sortingOrder -10 to -7 and draw behind the wall and roads at 0 and 1
		// and the coin layer at 2. The heightScale cases stretch to screen height, while the
		// others use fixed sizes.
		switch (this.gameObject.tag)
		{
		case "BackGroundEnd":
			tagNum = 1;
			Data.speedBackGroundEnd = 0f;
			this.gameObject.transform.localScale = new Vector3 (20, heightScale, 0);
			me.sortingOrder = -10;
			break;
		case "Road":
			tagNum = 2;
			Data.speedRoad = 0.003f;

			this.gameObject.transform.localScale = new Vector3 (25, 2, 0);
			me.sortingOrder = 1;
			break;
		case "Tuong":
			tagNum =3;
			Data.speedPane = 0.00188f;

			this.gameObject.transform.localScale = new Vector3 (40, 6, 0);
			me.sortingOrder = 0;
			break;
		case "BackGroundCoin":
			tagNum =4;
			Data.speedBackGroundCoin = 0.015f;
			this.gameObject.transform.localScale = new Vector3 (20, 12, 0);
			me.sortingOrder = 2;
			break;
		case "Road2":
			tagNum = 5;
			Data.speedRoad2 = 0.003f;
			
			this.gameObject.transform.localScale = new Vector3 (25, 3.5f, 0);
			me.sortingOrder = 1;
			break;
		case "BackGroundEnd2":
			tagNum = 6;
			Data.speedBackGroundEnd2 = 0.0001f;
			this.gameObject.transform.localScale = new Vector3 (40, heightScale+1, 0);
			me.sortingOrder = -10;
			break;
		case "BackGroundEnd2_1":
			tagNum = 7;
			Data.speedBackGroundEnd2_1 = 0.0003f;
			this.gameObject.transform.localScale = new Vector3 (40, heightScale+1, 0);
			me.sortingOrder = -9;
			break;

		case "BackGroundEnd3":
			tagNum = 8;
			Data.speedBackGroundEnd3 = 0.0001f;
			this.gameObject.transform.localScale = new Vector3 (40, heightScale+1, 0);
			me.sortingOrder = -10;
			break;
		case "BackGroundEnd3_1":
			tagNum = 9;
			Data.speedBackGroundEnd3_1 = 0.0003f;
			this.gameObject.transform.localScale = new Vector3 (40, heightScale+1, 0);
			me.sortingOrder = -9;
			break;
		case "BackGroundEnd3_2":
			tagNum = 10;
			Data.speedBackGroundEnd3_2 = 0.0005f;
			this.gameObject.transform.localScale = new Vector3 (40, heightScale+1, 0);
			me.sortingOrder = -8;
			break;
		case "Road3":
			tagNum = 11;
			Data.speedRoad3 = 0.003f;
			
			this.gameObject.transform.localScale = new Vector3 (25, 3.5f, 0);
			me.sortingOrder = 1;
			break;
		case "BackGroundEnd3_3":
			tagNum = 12;
			Data.speedBackGroundEnd3_3 = 0.0018f;
			this.gameObject.transform.localScale = new Vector3 (40, 9, 0);
			me.sortingOrder = -7;
			break;

		default:
			break;
		}


	}
	
	/// <summary>
	/// Per-frame variant of the FixedUpdate path: it calls Go once each frame until isUpdate
	/// becomes true.
	/// </summary>
	IEnumerator IEupdate()
	{
		while(!isUpdate)
		{
			if(!Data.isGameOver)
			{
				Go();
			}
		yield return null;
		}
	}

	/// <summary>
	/// Steps the scroll once per physics step, so each speed is a per-step amount. A speed of 0.003
	/// at the default 0.02 s step moves 0.15 of the texture per second, a full loop in about 6.7 s.
	/// </summary>
	void FixedUpdate () {
		if(!Data.isGameOver)
		{
			Go();
		}
	}

	void Go()
	{
		// Every case does the same add, wrap and write, differing only in which Data speed it
		// reads. Case 1 gets speed 0 from Start, so it stays still unless Data.speedBackGroundEnd
		// is changed.
		switch (tagNum)
		{


		case 1:

			pos += Data.speedBackGroundEnd;
			// Wrap by one whole texture width. For example, 0.999 + 0.003 = 1.002 becomes 0.002.
			if(pos >1)
				pos--;
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			break;

		case 2:

			pos += Data.speedRoad;
			if(pos >1)
				pos--;
			
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			break;

		case 3:
			pos += Data.speedPane;
			if(pos >1)
				pos--;
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			break;
		
		case 4:
			
			pos += Data.speedBackGroundCoin;
			if(pos >1)
				pos--;
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);

			break;
		case 5:
			
			pos += Data.speedRoad2;
			if(pos >1)
				pos--;
			
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			break;
		case 6:
			pos += Data.speedBackGroundEnd2;
			if(pos >1)
				pos--;
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			
			break;
		case 7:
			pos += Data.speedBackGroundEnd2_1;
			if(pos >1)
				pos--;
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			
			break;
		case 8:
			pos += Data.speedBackGroundEnd3;
			if(pos >1)
				pos--;
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			
			break;
		case 9:
			pos += Data.speedBackGroundEnd3_1;
			if(pos >1)
				pos--;
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			
			break;
		case 10:
			pos += Data.speedBackGroundEnd3_2;
			if(pos >1)
				pos--;
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			
			break;

		case 11:
			
			pos += Data.speedRoad3;
			if(pos >1)
				pos--;
			
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			break;

		case 12:
			pos += Data.speedBackGroundEnd3_3;
			if(pos >1)
				pos--;
			currentRenderer.material.mainTextureOffset = new Vector2 (pos, 0);
			
			break;
		}
	

	}
}
