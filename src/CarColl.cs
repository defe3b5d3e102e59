/*
 * Reacts to the car's trigger contacts by the other object's name. A near miss raises combo and
 * adds 100 to Stage.ScoreInt. A hit vibrates, plays the crash sound, saves the best distance and
 * score to PlayerPrefs, switches the game to Result and swaps in the animated car for the crash
 * clip.
 */
using UnityEngine;

public class CarColl : MonoBehaviour {

	public static int combo;

	public static string NearMiss;

	public static int CounterEnvi;
	
	// Use this for initialization
	void Start () {
		CounterEnvi = 0;
		combo = 0;
		NearMiss = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.name == "ChangeEnvi")
		{

		}

		if(coll.gameObject.name == "NearMiss")
		{
			combo++;
			Stage.ScoreInt = Stage.ScoreInt + 100;
			NearMiss = "Near Miss\nCombo x2";
		}

		if(coll.gameObject.name == "Hit")
		{
			Handheld.Vibrate(); 
			Car.CarCrash.Play();

			//save highScore Distance---------------
			if(Stage.TotalDistance > PlayerPrefs.GetFloat("High Distance"))
			{
				PlayerPrefs.SetFloat("High Distance", Stage.TotalDistance);
			}
			else if(Stage.TotalDistance < PlayerPrefs.GetFloat("High Distance"))
			{
				PlayerPrefs.SetFloat("High Distance", PlayerPrefs.GetFloat("High Distance"));
			}
			//save highscore--------------------------
			if(Stage.ScoreInt > PlayerPrefs.GetInt("Highscore"))
			{
				PlayerPrefs.SetInt("Highscore", Stage.ScoreInt);
			}
			else if(Stage.ScoreInt < PlayerPrefs.GetInt("Highscore"))
			{
				PlayerPrefs.SetInt("Highscore", PlayerPrefs.GetInt("Highscore"));
			}
			Stage.Gamestate = Stage.GS.Result;

			foreach(GameObject manualCar in GameObject.FindGameObjectsWithTag("ManualCar"))
			{
				manualCar.renderer.enabled = false;
			}

			foreach(GameObject animCar in GameObject.FindGameObjectsWithTag("AnimCar"))
			{
				animCar.renderer.enabled = true;
			}


			// Every clip gets speed 1, and "Nabrak" is played once per state in the loop.
			foreach(AnimationState state in GameObject.Find("Car Anim").animation)
			{
				state.speed = 1;
				GameObject.Find("Car Anim").animation.Play("Nabrak");
			}
		}
	}
}
