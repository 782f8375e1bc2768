/*
 * Applies the hits of an enemy attack collider. A Player-tagged collider triggers the player's
 * hurt, passing the attacker position taken from this trigger's grandparent, and a child of hero
 * is hurt the same way. A child of esqueletus or spiritus has its enemyController health set to
 * zero.
 */
using UnityEngine;

public class hitTriggerEnemy : MonoBehaviour
{
	public GameObject playerObject;

	public virtual void Start ()
	{
		playerObject = GameObject.Find("Player1");
	}

	public virtual void OnTriggerEnter (Collider other)
	{
			if(!(other.gameObject.tag == "orb"))
			{
				if(other.gameObject.tag == "Player")
				{
					playerObject.GetComponent<PlayerController>().hurt(this.transform.parent.parent.position);
				}
				else if(other.transform.parent)
				{
					if(other.transform.parent.gameObject.name == "hero")
					{
						other.transform.parent.gameObject.GetComponent<enemyHeroController>().hurt(this.transform.parent.parent.position);
					}
					else
					{
						if(other.transform.parent.gameObject.name == "esqueletus" || other.transform.parent.gameObject.name == "spiritus")
						{
							other.transform.parent.gameObject.GetComponent<enemyController>().health = 0;
						}
					}
				}
			}
	}
}
