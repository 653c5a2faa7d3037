/*
 * Moves the object up from its start by Time.time times scrollSpeed, wrapped into the range 0 to
 * 30.6. At a speed of 2, after 20 seconds the offset is 9.4.
 */
using UnityEngine;

public class RoadScroll : MonoBehaviour {

	public float scrollSpeed;
	Vector2 startPosition;
	
	float tileSizeY = 30.6f;

	void Start () {
		startPosition = transform.position;
	}

	void Update () {
		float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeY);
		transform.position = startPosition + Vector2.up * newPosition;
	}
}
