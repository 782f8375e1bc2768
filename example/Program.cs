// The start: builds map1 and turns one frame a line of standard input (see the README), printing
// what the scripts log and play, and a status line every 50 frames and at the end.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Map1.Start();
		Play(Console.In);
	}

	/// <summary>Each line: the KeyCode names held, optionally the mouse pixel "x,y" (kept until changed) and a trailing "*N" to hold it N frames.</summary>
	public static void Play(TextReader input)
	{
		Vector3 mouse = new Vector3(400, 300, 0);
		string line;
		for (int frame = 0; !Engine.quit && (line = input.ReadLine()) != null;)
		{
			var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).ToList();
			int repeat = words.Count > 0 && words[^1].StartsWith("*") ? int.Parse(words[^1][1..]) : 1;
			foreach (string[] xy in words.Where(w => w.Contains(',')).Select(w => w.Split(',')))
				mouse = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
			words.RemoveAll(w => w.Contains(',') || w.StartsWith("*"));
			for (int i = 0; i < repeat && !Engine.quit; i++)
			{
				Engine.Frame(words, mouse);
				if (++frame % 50 == 0)
					Console.WriteLine(Status());
			}
		}
		Console.WriteLine(Status());
	}

	public static string Status()
	{
		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		PlayerController player = gm.player_object.GetComponent<PlayerController>();
		Vector3 p = player.transform.position;
		int Count(string tag, string name) => GameObject.FindGameObjectsWithTag(tag).Count(o => o.name == name);
		string On(GameObject o) => o.activeSelf ? "on" : "off";
		return FormattableString.Invariant(
			$"t={Time.time:0.00} player={p.x:0.00},{p.z:0.00} health={player.health} mode={player.playerMode} world={gm.worldMode} pause={gm.pause} ")
			+ $"lives={gm.cont_lives} undead={gm.cont_undead} souls={gm.cont_souls} esqueletus={Count("enemy", "esqueletus")} "
			+ $"spiritus={Count("enemy", "spiritus")} hero={Count("enemy", "hero")} orb={Count("orb", "orb")} portal={On(gm.portal)} "
			+ FormattableString.Invariant($"end={On(gm.endScreen)} help={GameObject.Find("help").GetComponent<SpriteRenderer>().color.a:0.00}");
	}
}
