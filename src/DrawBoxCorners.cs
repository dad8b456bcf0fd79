/*
 * When the object is selected in the editor, marks the four bottom corners of its BoxCollider with
 * green spheres of radius 0.2, 0.4, 0.6 and 0.8, so each corner can be told apart.
 */
using UnityEngine;

public class DrawBoxCorners : MonoBehaviour {

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDrawGizmosSelected()
	{
		BoxCollider col = GetComponent<BoxCollider> ();
		
		Gizmos.color = Color.green;
		// Each corner is the collider center plus half its size, with signs chosen per corner,
		// transformed to world space so rotation and scale are followed. A BoxCollider must be
		// present.
		Gizmos.DrawSphere (transform.TransformPoint (col.center + new Vector3 (-col.size.x, -col.size.y, col.size.z) * 0.5f), 0.2f);
		Gizmos.DrawSphere (transform.TransformPoint (col.center + new Vector3 (col.size.x, -col.size.y, col.size.z) * 0.5f), 0.4f);
		Gizmos.DrawSphere (transform.TransformPoint (col.center + new Vector3 (col.size.x, -col.size.y, -col.size.z) * 0.5f), 0.6f);
		Gizmos.DrawSphere (transform.TransformPoint (col.center + new Vector3 (-col.size.x, -col.size.y, -col.size.z) * 0.5f), 0.8f);
	}
}
