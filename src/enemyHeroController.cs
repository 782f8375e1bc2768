/*
 * Controls a hero enemy that hunts both Player1 and enemies named esqueletus, attacks in range and
 * shows a life bar after taking damage. FixedUpdate first targets the player, then switches to the
 * first esqueletus it finds that is closer than the player. Update runs a one-second attack cycle
 * and scales the ui_group life bar to health/100. It hides that bar two seconds after the last
 * hit, and at zero health it plays a death sound and destroys itself. hurt shares health and
 * ui_life_time with Update.
 */
using UnityEngine;

public class enemyHeroController : MonoBehaviour
{
	public float health = 100.0f;
	public GameObject gm;
	public NavMeshAgent agent;
	private bool deathSound;
	public bool attacking;
	public float attackTime;
	private float ui_life_time;

	// Use this for initialization
	public virtual void Start ()
	{
		gm = GameObject.Find("GameManager");
		agent = this.GetComponent<NavMeshAgent>();
	}
	
	public virtual void FixedUpdate ()
	{
		if(!(health <= 0) && !gm.GetComponent<GameManager>().pause)
		{
			float player_distance = Mathf.Abs((GameObject.Find("Player1").transform.position - this.transform.position).magnitude);
			agent.SetDestination(GameObject.Find("Player1").transform.position);

			//find distance to nearest enemy and set destination there
			float enemy_distance;
			GameObject[] enemy_all = GameObject.FindGameObjectsWithTag("enemy");
			// Picks the first esqueletus in search order that is nearer than the player, not the
			// nearest. For example, with the player at 10 units and enemies at 8 and 4, the agent
			// goes to the one at 8 if it is found first.
			for (int j = 0, _j_max = enemy_all.Length; j < _j_max; j++)
			{
				if(enemy_all[j].name == "esqueletus")
				{
					enemy_distance = Mathf.Abs((enemy_all[j].transform.position - this.transform.position).magnitude);

					if(enemy_distance < player_distance)
					{
						agent.SetDestination(enemy_all[j].transform.position);
						break;
					}
				}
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
			if(Time.time-attackTime > 1.0f)
			{
				attacking = false;
			}
			// remainingDistance follows the path to the current destination, which may be an
			// esqueletus rather than the player.
			if(!(agent.remainingDistance > 3) && !(this.attacking))
			{
				this.transform.Find("sprite").Find("attack_fx").gameObject.SetActive(true);
				this.transform.Find("sprite").Find("hitDetector").gameObject.SetActive(true);
				var anim = this.transform.Find("sprite").gameObject.GetComponent<Animator>();
				anim.Play("ely_attack");
				attacking = true;
				attackTime = Time.time;
				gm.GetComponent<GameManager>().playSfx("blow");
			}
			//-- mock ui life - ui_group fades out on threshhold
			if(!((health/100) < 0))
			{
				float ui_ratio = health / 100;

				Vector3 life_scale = this.transform.Find("ui_group").Find("life").localScale;//get child ui life
				life_scale.x = ui_ratio;//set life ui level
				this.transform.Find("ui_group").Find("life").localScale = life_scale;//set child ui life
			}
			else
			{
				float ui_ratio = 0;

				Vector3 life_scale = this.transform.Find("ui_group").Find("life").localScale;//get child ui life
				life_scale.x = ui_ratio;//set life ui level
				this.transform.Find("ui_group").Find("life").localScale = life_scale;//set child ui life
			}

			// Resetting the world rotation keeps the bar upright as the parent turns.
			this.transform.Find("ui_group").rotation = Quaternion.identity;//lock rotation on ui

			//fade out hud
			if(Time.time - ui_life_time > 2.0f)
			{
				this.transform.Find("ui_group").gameObject.SetActive(false);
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
					if(Random.Range(0.0f,1.0f) > 0.5f)
					{
						gm.GetComponent<GameManager>().playSfx("croc_cracka");
					}
					else
					{
						gm.GetComponent<GameManager>().playSfx("croc_cracka2");
					}
					this.deathSound = true;
					Destroy(this.gameObject);
				}
			}
		}
		else
		{
			this.transform.Find("sprite").Find("feet").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the life bar, restarts its two-second timer and takes 20 health, so five hits from 100
	/// bring health to zero and trigger the death branch in Update.
	/// </summary>
	public virtual void hurt (Vector3 from)
	{
		this.transform.Find("ui_group").gameObject.SetActive(true);
		ui_life_time = Time.time;
		health -= 20;
		gm.GetComponent<GameManager>().playSfx("ow");
	}
}
