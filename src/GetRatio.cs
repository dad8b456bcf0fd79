/*
 * Sets the local scale of three particle systems once at start, choosing the values from the main
 * camera's aspect ratio band and the isTier5 flag. For an aspect ratio below 1.3, no scale is
 * written.
 */
using UnityEngine;

public class GetRatio : MonoBehaviour {

	[SerializeField] public bool isTier5;
	[SerializeField] public ParticleSystem particleMain;
	[SerializeField] public ParticleSystem particleSparks;
	[SerializeField] public ParticleSystem particleSquare;

	// Use this for initialization
	void Start () {

		// The bands are tested from widest down, so the first match wins. For example, 1.78 takes
		// this branch, 1.65 the next one and 1.4 the last one.
		if (Camera.main.aspect >= 1.7f) {
			if (!isTier5) {
				particleMain.transform.localScale = new Vector3 (1f, 1f, 1f);
				particleSparks.transform.localScale = new Vector3 (1f, 1f, 1f);
				particleSquare.transform.localScale = new Vector3 (1f, 1f, 1f);
			} else if (isTier5) {
				// In tier 5, the main and square systems are flattened on z, while the sparks are
				// flattened on y instead.
				particleMain.transform.localScale = new Vector3 (1f, 1f, 0.42f);
				particleSparks.transform.localScale = new Vector3 (1f, 0.42f, 1f);
				particleSquare.transform.localScale = new Vector3 (1f, 1f, 0.42f);
			}
		} else if (Camera.main.aspect >= 1.6f) {
			if (!isTier5) {
				particleMain.transform.localScale = new Vector3 (0.911f, 1f, 0.95f);
				particleSparks.transform.localScale = new Vector3 (1.055f, 1f, 1f);
				particleSquare.transform.localScale = new Vector3 (0.911f, 1f, 0.95f);
			} else if (isTier5) {
				particleMain.transform.localScale = new Vector3 (0.911f, 1f, 0.395f);
				particleSparks.transform.localScale = new Vector3 (1.055f, 0.416f, 1f);
				particleSquare.transform.localScale = new Vector3 (0.911f, 1f, 0.395f);
			}
		} else if (Camera.main.aspect >= 1.3f) {
			if (!isTier5) {
				particleMain.transform.localScale = new Vector3 (0.776f, 1f, 0.866f);
				particleSparks.transform.localScale = new Vector3 (1.16f, 1f, 1f);
				particleSquare.transform.localScale = new Vector3 (0.776f, 1f, 0.866f);
			} else if (isTier5) {
				particleMain.transform.localScale = new Vector3 (0.776f, 1f, 0.36f);
				particleSparks.transform.localScale = new Vector3 (1.16f, 0.42f, 1f);
				particleSquare.transform.localScale = new Vector3 (0.776f, 1f, 0.36f);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
