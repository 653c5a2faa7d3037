/*
 * Applies the chosen sorting layer and order to the MeshRenderer once at start, in the editor as
 * well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour {

	public string layerName;
	public int layerOrder;

	MeshRenderer mRenderer;

	void Awake() {
		mRenderer = GetComponent<MeshRenderer>();
	}

	void Start () 
	{
		mRenderer.sortingLayerName = layerName;
		mRenderer.sortingOrder = layerOrder;
	}
}
