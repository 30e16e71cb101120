/*
 * Drives the game through the console program's scene builder and frame runner, and reads results
 * only from what the stub engine records: the labels and texture names drawn in the last frame,
 * the clip names heard during the last Play, and the positions of objects still in the scene.
 * xUnit makes a fresh instance for each test, so the field initializer and constructor rebuild the
 * scene and run one frame before any assertion. Helpers drop prefab copies onto chosen spots, and
 * a zero-second Play then runs exactly one frame, so any overlap is reported as an enter event in
 * that frame.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Each test loads the start's own scene and plays it with the start's frame loop. What a job needs
// at a place is a clone of the scene's own prefab there: the random waves take about two seconds to
// reach the ball, and the engine's random numbers start from one seed.
public class GameTests
{
	readonly Game game = Program.BuildScene();
	readonly GameObject cube;

	public GameTests()
	{
		// All five gib slots hold the same cube prefab, so the first one serves as the cube for
		// every test.
		cube = game.point.GetComponent<Points>().gibs[0];
		// Play(0) still runs one frame, because Play always runs at least one; that frame calls
		// every Start, and its draws are what the menu test checks first.
		Program.Play(0);
	}

	Vector3 Ball => game.player.transform.position;
	static bool Drawn(string text) => GUI.drawn.Contains(text);
	static GameObject Clone(GameObject prefab, Vector3 at) => (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
	static Vector3[] At<T>() where T : Component => Engine.scene.Where(g => g.GetComponent<T>() != null).Select(g => g.transform.position).ToArray();
	static int Count<T>() where T : Component => At<T>().Length;

	void Hit(int obstacles)
	{
		for (int i = 0; i < obstacles; i++)
			Clone(game.block1, Ball);
		Program.Play(0);
	}

	[Fact]
	public void MenuShowsScoresAndFlashingHelp()
	{
		Assert.True(Drawn("Last Score: 0") && Drawn("High Score: 0") && Drawn("logo"));
		Assert.True(Drawn("Avoid obstacles. Five hits and you die!") && Drawn("Press Any Key To Start!"));
		Program.Play(1.1f);
		Assert.False(Drawn("Press Any Key To Start!"));
		Program.Play(0.5f);
		Assert.True(Drawn("Press Any Key To Start!"));
	}

	[Fact]
	public void WavesRiseFromBelowAndLeaveAbove()
	{
		game.player.transform.position = new Vector3(0, 0, 50);
		Assert.Equal(game.obstacleCountToMake, Count<Obstacle>());
		Assert.All(At<Obstacle>(), p => Assert.True(p.x >= -3 && p.x <= 2 && p.z >= -3 && p.z <= 2 && p.y >= -68 && p.y < -18.99f));
		Assert.Equal(5, Count<Points>());
		Assert.All(At<Points>(), p => Assert.True(p.x >= -8 && p.x <= 7 && p.z >= -6 && p.z <= 5 && p.y >= -68 && p.y < -18.99f));
		Program.Play(game.timeBetweenObstacles + 0.1f);
		Assert.Equal(2 * game.obstacleCountToMake, Count<Obstacle>());
		Assert.Equal(10, Count<Points>());

		var risers = new[] { game.block1, game.point, game.playerGO.GetComponent<Player>().gib }.Select(p => Clone(p, new Vector3(0, 99.9f, 50))).ToList();
		Program.Play(0.2f);
		Assert.All(risers, r => Assert.True(r == null));
	}

	[Fact]
	public void AnyKeyStartsARun()
	{
		game.score = 42;
		Program.Play(0, "space");
		Program.Play(0);
		Assert.Equal(0, game.score);
		Assert.True(Drawn("Score: 0") && Drawn("Health: 5"));
		Assert.False(Drawn("logo") || Drawn("Press Any Key To Start!"));
		Assert.Same(game.player.transform, Camera.main.GetComponent<SmoothFollow>().target);
	}

	[Fact]
	public void KeysSteerTheBall()
	{
		Program.Play(0.5f, "d");
		// Only the horizontal axis is held, so the ball's z stays exactly 0.
		Assert.True(Ball.x > 0.5f && Ball.z == 0);
		Program.Play(0.5f, "w");
		Assert.True(Ball.z > 0.5f);
	}

	[Fact]
	public void FiveHitsBurstTheBallAndTheMenuComesBack()
	{
		Program.Play(0.5f, "d");
		Hit(1);
		Assert.Equal(4, game.player.GetComponent<Player>().health);
		Assert.Equal(new[] { "hit" }, AudioSource.played);
		game.AddScore(120);
		Hit(4);
		Assert.True(game.player == null);
		Assert.Contains("die", AudioSource.played);
		Assert.Equal(11, Count<DestroyOnTooFar>());

		Program.Play(3.5f);
		Assert.True(Drawn("Last Score: 120") && Drawn("High Score: 120") && Drawn("logo"));
		Assert.Equal(Vector3.zero, Ball);
		var camera = Camera.main.transform.position;
		// When the run is over, the camera orbits again at height 5 and a horizontal distance of
		// 10, the same as its starting spot (0, 5, -10).
		Assert.Equal(5, camera.y, 3);
		Assert.Equal(10, new Vector3(camera.x, 0, camera.z).magnitude, 3);
	}

	[Fact]
	public void TouchedPointBoxBurstsIntoCubes()
	{
		var box = Clone(game.point, Ball);
		Program.Play(0);
		Assert.True(box == null);
		Assert.Contains("boom", AudioSource.played);
		var delay = typeof(PointGibs).GetField("timeTillCollect", BindingFlags.NonPublic | BindingFlags.Instance);
		var cubes = Engine.scene.Select(g => g.GetComponent<PointGibs>()).Where(p => p != null);
		// The delay field is private, so it is read through reflection; the five cubes' delays are
		// a quarter second apart.
		Assert.Equal(new[] { .25f, .5f, .75f, 1f, 1.25f }, cubes.Select(p => (float)delay.GetValue(p)));
	}

	[Fact]
	public void PointCubeHomesOnTheBallAndScores()
	{
		var early = Clone(cube, Ball);
		Program.Play(0);
		Assert.Equal(10, game.score);
		Assert.Equal(new[] { "pickup" }, AudioSource.played);
		Assert.False(early == null);

		var homing = Clone(cube, Ball + new Vector3(3, 0, 0));
		homing.GetComponent<PointGibs>().SetTimeTillCollect(0.5f);
		Program.Play(0.6f);
		float distance = (homing.transform.position - Ball).magnitude;
		Program.Play(0.1f);
		// The cube must close about 0.5 units in 0.1 seconds, which is roughly 5 units per second
		// toward the ball.
		Assert.InRange(distance - (homing.transform.position - Ball).magnitude, 0.45f, 0.55f);
		Program.Play(0.5f);
		Assert.True(homing == null);
		Assert.Equal(20, game.score);

		var orphan = Clone(cube, new Vector3(0, 0, 20));
		orphan.GetComponent<PointGibs>().SetTimeTillCollect(0.1f);
		Object.Destroy(game.player);
		Program.Play(0.3f);
		Assert.True(orphan == null);
	}

	[Fact]
	public void PointCubeBreaksAnObstacleForBonus()
	{
		var block = Clone(game.block1, new Vector3(20, 0, 20));
		Clone(cube, new Vector3(20, 0, 20));
		Program.Play(0);
		Assert.Equal(500, game.score);
		Assert.Contains("die", AudioSource.played);
		Assert.True(block == null);
	}

	[Fact]
	public void MenuBallIsNotHurtAndHighScoreKeepsTheBest()
	{
		Hit(1);
		// No run has started, so the hit costs no health and plays no sound.
		Assert.Equal(5, game.player.GetComponent<Player>().health);
		Assert.Empty(AudioSource.played);
		foreach (int score in new[] { 300, 100 })
		{
			Program.Play(0, "space");
			game.AddScore(score);
			Hit(5);
			Program.Play(3.1f);
		}
		Assert.True(Drawn("Last Score: 100") && Drawn("High Score: 300"));
	}
}
