/*
 * Checks the branch conditions behind the jobs with Theory rows and Facts, each case setting mode,
 * world or health directly before playing. The death rows pair a mode with a world it is not
 * switched from, the hit rows vary the shield key and the mode, and the orb rows cover the cap and
 * the two refusals. The last Facts stage a hero kill, skeletons without a hero, and enemy hit
 * detectors.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, where a fault would hide: each case takes its own branch.</summary>
public class RuleTests : Game
{
	public RuleTests() : base(generators: false) { }

	[Theory]
	[InlineData("human", "underworld")]
	[InlineData("spirit", "overworld")]
	[InlineData("bone", "underworld")]
	public void Death_out_of_step_with_the_world_only_pauses(string mode, string world)
	{
		Player.playerMode = mode;
		Manager.worldMode = world;
		Player.health = 0;
		// Even after a run longer than a world switch takes in the jobs, mode and world stay put,
		// pause stays on and no end screen shows.
		Play("*260");
		Assert.Equal((mode, world, true, false), (Player.playerMode, Manager.worldMode, Manager.pause, Manager.endScreen.activeSelf));
	}

	[Theory]
	[InlineData("", "human", 80)]
	[InlineData("LeftControl", "bone", 75)]
	[InlineData("", "bone", 0)]
	public void A_hit_costs_20_or_5_shielded_and_five_times_that_as_bone(string keys, string mode, float health)
	{
		Player.playerMode = mode;
		Spawn("esqueletus", 0, 2);
		// Rows: an unshielded human loses 20, to 80; a shielded bone loses 5 times 5 = 25, to 75;
		// an unshielded bone loses 5 times 20 = 100, to 0.
		Play(keys + " *40");
		Assert.Equal(health, Player.health);
	}

	[Theory]
	[InlineData("human", true, 1)]
	[InlineData("bone", false, 2)]
	public void Walking_is_slowed_to_1_while_drained_and_to_2_as_bone(string mode, bool drained, float speed)
	{
		Player.playerMode = mode;
		Player.sucking = drained;
		Play("D *51");
		// After the script, x reads 1 for a drained human and 2 for bone, against 5 in the plain
		// walk job.
		Assert.Equal(speed, Find("Player1").transform.position.x, 1);
	}

	[Theory]
	[InlineData("human", "overworld", 95, 95, true)]
	[InlineData("spirit", "overworld", 50, 50, false)]
	[InlineData("human", "underworld", 50, 50, false)]
	public void Orb_never_heals_past_100_and_only_a_human_in_the_overworld(string mode, string world, float health, float after, bool used)
	{
		(Player.playerMode, Manager.worldMode, Player.health) = (mode, world, health);
		PlaceOrb(0);
		Play("*2");
		// Used means the orb is no longer found; in the spirit and underworld rows health stays 50
		// and the orb remains.
		Assert.Equal((after, used), (Player.health, Find("orb") == null));
	}

	[Fact]
	public void Sword_kills_a_hero_at_0_then_every_esqueletus_dies_and_the_player_is_a_human_at_100()
	{
		Player.playerMode = "bone";
		// A huge health keeps the bone player alive through any hits while the hero is struck.
		Player.health = 1e6f;
		Spawn("esqueletus", 0, -15);
		// Hero health is cut to 20 so that one sword hit takes it to 0.
		Spawn("hero", 0, 2).GetComponent<enemyHeroController>().health = 20;
		Play("400,330\nMouse0\n*2");
		// Killing the hero counts one life and turns the bone player human at full health.
		Assert.Equal((1, "human", 100f), (Manager.cont_lives, Player.playerMode, Player.health));
		Play("*10");
		Assert.Equal(0, Count("esqueletus") + Count("hero"));
		Transform eyes = Group.Find("Player1_sprite").Find("evileyes");
		Assert.True(eyes.gameObject.activeSelf);
		Assert.Equal(0.89f, eyes.GetComponent<SpriteRenderer>().color.a, 3);
	}

	[Fact]
	public void Skeletons_stand_without_a_hero_while_the_player_is_bone_and_chase_one_that_comes()
	{
		Player.playerMode = "bone";
		GameObject skeleton = Spawn("esqueletus", 6, 0);
		Play("*20");
		// With the player bone and no hero, x stays exactly at 6.
		Assert.Equal(6, skeleton.transform.position.x);
		Spawn("hero", 6, 10);
		Play("*20");
		Assert.True(skeleton.transform.position.z > 1);
	}

	[Fact]
	public void An_enemy_hit_detector_kills_an_esqueletus_and_hurts_a_hero_by_20_with_its_bar_showing_until_five_kill_it_and_passes_over_the_portal()
	{
		GameObject striker = Spawn("esqueletus", 0, -20);
		Spawn("esqueletus", 0, -20);
		// The enabled hitDetector makes the striker kill the other skeleton at the same spot while
		// it survives.
		striker.transform.Find("sprite").Find("hitDetector").gameObject.SetActive(true);
		Play("*2");
		Assert.Equal(1, Count("esqueletus"));
		Assert.True(striker);
		GameObject hero = Spawn("hero", 0, 20);
		// Each new skeleton at the hero's spot hurts it by 20: the first leaves the bar at 0.8,
		// and the fifth reaches 0 and destroys the hero.
		for (int hurt = 1; hurt <= 5; hurt++)
		{
			GameObject skeleton = Spawn("esqueletus", 0, 20);
			skeleton.transform.Find("sprite").Find("hitDetector").gameObject.SetActive(true);
			Play("*2");
			if (hurt == 1)
			{
				Assert.True(hero.transform.Find("ui_group").gameObject.activeSelf);
				Assert.Equal(0.8f, hero.transform.Find("ui_group").Find("life").localScale.x, 3);
			}
		}
		Assert.False(hero);
		// With the portal shown, a skeleton's detector striking near it must not log any error.
		Manager.portal.SetActive(true);
		Spawn("esqueletus", 0, 7).transform.Find("sprite").Find("hitDetector").gameObject.SetActive(true);
		Play("*2");
		Assert.Equal("", errors.ToString());
	}
}
