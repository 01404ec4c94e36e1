using UnityEngine;

/// <summary>
/// The throwers' shared sight: isCheckCollision is true while the line from sighStart to sighEnd
/// crosses a collider on the "Player" layer. EnemySP3 reads it and clears it.
/// </summary>
public class RaycastEnemy : MonoBehaviour {

	public GameObject sighStart, sighEnd;
	public bool isCheckCollision;

	void Update () {
		isCheckCollision = Physics2D.Linecast(sighStart.transform.position, sighEnd.transform.position, 1 << LayerMask.NameToLayer("Player"));
	}
}
