/*
 * Runs one match: on load it picks random AI names and a random spawn group, places the player and
 * four AI balls there, then counts down three seconds before enabling every controller. Pausing,
 * resuming, restarting and leaving all go through Time.timeScale, which the countdown coroutine
 * and the delayed Invoke calls depend on. Other scripts reach it through the static instance and
 * flags, and call ResetPlayerPosition and the ResetPos methods to put balls back at the chosen
 * spawn group.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Vehicles.Ball;
using UnityEngine.UI;

public class GamePlayScript : MonoBehaviour {


	/// <summary>
	/// Awake and resetball pick index 0 to 4, so at least five entries are needed, and each entry
	/// needs at least four children to serve as AI ball spawn points.
	/// </summary>
	public GameObject[] Positions;
	public GameObject Player;
	public GameObject Ball1;
	public GameObject Ball2;
	public GameObject Ball3;
	public GameObject Ball4;

	/// <summary>
	/// Holds a name index briefly in Awake, then the spawn group index that the ResetPos methods
	/// reuse for the rest of the match.
	/// </summary>
	int rand;
	public Text counterText;					// used to show counter 3,2,1 Before game start;
	public GameObject PlayButton;
	public GameObject PlayScreen;				// it is used to show a play screen
	public GameObject GameEndScreen;			// it is used to show when game end;
	/// <summary>
	/// Static fields outlive the scene, so Awake clears both flags on every load, restarts
	/// included.
	/// </summary>
	public static bool isGameStart;				// to check that game is start;
	public static bool isGameComplete;			// To notify that game is complete;
	public GameObject PausedDialouge;	      // After pressing esc Pausd screen is spawn;
	public Text PlayerNameText;					// used to show player name;
	public Text Ai1;							// used to show ai name;
	public Text Ai2;
	public Text Ai3;
	public Text Ai4;

	public Text Ai1Screen;						// used to show ai name after game end in screen;
	public Text Ai2Screen;
	public Text Ai3Screen;
	public Text Ai4Screen;

	public static string firstname;
	public static string secondname;
	public static string thirdname;
	public static string fourthname;

	public static GamePlayScript instance;
	public Button drop;
	/// <summary>
	/// The four picks in Awake are independent, so two AI balls can get the same name.
	/// </summary>
	string[] names = new string[20]{"Armani" , "Ivory" , "Jaylen" , "Jaylin", "Lashawn", "Berhane", "Businge", "Desta", "Imani", "Lishan", "Makena",
								"Dayo", "Efe", "Chike", "Chidi" , "Folami" , "Kayin" , "Udo" , "Ismat" , "john" };

	public GameObject BlastParticles;
	bool blinking = true;

	/// <summary>
	/// WaitForSeconds uses scaled time, so the countdown stalls while paused; after about three
	/// seconds it shows the play screen and starts play.
	/// </summary>
	IEnumerator Counter()
	{
		counterText.gameObject.SetActive(true);
		counterText.text = "3";
		yield return new WaitForSeconds(1f);
		counterText.text = "2";
		yield return new WaitForSeconds(1f);
		counterText.text = "1";
		yield return new WaitForSeconds(1f);
		counterText.gameObject.SetActive(false);

		PlayScreen.SetActive(true);
		StartGame();
	}

	public void ResetPlayerPosition()
	{
		DestroyBall();
		// The 0.2 second delay lets the blast spawn at the old position before the player is
		// moved.
		Invoke ("resetball", 0.2f);
	}

	void resetball()
	{
		// Local variable, so the field holding the AI spawn group is left unchanged and the player
		// may land in a different group.
		int rand = UnityEngine.Random.Range (0, 5);
		Player.transform.position = Positions [rand].transform.position;
	}

	IEnumerator Blink()
	{
		MeshRenderer myRend = Ball.SelectedBall.GetComponent<MeshRenderer>();
		bool myState = true;
		while (blinking)
		{
			myState = !myState;
			myRend.enabled = myState;

			yield return new WaitForSeconds(0.25f);
		}
	}

	public void HomeClicked()
	{
		Application.LoadLevel ("MainMenu");
		// Time.timeScale persists across scene loads, so it is restored here in case a pause set
		// it to 0.
		Time.timeScale = 1;
	}

	public void RestartClicked()
	{
		Application.LoadLevel (Application.loadedLevel);
		Time.timeScale = 1;
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			// A zero time scale freezes physics, WaitForSeconds and Invoke until ResumeClicked
			// sets it back to 1.
			Time.timeScale = 0;
			PausedDialouge.SetActive (true);
		}
	}

	public void ResumeClicked()
	{
		Time.timeScale = 1;
		PausedDialouge.SetActive (false);
	}

	void DestroyBall()
	{
		int childCount = Player.transform.GetChild (0).transform.childCount;
		GameObject exp = Instantiate(BlastParticles, Player.transform.position ,Quaternion.identity);
		blinking = true;
		StartCoroutine (ReLife (exp));

		if (childCount > 0) {
			for (int i = 0; i < childCount; i++) {
				print ("i :" + i);
				// Destroy takes effect at the end of the frame, so child indices stay valid for
				// the whole loop.
				Destroy (Player.transform.GetChild (0).transform.GetChild (i).gameObject);		
			}
		}

	}

	IEnumerator ReLife(GameObject blastparti)
	{

		yield return new WaitForSeconds (1f);
		Destroy (blastparti.gameObject);
		yield return new WaitForSeconds (5f);
	}

	void Awake()
	{

		instance = this;
		StartCoroutine (Counter ());
		Time.timeScale = 1;
		// GetInt returns 0 for a missing key, so sound stays off until the setting is stored as 1.
		if (PlayerPrefs.GetInt ("Music") == 1) {
			AudioListener.volume = 1;

		}
		else{
			AudioListener.volume = 0;
		}

		// GetString returns an empty string for a missing key; the default name is then saved so
		// later loads read it back.
		if (PlayerPrefs.GetString ("PlayerName") == string.Empty) {

			PlayerNameText.text = "Player";
			PlayerPrefs.SetString ("PlayerName" , "Player");
		}

		else{
			PlayerNameText.text = string.Empty + PlayerPrefs.GetString ("PlayerName");
		}
		isGameStart = isGameComplete = false;
		rand = UnityEngine.Random.Range (0, names.Length);
		Ai1.text = string.Empty +names[rand];
		Ai1Screen.text = string.Empty +names[rand];
		firstname = names [rand];

		int rand1 = UnityEngine.Random.Range (0, names.Length);
		Ai2.text = string.Empty +names[rand1];
		Ai2Screen.text = string.Empty +names[rand1];
		secondname = names [rand1];

		int rand2 = UnityEngine.Random.Range (0, names.Length);
		Ai3.text = string.Empty +names[rand2];
		Ai3Screen.text = string.Empty +names[rand2];
		thirdname = names [rand2];

		int rand3 = UnityEngine.Random.Range (0, names.Length);
		Ai4.text = string.Empty +names[rand3];
		Ai4Screen.text = string.Empty +names[rand3];
		fourthname = names [rand3];

		// The field now holds the spawn group: for example 3 puts the player at Positions[3] and
		// the AI balls at its children 0 to 3.
		rand = UnityEngine.Random.Range (0, 5);
		print ("Random : " + rand);
		Player.transform.position = Positions [rand].transform.position;

		Ball1.transform.position = Positions [rand].transform.GetChild (0).transform.position;
		Ball2.transform.position = Positions [rand].transform.GetChild (1).transform.position;
		Ball3.transform.position = Positions [rand].transform.GetChild (2).transform.position;
		Ball4.transform.position = Positions [rand].transform.GetChild (3).transform.position;
	}

	public void ResetPos1(){
	
		Ball1.transform.position = Positions [rand].transform.GetChild (0).transform.position;
	}

	public void ResetPos2(){
		
		Ball2.transform.position = Positions [rand].transform.GetChild (1).transform.position;

	}

	public void ResetPos3(){
		
		Ball3.transform.position = Positions [rand].transform.GetChild (2).transform.position;

	}

	public void ResetPos4(){
		
		Ball4.transform.position = Positions [rand].transform.GetChild (3).transform.position;

	}

	// Gaem End Actions;
	public void GameOver()
	{
		PlayScreen.SetActive (false);
		// Controllers are turned off before the AI balls are hidden; the end screen follows 0.5
		// seconds later in scaled time.
		Player.GetComponent<Ball> ().enabled = false;
		Ball1.GetComponent<SimpleAi1> ().enabled = false;
		Ball2.GetComponent<SimpleAi2> ().enabled = false;
		Ball3.GetComponent<SimpleAi3> ().enabled = false;
		Ball4.GetComponent<SimpleAi4> ().enabled = false;

		Ball1.SetActive (false);
		Ball2.SetActive (false);
		Ball3.SetActive (false);
		Ball4.SetActive (false);

		Invoke ("ShowGameOverScreen", 0.5f);
	}

	void ShowGameOverScreen(){
		GameEndScreen.SetActive (true);
	}

	public void StartGame(){
		// Called when the countdown ends; it turns on the player and AI controllers and their
		// Indicator arrows, then sets isGameStart for other scripts.
		Player.GetComponent<Ball> ().enabled = true;
		Ball1.GetComponent<SimpleAi1> ().enabled = true;
		Ball2.GetComponent<SimpleAi2> ().enabled = true;
		Ball3.GetComponent<SimpleAi3> ().enabled = true;
		Ball4.GetComponent<SimpleAi4> ().enabled = true;

		Ball1.GetComponent<Indicator> ().enabled = true;
		Ball2.GetComponent<Indicator> ().enabled = true;
		Ball3.GetComponent<Indicator> ().enabled = true;
		Ball4.GetComponent<Indicator> ().enabled = true;

		isGameStart = true;
	}


}
