/*
 * Places an off-screen arrow for the object it sits on. Each frame it works out whether the object
 * is in front of or behind the camera and projects the object to the screen. It then moves a
 * screen-space arrow to where the line from the screen centre toward the object meets a rectangle
 * inset by margin. The arrow is turned to point outward and is hidden while the object lies inside
 * that rectangle in front of the camera.
 */
using UnityEngine;

public class Indicator : MonoBehaviour 
{
	public GameObject player, arrow;

	private Camera mainCamera; 
	private Vector3 frontVectorCamera, backVectorCamera; 

	private int resX, resY;

	public int margin = 100;

	void Start () {
		mainCamera = Camera.main;
		resX = Screen.width;
		resY = Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
		// Points one unit in front of and behind the camera; the object's distance to each tells
		// which side it is on.
		frontVectorCamera = new Vector3 (mainCamera.transform.position.x + mainCamera.transform.forward.x,
			mainCamera.transform.position.y + mainCamera.transform.forward.y, mainCamera.transform.position.z + mainCamera.transform.forward.z);
		backVectorCamera = new Vector3 (mainCamera.transform.position.x - mainCamera.transform.forward.x,
			mainCamera.transform.position.y - mainCamera.transform.forward.y, mainCamera.transform.position.z - mainCamera.transform.forward.z);
		IndicateObject ();
	}

	void IndicateObject()
	{
		float distanceFront = Vector3.Distance (frontVectorCamera, gameObject.transform.position);
		float distanceBack = Vector3.Distance (backVectorCamera, gameObject.transform.position);

		// True when the object is nearer the point behind the camera.
		bool isBehind = distanceFront >= distanceBack;

		Vector2 screenPos = Camera.main.WorldToScreenPoint (gameObject.transform.position);

		// Picks the edge on the object's half of the screen, or the opposite edge when the object
		// is behind the camera.
		float x = ((screenPos.x <= resX/2 && !isBehind) || (screenPos.x > resX/2 && isBehind)) ? margin : resX - margin;
		float y = ((screenPos.y <= resY/2 && !isBehind) || (screenPos.y > resY/2 && isBehind)) ? margin : resY - margin;

		// x0 and y0 are where the line from the centre through screenPos meets the chosen
		// horizontal and vertical edges; if screenPos.y equals the centre, x0 is infinite or NaN,
		// fails the test below, and the side edge is used.
		float x0 = (y - resY / 2) * (screenPos.x -resX/2) / (screenPos.y -resY/2) + resX/2;
		float y0 = ((screenPos.y - resY / 2) /(screenPos.x -resX/2)) * (x - resX/2) + resY/2;

		// Example at 1920x1080, margin 100, object in front at (2460,1040): x=1820, y=980, x0=2280
		// is out of range, so the arrow goes to (1820, about 827) and is turned to about -61
		// degrees.
		arrow.transform.position = x0 <= resX - margin && x0 >= margin ? new Vector2 (x0, y) : new Vector2(x, y0);

		if (arrow.transform.position.x == margin) {
			arrow.transform.eulerAngles = new Vector3 (0, 0, RemapValueRange (arrow.transform.position.y, margin, resY - margin, 135, 45));
		} else if (arrow.transform.position.x == resX - margin) {
			arrow.transform.eulerAngles = new Vector3 (0, 0, RemapValueRange (arrow.transform.position.y, margin, resY - margin, -135, -45));
		} else if (arrow.transform.position.y == margin) {
			arrow.transform.eulerAngles = new Vector3 (0, 0, RemapValueRange (arrow.transform.position.x, margin, resX - margin, 135, 225));
		} else {
			arrow.transform.eulerAngles = new Vector3 (0, 0, RemapValueRange (arrow.transform.position.x, margin, resX - margin, 45, -45));	
		}

		if (screenPos.x > margin && screenPos.x < resX - margin && screenPos.y > margin && screenPos.y < resY - margin && !isBehind) {
			if (arrow.activeSelf) {
				arrow.SetActive (false);
			}
		} else {
			if (!arrow.activeSelf) {
				arrow.SetActive (true);
			}
		}
	}

	private float RemapValueRange(float value, float rangeFromMin, float rangeFromMax, float rangeToMin, float rangeToMax)
	{
		return rangeToMin + (value - rangeFromMin) * (rangeToMax - rangeToMin) / (rangeFromMax - rangeFromMin);
	}
}
