/*
 * Runs one race scene. Start spawns the car chosen in MainMenu, resets the shared static state and
 * begins a five-second intro. During Gameplay, Update adds score, spawns random obstacles and
 * scrolls three road segments toward the camera, recycling them so the road loops. OnGUI draws the
 * HUD on a 1280x800 virtual canvas, eases speed toward -38 during NOS, runs the pause, option and
 * result screens and changes Gamestate on button presses. Other scripts share statics such as
 * Gamestate, SpeedEnvi and ScoreInt, while Car and CarColl supply the NOS, brake and near-miss
 * flags.
 */
using UnityEngine;

public class Stage : MonoBehaviour {
	
	public enum GS {
		Intro,
		Gameplay,
		Pause,
		Option,
		Result
	}
	/// <summary>
	/// Static so other scripts can read or change the phase; Start sets it back to Intro because
	/// statics outlive a scene reload.
	/// </summary>
	public static GS Gamestate;
	public GUISkin	Skin;
	public GameObject Paket1;
	public GameObject Paket2;
	public GameObject Paket3;
	public GameObject ObjEnd1;
	public GameObject ObjEnd2;
	public GameObject ObjEnd3;
	
	GameObject	SpeedBar;
	GameObject  Alert;
	
	GameObject ObstacleOne;
	
	GameObject Player;
	
	Vector3 PosEnd1;
	Vector3 PosEnd2;
	Vector3 PosEnd3;
	Vector3 MinXYZ;
	Vector3 MaxXYZ;
	
	public static int indexRandomX;
	/// <summary>
	/// Holds the x positions of the four lanes; indexRandomX picks one for each new obstacle.
	/// </summary>
	public static float[] RandomX;
	
	int RandomTypeObs;
	int Speed;
	
	public static bool isGame;
	private float TimerCountdown;
	float TimerAcak;
	
	int Combo;
	float Score;
	
	public static float SpeedEnvi;
	public static int ScoreInt;
	public static float TotalDistance;
	int indexSpeedBar;
	int indexBar;
	public static float SFXVolume;
	float BGMVolume;
	float TimerNearMiss;
	float TimerScore;
	AudioSource BGM;
	
	void Start () {
		if(MainMenu.indexCar == 1)
		{
			Player = (GameObject)Resources.Load("Prefab/Camaro");
			Player = (GameObject)Instantiate(Player);
			Player.transform.position = new Vector3(0, 0, -215.2346f);
		}
		
		if(MainMenu.indexCar == 2)
		{
			Player = (GameObject)Resources.Load("Prefab/Lamborgini");
			Player = (GameObject)Instantiate(Player);
			Player.transform.position = new Vector3(0, 0, -215.2346f);
		}
		
		if(MainMenu.indexCar == 3)
		{
			Player = (GameObject)Resources.Load("Prefab/Ferrari");
			Player = (GameObject)Instantiate(Player);
			Player.transform.position = new Vector3(0, 0, -215.2346f);
		}
		
		BGM = GameObject.Find("BGM").GetComponent<AudioSource>();
		BGM.volume = 1;
		SFXVolume = 1;
		BGMVolume = BGM.volume;
		SpeedBar = GameObject.Find("BGSpeed");
		Alert = GameObject.Find("alert");
		BGM.Play();
		BGM.loop = true;
		
		RandomX = new float[4]{0.58f, 0.19f, -0.23f, -0.60f};
		
		PosEnd1 = ObjEnd1.transform.position;
		PosEnd2 = ObjEnd2.transform.position;
		PosEnd3 = ObjEnd3.transform.position;

		// Statics keep their values when LoadLevel reloads this scene for a retry, so they are
		// cleared here before each race.
		indexRandomX = 0;
		ScoreInt = 0;
		TotalDistance = 0;
		TimerNearMiss = 0;
		SpeedEnvi = 0;
		isGame = false;
		// OnGUI reads this same timer to show READY, then 3, 2, 1, then GO.
		TimerCountdown = 5;
		Gamestate = GS.Intro;
	}
	
	void Update () {
		switch(Gamestate)
		{
		case GS.Intro:
			TimerCountdown -= Time.deltaTime;
			if(TimerCountdown < 0)
			{
				TimerCountdown = 5;
				Gamestate = GS.Gameplay;
			}
			break;
		case GS.Gameplay:
			// Score counts seconds of gameplay and is shown divided by 10 as distance in km.
			Score += Time.deltaTime;
			TimerScore += Time.deltaTime;
			// Points are added at most once per frame, once 0.1 s has built up; any time past 0.1
			// is dropped when the timer is zeroed.
			if(TimerScore > 0.1f)
			{
				TimerScore = 0;
				CounterScore();
			}
			
			TimerAcak += Time.deltaTime;
			// The threshold is drawn again every frame as an integer from 1 to 4, so a spawn comes
			// once the timer passes whatever value that frame draws.
			if(TimerAcak > Random.Range(1,5))
			{
				// The integer form of Range excludes the upper bound, so prefab names run from "1"
				// to "6" and lanes from 0 to 3.
				RandomTypeObs = Random.Range(1,7);
				indexRandomX = Random.Range(0,4);
				
				ObstacleOne = (GameObject)Resources.Load("Prefab/"+RandomTypeObs);  
				ObstacleOne = (GameObject)Instantiate(ObstacleOne);
				ObstacleOne.name = "Obstacle";
				ObstacleOne.transform.position = new Vector3(RandomX[indexRandomX], 0, -67.65639f);
				
				// Obstacles in lanes 0 and 1 are turned 180 degrees about y, and those in lanes 2
				// and 3 keep the prefab's own facing.
				if(indexRandomX >= 0 && indexRandomX <= 1)
				{
					ObstacleOne.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				}
				
				if(indexRandomX >= 2 && indexRandomX <= 3)
				{
					ObstacleOne.transform.rotation = Quaternion.identity;
				}
				
				TimerAcak = 0;
			}
			
			if(!Car.isNOS)
			{
				// Outside NOS, speed ramps by 0.1 per frame down to about -25, is held while
				// braking, comes back up to -25 at that rate after a boost, and the road moves at
				// that speed.
				if(SpeedEnvi > -25 && !Car.isBrake)
				{
					SpeedEnvi -= 0.1f;
				}
				else if(SpeedEnvi < -25)
				{
					SpeedEnvi = Mathf.Min(SpeedEnvi + 0.1f, -25);
				}
			
				Paket1.transform.position += new Vector3(0 , 0, SpeedEnvi) * Time.deltaTime;
				Paket2.transform.position += new Vector3(0 , 0, SpeedEnvi) * Time.deltaTime;
				Paket3.transform.position += new Vector3(0 , 0, SpeedEnvi) * Time.deltaTime;
			}
			else if(Car.isNOS)
			{
				Paket1.transform.position += new Vector3(0 , 0, -30) * Time.deltaTime;
				Paket2.transform.position += new Vector3(0 , 0, -30) * Time.deltaTime;
				Paket3.transform.position += new Vector3(0 , 0, -30) * Time.deltaTime;
			}
			
			// When a segment passes z -307.8, it jumps to the farthest end point and the other two
			// take the nearer ones, which keeps the three in a loop; all three checks run in turn
			// within one frame.
			if(Paket1.transform.position.z <= -307.8f) {
				Paket1.transform.position = PosEnd3;
				Paket2.transform.position = PosEnd1;
				Paket3.transform.position = PosEnd2;
			}
			if(Paket2.transform.position.z <= -307.8f) {
				Paket2.transform.position = PosEnd3;
				Paket3.transform.position = PosEnd1;
				Paket1.transform.position = PosEnd2;
			}
			if(Paket3.transform.position.z <= -307.8f) {
				Paket3.transform.position = PosEnd3;
				Paket1.transform.position = PosEnd1;
				Paket2.transform.position = PosEnd2;
			}
			break;
		case GS.Pause:
			break;
		case GS.Option:
			break;
		case GS.Result:
			break;
		}
	}
	
	void CounterScore ()
	{
		// Each tick gives 10 points, or 20 under NOS, which is about 100 or 200 points a second
		// while frames are shorter than 0.1 s.
		if(!Car.isNOS)
		{
			ScoreInt += 10;
		}
		
		else
		{
			ScoreInt += 20;
		}
	}
	
	void OnGUI () {
		
		GUI.skin = Skin;
		 
		Vector3 scale;
		float virtualScreenWidth = 1280f;
		float virtualScreenHeight = 800f;
		// For example, a 1920x1200 screen gives a scale of 1.5 on both axes, so every Rect below
		// is laid out for 1280x800.
		scale.x = Screen.width / virtualScreenWidth;
		scale.y = Screen.height / virtualScreenHeight;
		scale.z = 1;
		
		if(!Car.isNOS)
		{
			Alert.GetComponent<SpriteRenderer>().enabled = false;
			Speed = 150;
		}
		else
		{
			Alert.GetComponent<SpriteRenderer>().enabled = Mathf.Sin(Time.time * 30) > 0;
			// This sits in OnGUI, which can run several times per frame, so the ease toward -38
			// runs on the repaint event alone, once per frame.
			if(Event.current.type == EventType.Repaint) SpeedEnvi = Mathf.Lerp(SpeedEnvi, -38, 1 * Time.deltaTime);
			Speed = 250;
		}
		
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
		//BG SCORE
		GUI.Label(new Rect(0,0,444,112), string.Empty, "bg_score");
		
		//SPEED BAR
		indexSpeedBar = -1 * ((int)SpeedEnvi/2);
		
		indexBar = 16 -  indexSpeedBar;
		
		// For example, SpeedEnvi -25 gives (int)-25/2 = -12 because division truncates toward
		// zero, so indexSpeedBar is 12 and indexBar is 4, and children 5 to 16 are lit; at -38 all
		// 16 are lit. The loop never changes child 0.
		for(int i = 16; i > 0; i--)
		{
			if(i > indexBar)
			{
				SpeedBar.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
			}
			
			else
			{
				SpeedBar.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		
		
		TotalDistance = Score/10;
		// Rounds to two decimals: a Score of 123.456 gives 12.3456, then 12.35.
		TotalDistance = Mathf.Round(TotalDistance * 100)/100;
		
		GUI.Label(new Rect(230,10,500,50), string.Empty+ScoreInt, "txt_white2");
		GUI.Label(new Rect(275,65,500,50), string.Empty+TotalDistance, "txt_white");
		// Shows speed as ten times its magnitude, so -25 shows as 250.
		GUI.Label(new Rect(1180,52,500,50), string.Empty+(int)(-(SpeedEnvi*10)), "txt_speed");
		
		switch(Gamestate)
		{
		case GS.Intro:
			if(TimerCountdown > 4)
			{
				GUI.Label(new Rect(540, 300, 200, 100), "READY!", "txt_race");
			}
			if(TimerCountdown >= 1 && TimerCountdown < 4)
			{
				GUI.Label(new Rect(540, 300, 200, 100), string.Empty+(int)TimerCountdown, "txt_race");
			}
			if(TimerCountdown < 1 )
			{
				GUI.Label(new Rect(540, 300, 200, 100), "GO!", "txt_race");
			}
			break;
		case GS.Gameplay:
			if(GUI.Button (new Rect (491, 750, 297, 50), string.Empty, "btn_pause"))
			{
				Gamestate = GS.Pause;
			}
			
			if(CarColl.NearMiss != string.Empty)
			{
				// The timer counts only on repaint, so the near-miss banner stays for two seconds
				// before CarColl.NearMiss is cleared to hide it.
				if(Event.current.type == EventType.Repaint) TimerNearMiss += Time.deltaTime;
				
				GUI.Label (new Rect (392, 312, 496, 176),string.Empty,"combo");
				
				if(TimerNearMiss > 2)
				{
					CarColl.NearMiss = string.Empty;
					TimerNearMiss = 0;
				}	
			}
			break;
		case GS.Pause:
			
			// Update does nothing in Pause, Option and Result, so scrolling, spawning and scoring
			// stop while these screens show.
			GUI.Label(new Rect(0, 0, 1280, 800), string.Empty, "blacktrans");
			GUI.Label(new Rect(258, 144, 764, 512), string.Empty, "bg_pause");
			
			if(GUI.Button (new Rect(465, 300, 350, 55), string.Empty, "btn_continue"))
			{
				Gamestate = GS.Gameplay;
			}
			if(GUI.Button (new Rect(465, 400, 350, 55), string.Empty, "btn_retry"))
			{
				// Retry reloads the Gameplay scene, and Start then resets the statics.
				Application.LoadLevel("Gameplay");
			}
			
			if(GUI.Button (new Rect(465, 500, 350, 55), string.Empty, "btn_mainmenu"))
			{
				Application.LoadLevel("MainMenu");
			}
			
			if(GUI.Button (new Rect(465, 580, 350, 55), string.Empty, "btn_option"))
			{
				Gamestate = GS.Option;
			}
			
			break;
		case GS.Option:
			
			GUI.Label(new Rect(0, 0, 1280, 800), string.Empty, "blacktrans");
			GUI.color = Color.white;
			GUI.Label(new Rect(300, 200, 100, 50), "SFX Volume", "txt_white");
			GUI.Label(new Rect(300, 350, 100, 50), "BGM Volume", "txt_white");
			
			// SFXVolume is static so other scripts can read it, while the BGM volume is applied
			// directly on each GUI event.
			SFXVolume = GUI.HorizontalSlider(new Rect(300,250,650,103), SFXVolume, 0, 1) ;
			
			BGMVolume = GUI.HorizontalSlider(new Rect(300,400,650,103), BGMVolume, 0, 1) ;
			BGM.volume = BGMVolume;
			
			if (GUI.Button (new Rect (565, 750, 150, 38), string.Empty, "btn_back"))
			{
				Gamestate = GS.Pause;
			}
			
			
			break;
		case GS.Result:
			
			// While the "Nabrak" animation on "Car Anim" plays, only the "retak" overlay shows;
			// the panel with score, combo and distance appears once it stops.
			if (GameObject.Find("Car Anim").animation.IsPlaying ("Nabrak"))
			{
				GUI.Label(new Rect(0, 0, 1280, 800), string.Empty,"retak");
			}
			
			if(!GameObject.Find("Car Anim").animation.IsPlaying ("Nabrak"))
			{
				GUI.Label(new Rect(0, 0, 1280, 800), string.Empty, "blacktrans");
				GUI.Label(new Rect(188, 130, 904, 566), string.Empty, "bg_result");
				GUI.Label(new Rect(700, 260, 200, 100), string.Empty + ScoreInt,"txt_whitelarge");
				GUI.Label(new Rect(700, 450, 200, 100), string.Empty + CarColl.combo, "txt_white");
				// Distance here is formatted to two places from Score directly, not taken from the
				// rounded TotalDistance.
				GUI.Label(new Rect(700, 390, 200, 100), (Score/10).ToString("F2")+" KM" , "txt_white");
				
				if(GUI.Button (new Rect(230, 625, 350, 55), string.Empty, "btn_mainmenu"))
				{
					Application.LoadLevel("MainMenu");
				}
				
				if(GUI.Button (new Rect(705, 625, 350, 55), string.Empty, "btn_retry"))
				{
					Application.LoadLevel("Gameplay");
				}
				
				
			}
			break;
		}
		
	}
}
