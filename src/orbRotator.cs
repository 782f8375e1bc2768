using UnityEngine;

public class orbRotator : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start ()
	{
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Turns one degree per frame, so the speed follows the frame rate.
		this.transform.Rotate(Vector3.up);
	}
}
