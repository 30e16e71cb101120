/*
 * Pushes the ball with physics force from the movement axes and counts obstacle collisions. Each
 * hit costs one health. The hit that reaches zero scatters gibs, reports the death to the game
 * controller and destroys the ball.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public AudioClip hit;
	public AudioClip die;
	
	public GameObject gib;
	public bool playing;
	public float speed = 5;
	public int health = 5;
	public GameObject gamecontroller;


	void Start ()
	{
		gamecontroller = GameObject.Find("GameController");
	}
	
	void FixedUpdate ()
	{	
		Vector3 dir = Vector3.zero;
		dir.z = Input.GetAxis ("Vertical");
		dir.x = Input.GetAxis ("Horizontal");
        // Axis values lie in -1..1, so the force is at most 10 per axis each physics step.
        transform.rigidbody.AddForce(dir * 10);
	}

	void OnCollisionEnter(Collision col)
	{
		// Hits count only while playing and alive: the menu ball cannot lose health, a burst one dies once.
		if(col.gameObject.tag =="Obstacle" && playing && health > 0)
		{
			health -= 1;
			
			if(health <= 0)
			{
				// The bound is inclusive, so i runs 0 to 10 and spawns eleven gibs.
				for(int i = 0; i <= 10; i++)
                {
                    GameObject o = Instantiate(gib, transform.position + Random.insideUnitSphere*2, transform.rotation) as GameObject;
                    o.rigidbody.AddExplosionForce(100, transform.position, 5);
                }
				gamecontroller.GetComponent<Game>().SetDeadState();
				AudioSource.PlayClipAtPoint(die, Camera.main.transform.position);			
				Destroy (gameObject);	
			}
			else
			{
				AudioSource.PlayClipAtPoint(hit, Camera.main.transform.position);
			}
		}
	}
	
	void Die()
	{
		
	}
}
