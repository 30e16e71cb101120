// Stand-in for the follow-camera script of the engine's standard assets, written from its callers:
// Game.cs sets target to the ball for a run and to null for the menu.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 6;
	public float height = 3;
	public float damping = 3;

	void LateUpdate ()
	{
		// With no target, or a destroyed one, the camera is left to the menu orbit in Game.Update.
		if(target == null)
			return;
		Vector3 wanted = target.position + new Vector3(0, height, -distance);
		transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
		transform.LookAt(target);
	}
}
