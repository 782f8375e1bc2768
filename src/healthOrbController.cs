/*
 * Gives Player1 ten health when a Player-tagged collider touches the orb, only in human mode and
 * overworld mode, then shows the life bar, plays a sound and removes the orb.
 */
using UnityEngine;

public class healthOrbController : MonoBehaviour
{
	public virtual void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			if(GameObject.Find("Player1").GetComponent<PlayerController>().playerMode == "human")
			{
				if(GameObject.Find("GameManager").GetComponent<GameManager>().worldMode == "overworld")
				{
					// A heal that would go past 100 is skipped but the orb is still used up; at 95
					// health nothing is added.
					if(GameObject.Find("Player1").GetComponent<PlayerController>().health + 10 <= 100)
					{
						GameObject.Find("Player1").GetComponent<PlayerController>().health = GameObject.Find("Player1").GetComponent<PlayerController>().health + 10;
					}
					GameObject.Find("Player1").transform.Find("ui_group").gameObject.SetActive(true);
					GameObject.Find("Player1").GetComponent<PlayerController>().ui_life_time = Time.time;
					GameObject.Find("GameManager").GetComponent<GameManager>().playSfx("orb");
					Destroy(this.gameObject);
				}
			}
		}
	}
}
