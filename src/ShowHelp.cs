/*
 * Draws the help screen while its camera is enabled: a flashing start prompt, a logo and
 * instruction text. The prompt shows for one second and hides for half a second, timed by a
 * counter that only advances on repaint.
 */
using UnityEngine;

public class ShowHelp : MonoBehaviour
{
	public Texture2D logo;
	private float pressAnyKeyFlash;
	private bool pressAnyKeyShow = true;


	
	void Start ()
	{

	}
	
	void Update ()
	{	
		
	}

	void OnGUI()
	{
		// Nothing is drawn while this object's camera is off.
		if(transform.gameObject.camera.enabled)
		{
			// Time counts once a frame, in the repaint event.
			if(Event.current.type == EventType.Repaint)
				pressAnyKeyFlash+= Time.deltaTime;
			if(pressAnyKeyShow) 
			{
				// The shown phase ends after one second: the counter resets and the prompt hides
				// from the next pass on.
				if(pressAnyKeyFlash > 1)
				{
					pressAnyKeyShow = false;
					pressAnyKeyFlash = 0;
				}
				GUIStyle promptStyle = new GUIStyle();
				promptStyle.normal.textColor = Color.red;
				promptStyle.fontSize = 40;
				GUI.Label(new Rect(Screen.width/2-150,500,100,100), "Press Any Key To Start!", promptStyle);
			}
			else if (!pressAnyKeyShow && pressAnyKeyFlash > .5f) 
			{
				pressAnyKeyShow = true;
				pressAnyKeyFlash = 0;
			}

			GUI.DrawTexture(new Rect(Screen.width - 300, 25, 300, 128), logo);

			GUIStyle helpStyle = new GUIStyle();
			helpStyle.normal.textColor = Color.red;
			helpStyle.fontSize = 25;
			GUI.Label(new Rect(10,87,100,50), "Use arrow or WASD keys to guide the ball through the Abyss", helpStyle);
			GUI.Label(new Rect (80,185,100,50), "Avoid obstacles. Five hits and you die!", helpStyle);
			GUI.Label(new Rect (170,310,100,50), "Break open these Point Boxes.", helpStyle);
			GUI.Label(new Rect (260,410,100,50), "These point cubes come out and follow you.", helpStyle);
			GUI.Label(new Rect (260,435,100,50), "Guide them to destroy the obstacles for extra points!", helpStyle);
			// The smaller font applies only to the final label.
			helpStyle.fontSize = 18;
			GUI.Label(new Rect(Screen.width/2, Screen.height-30,100,30), "Written by Jordan Doe jordan.doe@mail.example", helpStyle);
		}		
	}
}
