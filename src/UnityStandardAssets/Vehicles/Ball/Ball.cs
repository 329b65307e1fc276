/*
 * Runs the roll-and-absorb game on the ball. Awake shows the model picked by the saved "Ball"
 * index, and Update counts down the match clock while GamePlayScript reports the game started,
 * calling GameOver once time runs out. OnCollisionEnter absorbs tagged objects whose power
 * threshold the ball has reached. Each absorption goes through DestroyFun, which adds mass and
 * points, shows a floating score through the showText coroutine, hides the object, grows the
 * selected ball and moves pivotTrans. The static ballpower, SelectedBall and totalPlayerPoints
 * fields are shared by every Ball instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.Vehicles.Ball
{
    public class Ball : MonoBehaviour
    {
        private Rigidbody m_Rigidbody;
        public Transform pivotTrans;
        public static float ballpower;
       public float speed;
      public  Text playerpointsText, powerText;
        float PlayerPoints;
        public static int totalPlayerPoints;
        public GameObject[] Balls;
        public static GameObject SelectedBall;
       public Camera mainCam;
        public float totalTime;
        public Text timeText;
        public GameObject direction;
        public GameObject UpdateText,parentOfText,emptyObj;
        bool isGround;

        #region rottation
        private Transform cam; // A reference to the main camera in the scenes transform
        private Vector3 camForward; // The current forward direction of the camera
        private Vector3 moveDirection = Vector3.zero;
       
       
        Vector3 screenPos;
        Vector2 onScreenPos;

        private float max;
        


        private Vector2 touchOrigin = -Vector2.one;	//Used to store location of screen touch origin for mobile controls.
        private RectTransform arrowRect;
      
        private Vector3 move;
       
        int horizontal;
        int vertical;
        #endregion


        /// <summary>
        /// The time is truncated to whole seconds, then split into minutes and zero-padded seconds;
        /// for example 125.7 becomes 125, giving "2 : 05".
        /// </summary>
        private string ToMinuteSeconds(float time)
        {
            int minute = (int)time / 60;
            int seconds = (int)time % 60;
            if (seconds < 10)
                return minute + " : 0" + seconds;
            else
                return minute + " : " + seconds;
        }

        void Awake()
        {
        
            // The saved value is one-based, so 1 selects Balls[0]; a stored 0, or a value above
            // the array length, gives an index outside Balls and throws here.
            int ball = PlayerPrefs.GetInt("Ball");
            ball = ball - 1;
            SelectedBall = Balls[ball];
            SelectedBall.SetActive(true);
            isGround = false;
            if (Camera.main != null)
            {
             cam = Camera.main.transform;

            }
        }

        // Use this for initialization
        void Start()
        {
           
            m_Rigidbody = GetComponent<Rigidbody>();
           
            ballpower = 1;
            PlayerPoints = totalPlayerPoints = 0;
        }

        // Update is called once per frame
        void Update()
        {

            // The clock only runs after the game has started. The second check also tests
            // isGameComplete, so GameOver is called once even though totalTime stays at or below
            // zero on later frames.
            if (totalTime > 0 && GamePlayScript.isGameStart == true)
            {
                totalTime -= Time.deltaTime;
                timeText.text = string.Empty + ToMinuteSeconds(totalTime);
            }
            if (totalTime <= 0 && GamePlayScript.isGameComplete == false) {
                GamePlayScript.isGameComplete = true;
                FindObjectOfType<GamePlayScript>().GameOver();
            }
           
          
        }

        private void Destrrrr()
        {
        }

        /// <summary>
        /// Shows the gained score on a copy of UpdateText placed under parentOfText for one second,
        /// then destroys that copy.
        /// </summary>
        IEnumerator showText(float score)
        {
            GameObject temp = Instantiate(UpdateText, parentOfText.transform);
            temp.transform.SetParent(parentOfText.transform);
            temp.GetComponent<Text>().text = "+ " + score;
            yield return new WaitForSeconds(1);
            Destroy(temp);
        }

        /// <summary>
        /// scaleVal is added to the mass and to each scale axis, and it is also the base of the
        /// score: buildings earn scaleVal + 10 and anything else scaleVal + 1, so a small object at
        /// 0.1 earns 1.1 points. The score is kept as a float and shown truncated to an int.
        /// </summary>
        void DestroyFun(GameObject g,float scaleVal)
        {
          
            powerText.text = string.Empty + ballpower;
            m_Rigidbody.mass += scaleVal;
            Destroy(g.GetComponent<Rigidbody>());
            if (g.gameObject.tag == "small_buildings" || g.gameObject.tag == "medium_building" || g.gameObject.tag == "large_buildings")
            {
                StartCoroutine(showText(scaleVal+10));
                PlayerPoints += (scaleVal + 10);

                playerpointsText.text = string.Empty + ((int)PlayerPoints);
               
                totalPlayerPoints = ((int)PlayerPoints);
            }

            else
            {
                PlayerPoints += (scaleVal + 1);

                playerpointsText.text = string.Empty + ((int)PlayerPoints);
                totalPlayerPoints = ((int)PlayerPoints);
                StartCoroutine(showText(scaleVal + 1));
            }
            // Clearing the tag and disabling the collider keep the object from matching any tag
            // check again before it is hidden.
            g.gameObject.tag = "Untagged";
            g.gameObject.GetComponent<Collider>().enabled = false;
            g.transform.parent = null;
            g.SetActive(false);
           
            SelectedBall.transform.localScale = new Vector3(SelectedBall.transform.localScale.x + scaleVal, SelectedBall.transform.localScale.y + scaleVal, SelectedBall.transform.localScale.z + scaleVal);
            // Raises pivotTrans by scaleVal + 0.1 and moves it back along world z by scaleVal +
            // 0.05, so an absorption at 0.1 lifts it 0.2 and pulls it back 0.15 as the ball grows.
            pivotTrans.transform.position = new Vector3(pivotTrans.transform.position.x, pivotTrans.transform.position.y + (scaleVal+0.1f), pivotTrans.transform.position.z - (scaleVal+0.05f));
        }

        void OnCollisionEnter(Collision other)
        {
            // Every tag except smallobjects needs a minimum ballpower, and each absorption raises
            // it. Starting from 1, five small objects bring it to 1.35, which unlocks item2. The
            // checks are separate ifs, but a hit can only match the block for its own tag.
            if (other.gameObject.tag == "smallobjects")
            {
                DestroyFun(other.gameObject, 0.1f);
                ballpower = ballpower + 0.07f;

            }

             if (ballpower >= 1.3f && other.gameObject.tag == "item2" )
            {

                DestroyFun(other.gameObject, 0.12f);
                ballpower = ballpower + 0.08f;
            }
            if (ballpower >= 2.3f &&  other.gameObject.tag == "car")
            {

                DestroyFun(other.gameObject, 0.1f);
                ballpower = ballpower + 0.04f;
            }
            if (ballpower >= 8 && other.gameObject.tag == "small_buildings")
            {
                DestroyFun(other.gameObject, 0.17f);
                ballpower = ballpower + 0.08f;
            }
            if (ballpower >= 15 && other.gameObject.tag == "medium_building")
            {
                DestroyFun(other.gameObject, 0.17f);
                ballpower = ballpower + 0.07f;
            }
            if (ballpower >= 25 && other.gameObject.tag == "large_buildings")
            {
                DestroyFun(other.gameObject, 0.13f);
                ballpower = ballpower + 0.07f;
            }


        }
    }
}
