/*
 * Drives the game with scripted input through Play and then checks its state, one Fact per job,
 * reading objects back through Find, Group, Player, Manager, Lines and Count from the Game base.
 * xUnit builds a new instance, and so a new Game, for each test. Every enemy or orb a test relies
 * on comes from its own Spawn or PlaceOrb call. Several tests set Player and Manager fields by
 * hand to start from a chosen mode, world or health instead of playing up to it.
 */
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, with the generators held back so that only the placed enemies play.</summary>
public class JobTests : Game
{
	public JobTests() : base(generators: false) { }

	[Fact]
	public void Title_fades_after_a_key_and_Escape_quits()
	{
		Play("*20");
		Assert.Equal(1, Find("help").GetComponent<SpriteRenderer>().color.a);
		Play("Return\n*99");
		// The alpha is compared to three decimals, so any value that rounds to 0.000 passes once
		// the fade has run.
		Assert.Equal(0, Find("help").GetComponent<SpriteRenderer>().color.a, 3);
		Assert.Equal(0, Find("logo").GetComponent<SpriteRenderer>().color.a, 3);
		Play("Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Walk_moves_at_speed_5_on_the_floor_with_the_feet_showing()
	{
		Play("D *51");
		// With precision 1 both values are rounded first, so x must lie between about 4.95 and
		// 5.05.
		Assert.Equal(5, Find("Player1").transform.position.x, 1);
		Assert.Equal(1, Find("Player1").transform.position.y, 2);
		Assert.True(Group.Find("Player1_sprite").Find("feet").gameObject.activeSelf);
		// An empty script holds no key, and the feet are then expected to be hidden.
		Play("");
		Assert.False(Group.Find("Player1_sprite").Find("feet").gameObject.activeSelf);
	}

	[Fact]
	public void Aim_turns_the_sprite_group_to_the_mouse_and_40_further_while_shielding()
	{
		Play("700,300 *2");
		// The mouse position gives a yaw of 90 degrees; holding Space adds the 40 for shielding,
		// 90 + 40 = 130.
		Assert.Equal(90, Group.rotation.eulerAngles.y, 1);
		Play("Space *2");
		Assert.Equal(130, Group.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void Shield_takes_5_and_knocks_the_player_back()
	{
		// Spawn takes x then z, so the skeleton stands 2 units ahead of the player on z.
		Spawn("esqueletus", 0, 2);
		Play("Space *40");
		// A shielded hit costs 5, so 100 falls to 95, and exactly one clang line shows one hit
		// landed.
		Assert.Equal(95, Player.health);
		Assert.Equal(1, Lines("sfx clang"));
		// The skeleton is at positive z, so the knockback pushes the player below -1 on z.
		Assert.True(Find("Player1").transform.position.z < -1);
	}

	[Fact]
	public void Sword_kills_an_esqueletus_which_leaves_an_explosion_for_5_seconds()
	{
		Spawn("esqueletus", 0, 2);
		Play("400,330\nMouse0\n*2");
		// Mouse0 swings with the mouse set at 400,330; one kill raises cont_undead to 1.
		Assert.Equal(1, Manager.cont_undead);
		Assert.Equal(0, Count("esqueletus"));
		Assert.NotNull(Find("Explo_bone(Clone)"));
		// After this longer run, which the test name puts at 5 seconds, the explosion clone must
		// be gone.
		Play("*252");
		Assert.Null(Find("Explo_bone(Clone)"));
	}

	[Fact]
	public void Skeletons_chase_Player1_and_their_attack_hurts()
	{
		GameObject skeleton = Spawn("esqueletus", 6, 0);
		Play("*20");
		// From x = 6 the skeleton has covered about 1.4 units toward the player at x = 0.
		Assert.Equal(4.6f, skeleton.transform.position.x, 1);
		Play("*40");
		Assert.True(skeleton.GetComponent<enemyController>().attacking);
		// One skeleton hit costs 20, taking 100 to 80, with one ow sound.
		Assert.Equal(80, Player.health);
		Assert.Equal(1, Lines("sfx ow"));
	}

	[Fact]
	public void Spirits_drain_15_on_entry_and_each_second_inside_and_drop_the_orb()
	{
		Manager.worldMode = "underworld";
		Player.playerMode = "spirit";
		GameObject spirit = Spawn("spiritus", 3, 0);
		Play("*20");
		// Entry drain is 100 - 15 = 85; one more second inside takes it to 70.
		Assert.Equal(85, Player.health);
		Assert.True(Player.sucking);
		Play("*55");
		Assert.Equal(70, Player.health);
		// Moving the player far off at x = -10 must end the drain on the next frame.
		Find("Player1").transform.position = new Vector3(-10, 1, 0);
		Play("");
		Assert.False(Player.sucking);
		// Zeroing health kills the spirit without a fight, so the orb drop can be checked alone.
		spirit.GetComponent<enemy2Controller>().health = 0;
		Play("");
		Assert.NotNull(Find("orb"));
		Assert.Equal(1, Lines("sfx spiritdeath"));
	}

	[Fact]
	public void Hero_chases_a_nearer_esqueletus_else_Player1_and_attacks_once_a_second()
	{
		GameObject hero = Spawn("hero", 0, 9);
		GameObject skeleton = Spawn("esqueletus", 0, 5.5f);
		Play("");
		// The skeleton at z = 5.5 is nearer the hero at z = 9 than the player at z = 0, so the
		// agent targets it.
		Assert.Equal(5.5f, hero.GetComponent<NavMeshAgent>().destination.z);
		// Unity destroys the object at the end of the frame; the loop then plays single frames
		// until the first blow sounds, stopping after 200.
		UnityEngine.Object.Destroy(skeleton);
		for (int frame = 0; frame < 200 && Lines("sfx blow") == 0; frame++)
			Play("");
		Assert.Equal(0, hero.GetComponent<NavMeshAgent>().destination.z);
		Assert.True(hero.transform.position.z <= 3);
		// One blow in the next stretch and a second after ten more frames shows attacks spaced
		// about a second apart.
		Play("*45");
		Assert.Equal(1, Lines("sfx blow"));
		Play("*10");
		Assert.Equal(2, Lines("sfx blow"));
	}

	[Fact]
	public void Health_orb_spins_then_heals_a_human_by_10_once()
	{
		// Starting at 50 makes the heal of 10 show as 60.
		Player.health = 50;
		GameObject orb = PlaceOrb(3);
		Play("*5");
		Assert.Equal(5, orb.transform.rotation.eulerAngles.y, 1);
		Play("D *40");
		Assert.Equal(60, Player.health);
		Assert.Null(Find("orb"));
		Assert.Equal(1, Lines("sfx orb"));
	}

	[Fact]
	public void Death_moves_human_to_underworld_spirit_to_overworld_and_bone_to_the_end()
	{
		// Parked far off at (20, 20), the skeleton cannot hit the player while deaths are staged,
		// and the world switch is expected to deactivate it.
		GameObject skeleton = Spawn("esqueletus", 20, 20);
		Player.health = 0;
		Play("");
		Assert.True(Manager.pause);
		Assert.Equal("spirit", Player.playerMode);
		Play("*252");
		Assert.Equal(("underworld", false, 100f), (Manager.worldMode, Manager.pause, Player.health));
		Assert.False(skeleton.activeSelf);
		GameObject spirit = Spawn("spiritus", 20, 20);
		Player.health = 0;
		// A second death, as a spirit in the underworld, makes the player bone and returns to the
		// overworld.
		Play("*253");
		Assert.Equal(("bone", "overworld", false), (Player.playerMode, Manager.worldMode, Manager.pause));
		Assert.False(spirit.activeSelf);
		// A third death, as bone, brings up the end screen.
		Player.health = 0;
		Play("");
		Assert.True(Manager.endScreen.activeSelf);
	}

	[Fact]
	public void Portal_shown_by_a_freed_soul_brings_the_spirit_back_as_a_human()
	{
		Manager.worldMode = "underworld";
		Player.playerMode = "spirit";
		Spawn("spiritus", 0, 2);
		// Killing a spirit frees one soul, counted in cont_souls, and shows the portal.
		Play("400,330\nMouse0\n*2");
		Assert.Equal(1, Manager.cont_souls);
		Assert.True(Manager.portal.activeSelf);
		Play("W *60");
		Assert.Equal(1, Lines("sfx portal"));
		Assert.True(Manager.pause);
		Play("*252");
		Assert.Equal(("human", "overworld", false), (Player.playerMode, Manager.worldMode, Manager.pause));
	}

	[Fact]
	public void End_screen_fades_in_shows_the_counts_once_and_a_key_starts_afresh()
	{
		// The manager is kept because Return replaces it: the old one then tests false as
		// destroyed, and Manager is a new one with cont_lives back at 0.
		GameManager ended = Manager;
		ended.cont_lives = 2;
		Player.playerMode = "bone";
		Player.health = 0;
		Play("*105");
		Transform texts = ended.endScreen.transform.Find("Texts");
		Assert.True(texts.gameObject.activeSelf);
		Play("*50");
		// The texts use cont_lives as set above and zero kills.
		Assert.Equal("Lives: 2", texts.Find("Text_lives").GetComponent<TextMesh>().text);
		Assert.Equal("Undead: 0", texts.Find("Text_undead").GetComponent<TextMesh>().text);
		Assert.Equal("Souls: 0", texts.Find("Text_souls").GetComponent<TextMesh>().text);
		Play("Return");
		Assert.False(ended.gameObject);
		Assert.Equal(("overworld", 0, false), (Manager.worldMode, Manager.cont_lives, Manager.endScreen.activeSelf));
	}

	[Fact]
	public void Life_bar_shows_health_over_100_for_2_seconds_and_0_below_0()
	{
		Player.health = 50;
		PlaceOrb(0);
		Play("*2");
		Transform ui = Find("Player1").transform.Find("ui_group");
		Assert.True(ui.gameObject.activeSelf);
		// Health 50 plus the orb's 10 is 60, shown as a bar scale of 0.6.
		Assert.Equal(0.6f, ui.Find("life").localScale.x, 3);
		Play("*101");
		Assert.False(ui.gameObject.activeSelf);
		Player.health = -10;
		Play("");
		// A health of -10 gives a scale of 0, not a negative width.
		Assert.Equal(0, ui.Find("life").localScale.x);
	}

	[Fact]
	public void Sounds_load_from_Resources_and_play_on_Sfx()
	{
		Play("Mouse0\n*20");
		Assert.Equal(1, Lines("sfx blow"));
		// An empty errors log shows the sound loaded without complaint.
		Assert.Equal("", errors.ToString());
	}
}
