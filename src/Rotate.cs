/*
 * Spins its object by the given Euler angles every frame.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public Vector3 rotate;
	void Start ()
	{

	}
	
	void Update ()
	{	
		transform.Rotate(rotate);
	}
}
