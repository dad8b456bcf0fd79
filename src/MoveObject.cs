/*
 * Moves the object along its own forward axis each frame, at a speed that begins at startSpeed,
 * changes by acceleration per second and is held between 0 and maxSpeed.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour {

	[Header("Acceleration 0 is constant speed")]
	[SerializeField]
	private float acceleration;
	[Header("Start speed only used when acceleration is bigger than 0")]
	[SerializeField]
	private float startSpeed;
	[SerializeField]
	private float maxSpeed = 5;

	private float speed;

	// Use this for initialization
	void Start () 
	{
		if (acceleration == 0)
		{
			speed = maxSpeed;
		}
		else
		{
			speed = startSpeed;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		speed += acceleration * Time.deltaTime;
		// Example: with acceleration 2 and startSpeed 1, speed reaches the cap of 5 after 2
		// seconds.
		speed = Mathf.Clamp(speed,0,maxSpeed);

		transform.position += transform.forward * speed * Time.deltaTime;
	}
}
