/*
 * Merges the meshes of this object and all its children into one new mesh on this object's
 * MeshFilter, using each part's world matrix and keeping each source as its own submesh, then
 * hides the source objects.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineMeshes : MonoBehaviour {

	// Use this for initialization
	void Start () {
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter> ();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		for (int i = 0; i < meshFilters.Length; i++) {
			combine [i].mesh = meshFilters [i].sharedMesh;
			combine [i].transform = meshFilters [i].transform.localToWorldMatrix;
			// GetComponentsInChildren includes this object's own MeshFilter, so this object is
			// deactivated here too and is reactivated after combining.
			meshFilters [i].gameObject.active = false;
		}
		
		transform.GetComponent<MeshFilter> ().mesh = new Mesh();
		transform.GetComponent<MeshFilter> ().mesh.CombineMeshes (combine, false);			
		transform.gameObject.active = true;	
	}
}
