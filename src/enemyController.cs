/*
 * Drives a chasing enemy on the nav mesh. When Player1's playerMode is "bone" it targets the
 * object named hero instead, and it stops if no hero exists. Each frame within 3 units it shows
 * the sprite's attack_fx child and plays a sound. At zero health it plays one of two death sounds
 * at random, spawns an Explo_bone effect and destroys itself. While paused it hides the sprite's
 * feet child.
 */
using UnityEngine;

public class enemyController : MonoBehaviour
{
	public float health = 100.0f;
	public GameObject gm;
	public NavMeshAgent agent;
	private bool deathSound;
	public bool attacking = false;
	public float attackTime;

	// Use this for initialization
	public virtual void Start ()
	{
		gm = GameObject.Find("GameManager");
		agent = this.GetComponent<NavMeshAgent>();
	}
	
	public virtual void FixedUpdate ()
	{
		// Dead or paused enemies stop moving whatever the player's mode.
		if(!(health <= 0) && !gm.GetComponent<GameManager>().pause)
		{
			if(GameObject.Find("Player1").GetComponent<PlayerController>().playerMode == "bone")
			{
				if(GameObject.Find("hero"))
				{
					agent.SetDestination(GameObject.Find("hero").transform.position);
				}
				else
				{
					agent.Stop();
				}
			}
			else
			{
				agent.SetDestination(GameObject.Find("Player1").transform.position);
			}
		}
		else
		{
			agent.Stop();
		}
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if(!gm.GetComponent<GameManager>().pause)
		{
			// attacking is cleared once more than 2.5 seconds have passed since attackTime.
			if(Time.time-attackTime > 2.5f)
			{
				attacking = false;
			}
		
			if(!(agent.remainingDistance > 3) && !(this.attacking))
			{
				this.transform.Find("sprite").Find("attack_fx").gameObject.SetActive(true);
				gm.GetComponent<GameManager>().playSfx("bluw");
			}
			if(!(health <= 0))
			{
				Vector3 destination = agent.destination;
				this.transform.Find("sprite").LookAt(destination);
				this.transform.Find("sprite").rotation = Quaternion.Euler(new Vector3(90,this.transform.Find("sprite").rotation.eulerAngles.y,0));
			}
			else
			{
				if(!this.deathSound)
				{
					// Each death sound is picked about half the time.
					if(Random.Range(0.0f,1.0f) > 0.5f)
					{
						gm.GetComponent<GameManager>().playSfx("croc_cracka");
					}
					else
					{
						gm.GetComponent<GameManager>().playSfx("croc_cracka2");
					}
					// deathSound makes the death effects run once before the object is destroyed.
					this.deathSound = true;
					Instantiate((GameObject)Resources.Load("Prefabs/Explo_bone", typeof(GameObject)), this.transform.position, Quaternion.identity);
					Destroy(this.gameObject);
				}
			}
		}
		else
		{
			this.transform.Find("sprite").Find("feet").gameObject.SetActive(false);
		}
	}
}
