using UnityEngine;

/// <summary>
/// On an afterimage copy: fades its sprite out over fadeTime seconds, then removes the copy.
/// </summary>
public class Ghost : MonoBehaviour {

	public float fadeTime = 0.3f;
	float elapsed;
	SpriteRenderer sprite;

	void Start () {
		sprite = GetComponent<SpriteRenderer> ();
	}

	void Update () {
		elapsed += Time.deltaTime;
		float alpha = 1f - elapsed / fadeTime;
		if (alpha <= 0f) {
			Destroy (gameObject);
			return;
		}
		if (sprite != null) {
			sprite.color = new Color (1f, 1f, 1f, alpha);
		}
	}
}
