/*
 * Runs the game as a state machine of menu, playing and dead, with reset handled only while
 * drawing. Start records the player and camera start poses, then launches two endless coroutines
 * that spawn obstacles and point boxes below the play area. Obstacles and point pieces call
 * AddScore. The player calls SetDeadState, which three seconds later runs Reset to restore the
 * camera and respawn the player. OnGUI leaves the menu on a key press and draws scores and health.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour
{
	public GameObject block1;
	public GameObject point;
	public GameObject player;
	public GameObject playerGO;
	public Vector3 playerStartPos;
	public Quaternion playerStartRot;
	public Vector3 cameraStartPos;
	public Quaternion cameraStartRot;
	/// <summary>
	/// Seconds between spawn waves, shared by both spawning coroutines.
	/// </summary>
	public float timeBetweenObstacles = 3;
	public int obstacleCountToMake = 113;
	public enum States{menu, playing, dead, reset};
	public States gameState;
	public int score;
	private int lastScore;
	private int highScore;
	public Camera helpCamera;

	void Start()
	{
		gameState = States.menu;

		playerStartPos = player.transform.position;
		playerStartRot = player.transform.rotation;
		cameraStartPos = Camera.main.transform.position;
		cameraStartRot = Camera.main.transform.rotation;

		// With no follow target, Update can orbit the camera freely in the menu.
		Camera.main.GetComponent<SmoothFollow>().target = null;	

		StartCoroutine (MakeObstacles ());
		StartCoroutine (MakePoints ());
	}

	IEnumerator MakeObstacles()
	{
		while(true)
		{
			int i = 1;
			while(i <= obstacleCountToMake)
			{
				Vector3 pos;
				// Integer Random.Range excludes its maximum, so x and z fall in -3..2, and y runs
				// from 16-84=-68 to 16-35=-19.
				pos = new Vector3 (Random.Range(-3,3), 16+Random.Range(35,85)*-1, Random.Range(-3,3));
				Instantiate(block1, pos, Random.rotation);
			
				i++;
			}
			yield return new WaitForSeconds(timeBetweenObstacles);
		}
	}
	
	IEnumerator MakePoints()
	{
		while(true)
		{
			int i = 1;
			while(i <= 5)
			{
				Vector3 pos;
				// Point boxes spread wider, with x in -8..7 and z in -6..5, at the same depths,
				// five per wave.
				pos = new Vector3 (Random.Range(-8,8), 16+Random.Range(35,85)*-1, Random.Range(-6,6));
				Instantiate(point, pos, Random.rotation);
				
				i++;
			}
			yield return new WaitForSeconds(timeBetweenObstacles);
		}
	}

	public void AddScore(int s)
	{
		score += s;
	}

	void Update ()
	{
		switch(gameState)
		{
		case States.menu:
			//rotate around... default state.
			Camera.main.transform.RotateAround(Vector3.zero, Vector3.up, -20 * Time.deltaTime);		
			break;
		case States.playing:
			break;
		}
	}

	public void SetDeadState()
	{
		lastScore = score;
		if(highScore < score)
			highScore = score;
		// Reset runs by name three seconds later, and gameState stays playing until then.
		Invoke ("Reset",3);
	}

	void Reset()
	{	
		gameState = States.dead;
		helpCamera.camera.enabled = true;

		Camera.main.transform.position = cameraStartPos;
		Camera.main.transform.rotation = cameraStartRot;	

		// The dead player destroyed itself, so a fresh one is built from the prefab at the
		// recorded start pose.
		if(player == null)
		{
			player = Instantiate (playerGO, playerStartPos, playerStartRot) as GameObject;
		}
	}

	void OnGUI()
	{
		switch(gameState)
		{
		case States.menu:
			//enter playing state
			if( Event.current.type == EventType.KeyDown)
			{
				score = 0;
				gameState = States.playing;
				helpCamera.enabled = false;
				// Obstacle hits only cost health once this flag is set.
				player.GetComponent<Player>().playing = true;
				Camera.main.GetComponent<SmoothFollow>().target = player.transform;	
			}
			GUIStyle menuStyle = new GUIStyle();
			menuStyle.normal.textColor=Color.blue;
			menuStyle.fontSize = 40;
			GUI.Label(new Rect(0, 0, 100, 50), "Last Score: "+lastScore, menuStyle);
			GUI.Label(new Rect(0, 50, 100, 50), "High Score: "+highScore, menuStyle);
			break;
		case States.playing:
			GUIStyle scoreStyle = new GUIStyle();
			if(score != lastScore)
			{
				scoreStyle.normal.textColor=Color.red;
				scoreStyle.fontSize = 40;
			}
			scoreStyle.normal.textColor=Color.blue;
			scoreStyle.fontSize = 40;
			GUI.Label(new Rect(0, 0, 100, 50), "Score: "+score, scoreStyle);
			GUIStyle healthStyle = new GUIStyle();
			healthStyle.normal.textColor=Color.red;
			healthStyle.fontSize = 40;		
			// The player object is gone between death and Reset, so the health label is skipped
			// then.
			if(player != null)
				GUI.Label(new Rect(420, 0, 100, 50), "Health: "+player.GetComponent<Player>().health, healthStyle);
			break;
		case States.reset:
			Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, cameraStartPos, 1);
			break;
		case States.dead:
			// Dead lasts one GUI pass and falls back to the menu, where the next key press starts
			// play again.
			helpCamera.enabled = true;
			gameState = States.menu;
			break;
		}
	}
}
