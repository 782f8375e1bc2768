// The host's part of map1: the game's scene and prefabs are not in the project, so this builds in
// code what src/ looks up by name, tag, field or child (shared/MAP1.md), with blank art.
using UnityEngine;

public static class Map1
{
	/// <summary>Registers map1, so that Application.LoadLevel("map1") builds it afresh, and starts on it.</summary>
	public static void Start()
	{
		// Register must come first: Load resets time, input and the random seed, then calls the
		// registered builder at once, so the scene is whole when Start returns.
		Engine.Register("map1", Build);
		Engine.Load("map1");
	}

	static void Build()
	{
		GameObject gm = Make("GameManager", null);
		Make("Sfx", null).AddComponent<AudioSource>();
		Make("help", null).AddComponent<SpriteRenderer>();
		Make("logo", null).AddComponent<SpriteRenderer>();
		Make("light", null).AddComponent<Light>();
		// Turned 90 degrees about x, the camera's forward becomes (0,-1,0) and its up becomes
		// world +z, so it looks straight down; orthographicSize 10 spreads 20 units over the
		// 600-pixel height, 1/30 unit a pixel, and pixel (400,300) points at x 0, z 0.
		GameObject cam = Make("Main Camera", null, tag: "MainCamera");
		cam.transform.localPosition = new Vector3(0, 20, 0);
		cam.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
		cam.AddComponent<Camera>().orthographicSize = 10;

		GameObject player = Make("Player1", null, tag: "Player");
		// CharacterController.Move lifts anything below y 1 (half its height of 2) back to 1, so
		// the player starts resting on the ground.
		player.transform.localPosition = new Vector3(0, 1, 0);
		player.AddComponent<CharacterController>();
		player.AddComponent<PlayerController>().gm = gm;
		GameObject group = Make("sprite_group", player);
		foreach (string form in new[] { "Player1_sprite", "Player1_sprite_bone" })
		{
			// Events fire in listed order once their times pass, and the scan stops at the first
			// later one, so they must be in ascending time; at 0.3 seconds playerStopAttacking
			// comes before deactivateObject.
			GameObject sprite = Sprite(form, group, (0.25f, "hideDetector"), (0.3f, "playerStopAttacking"), (0.3f, "deactivateObject"));
			sprite.SetActive(form == "Player1_sprite");
			Make("feet", sprite, false).AddComponent<SpriteRenderer>();
			Make("bonefeet", sprite, false).AddComponent<SpriteRenderer>();
			sprite.transform.Find("hitDetector").gameObject.AddComponent<hitTrigger>().playerObject = player;
		}
		Make("evileyes", group.transform.Find("Player1_sprite").gameObject, false).AddComponent<SpriteRenderer>();
		Make("life", Make("ui_group", player, false));

		GameObject portal = Make("portal", null, false);
		portal.transform.localPosition = new Vector3(0, 1, 6);
		Trigger(portal, 1);
		portal.AddComponent<portalController>();

		GameObject end = Make("endScreen", null, false);
		end.AddComponent<SpriteRenderer>().material.color = new Color(1, 1, 1, 0);
		GameObject texts = Make("Texts", end, false);
		Make("Text_lives", texts).AddComponent<TextMesh>().text = "Lives: ";
		Make("Text_undead", texts).AddComponent<TextMesh>().text = "Undead: ";
		Make("Text_souls", texts).AddComponent<TextMesh>().text = "Souls: ";

		// Added last so these fields can point at objects that now exist; its Start runs on the
		// first frame, after these assignments.
		GameManager manager = gm.AddComponent<GameManager>();
		manager.player_object = player;
		manager.portal = portal;
		manager.endScreen = end;

		// Enemy takes the finished object out of the scene, so it lives on only as the generator's
		// prefab.
		GameObject skeleton = Enemy<enemyController>("esqueletus", 3.5f, (0, "boneAttack"), (0.3f, "showDetector"), (0.6f, "hideDetector"), (0.6f, "deactivateObject"));
		Make("feet", skeleton.transform.Find("sprite").gameObject).AddComponent<SpriteRenderer>();
		skeleton.transform.Find("sprite").Find("hitDetector").gameObject.AddComponent<hitTriggerEnemy>();
		// With no attack events the spirit's sprite gets no attack_fx child.
		GameObject spirit = Enemy<enemy2Controller>("spiritus", 2.5f);
		spirit.transform.Find("sprite").Find("hitDetector").gameObject.AddComponent<hitTriggerSpirit>();
		GameObject hero = Enemy<enemyHeroController>("hero", 3, (0.5f, "hideDetector"), (0.5f, "deactivateObject"));
		Make("feet", hero.transform.Find("sprite").gameObject).AddComponent<SpriteRenderer>();
		hero.transform.Find("sprite").Find("hitDetector").gameObject.AddComponent<hitTriggerEnemy>();
		Make("life", Make("ui_group", hero, false));
		// After the position come rate, pack, max_simultaneous and max_enemies; tests find each
		// generator by generator_ plus the prefab's name.
		Generator(skeleton, "overworld", new Vector3(8, 1, 8), 3, 2, 3, 40);
		Generator(spirit, "underworld", new Vector3(-8, 1, 8), 3, 1, 2, 30);
		Generator(hero, "overworld", new Vector3(0, 1, -8), 4, 1, 1, 10);

		GameObject explosion = Make("Explo_bone", null);
		explosion.AddComponent<SpriteRenderer>();
		explosion.AddComponent<exploHideCountdown>();
		Engine.Resource("Prefabs/Explo_bone", explosion);
		GameObject orb = Make("healthOrb", null, tag: "orb");
		Trigger(orb, 0.5f);
		orb.AddComponent<healthOrbController>();
		orb.AddComponent<orbRotator>();
		Engine.Resource("Prefabs/healthOrb", orb);
		// Each clip is an empty AudioClip named after the last part of its path, which PlayOneShot
		// prints as sfx and that name.
		foreach (string clip in new[] { "bluw", "blow", "clang", "croc_cracka", "croc_cracka2", "orb", "ow", "portal", "spiritdeath" })
			Engine.Resource("Sounds/" + clip, new AudioClip { name = clip });
	}

	/// <summary>
	/// Every object starts as a scene root; giving it a parent takes it out of the roots and keeps
	/// its local position and rotation.
	/// </summary>
	static GameObject Make(string name, GameObject parent, bool active = true, string tag = "Untagged")
	{
		GameObject o = new GameObject(name) { tag = tag };
		o.SetActive(active);
		if (parent != null)
			o.transform.parent = parent.transform;
		return o;
	}

	static Collider Trigger(GameObject o, float radius)
	{
		// Two active colliders on different roots meet when at least one is a trigger and their
		// centres are closer than the sum of their radii.
		Collider c = o.AddComponent<Collider>();
		c.radius = radius;
		c.isTrigger = true;
		return c;
	}

	/// <summary>A sprite lying face up, with its attack_fx (whose default state sends these events) and a hitDetector one step ahead.</summary>
	static GameObject Sprite(string name, GameObject parent, params (float, string)[] attackEvents)
	{
		// The sprite copies its parent's tag: enemy under an enemy, but Untagged under the
		// player's sprite_group.
		GameObject sprite = Make(name, parent, tag: parent.tag);
		sprite.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<Animator>();
		if (attackEvents.Length > 0)
		{
			GameObject fx = Make("attack_fx", sprite, false);
			Animator animator = fx.AddComponent<Animator>();
			// The engine plays defaultState each time this object turns active after being
			// inactive, so every activation restarts the events from 0.
			animator.defaultState = "attack_fx";
			animator.events["attack_fx"] = attackEvents;
			fx.AddComponent<animEvents>();
		}
		GameObject detector = Make("hitDetector", sprite, false);
		// Under the sprite's 90-degree turn about x, local (0,1,0) becomes world (0,0,1).
		detector.transform.localPosition = new Vector3(0, 1, 0);
		Trigger(detector, 0.8f);
		return sprite;
	}

	static GameObject Enemy<T>(string name, float speed, params (float, string)[] attackEvents) where T : MonoBehaviour, new()
	{
		GameObject enemy = Make(name, null, tag: "enemy");
		enemy.AddComponent<NavMeshAgent>().speed = speed;
		enemy.AddComponent<T>();
		// The enemy's body collider is a non-trigger of the default radius 0.5, placed on its
		// sprite.
		Sprite("sprite", enemy, attackEvents).AddComponent<Collider>();
		return Engine.Prefab(enemy);
	}

	static void Generator(GameObject prefab, string world, Vector3 place, float rate, int pack, int simultaneous, int max)
	{
		GameObject o = Make("generator_" + prefab.name, null);
		o.transform.localPosition = place;
		enemyGenerator g = o.AddComponent<enemyGenerator>();
		g.enemy_type = prefab;
		g.enemy_name = prefab.name;
		g.working_world_mode = world;
		g.rate = rate;
		g.pack = pack;
		g.max_simultaneous = simultaneous;
		g.max_enemies = max;
	}
}
