/*
 * Runs the front-end menus as a state machine over GS. Each OnGUI call draws and handles input for
 * the current state, switching background objects on and off and changing Gamestate, while Update
 * only clears the back flag. Start sizes the backgrounds to the screen, syncs the high score and
 * best distance between PlayerPrefs and Stage, and fills the per-car lookup tables. The selection
 * screen reads the saved records to decide which of three cars may start the Gameplay scene. The
 * credits screen waits five seconds before a click returns to the main menu.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	enum GS{Opening = 0, MainMenu = 1, SelectionScreen = 2, Tutorial = 3, Credit = 4};	// Create Enum for Name of Gamestate
	/// <summary>
	/// Current screen; set to Opening at the end of Start and changed only inside OnGUI.
	/// </summary>
	GS Gamestate;
	bool back;

	public GUISkin Skin;

	public string decideLabel = "Yes";
    public string cancelLabel = "No";
    public string closeLabel = "Close";
	
	/// <summary>
	/// Seconds the credits screen has been shown, reset to zero when a click leaves it.
	/// </summary>
	float WaitTime;
	float WaitTime2;
	bool WaitPhase2;

	public GameObject BGOpening;
	public GameObject BG;
	public GameObject BGCar;
	public GameObject BGCredit;
	public GameObject[] BGTut;

	/// <summary>
	/// Selected car, kept between 1 and 3 by the prev/next guards, so index 0 of the per-car arrays
	/// is never read. Being static, its value remains after LoadLevel replaces this scene.
	/// </summary>
	public static int indexCar;
	private int indexTutor;

	private string[] txtIndexTutor;

	Rect[] rectIndexCar;

	AudioSource BGM;
	private string[] carInfoSpeed;
	private string[] carInfoAccel;
	private string[] carInfoTurbo;
	private string[] carType;

	Vector2 scrollPosition = Vector2.zero;

	void Start() {
		// Stretch the backgrounds to the screen and start on the opening screen.

		BGOpening.guiTexture.pixelInset = new Rect(0 , 0 , Screen.width , Screen.height);
		BG.guiTexture.pixelInset = new Rect(0 , 0 , Screen.width , Screen.height);
		BG.SetActive(false);
		BGCar.guiTexture.pixelInset = new Rect(0 , 0 , Screen.width , Screen.height);
		BGCar.SetActive(false);
		BGCredit.guiTexture.pixelInset = new Rect(0 , 0 , Screen.width , Screen.height);
		BGCredit.SetActive(false);
	
		// If a saved record exists it overwrites Stage's value; otherwise Stage's current value is
		// written as the first saved record.
		if (PlayerPrefs.HasKey("Highscore"))
		{
			Stage.ScoreInt = PlayerPrefs.GetInt("Highscore");
		} else {
			PlayerPrefs.SetInt("Highscore", Stage.ScoreInt);
		}

		if (PlayerPrefs.HasKey("High Distance"))
		{
			Stage.TotalDistance = PlayerPrefs.GetFloat("High Distance");
		} else {
			PlayerPrefs.SetFloat("High Distance", Stage.TotalDistance);
		}

		// Hides all six tutorial sprites so none shows before the tutorial screen opens; BGTut
		// needs at least six entries.
		for (int i = 0; i < 6; i++) {
			BGTut[i].GetComponent<SpriteRenderer>().enabled = false;
		}

		// Needs a scene object named BGM that carries an AudioSource.
		BGM = GameObject.Find("BGM").GetComponent<AudioSource>();

		BGM.Play();
		BGM.loop = true;
		

		
		indexCar = 1;
		
		// Sized 4 so indexCar values 1 to 3 index it directly; slot 0 stays empty.
		rectIndexCar = new Rect[4];

		rectIndexCar[1] = new Rect(256f, 280f, 736f, 336f);
		rectIndexCar[2] = new Rect(215f, 320f, 850f, 290f);
		rectIndexCar[3] = new Rect(250f, 320f, 814f, 304f);

		carType = new string[4];
		
		carType[1] = "TYPE 1";
		carType[2] = "TYPE 2";
		carType[3] = "TYPE 3";

		carInfoSpeed = new string[4];
		
		carInfoSpeed[1] = "-----";
		carInfoSpeed[2] = "------";
		carInfoSpeed[3] = "-------";

		carInfoAccel = new string[4];
		
		carInfoAccel[1] = "-----";
		carInfoAccel[2] = "------";
		carInfoAccel[3] = "-------";

		carInfoTurbo = new string[4];
		
		carInfoTurbo[1] = "----";
		carInfoTurbo[2] = "-----";
		carInfoTurbo[3] = "-------";

		indexTutor = 0;

		txtIndexTutor = new string[5];
			
		txtIndexTutor[0] = "blah blah blah blah....";
		txtIndexTutor[1] = "blah blah blah blah blah....";
		txtIndexTutor[2] = "blah blah blah blah blah blah....";
		txtIndexTutor[3] = "blah blah blah blah blah blah blah....";
		txtIndexTutor[4] = "blah blah blah blah blah blah blah blah....";
		
		Gamestate = GS.Opening;
	}
	
	// Update is called once per frame
	void Update () {
		switch (Gamestate){		// Gamestate machine
		case GS.Opening :
			break;
		case GS.MainMenu :
			// Update runs before the frame's OnGUI calls, so back stays true for the rest of the
			// frame in which Escape left another screen and is cleared here on the next frame.
			back = false;
			break;
		case GS.SelectionScreen :
			break;
		case GS.Tutorial :
			break;

		case GS.Credit :
		break;
		}
	}

	void OnGUI (){
		GUI.skin = Skin;
		
		Vector3 scale;
		float defaultWidth = 1280;
		float defaultHeight = 800;
		// Layout is written for 1280x800 and scaled to the real screen: on 1920x1200 both factors
		// are 1.5, so a rect at x = 1098 is drawn at x = 1647.
		scale.x = Screen.width / defaultWidth;
		scale.y = Screen.height / defaultHeight;
		scale.z = 1;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);

		switch (Gamestate){		// Gamestate machine
		case GS.Opening :
			BGOpening.SetActive(true);
			BGCar.SetActive(false);
			BG.SetActive(false);
			BGCredit.SetActive(false);
			if(Input.GetKeyUp(KeyCode.Escape)){			// Escape Key press = quit
				Application.Quit();
			}
			
			// Releasing the left mouse button anywhere leaves the opening screen.
			if(Input.GetMouseButtonUp(0)){
				Gamestate = GS.MainMenu;
			}
			
			break;
		case GS.MainMenu :
			// back is set when this frame's Escape has just left another screen, so it does not quit too.
			if(Input.GetKeyUp(KeyCode.Escape) && !back){			// Escape Key press = quit
				Application.Quit();
			}

			// Turns off whichever tutorial sprite the tutorial screen left enabled.
			for (int i = 0; i < 6; i++) {
				BGTut[i].GetComponent<SpriteRenderer>().enabled = false;
			}
			BGOpening.SetActive(false);
			BGCar.SetActive(false);
			BG.SetActive(true);
			BGCredit.SetActive(false);
			// The empty-text labels and buttons draw their images from custom styles in Skin,
			// looked up by name.
			GUI.Label (new Rect (0f, 115f, 1233f, 570f), string.Empty, "bg");
			if (GUI.Button (new Rect (10f, 180f, 1201f, 93f), string.Empty, "btn_play"))
				Gamestate = GS.SelectionScreen;
			if (GUI.Button (new Rect (10f, 297f, 1201f, 93f), string.Empty, "btn_tutorial")){
				Gamestate = GS.Tutorial;
			}
			if (GUI.Button (new Rect (10f, 423f, 1201f, 93f), string.Empty, "btn_credit")){
				Gamestate = GS.Credit;
			}
				break;	
		case GS.SelectionScreen :
			BGOpening.SetActive(false);
			BGCar.SetActive(true);
			BG.SetActive(false);
			BGCredit.SetActive(false);
			// back to Title menu
			if(Input.GetKeyUp(KeyCode.Escape)){			// Escape Key press = back to previous gamestate
				back = true;
				Gamestate = GS.MainMenu;
			}
			GUI.Label(new Rect(0f, 0f, 271f, 330f), string.Empty, "bg_status");
			GUI.Label(new Rect(50f, 100f, 200f, 50f), "" + PlayerPrefs.GetInt("Highscore"), "txt_white");
			GUI.Label(new Rect(50f, 195f, 200f, 50f), "" + PlayerPrefs.GetFloat("High Distance"), "txt_white");
			// back button
			if(GUI.Button(new Rect(20f, 690f, 152f, 48f), string.Empty, "btn_back")){
				Gamestate = GS.MainMenu;
			}		
			if (GUI.Button(new Rect(1098f, 685f, 182f, 55f), string.Empty, "btn_race")){
				// Race loads Gameplay only when the selected car is unlocked. Car 1 needs
				// non-negative records, car 2 a high score of at least 81000 and a distance of at
				// least 60, and car 3 at least 121500 and 90. For example, 100000 and 70 unlocks
				// car 2 but not car 3; clicking with a locked car does nothing.
				if (indexCar == 1 && PlayerPrefs.GetInt("Highscore") >= 0 && PlayerPrefs.GetFloat("High Distance") >= 0){
					Application.LoadLevel("Gameplay");
				}
				if (indexCar == 2 && PlayerPrefs.GetInt("Highscore") >= 81000 && PlayerPrefs.GetFloat("High Distance") >= 60){
					Application.LoadLevel("Gameplay");
				}
				if (indexCar == 3 && PlayerPrefs.GetInt("Highscore") >= 121500 && PlayerPrefs.GetFloat("High Distance") >= 90){
					Application.LoadLevel("Gameplay");
				}
			}
			
			// The && short-circuits, so at either end of the range the button is not even drawn.
			if(indexCar > 1 && GUI.Button(new Rect(10f, 400f, 217f, 54f), string.Empty, "btn_prev"))
			{
				indexCar--;
			}
			if(indexCar < 3 && GUI.Button(new Rect(1050f, 400f, 217f, 54f), string.Empty, "btn_next"))
			{
				indexCar++;
			}

			Debug.Log("index car : " + indexCar + " highscore : " + PlayerPrefs.GetInt("Highscore") + " distance : " + PlayerPrefs.GetFloat("High Distance"));
			GUI.Label(new Rect(345f, 0f, 932f, 212f), string.Empty, "info_selcar");
			GUI.Label(new Rect(0f, 622f, 1280f, 165f), string.Empty, "bg_selcar");
			GUI.Label(new Rect(500f, 50f, 200f, 50f), carType[indexCar], "txt_cartype");
			// The style name is built from the index, so styles car1 to car3 must exist in Skin.
			GUI.Label(rectIndexCar[indexCar], string.Empty, "car"+indexCar);

			// The lock overlay uses the same thresholds as the race check and prints the required
			// score and distance.
			if(indexCar == 2){
				if (PlayerPrefs.GetInt("Highscore") < 81000 || PlayerPrefs.GetFloat("High Distance") < 60){
					GUI.Label(new Rect(370f, 290f, 542f, 300f), string.Empty, "locked");
					GUI.Label (new Rect (420f, 470f, 542f, 300f), "81000", "txt_white");
					GUI.Label (new Rect (650f, 470f, 542f, 300f), "60", "txt_white");
				}
			} 
			if(indexCar == 3){
				if (PlayerPrefs.GetInt("Highscore") < 121500 || PlayerPrefs.GetFloat("High Distance") < 90){
					GUI.Label(new Rect(370f, 290f, 542f, 300f), string.Empty, "locked");
					GUI.Label (new Rect (420f, 470f, 542f, 300f), "121500", "txt_white");
					GUI.Label (new Rect (650f, 470f, 542f, 300f), "90", "txt_white");
				}
			}
			GUI.Label(new Rect(300f, 690f, 200f, 300f), carInfoSpeed[indexCar], "txt_carinfo");
			GUI.Label(new Rect(510f, 690f, 200f, 300f), carInfoAccel[indexCar], "txt_carinfo");
			GUI.Label(new Rect(740f, 690f, 200f, 300f), carInfoTurbo[indexCar], "txt_carinfo");
				break;
			
		case GS.Tutorial :
			// back to Title menu
			if(Input.GetKeyUp(KeyCode.Escape)){			// Escape Key press = back to previous gamestate
				back = true;
				Gamestate = GS.MainMenu;
			}
			
			if (GUI.Button (new Rect (465f, 700f, 350f, 55f), string.Empty, "btn_mainmenu")){	// back to main menu when pressed
				Gamestate = GS.MainMenu;
			}
			// indexTutor runs from 0 to 5, one value for each of the six BGTut sprites.
			if(indexTutor > 0 && GUI.Button(new Rect(20f, 381f, 217f, 54f), string.Empty, "btn_prev"))
			{
				indexTutor --;
			}
			if(indexTutor < 5 && GUI.Button(new Rect(1040f, 381f, 217f, 54f), string.Empty, "btn_next"))
			{
				indexTutor ++;
			}
			// Exactly one tutorial sprite, the selected one, is enabled at a time.
			for (int i = 0; i < 6; i++) {
				if (i == indexTutor) {
					BGTut[i].GetComponent<SpriteRenderer>().enabled = true;
				} else {
					BGTut[i].GetComponent<SpriteRenderer>().enabled = false;
				}
			}
			BGTut[indexTutor].GetComponent<SpriteRenderer>().enabled = true;
			
				break;
			
		case GS.Credit :
			BGOpening.SetActive(false);
			BGCar.SetActive(false);
			BG.SetActive(false);
			BGCredit.SetActive(true);
			// Counted only on Repaint events because OnGUI runs several times per frame. At 60
			// frames per second, about 300 frames pass before a click is accepted.
			if(Event.current.type == EventType.Repaint) WaitTime += Time.deltaTime;
			if(WaitTime > 5.0f && Input.GetMouseButtonUp(0))
			{
				WaitTime = 0.0f;
				Gamestate = GS.MainMenu;
			}

			break;
		}
	}
}
