/*
 * Runs a computer-controlled ball that heads for the nearest tagged pickup, swallows it and gets
 * bigger and heavier. Start copies the children of SmallObjects and parentObj into the Flowers and
 * AllObjects lists. Each physics step FixedUpdate pushes the ball at target; when the target is
 * absent or untagged it calls GetClosestEnemy, using Flowers first and AllObjects after.
 * OnCollisionEnter resolves contact with the player by power and sends pickups to DestroyFun once
 * ballpower passes their tag's threshold. Being beaten starts ReLife and Blink, which halt the
 * ball and make it ignore hits for six seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Ball;
public class SimpleAi3 : MonoBehaviour 
{
    private bool isreached;
    public float speed;
    private Vector3 move;
    public Transform target;
    /// <summary>
    /// Begins at 1, increases per pickup, unlocks cars and buildings at fixed values and is weighed
    /// against Ball.ballpower in fights.
    /// </summary>
    private float ballpower;
    private Rigidbody m_Rigidbody;
    public Text playerpointsText;
    public Text AiballPower;
    /// <summary>
    /// Accumulated as a float; only the truncated integer reaches the label and AiScore3.
    /// </summary>
    private float PlayerPoints;
    /// <summary>
    /// Static, so every SimpleAi3 shares it; Start zeroes it.
    /// </summary>
    public static float AiScore3;
    public GameObject parentObj;
    public GameObject SmallObjects;
    /// <summary>
    /// True during ReLife; every collision is ignored while it holds.
    /// </summary>
    private bool inActive;
    public GameObject BlastParticles;
    private Transform oldTarget;
    /// <summary>
    /// Selects which of FixedUpdate's two search branches runs; GetClosestEnemy resets it to false
    /// whenever it finds a candidate.
    /// </summary>
    private bool find;
    public Text killText;
    private List<GameObject> Flowers = new List<GameObject>();
    private List<GameObject> AllObjects = new List<GameObject>();
    /// <summary>
    /// Keeps Blink looping until ReLife clears it.
    /// </summary>
    private  bool blinking = true;

    // Use this for initialization
    void Start()
    {
        AiScore3 = PlayerPoints = 0;
        inActive = false;

        int childs = SmallObjects.transform.childCount;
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
        // DestroyFun retags consumed pickups "Untagged", so this also abandons a target that has
        // already been absorbed.
        if (target != null && target.gameObject.tag != "Untagged")
        {

            Vector3 targetDirection = (target.transform.position - transform.position).normalized;
            // Overwriting velocity every physics step discards the engine's own result, so the
            // ball goes straight at the target; while speed is 0 in ReLife it does not move.
            m_Rigidbody.velocity = targetDirection * speed;
            transform.LookAt(target, Vector3.up);
        }
        else if (find == false)
        {
            target = GetClosestEnemy(Flowers);
            if(target == null)
            {
                // Falls back to cars and buildings once flowers run out; null here is searched
                // again next step.
                target = GetClosestEnemy(AllObjects);
            }
            // Written after GetClosestEnemy may have set it false, so the next step without a
            // target goes to the else branch, which performs the same lookup.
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
    /// Scans the list for the closest entry not tagged "Untagged" and returns null when the list is
    /// empty or every entry is untagged. Squared lengths give the same ordering as distances: 3 and
    /// 4 units become 9 and 16, and the first is kept. On equal distances the earlier entry wins.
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
    /// Scoring gives scaleVal + 10 for a building tag and scaleVal + 1 otherwise, so a flower earns
    /// 1.08 and a large building 10.13. Ten flowers add up to 10.8, which displays as 10 after
    /// truncation.
    /// </summary>
    void DestroyFun(GameObject g, float scaleVal)
    {
        // Set before the caller raises ballpower, so the label is one pickup behind.
        AiballPower.text = string.Empty + ballpower;
        // A no-op for cars and buildings, which are never in Flowers.
        Flowers.Remove(g.gameObject);
        m_Rigidbody.mass += scaleVal;
        Destroy(g.GetComponent<Rigidbody>());
        if (g.gameObject.tag != null && (g.gameObject.tag == "small_buildings" || g.gameObject.tag == "medium_building" || g.gameObject.tag == "large_buildings"))
        {
            PlayerPoints = PlayerPoints + scaleVal + 10;
            playerpointsText.text = string.Empty + (int)PlayerPoints;
            AiScore3 = (int)PlayerPoints;
        }
        else
        {
            PlayerPoints = PlayerPoints + scaleVal + 1;
            playerpointsText.text = string.Empty + (int)PlayerPoints;
            AiScore3 = (int)PlayerPoints;
        }
        // Once untagged, g is passed over by GetClosestEnemy and FixedUpdate even though
        // AllObjects still holds it.
        g.gameObject.tag = "Untagged";
        g.gameObject.GetComponent<Collider>().enabled = false;
        g.transform.parent = null;
        // Each axis gains scaleVal, the same amount just added to the mass.
        transform.localScale = new Vector3(transform.localScale.x + scaleVal, transform.localScale.y + scaleVal, transform.localScale.z + scaleVal);
        g.SetActive(false);
    }
    /// <summary>
    /// Gives children of Ball.SelectedBall a Rigidbody, switches their colliders back on and
    /// unparents them, reversing DestroyFun's treatment of a pickup.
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
    /// Creates the blast effect at the ball; blinking is set before Blink starts so Blink keeps
    /// flashing until ReLife stops it.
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
    /// Switches the renderer every 0.25 s, about 24 times in six seconds, and finally enables it so
    /// the ball cannot stay invisible.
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
    /// Freezing and immunity begin at once; the blast is removed after 1 s and normal play resumes
    /// 6 s after the start. Speed is restored to 6 regardless of its previous value.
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
    /// Separate calls keep separate timers, so text set within 1 s of an earlier message is cleared
    /// by the earlier timer.
    /// </summary>
    IEnumerator hidekillText()
    {
        yield return new WaitForSeconds(1f);
        killText.text = string.Empty;
    }
    /// <summary>
    /// A collider's tag is a single string, so at most one branch below applies; a pickup below its
    /// threshold is just collided with.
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
                    FindObjectOfType<GamePlayScript>().ResetPos3();
                    killText.text = "You just kill " + GamePlayScript.thirdname;
                    StartCoroutine(hidekillText());
                }
                else
                {
                    killText.text = "You are killed by " + GamePlayScript.thirdname;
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
            // Power grows from 1 by 0.07 per flower, so cars unlock after 19 flowers, at 2.33.
            if (ballpower >= 2.3f && other.gameObject.tag == "car")
            {
                DestroyFun(other.gameObject, 0.1f);
                ballpower += 0.04f;
                // AllObjects may yield a building that the ball cannot absorb yet.
                target = GetClosestEnemy(AllObjects);
            }
            if (ballpower >= 8f && other.gameObject.tag == "small_buildings")
            {
                // This search happens while the building is still tagged, so it can return the
                // same building; FixedUpdate drops it once it is untagged and searches again.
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
