/*
 * Swings eulerAngles between from and to along a sine wave, one full cycle every 1/speed seconds,
 * and advances only when ManualUpdate is called.
 */
using UnityEngine;

public class OscillateObject : MonoBehaviour
{
	public Vector3 from = new Vector3(0,0,135);
	public Vector3 to = new Vector3(0,0,225);
	public float speed = 1;

	float accumulator;

	public void ManualUpdate () {
		float t = (Mathf.Sin (accumulator * speed * Mathf.PI * 2.0f) + 1.0f) / 2.0f;

		accumulator += Time.deltaTime;

		transform.eulerAngles = Vector3.Lerp(from, to, t);
	}
}
