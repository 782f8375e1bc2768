/*
 * Plays the portal sound and calls resurrect on the GameManager when a Player-tagged collider
 * enters.
 */
using UnityEngine;

public class portalController : MonoBehaviour
{
	public virtual void OnTriggerEnter (Collider other)
	{
			if(other.gameObject.tag == "Player")
			{
				GameObject.Find("GameManager").GetComponent<GameManager>().playSfx("portal");
				GameObject.Find("GameManager").GetComponent<GameManager>().resurrect();
			}
	}
}
