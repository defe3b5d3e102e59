/*
 * Scrolls an obstacle toward negative z while Stage is in its Gameplay state, doing nothing in the
 * other states. Its speed depends on which of Stage.RandomX's four lane positions its x equals
 * exactly, and on Car's brake and NOS flags: NOS gives the fastest speeds and braking the slowest.
 * Once it passes z = -217 the object destroys itself.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	private float SpeedCar1;
	private float SpeedCar2;
	private float SpeedCar3;
	private float SpeedCar4;
	private float SpeedCar5;
	private float SpeedCar6;

	// Use this for initialization
	void Start () {
		SpeedCar1 = -10f;
		SpeedCar2 = -9f;
		SpeedCar3 = -8f;
		SpeedCar4 = -16f;
		SpeedCar5 = -17f;
		SpeedCar6 = -18f;
	}
	
	// Update is called once per frame
	void Update () {
		switch (Stage.Gamestate){		// Gamestate machine
		case Stage.GS.Gameplay :

			if(!Car.isNOS)
			{
				if(!Car.isBrake)
				{
					// Lanes 0 and 1 move faster than lanes 2 and 3. With neither flag set, an
					// obstacle in lane 0 at 60 frames per second moves 28/60, about 0.47 units,
					// per frame; multiplying by Time.deltaTime keeps speeds in units per second.
					if (transform.position.x == Stage.RandomX[3]){
						transform.position += new Vector3(0,0,-20f)*Time.deltaTime;
					}
					if (transform.position.x == Stage.RandomX[2]){
						transform.position += new Vector3(0,0,-22f)*Time.deltaTime;
					}
					if (transform.position.x == Stage.RandomX[1]){
						transform.position += new Vector3(0,0,-27f)*Time.deltaTime;
					}
					if (transform.position.x == Stage.RandomX[0]){
						transform.position += new Vector3(0,0,-28f)*Time.deltaTime;
					}
				}
				if(Car.isBrake)
				{
					if (transform.position.x == Stage.RandomX[3]){
						transform.position += new Vector3(0,0,-2.6f)*Time.deltaTime;
					}
					if (transform.position.x == Stage.RandomX[2]){
						transform.position += new Vector3(0,0,-2.3f)*Time.deltaTime;
					}
					if (transform.position.x == Stage.RandomX[1]){
						transform.position += new Vector3(0,0,-10f)*Time.deltaTime;
					}
					if (transform.position.x == Stage.RandomX[0]){
						transform.position += new Vector3(0,0,-12f)*Time.deltaTime;
					}
				}
			}
			if(Car.isNOS)
			{
				if (transform.position.x == Stage.RandomX[3]){
					transform.position += new Vector3(0,0,-26f)*Time.deltaTime;
				}
				if (transform.position.x == Stage.RandomX[2]){
					transform.position += new Vector3(0,0,-27f)*Time.deltaTime;
				}
				if (transform.position.x == Stage.RandomX[1]){
					transform.position += new Vector3(0,0,-54f)*Time.deltaTime;
				}
				if (transform.position.x == Stage.RandomX[0]){
					transform.position += new Vector3(0,0,-56f)*Time.deltaTime;
				}
			}

			if (transform.position.z < -217){
				Destroy(gameObject);
			}	
			break;	
		
		case Stage.GS.Option :
			break;

		case Stage.GS.Pause :
			break;

		case Stage.GS.Result :
			break;
		}
	}
}
