/*
 * Destroys an obstacle when it rises above 100, or when a Weapon-tagged collider touches it, which
 * adds 500 points and plays a sound at the camera.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
	public GameObject gamecontroller;
	public AudioClip die;
	void Start ()
	{
		gamecontroller = GameObject.Find("GameController");
	}
	
	void Update ()
	{	
		if(transform.position.y > 100) 
		{
			Destroy(gameObject);
		}	
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Weapon")
		{
			gamecontroller.GetComponent<Game>().AddScore(500);
			AudioSource.PlayClipAtPoint(die, Camera.main.transform.position);
			Destroy(gameObject);
		}	
	}
}
