/*
 * Shows where a ray cast along this object's forward direction hits a collider: a copy of
 * debugObject, spawned 5 units below at start, is moved to the hit point and tilted to match the
 * surface normal.
 */
using UnityEngine;
using System.Collections;

public class TestNormalVectorScript : MonoBehaviour {

	public GameObject debugObject;
	private GameObject tempDebugObject;
	public float UpdateFrequency = 0.5f;

	private MeshCollider MC;

	void Start () {
		tempDebugObject = (GameObject)GameObject.Instantiate (debugObject, transform.position + new Vector3(0f, -5f, 0f), debugObject.transform.rotation);

		StartCoroutine ("TrackGround");
	}

	void LateUpdate()
	{
	}

	IEnumerator TrackGround(){
	
		RaycastHit hit;
		if( Physics.Raycast(transform.position, transform.forward, out hit, float.PositiveInfinity))
		{
		
			tempDebugObject.transform.position = hit.point;
			
			tempDebugObject.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);     
			
			Debug.DrawLine (this.transform.position, hit.point, Color.red);

		}
		
		yield return new WaitForSeconds(UpdateFrequency);
		// Starts a fresh run of the coroutine after each wait, so the raycast repeats every
		// UpdateFrequency seconds while this component is running.
		StartCoroutine ("TrackGround");
	}
}
