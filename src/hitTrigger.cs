/*
 * Reports sword contacts to the assigned player. Any enemy-tagged collider sets swordHit.
 * hitObject becomes the parent of a collider named sprite, or the collider's own object when its
 * name starts with Enemy.
 */
using UnityEngine;

public class hitTrigger : MonoBehaviour
{
	public GameObject playerObject;

	public virtual void OnTriggerEnter (Collider other)
	{
			if(!(other.gameObject.tag == "orb"))
			{
				if(other.gameObject.tag == "enemy")
				{
					playerObject.GetComponent<PlayerController>().swordHit = true;
					if(other.gameObject.name == "sprite")
					{
						playerObject.GetComponent<PlayerController>().hitObject = other.gameObject.transform.parent.gameObject;
					}
					else
					{
						if(other.gameObject.name.StartsWith("Enemy", System.StringComparison.Ordinal))
						{
							playerObject.GetComponent<PlayerController>().hitObject = other.gameObject;
						}
					}
				}
			}
	}
}
