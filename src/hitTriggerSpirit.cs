/*
 * Drains the player while they stay in this trigger. suck is called on entry and then at most once
 * per second during contact, with suckTime holding the last call, and sucking is cleared on exit.
 */
using UnityEngine;

public class hitTriggerSpirit : MonoBehaviour
{
	public GameObject playerObject;

	private float suckTime;

	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player1");
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			suckTime = Time.time;
			playerObject.GetComponent<PlayerController>().suck();
		}
	}

	public virtual void OnTriggerStay (Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			if(Time.time - suckTime > 1)
			{
				suckTime = Time.time;
				playerObject.GetComponent<PlayerController>().suck();
			}
		}
	}

	public virtual void OnTriggerExit (Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			playerObject.GetComponent<PlayerController>().sucking = false;
		}
	}
}
