/*
 * Runs map1 with all three generators working and counts enemies by name after runs of frames,
 * each frame 0.02 seconds long.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>map1 with its generators at work.</summary>
public class GeneratorTests : Game
{
	public GeneratorTests() : base(generators: true) { }

	[Fact]
	public void Generators_release_packs_within_max_simultaneous_in_their_world_and_heroes_only_for_bone()
	{
		Find("Player1").transform.position = new Vector3(-40, 1, -40);
		// 155 frames are 3.1 seconds of game time, and the 300 after bring it to 9.1.
		Play("*155");
		Assert.Equal(2, Count("esqueletus"));
		Play("*300");
		Assert.Equal(3, Count("esqueletus"));
		Assert.Equal(0, Count("spiritus") + Count("hero"));
		Player.playerMode = "bone";
		Play("*200");
		Assert.Equal(1, Count("hero"));
	}

	[Fact]
	public void Generators_stop_at_max_enemies_and_spirits_come_in_the_underworld()
	{
		Player.health = 1e6f;
		Find("generator_esqueletus").GetComponent<enemyGenerator>().max_enemies = 3;
		var seen = new HashSet<GameObject>();
		for (int frame = 0; frame < 800; frame++)
		{
			Play("");
			seen.UnionWith(GameObject.FindGameObjectsWithTag("enemy").Where(o => o.name == "esqueletus"));
		}
		// seen holds every skeleton that appeared in the 16 seconds, including ones already gone.
		Assert.Equal(3, seen.Count);
		Manager.worldMode = "underworld";
		Play("");
		Assert.Equal(1, Count("spiritus"));
	}

	[Fact]
	public void Left_alone_the_player_goes_through_every_form_to_the_end_screen()
	{
		// 2500 frames are 50 seconds of game time.
		Play("*2500");
		Assert.True(Manager.endScreen.activeSelf);
		Assert.Equal(1, Lines("GAME OVER"));
	}
}
