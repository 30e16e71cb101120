// The start: does the engine's part of loading the game's scene, building in code the objects that
// the scripts expect, then plays it from the console, one line of standard input a spell of keys.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	const float FrameTime = 0.02f;

	public static Game BuildScene()
	{
		Engine.Clear();
		// The game's physics settings: objects fall upward, past the ball.
		Physics.gravity = new Vector3(0, 9.81f, 0);
		var game = Place(new GameObject("GameController")).AddComponent<Game>();
		var main = Place(new GameObject("Main Camera") { tag = "MainCamera" });
		main.AddComponent<Camera>();
		main.AddComponent<SmoothFollow>();
		main.transform.position = new Vector3(0, 5, -10);
		var help = Place(new GameObject("Help Camera"));
		game.helpCamera = help.AddComponent<Camera>();
		help.AddComponent<ShowHelp>().logo = new Texture2D { name = "logo" };

		var gib = new GameObject("Player Gib");
		gib.AddComponent<Rigidbody>();
		gib.AddComponent<DestroyOnTooFar>();
		game.playerGO = Body("Player", "Player", false);
		game.playerGO.rigidbody.useGravity = false;
		var player = game.playerGO.AddComponent<Player>();
		player.hit = Clip("hit");
		player.die = Clip("die");
		player.gib = gib;
		game.player = (GameObject)Object.Instantiate(game.playerGO, Vector3.zero, Quaternion.identity);

		game.block1 = Body("Obstacle", "Obstacle", false);
		game.block1.AddComponent<Obstacle>().die = Clip("die");
		game.block1.AddComponent<Rotate>().rotate = new Vector3(1, 2, 0);
		var cube = Body("Point Cube", "Weapon", true);
		cube.AddComponent<PointGibs>().pickup = Clip("pickup");
		game.point = Body("Point Box", "Untagged", true);
		var points = game.point.AddComponent<Points>();
		points.boom = Clip("boom");
		points.gibs = new[] { cube, cube, cube, cube, cube };
		game.point.AddComponent<Rotate>().rotate = new Vector3(0, 2, 1);
		return game;
	}

	static GameObject Place(GameObject g)
	{
		Engine.scene.Add(g);
		return g;
	}

	static GameObject Body(string name, string tag, bool trigger)
	{
		var g = new GameObject(name) { tag = tag };
		g.AddComponent<Rigidbody>();
		g.AddComponent<Collider>().isTrigger = trigger;
		return g;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	// Runs frames for the given seconds (at least one) with the keys held; the first is a key-down.
	public static void Play(float seconds, params string[] keys)
	{
		AudioSource.played.Clear();
		Engine.errors.Clear();
		for (int i = 0; i == 0 || i < Math.Round(seconds / FrameTime); i++)
			Engine.Step(FrameTime, i == 0 && keys.Length > 0, keys);
	}

	public static void Main()
	{
		var game = BuildScene();
		for (string line; (line = Console.ReadLine()) != null;)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Play(float.Parse(words[^1], System.Globalization.CultureInfo.InvariantCulture), words[..^1].Where(k => k != "-").ToArray());
			Console.WriteLine($"time {Time.time:0.00}  ball {(game.player != null ? game.player.transform.position.ToString() : "gone")}");
			Console.WriteLine("  drawn: " + string.Join(" | ", GUI.drawn));
			Console.WriteLine("  heard: " + string.Join(", ", AudioSource.played));
			foreach (var e in Engine.errors)
				Console.WriteLine($"  error in {e.TargetSite?.DeclaringType?.Name}.{e.TargetSite?.Name}: {e.GetType().Name}: {e.Message}");
		}
	}
}
