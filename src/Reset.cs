/*
 * Reloads scene 1 when this object's collider is clicked.
 */
using UnityEngine;

public class Reset : MonoBehaviour {

	void Start() {

	}

	void OnMouseDown() {
		Application.LoadLevel(1);
	}
}
