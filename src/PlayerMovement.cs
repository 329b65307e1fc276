/*
 * Moves the rigidbody from raw keyboard axes on each physics step and turns it to face the point
 * on the Floor layer under the mouse.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour 
{
	public float speed = 6f;
	private Vector3 movement;
	private Rigidbody playerRigidbody;

	private int floorMask;
	private float camRayLength = 100f;
	// Use this for initialization
	void Awake()
	{
		floorMask = LayerMask.GetMask ("Floor");
		playerRigidbody= GetComponent<Rigidbody> ();
	}

	void FixedUpdate ()
	{
		float h = Input.GetAxisRaw ("Horizontal");
		float v = Input.GetAxisRaw ("Vertical");

		Move (h, v);
		Turning ();
	}

	private void Move(float h, float v)
	{
		movement.Set (h, 0f, v);

		// Normalizing keeps diagonal moves from being faster: input (1,0,1) still covers speed
		// units per second.
		movement = movement.normalized * speed * Time.deltaTime;

		playerRigidbody.MovePosition (transform.position + movement);
	}

	private void Turning()
	{
		Ray camRay = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit floorHit;

		// With no Floor hit within 100 units the rotation stays as it was; zeroing y keeps the
		// turn about the vertical axis.
		if (Physics.Raycast (camRay, out floorHit, camRayLength, floorMask)) {
			Vector3 playerToMouse = floorHit.point - transform.position;
			playerToMouse.y = 0f;

			Quaternion newRotation = Quaternion.LookRotation (playerToMouse);
			playerRigidbody.MoveRotation (newRotation);

		}
	}

}
