/*
 * Moves a point piece that flies loose for a delay, then cancels its velocity and heads for the
 * player at 5 units a second. Each touch with the player adds 10 points, but the piece is only
 * removed once homing has begun.
 */
using UnityEngine;
using System.Collections;

public class PointGibs : MonoBehaviour
{
	private bool comeHome;
	private float timeTillCollect =1.5f;
	private Vector3 playerPos;
	public GameObject gamecontroller;
	public AudioClip pickup;

	public void SetTimeTillCollect(float t)
	{
		timeTillCollect = t;
	}
	
	void Start ()
	{
		StartCoroutine(ComeHome());
		gamecontroller = GameObject.Find("GameController");
		// If no Player-tagged object exists, the lookup result is null and reading its transform
		// throws.
		playerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
	}
	
	IEnumerator ComeHome()
	{
		yield return new WaitForSeconds(timeTillCollect);
		comeHome=true;
	}

	void Update()
	{
		if(comeHome)
		{
			// Velocity is zeroed every frame so the physics does not fight the homing movement.
			rigidbody.velocity = Vector3.zero;
			// Once the player is gone the lookup throws, and the piece destroys itself.
			try
			{
				playerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
			}
			catch
			{
				Destroy(gameObject);
			}
			Vector3 heading = playerPos - transform.position;
			Vector3 direction = heading.normalized;
			transform.position += direction * 5 * Time.deltaTime;
			
		}	
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
            gamecontroller.GetComponent<Game>().AddScore(10);
            AudioSource.PlayClipAtPoint(pickup, Camera.main.transform.position);
            
			if(comeHome)
			{
				Destroy(gameObject);
			}
		}	
	}
}
