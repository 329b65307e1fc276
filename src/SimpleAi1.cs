/*
 * Drives one computer-controlled ball that rolls toward the nearest tagged pickup, absorbs it and
 * grows. Start gathers the children of SmallObjects and parentObj into the Flowers and AllObjects
 * lists. FixedUpdate steers toward target, and when the target is gone or untagged it asks
 * GetClosestEnemy for a new one, preferring Flowers. OnCollisionEnter either compares power with
 * the player's ball or, once ballpower meets that tag's threshold, passes the pickup to
 * DestroyFun. Losing to the player starts ReLife and Blink, which freeze the ball and make it
 * ignore collisions for six seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Ball;
public class SimpleAi1 : MonoBehaviour 
{
    private bool isreached;
    public float speed;
    private Vector3 move;
    public Transform target;
    /// <summary>
    /// Compared with Ball.ballpower when the player is hit, and checked against each tag's
    /// threshold; it starts at 1 and grows with every pickup.
    /// </summary>
    private float ballpower;
    private Rigidbody m_Rigidbody;
    public Text playerpointsText;
    public Text AiballPower;
    /// <summary>
    /// Running float total; only its truncated int is displayed and copied to AiScore1.
    /// </summary>
    private float PlayerPoints;
    /// <summary>
    /// Static, so it is shared by every SimpleAi1 in the scene, and each Start resets it to 0.
    /// </summary>
    public static float AiScore1;
    public GameObject parentObj;
    public GameObject SmallObjects;
    /// <summary>
    /// True while ReLife runs; OnCollisionEnter then ignores every hit.
    /// </summary>
    private bool inActive;
    public GameObject BlastParticles;
    private Transform oldTarget;
    /// <summary>
    /// Only decides which of FixedUpdate's two search branches runs; GetClosestEnemy sets it to
    /// false whenever it finds a candidate.
    /// </summary>
    private bool find;
    public Text killText;
    private List<GameObject> Flowers = new List<GameObject>();
    private List<GameObject> AllObjects = new List<GameObject>();
    /// <summary>
    /// Keeps Blink's loop running; ReLife clears it to end the flashing.
    /// </summary>
    private bool blinking = true;

    // Use this for initialization
    void Start()
    {
        PlayerPoints = AiScore1 = 0;
        inActive = false;
        int childs = SmallObjects.transform.childCount;
        Debug.LogWarning("Childs : " + childs);
        for (int i = 0; i < childs; i++)
        {
            Flowers.Add(SmallObjects.transform.GetChild(i).gameObject);
        }

        int totalCount = parentObj.transform.childCount;
        for (int i = 0; i < totalCount; i++)
        {
            AllObjects.Add(parentObj.transform.GetChild(i).gameObject);
        }

        isreached = false;

        ballpower = 1;
        m_Rigidbody = GetComponent<Rigidbody>();
        // Null if no child of SmallObjects is tagged; FixedUpdate then searches again.
        target = GetClosestEnemy(Flowers);
        oldTarget = target;
        if (target == oldTarget)
        {
            target = GetClosestEnemy(Flowers);
        }
        find = false;
    }

    void FixedUpdate()
    {
        // DestroyFun retags absorbed pickups "Untagged", so this test also drops a target that has
        // already been absorbed.
        if (target != null && target.gameObject.tag != "Untagged")
        {

            Vector3 targetDirection = (target.transform.position - transform.position).normalized;
            // Velocity is assigned outright every physics step, replacing what the engine
            // computed, so the ball moves straight toward the target at speed; while ReLife holds
            // speed at 0 it stands still.
            m_Rigidbody.velocity = targetDirection * speed;
            transform.LookAt(target, Vector3.up);}
        else if (find == false)
        {
            target = GetClosestEnemy(Flowers);
            if (target == null)
            {
                // Falls back to the cars and buildings only once no flower is left; a null result
                // here is searched again on the next step.
                target = GetClosestEnemy(AllObjects);
            }
            // GetClosestEnemy may have just cleared find, but this line sets it afterwards, so the
            // next step without a target takes the else branch, which runs the same lookup.
            find = true;
        }
        else
        {
            target = GetClosestEnemy(Flowers);
            if (target == null)
            {
                target = GetClosestEnemy(AllObjects);
            }
        }

        
    }

    /// <summary>
    /// Linear scan that returns the nearest entry not tagged "Untagged", or null for an empty list
    /// or when every entry is untagged. Squared distances keep the order without a square root: at
    /// distances 3 and 4 it compares 9 and 16 and keeps the first. On a tie the earlier entry
    /// stays.
    /// </summary>
    Transform GetClosestEnemy(List<GameObject> enemies)
    {
        Transform bestTarget = null;
        float closestDistanceSqr = Mathf.Infinity;
        Vector3 currentPosition = transform.position;
        foreach (GameObject potentialTarget in enemies)
        {
            if (potentialTarget.gameObject != null)
            {
                Vector3 directionToTarget = potentialTarget.transform.position - currentPosition;
                float dSqrToTarget = directionToTarget.sqrMagnitude;
                if (dSqrToTarget < closestDistanceSqr && potentialTarget.gameObject.tag != "Untagged")
                {
                    closestDistanceSqr = dSqrToTarget;
                    bestTarget = potentialTarget.transform;
                    find = false;
                }
            }
           
        }
        return bestTarget;
    }
    /// <summary>
    /// Points are scaleVal plus 10 for the three building tags and scaleVal plus 1 for anything
    /// else. A flower therefore adds 1.08 and a small building 10.14. The display truncates, so ten
    /// flowers total 10.8 and show 10.
    /// </summary>
    void DestroyFun(GameObject g, float scaleVal)
    {
        // Written before the caller adds this pickup's power, so the text lags one pickup behind
        // ballpower.
        AiballPower.text = string.Empty + ballpower;
        // Has no effect for cars and buildings, which are not in Flowers.
        Flowers.Remove(g.gameObject);
        m_Rigidbody.mass += scaleVal;
        Destroy(g.GetComponent<Rigidbody>());
        if (g.gameObject.tag != null && (g.gameObject.tag == "small_buildings" || g.gameObject.tag == "medium_building" || g.gameObject.tag == "large_buildings"))
        {
            PlayerPoints = PlayerPoints + scaleVal + 10;
            playerpointsText.text = string.Empty + (int)PlayerPoints;
            AiScore1 = (int) PlayerPoints;
        }
        else
        {
            PlayerPoints = PlayerPoints + scaleVal + 1;
            playerpointsText.text = string.Empty + (int)PlayerPoints;
            AiScore1 = (int)PlayerPoints;
        }
        // Untagging makes GetClosestEnemy and FixedUpdate skip g from now on, even though it stays
        // in AllObjects.
        g.gameObject.tag = "Untagged";
        g.gameObject.GetComponent<Collider>().enabled = false;
        g.transform.parent = null;
        // Each axis grows by the same scaleVal that was added to the mass above.
        transform.localScale = new Vector3(transform.localScale.x + scaleVal, transform.localScale.y + scaleVal, transform.localScale.z + scaleVal);
        g.SetActive(false);
    }
    /// <summary>
    /// Turns children of Ball.SelectedBall back into loose physics objects by adding a Rigidbody,
    /// re-enabling the collider and detaching them, the reverse of what DestroyFun does to a
    /// pickup.
    /// </summary>
    void DestroyBall()
    {
        int childs = Ball.SelectedBall.transform.childCount;
        Debug.LogError("Caught : " + childs);
        for (int i = 0; i < childs; i++)
        {
            Ball.SelectedBall.transform.GetChild(i).gameObject.AddComponent<Rigidbody>();
            Ball.SelectedBall.transform.GetChild(i).gameObject.GetComponent<Collider>().enabled = true;
            Ball.SelectedBall.transform.GetChild(i).transform.parent = null;



        }
    }

    /// <summary>
    /// blinking is set before Blink starts, so Blink's loop runs until ReLife clears it.
    /// </summary>
    void DestroyAiBall()
    {
        int child = transform.childCount;
        print("Total Childs : " + child);
        
        GameObject blastparti = Instantiate(BlastParticles, transform.position, Quaternion.identity);
        blinking = true;
        StartCoroutine(ReLife(blastparti));
        StartCoroutine(Blink());
    }
    /// <summary>
    /// Toggles the renderer every 0.25 s, about 24 times over ReLife's six seconds. It then forces
    /// the renderer on, so the ball ends up visible whatever the last state was.
    /// </summary>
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

    /// <summary>
    /// The ball is frozen and ignores collisions at once; the blast is removed after 1 s and
    /// everything is restored after 6 s in all. Speed returns to 6, not to its earlier value.
    /// </summary>
    IEnumerator ReLife(GameObject blastparti)
    {
        inActive = true;
        speed = 0;
        yield return new WaitForSeconds(1);
        Destroy(blastparti.gameObject);
        yield return new WaitForSeconds(5);
        blinking = false;
        speed = 6.0f;
        inActive = false;
    }
    /// <summary>
    /// Each call schedules its own clear, so a message shown within 1.5 s of an earlier one is
    /// cleared when the earlier timer ends.
    /// </summary>
    IEnumerator hidekillText()
    {
        yield return new WaitForSeconds(1.5f);
        killText.text = string.Empty;
    }
    /// <summary>
    /// A tag is a single string, so at most one branch below matches a given collision; a pickup
    /// below its power threshold is simply bumped into.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (!inActive)
        {
            if (other.gameObject.tag == "Player")
            {
                // The comparison is strict, so on equal power the player loses.
                if (Ball.ballpower > ballpower)
                {
                    DestroyAiBall();
                    FindObjectOfType<GamePlayScript>().ResetPos1();
                    killText.text = "You just kill " + GamePlayScript.firstname;
                    StartCoroutine(hidekillText());
                }
                else
                {
                    killText.text = "You are killed by " + GamePlayScript.firstname;
                    StartCoroutine(hidekillText());
                    FindObjectOfType<GamePlayScript>().ResetPlayerPosition();
                }
            }
            if (other.gameObject.tag == "smallobjects" || other.gameObject.tag == "item2")
            {
                DestroyFun(other.gameObject, 0.08f);
                ballpower += 0.07f;
                target = GetClosestEnemy(Flowers);
            }
            // Starting at power 1 and gaining 0.07 per flower, the ball needs 19 flowers (1 + 19 ×
            // 0.07 = 2.33) before cars count.
            if (ballpower >= 2.3f && other.gameObject.tag == "car")
            {
                DestroyFun(other.gameObject, 0.1f);
                ballpower += 0.04f;
                // Searching AllObjects can return a building the ball is not yet strong enough to
                // absorb.
                target = GetClosestEnemy(AllObjects);
            }
            if (other.gameObject.tag == "small_buildings" && ballpower >= 8f)
            {
                // The search runs before DestroyFun untags this building, so it can return that
                // same building; FixedUpdate then sees the untagged target and searches again.
                target = GetClosestEnemy(AllObjects);
                DestroyFun(other.gameObject, 0.14f);
                ballpower += 0.08f;
            }
            if (other.gameObject.tag == "medium_building" && ballpower >= 11f)
            {
                target = GetClosestEnemy(AllObjects);
                DestroyFun(other.gameObject, 0.16f);
                ballpower += 0.07f;
            }
            if (other.gameObject.tag == "large_buildings" && ballpower >= 20f)
            {
                target = GetClosestEnemy(AllObjects); DestroyFun(other.gameObject, 0.13f);
                ballpower += 0.07f;

            }
        }
    }
}
