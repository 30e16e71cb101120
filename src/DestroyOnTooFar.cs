/*
 * Removes its game object once it rises above a height of 100.
 */
using UnityEngine;

public class DestroyOnTooFar: MonoBehaviour
{
	void Start ()
	{

	}
	
	void Update ()
	{	
		if(gameObject.transform.position.y > 100) 
		{
			Destroy(gameObject);
		}	
	}
}
