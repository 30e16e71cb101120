/*
 * Removes a point box that rises above 100. When it touches the player, it bursts into its gib
 * pieces with explosion force and a sound.
 */
using UnityEngine;

public class Points : MonoBehaviour
{
	public GameObject[] gibs;
	public AudioClip boom;
	void Start ()
	{

	}
	
	void Update ()
	{	
		if(transform.position.y > 100) 
		{
			Destroy(gameObject);
		}	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			float mult =0;
			foreach(GameObject g in gibs)
			{
				mult++;
				GameObject o = Instantiate(g,transform.position+Random.insideUnitSphere*1.5f, transform.rotation) as GameObject;
				// Delays grow by 0.25 per piece: three gibs wait 0.25, 0.5 and 0.75 seconds.
				float t = mult*0.25f;
				Mathf.Round(t);
				o.GetComponent<PointGibs>().SetTimeTillCollect(t);
				o.rigidbody.AddExplosionForce(100,transform.position, 5);
			}
			
			AudioSource.PlayClipAtPoint(boom, Camera.main.transform.position);
			Destroy (gameObject);
		}
	}
}
