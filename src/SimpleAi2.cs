/*
 * Controls a computer-driven ball that chases the nearest tagged pickup, absorbs it and grows in
 * size and mass. Start builds the Flowers and AllObjects lists from the children of SmallObjects
 * and parentObj. FixedUpdate moves the ball toward target and, once that target is missing or
 * untagged, has GetClosestEnemy pick a new one, trying Flowers first. OnCollisionEnter settles
 * fights with the player by comparing power, and it passes pickups to DestroyFun when ballpower
 * reaches the threshold for their tag. A lost fight runs ReLife and Blink, which stop the ball and
 * make it ignore collisions for six seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Ball;
public class SimpleAi2 : MonoBehaviour 
{
    private bool isreached;
    public float speed;
    private Vector3 move;
    public Transform target;
    /// <summary>
    /// Starts at 1 and rises with every pickup; it gates cars and buildings and decides fights
    /// against Ball.ballpower.
    /// </summary>
    private float ballpower;
    private Rigidbody m_Rigidbody;
    public Text playerpointsText;
    public Text AiballPower;
    /// <summary>
    /// Float total; the label and Aiscore2 get only its truncated integer part.
    /// </summary>
    private float PlayerPoints;
    /// <summary>
    /// Static and shared by every SimpleAi2; Start sets it back to 0.
    /// </summary>
    public static float Aiscore2;
    public GameObject parentObj;
    public GameObject SmallObjects;
    /// <summary>
    /// Set for the whole of ReLife; OnCollisionEnter does nothing while it is true.
    /// </summary>
    private bool inActive;
    public GameObject BlastParticles;
    private Transform oldTarget;
    /// <summary>
    /// Only chooses between FixedUpdate's two search branches; GetClosestEnemy clears it on every
    /// successful pick.
    /// </summary>
    private bool find;
    public Text killText;
    private List<GameObject> Flowers = new List<GameObject>();
    private List<GameObject> AllObjects = new List<GameObject>();
    /// <summary>
    /// Loop condition for Blink; ReLife sets it false to stop the flashing.
    /// </summary>
    private bool blinking = true;

    // Use this for initialization
    void Start()
    {
        PlayerPoints = Aiscore2 = 0;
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
        // An absorbed pickup is retagged "Untagged" by DestroyFun, so this test also drops a
        // target that has already been eaten.
        if (target != null && target.gameObject.tag != "Untagged")
        {

            Vector3 targetDirection = (target.transform.position - transform.position).normalized;
            // Setting velocity outright each physics step overrides the engine's own result, so
            // the ball travels in a straight line toward the target; a speed of 0 during ReLife
            // keeps it still.
            m_Rigidbody.velocity = targetDirection * speed;
            transform.LookAt(target, Vector3.up);
        }
        else if (find == false)
        {
            target = GetClosestEnemy(Flowers);
            if (target == null)
            {
                // Cars and buildings are searched only after every flower is gone; a null here
                // is searched again next step.
                target = GetClosestEnemy(AllObjects);
            }
            // This overrides any false that GetClosestEnemy just wrote, so the next step without a
            // target uses the else branch, which runs the same search.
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
    /// Returns the nearest list entry whose tag is not "Untagged", or null if the list is empty or
    /// fully untagged. It compares squared lengths, which keeps the order without a square root: at
    /// 3 and 4 units it compares 9 with 16 and keeps the first. Ties keep the earlier entry.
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
    /// A building tag scores scaleVal + 10 and anything else scaleVal + 1. A flower is worth 1.08
    /// and a medium building 10.16. Truncation means ten flowers, 10.8 in total, display as 10.
    /// </summary>
    void DestroyFun(GameObject g, float scaleVal)
    {
        // Shown before the caller adds this pickup's power, so the label trails ballpower by one
        // pickup.
        AiballPower.text = string.Empty + ballpower;
        // Does nothing for cars and buildings, which only AllObjects holds.
        Flowers.Remove(g.gameObject);
        m_Rigidbody.mass += scaleVal;
        Destroy(g.GetComponent<Rigidbody>());
        if (g.gameObject.tag != null && (g.gameObject.tag == "small_buildings" || g.gameObject.tag == "medium_building" || g.gameObject.tag == "large_buildings"))
        {
            PlayerPoints = PlayerPoints + scaleVal + 10;
            playerpointsText.text = string.Empty + (int)PlayerPoints;
            Aiscore2 = (int)PlayerPoints;
        }
        else
        {
            PlayerPoints = PlayerPoints + scaleVal + 1;
            playerpointsText.text = string.Empty + (int)PlayerPoints;
            Aiscore2 = (int)PlayerPoints;
        }
        // From here on GetClosestEnemy and FixedUpdate ignore g, though it remains in AllObjects.
        g.gameObject.tag = "Untagged";
        g.gameObject.GetComponent<Collider>().enabled = false;
        g.transform.parent = null;
        // Grows uniformly by scaleVal, the same amount added to the mass.
        transform.localScale = new Vector3(transform.localScale.x + scaleVal, transform.localScale.y + scaleVal, transform.localScale.z + scaleVal);
        g.SetActive(false);
    }
    /// <summary>
    /// Adds a Rigidbody, re-enables the collider and detaches children of Ball.SelectedBall,
    /// undoing what DestroyFun does to a pickup.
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
   /// Spawns the blast at the ball's position; blinking is set before Blink starts so its loop
   /// keeps running until ReLife ends it.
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
    /// Flips visibility every 0.25 s, roughly 24 times over the six seconds, then turns the
    /// renderer back on so the ball is never left hidden.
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
    /// The ball stops and becomes immune straight away; the blast is destroyed after 1 s and the
    /// ball recovers after 6 s in total. Speed is set to 6, whatever it was before.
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
    /// Each call has its own timer, so a message written within 1 s of an earlier one is wiped when
    /// the earlier timer fires.
    /// </summary>
    IEnumerator hidekillText()
    {
        yield return new WaitForSeconds(1f);
        killText.text = string.Empty;
    }
    /// <summary>
    /// Because a tag is one string, no more than one of the branches below fires per collision;
    /// pickups under their threshold are just pushed against.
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
                    FindObjectOfType<GamePlayScript>().ResetPos2();
                    killText.text = "You just kill " + GamePlayScript.secondname;
                    StartCoroutine(hidekillText());
                }
                else
                {
                    killText.text = "You are killed by " + GamePlayScript.secondname;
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
            // From power 1 at 0.07 per flower, 19 flowers give 2.33, the first value that passes
            // this check.
            if (ballpower >= 2.3f && other.gameObject.tag == "car")
            {
                DestroyFun(other.gameObject, 0.1f);
                ballpower += 0.04f;
                // This search covers AllObjects, so it can pick a building still above the ball's
                // power.
                target = GetClosestEnemy(AllObjects);
            }
            if (ballpower >= 8f && other.gameObject.tag == "small_buildings")
            {
                // The lookup happens before DestroyFun untags this building, so it can return that
                // building; FixedUpdate then discards it and searches again.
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
