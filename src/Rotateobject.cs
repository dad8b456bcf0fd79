using UnityEngine;

//make objects continuously rotate
public class Rotateobject : MonoBehaviour 
{
    /// <summary>
    /// Degrees per second around the Y axis; negative values spin the other way.
    /// </summary>
    public float speed;

	// Use this for initialization
	void Start () 
    {
        //have to rotate randomly
        transform.Rotate(new Vector3(0, Random.Range(0f, 360f), 0));
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Scaling by deltaTime keeps the spin rate independent of frame rate.
        transform.Rotate(new Vector3(0, speed * Time.deltaTime, 0));
	}
}
