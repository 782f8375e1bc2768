using UnityEngine;

/// <summary>
/// Releases enemies in packs while the world mode matches, up to a lifetime cap and an on-scene
/// cap.
/// </summary>
public class enemyGenerator : MonoBehaviour
{
	//spawn method takes max and for loop to instantiate each iteration

	public float rate;
	public GameObject enemy_type;
	public int max_enemies;//max overall
	public int max_simultaneous;//on scene  at any one time
	public int pack;//max per spawn cycle
	public string enemy_name;
	public string working_world_mode;
	private float elapsed_time;
	private int spawn_count;

	private GameObject gm;

	// Use this for initialization
	public virtual void Start ()  
	{
		gm = GameObject.Find("GameManager");
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{//config check set in editor
		if(!(gm.GetComponent<GameManager>().pause))
		{
			if(gm.GetComponent<GameManager>().worldMode == working_world_mode)
			{
				// Heroes spawn only while the player is in "bone" mode, and the timer is reset
				// only when a spawn actually happens.
				if(enemy_name == "hero")
				{
					if(Time.time - elapsed_time > rate)
					{
						if(GameObject.Find("Player1").GetComponent<PlayerController>().playerMode == "bone")
						{
							this.spawn();
							elapsed_time = Time.time;
						}
					}
				}
				else
				{
					if(Time.time - elapsed_time > rate)
					{
						this.spawn();
						elapsed_time = Time.time;
					}
				}
			}
		}
		
	}
	
	public virtual void spawn ()
	{
		int on_scene  = 0;
		int i = 0;
		//check max simultaneous
		GameObject[] enemies_all = GameObject.FindGameObjectsWithTag("enemy");
		// Only enemies named enemy_name are counted, and the count stops once it reaches the cap.
		// For example, with max_simultaneous 3 and five matches, the scan stops at 3.
		for (int j = 0, _j_max = enemies_all.Length; j < _j_max; j++)
		{
			if(enemies_all[j].name == enemy_name)
			{
				on_scene++;
			}
			if(on_scene >= max_simultaneous)
			{
				break;
			}
		}

		if(spawn_count < max_enemies && on_scene < max_simultaneous)
		{
			Vector3 orbit;
			GameObject member;
			int pack_members =0;
			// Each cycle adds at most pack enemies and never goes past max_simultaneous on scene nor
			// max_enemies overall. For example, with pack 4, max 10 and 8 already spawned, only 2 are added.
			for (i = spawn_count; i < max_enemies; i++)	//limit spawn to pack and max enemies
			{
				if(pack_members < pack && on_scene + pack_members < max_simultaneous)	//handle overflow of pack > max enemies
				{
					// The spawn point is a random offset of up to 0.5 in local units, placed
					// around the generator.
					orbit = new Vector3(Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f));
					orbit = this.transform.TransformPoint(orbit * 0.5f);
					member = (GameObject)Instantiate(this.enemy_type, orbit, Quaternion.identity);
					// The name is what the on-scene count and other scripts match against.
					member.name = enemy_name;	//switch to derived enemy name
					spawn_count++;
					pack_members++;
				}
				else
				{
					break;
				}
			}
		}
	}
}
