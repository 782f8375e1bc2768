/*
 * Each test gets a freshly loaded map1, with console output and errors caught in its own writers,
 * plus helpers that turn typed input into frames and reach objects in the scene. Because the
 * engine keeps the scene in static fields, the assembly attribute makes tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts map1 as the start does and plays typed input through it; a test arranges and reads the scene.</summary>
public abstract class Game
{
	protected readonly StringWriter output = new StringWriter(), errors = new StringWriter();

	protected Game(bool generators)
	{
		Console.SetOut(output);
		Console.SetError(errors);
		Map1.Start();
		foreach (string name in generators ? new string[0] : new[] { "esqueletus", "spiritus", "hero" })
			Find("generator_" + name).GetComponent<enemyGenerator>().max_enemies = 0;
	}

	/// <summary>
	/// The string becomes one input line, so Play("*155") turns 155 frames with no keys held and
	/// Play("") turns one.
	/// </summary>
	protected static void Play(string input) => Program.Play(new StringReader(input + "\n"));
	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static PlayerController Player => Find("Player1").GetComponent<PlayerController>();
	protected static GameManager Manager => Find("GameManager").GetComponent<GameManager>();
	protected static Transform Group => Find("Player1").transform.Find("sprite_group");
	protected static int Count(string name) => GameObject.FindGameObjectsWithTag("enemy").Count(o => o.name == name);
	/// <summary>
	/// Trimming the line end lets lines written with \r\n match too.
	/// </summary>
	protected int Lines(string line) => output.ToString().Split('\n').Count(l => l.TrimEnd() == line);

	/// <summary>Places an enemy from its generator's prefab, named as the generator names it.</summary>
	protected static GameObject Spawn(string name, float x, float z)
	{
		var prefab = Find("generator_" + name).GetComponent<enemyGenerator>().enemy_type;
		// Renamed because Instantiate adds (Clone) and Count matches names exactly.
		var enemy = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 1, z), Quaternion.identity);
		enemy.name = name;
		return enemy;
	}

	protected static GameObject PlaceOrb(float x)
	{
		var orb = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/healthOrb", typeof(GameObject)), new Vector3(x, 1, 0), Quaternion.identity);
		orb.name = "orb";
		return orb;
	}
}
