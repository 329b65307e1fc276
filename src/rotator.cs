using UnityEngine;

public class Rotator : MonoBehaviour
{

	public int speed;
	public Vector3 move;

	
	// Update is called once per frame
	void Update ()
	{
      
        // Frame-rate independent: move (0,1,0) with speed 90 turns 90 degrees per second.
        transform.Rotate(move * Time.deltaTime * speed);
    }
}
