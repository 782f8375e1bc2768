using UnityEngine;

/// <summary>
/// Removes its object 5 seconds after Start.
/// </summary>
public class exploHideCountdown : MonoBehaviour
{
	private float countdown;

	// Use this for initialization
	public virtual void Start ()
	{
		countdown = Time.time;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if(Time.time - countdown > 5)
		{
			Destroy(this.gameObject);
		}
	}
}
