/*
 * Drives an AI ball: on each physics step it heads for the nearest object that is still tagged,
 * preferring children of SmallObjects over children of parentObj. Touching a tagged object whose
 * power threshold it meets absorbs that object as a child and raises its mass, scale, points and
 * power. When the player hits it with more power, it drops its children, plays a blast, and stays
 * frozen and blinking for about six seconds before moving again.
 */
using UnityEngine;
using System.Collections;


using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Ball;

public class SimpleAi : MonoBehaviour {

	bool isreached = false;
	public float speed = 0;
	Vector3 move;
	public Transform target;
	float ballpower;
	Rigidbody m_Rigidbody;
	public Text playerpointsText;
	public Text AiballPower;
	float PlayerPoints;
	public GameObject parentObj;
	public GameObject SmallObjects;
	bool inActive = false;
	public GameObject BlastParticles;

	/// <summary>
	/// Filled once in Start; only absorbed objects are ever removed from Flowers.
	/// </summary>
	List<GameObject> Flowers = new List<GameObject>();
	List<GameObject> AllObjects = new List<GameObject>();
	Transform oldTarget;
	bool find = false;
	bool blinking = true;

	void Start () {
		inActive = false;
		int count = SmallObjects.transform.childCount;
		for(var i = 0 ; i < count; i ++){
			Flowers.Add(SmallObjects.transform.GetChild(i).gameObject);
		}

		int totalCount = parentObj.transform.childCount;
		for(var i = 0 ; i < totalCount; i ++){
			AllObjects.Add(parentObj.transform.GetChild(i).gameObject);
		}
		isreached = false;
		ballpower = 1;
		m_Rigidbody = GetComponent<Rigidbody> ();
		target = GetClosestEnemy (Flowers);
		oldTarget = target;
		if (target == oldTarget) {
			target = GetClosestEnemy (Flowers);		
		}
		find = false;
	}
		

	void FixedUpdate(){

		// DestroyFun untags absorbed objects, so this drops them as targets and the else branch
		// searches again.
		if (target != null && target.gameObject.tag != "Untagged") {
			Vector3 newpos = (target.transform.position - transform.position).normalized;
			// Setting velocity directly gives a constant speed toward the target, whatever the
			// mass.
			m_Rigidbody.velocity = newpos * speed;
		}
		else{
			if (!find) {
				target = GetClosestEnemy (Flowers);
				// When neither list has a tagged object the target stays null and is searched
				// again next step.
				if (target == null) {
					target = GetClosestEnemy (AllObjects);				
				}
				find = true;
			}
			else{
				target = GetClosestEnemy (Flowers);
				if (target == null) {
					target = GetClosestEnemy (AllObjects);				
				}
			}
		}

	}

	Transform GetClosestEnemy (List<GameObject> enemies)
	{
		Transform bestTarget = null;
		float closestDistanceSqr = Mathf.Infinity;
		Vector3 currentPosition = transform.position;
		// Squared distances avoid square roots; untagged objects are skipped, and on a tie the
		// earlier list entry is kept.
		foreach(GameObject potentialTarget in enemies)
		{
			if (potentialTarget.gameObject != null) {
				Vector3 directionToTarget = potentialTarget.transform.position - currentPosition;
				float dSqrToTarget = directionToTarget.sqrMagnitude;
				if (dSqrToTarget < closestDistanceSqr && potentialTarget.gameObject.tag != "Untagged") {
					closestDistanceSqr = dSqrToTarget;
					bestTarget = potentialTarget.transform;
					find = false;
				}
			}
		}

		return bestTarget;
	}

	void DestroyFun(GameObject g, float scaleVal){
		// Shows the power from before the caller adds its increment.
		AiballPower.text = string.Empty + ballpower;
		Flowers.Remove (g.gameObject);
		m_Rigidbody.mass = m_Rigidbody.mass + scaleVal;
		// Removing the Rigidbody here and disabling the collider below lets the object ride along
		// as a child without physics.
		Destroy (g.GetComponent<Rigidbody> ());
		if (g.gameObject.tag == "small_buildings" || g.gameObject.tag == "medium_building" || g.gameObject.tag == "large_buildings")
		{
			// Example: a small building taken with 0.14 adds 10.14 points; a flower taken with
			// 0.06 adds 1.06.
			PlayerPoints = PlayerPoints + scaleVal + 10;
			playerpointsText.text = string.Empty + PlayerPoints;	
		}
		else{
			PlayerPoints = PlayerPoints + scaleVal+1;
			playerpointsText.text = "+ " + PlayerPoints;
		}
		g.gameObject.tag = "Untagged";
		g.gameObject.GetComponent<Collider> ().enabled = false;
		g.transform.parent = null;
		transform.localScale = new Vector3(transform.localScale.x+scaleVal,transform.localScale.y+scaleVal, transform.localScale.z+scaleVal);
		// SetParent keeps the world position, so the object stays where it was hit and then moves
		// with the ball.
		g.transform.SetParent (transform);
	}

	void DestroyBall()
	{
		int childCount = Ball.SelectedBall.transform.childCount;
		Debug.LogError ("Caught : " + childCount);
		for (int i = 0; i < childCount; i++) 
		{
			Ball.SelectedBall.transform.GetChild (i).gameObject.AddComponent<Rigidbody> ();
			Ball.SelectedBall.transform.GetChild (i).gameObject.GetComponent<Collider> ().enabled = true;
			Ball.SelectedBall.transform.GetChild (i).transform.parent = null;
		}
	}

	void DestroyAiBall()
	{
		int childCount = transform.childCount;
		print ("Total Childs : " + childCount);
		GameObject exp = Instantiate(BlastParticles, transform.position ,Quaternion.identity);
		blinking = true;
		StartCoroutine (ReLife (exp));
		// Blink runs until ReLife clears blinking six seconds later; blinking is set true first so
		// that a repeat hit starts a new cycle.
		StartCoroutine (Blink ());

		if (childCount > 0) {
			for (int i = 0; i < childCount; i++) {
				print ("i :" + i);
				// Destroy is deferred to the end of the frame, so index i still matches the
				// original children.
				Destroy (transform.GetChild (i).gameObject);		
			}
		}
	}

	IEnumerator Blink()
	{
		MeshRenderer myRend = GetComponent<MeshRenderer>();
		bool myState = true;
		while (blinking)
		{
			myState = !myState;
			myRend.enabled = myState;

			yield return new WaitForSeconds(0.25f);
		}
		myRend.enabled = true;
	}

	IEnumerator ReLife(GameObject blastparti)
	{
		inActive = true;
		// Disabling stops FixedUpdate but not this coroutine; inActive is what blocks
		// OnCollisionEnter, since Unity still sends collision messages to disabled behaviours.
		enabled = false;
		speed = 0;
		yield return new WaitForSeconds (1f);

		Destroy (blastparti.gameObject);
		yield return new WaitForSeconds (5f);

		blinking = false;
		speed = 2;
		enabled = true;
		inActive = false;
	}



	void OnCollisionEnter(Collision other)
	{
		if (!inActive) {
			if (other.gameObject.tag == "Player") 
			{
				// Only a player collision with Ball.ballpower above this ball's power knocks it
				// out.
				if (Ball.ballpower > ballpower) {
					DestroyAiBall ();
				}


			}

			// Each block tests different tags, so one collision absorbs at most one object; power
			// starts at 1, so GiveWay needs two flowers (1.14) first.
			if (other.gameObject.tag == "Flower" || other.gameObject.tag == "Trashbin") {
				DestroyFun (other.gameObject, 0.06f);
				ballpower = ballpower + 0.07f;
				target = GetClosestEnemy (Flowers);
			}

			if ((ballpower>=1.1f && other.gameObject.tag == "GiveWay") ) {

				DestroyFun (other.gameObject, 0.06f);
				ballpower = ballpower + 0.07f;
				target = GetClosestEnemy (AllObjects);
			}


			if((ballpower>=1.2f && other.gameObject.tag == "LightPole")){
				DestroyFun (other.gameObject, 0.06f);
				ballpower = ballpower + 0.07f;

				target = GetClosestEnemy (AllObjects);
			}

			if (ballpower >= 2f) {
				if (other.gameObject.tag == "PicnicTable" || other.gameObject.tag == "ParkBench" || other.gameObject.tag == "Street_Divider") {
					DestroyFun (other.gameObject, 0.05f);
					ballpower = ballpower + 0.08f;
					target = GetClosestEnemy (AllObjects);
				}
			}

			if (ballpower >= 2.3f) {
					// The target is picked before DestroyFun untags this object, so it can be
					// picked; FixedUpdate then replaces it on the next step.
					if (other.gameObject.tag == "car" || other.gameObject.tag == "Tree") {
						target = GetClosestEnemy (AllObjects);
						DestroyFun (other.gameObject, 0.1f);
						ballpower = ballpower + 0.04f;
					}
			}

			if (ballpower >= 2.2f && other.gameObject.tag == "Fence") {
				target = GetClosestEnemy (AllObjects);
				DestroyFun (other.gameObject, 0.05f);
				ballpower = ballpower + 0.04f;
			}

			if (ballpower >= 8f && other.gameObject.tag == "small_buildings") {
				target = GetClosestEnemy (AllObjects);
				DestroyFun (other.gameObject, 0.14f);
				ballpower = ballpower + 0.08f;
			}

			if (other.gameObject.tag == "medium_building" && ballpower >= 11f) {
				target = GetClosestEnemy (AllObjects);
				DestroyFun (other.gameObject, 0.16f);
				ballpower = ballpower + 0.07f;
			}

			if (ballpower >= 20f && other.gameObject.tag == "large_buildings") {
				target = GetClosestEnemy (AllObjects);
				DestroyFun (other.gameObject, 0.13f);
				ballpower = ballpower + 0.07f;
			}
		}

	}




	}
