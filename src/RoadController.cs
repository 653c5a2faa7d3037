using UnityEngine;
using System.Collections;

public class RoadController : MonoBehaviour {

	public GameObject road1, road2, road3;

	float pos;
	float getY;

	[HideInInspector]
	public float orignalRoadSpeed;
	public float RoadSpeed = -3.0f;

	void Awake() {
		orignalRoadSpeed = RoadSpeed;
	}
	
	void Start() {
		StartCoroutine(MaintainSpeed());
	}

	IEnumerator MaintainSpeed() {
		while (true) {
			// Speed is negative, so adding -0.2 every 0.1 s accelerates back to the original, for
			// example -2.25 to -3 in four steps, the last one held at the original.
			if(RoadSpeed > orignalRoadSpeed) {
				RoadSpeed = Mathf.Max(RoadSpeed - 0.2f, orignalRoadSpeed);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	void Update () {
		transform.Translate (0.0f, Time.smoothDeltaTime * RoadSpeed, 0.0f);

		// Recycles a segment that has passed -26.7 back up to 64.85, keeping three segments in a
		// loop.
		if (road1.transform.position.y <= -26.7f) {
			road1.transform.position = new Vector2 (0, 64.85f);
		}

		if (road2.transform.position.y <= -26.7f) {
			road2.transform.position = new Vector2 (0, 64.85f);
		}

		if (road3.transform.position.y <= -26.7f) {
			road3.transform.position = new Vector2 (0, 64.85f);
		}
	}
}
