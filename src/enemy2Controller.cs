/*
 * Drives a spirit-type enemy. Each physics step, while it is alive and the GameManager is not
 * paused, it steers its NavMeshAgent toward Player1. Each frame it starts a one-second attack when
 * within 2.3 units, turns the sprite toward the agent's destination, and at zero health plays a
 * death sound, drops a health orb and destroys itself. The attacking flag and attackTime link an
 * attack's start and its timed end across frames.
 */
using UnityEngine;

public class enemy2Controller : MonoBehaviour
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
		// Health at or below zero, or a paused game, stops the agent instead of steering it.
		if(!(health <= 0) && !gm.GetComponent<GameManager>().pause)
		{
			agent.SetDestination(GameObject.Find("Player1").transform.position);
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
			Animator anim =  null;
			
			if(this.attacking)
			{
				// An attack ends just over one second after attackTime; the hit detector is then
				// hidden and the idle animation resumes.
				if(Time.time - attackTime > 1.0f)
				{
					this.attacking = false;
					this.transform.Find("sprite").Find("hitDetector").gameObject.SetActive(false);
					anim = this.transform.Find("sprite").gameObject.GetComponent<Animator>();
					anim.Play("spirit_idle");
				}
			}
			
			// This runs after the timeout check, so an attack that just ended restarts in the same
			// frame if the agent is still within 2.3 units.
			if(!(agent.remainingDistance > 2.3f) && !(this.attacking))
			{
				this.attackTime = Time.time;
				this.attacking = true;
				anim = this.transform.Find("sprite").gameObject.GetComponent<Animator>();
				anim.Play("spirit_attack");
				this.transform.Find("sprite").Find("hitDetector").gameObject.SetActive(true);
				gm.GetComponent<GameManager>().playSfx("bluw");
			}
			if(!(health <= 0))
			{
				Vector3 destination = agent.destination;
				this.transform.Find("sprite").LookAt(destination);
				// Keeps only the yaw from LookAt and forces a 90 degree tilt on X so the sprite
				// stays flat.
				this.transform.Find("sprite").rotation = Quaternion.Euler(new Vector3(90,this.transform.Find("sprite").rotation.eulerAngles.y,0));
			}
			else
			{
				// deathSound makes the death sound and orb drop run once before the object is
				// destroyed.
				if(!this.deathSound)
				{
					gm.GetComponent<GameManager>().playSfx("spiritdeath");
					this.deathSound = true;
					GameObject orb = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/healthOrb", typeof(GameObject)), this.transform.position, Quaternion.identity);
					orb.name = "orb";
					Destroy(this.gameObject);
				}
			}
		}
		
	}
}
