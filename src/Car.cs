/*
 * Runs the player car every frame. The camera follows the car's x position. In the Gameplay state
 * it simulates engine gears through the sound pitch, reads arrow keys, Space, N and single-touch
 * buttons to steer, brake and fire NOS, then applies the tilt and runs the NOS timers. Pause and
 * Result only mute or stop sounds. Start must run first, because it finds scene objects by name.
 * The public statics isNOS, canActivatedNOS, isBrake and CarCrash are shared with other classes,
 * and CarColl plays CarCrash on a crash.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Car : MonoBehaviour {

	/// <summary>
	/// Yaw in degrees for the root transform; steering steps it by one per frame only while it is
	/// above -5 or below 5.
	/// </summary>
	private float sudut;

	/// <summary>
	/// Roll applied to GoyangMobil's z axis; steering steps it by one per frame only while it is
	/// above -2 or below 2.
	/// </summary>
	private float goyang;

	/// <summary>
	/// Pitch applied to GoyangMobil's x axis; braking raises it by 0.1 per frame toward 2, and
	/// otherwise it falls or eases toward 0.
	/// </summary>
	private float accel;

	public static bool isNOS;

	/// <summary>
	/// False at start, so the first NOS becomes available only after the 30-second cooldown.
	/// </summary>
	public static bool canActivatedNOS;

	public static bool isBrake;

	private float TimerCooldownNOS;

	private float TimerNOS;

	public GameObject GoyangMobil;

	public GameObject NOS1;

	public GameObject NOS2;

	/// <summary>
	/// Object named "Masking" that creeps upward during cooldown and snaps back to PosMasking while
	/// NOS is active.
	/// </summary>
	private GameObject NOSMasking;

	private Vector3 PosMasking;

	private Vector3 PosActiveNos;

	/// <summary>
	/// Each wheel is spun 10 degrees about x every Gameplay frame, whatever the speed.
	/// </summary>
	public GameObject[] Roda;

	private GameObject Mobil;

	private Animator MobilController;

	private Vector3 CamNormal;

	private Vector3 CamNOS;

	private Camera Kamera;

	private Camera KameraButton;

	private Touch touch1;
	private Touch touch2;

	private bool isLeft;

	private bool isRight;

	/// <summary>
	/// Start shows the ManualCar renderers and hides the AnimCar ones; CarColl swaps them back on a
	/// crash.
	/// </summary>
	private GameObject[] ManualCar; 
	private GameObject[] AnimCar;

	private AudioSource CarSound;

	private AudioSource GearShift;

	private AudioSource NOSSound;

	public static AudioSource CarCrash;

	private float pitchSound;

	/// <summary>
	/// Gear index from 0 to 6; the index picks how fast pitchSound climbs and what it drops to on a
	/// shift.
	/// </summary>
	private int CarGear;

	// Use this for initialization
	void Start () {
		// GameObject.Find returns null for a missing name, so any of these lookups failing throws
		// on the following member access.
		NOSMasking = GameObject.Find("Masking");
		PosMasking = NOSMasking.transform.position;
		PosActiveNos = new Vector3(NOSMasking.transform.position.x,0.9738772f,NOSMasking.transform.position.z);
		Kamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		KameraButton = GameObject.Find("ButtonCam").GetComponent<Camera>();

		Mobil = GameObject.Find("Camaro");

		CarSound = GameObject.Find("CarSound").GetComponent<AudioSource>();
		CarSound.pitch = 0.1f;
		CarSound.Play();
		CarSound.loop = true;
		CarSound.volume = 0.7f;

		GearShift = GameObject.Find("GearShift").GetComponent<AudioSource>();
		CarCrash = GameObject.Find("CarCrash").GetComponent<AudioSource>();
		NOSSound = GameObject.Find("NOSSound").GetComponent<AudioSource>();

		sudut = 0f;
		goyang = 0f;
		accel = 0f;
		pitchSound = 0f;
		CarGear = 0;

		isNOS = false;
		canActivatedNOS = false;
		isLeft = false;
		isRight = false;
		isBrake = false;
		NOS1.SetActive(false);
		NOS2.SetActive(false);

		ManualCar = GameObject.FindGameObjectsWithTag("ManualCar");
		foreach(GameObject manualCar in ManualCar)
		{
			manualCar.renderer.enabled = true;
		}

		AnimCar = GameObject.FindGameObjectsWithTag("AnimCar");
		foreach(GameObject animCar in AnimCar)
		{
			animCar.renderer.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Only x follows the car; a factor of 5*deltaTime closes about 8% of the gap per frame at
		// 60 fps.
		Transform KameraCam = GameObject.Find("Main Camera").transform;
		KameraCam.position = Vector3.Lerp(KameraCam.position, new Vector3(transform.position.x, KameraCam.position.y, KameraCam.position.z), 5f * Time.deltaTime);

		switch (Stage.Gamestate)
		{
		case Stage.GS.Gameplay :
			//mesin
			NOSSound.volume = Stage.SFXVolume;
			GearShift.volume = Stage.SFXVolume;
			CarCrash.volume = Stage.SFXVolume;

			if(!Car.isBrake)
			{
				// Each gear eases pitch toward 2, more slowly as the gear rises. Passing 1.7 drops
				// the pitch to a gear-specific value, plays GearShift and moves up one gear.
				// Example for gear 0 from 0: the pitch follows about 2-2e^-t and passes 1.7 near
				// t=1.9 seconds. Gear 6 never shifts.
				switch (CarGear)
				{
				case 0 : 
					// The shift check runs before the Lerp, so the reset value is eased once more
					// in the same frame.
					if(pitchSound > 1.7f)
					{
						pitchSound = 0.9f;
						GearShift.Play();
						CarGear = 1;
					}

					pitchSound = Mathf.Lerp(pitchSound, 2f, 1f * Time.deltaTime);

					break;
				
				case 1 : 
					if(pitchSound > 1.7f)
					{
						pitchSound = 1.1f;
						GearShift.Play();
						CarGear = 2;
					}

					pitchSound = Mathf.Lerp(pitchSound, 2f, 0.8f * Time.deltaTime);
					break;
				
				case 2 : 
					if(pitchSound > 1.7f)
					{
						pitchSound = 1.2f;
						GearShift.Play();
						CarGear = 3;
					}
					
					pitchSound = Mathf.Lerp(pitchSound, 2f, 0.5f * Time.deltaTime);
					break;
				
				case 3 : 
					if(pitchSound > 1.7f)
					{
						pitchSound = 1.4f;
						GearShift.Play();
						CarGear = 4;
					}
					
					pitchSound = Mathf.Lerp(pitchSound, 2f, 0.3f * Time.deltaTime);
					break;

				case 4 : 
					if(pitchSound > 1.7f)
					{
						pitchSound = 1.5f;
						GearShift.Play();
						CarGear = 5;
					}
					
					pitchSound = Mathf.Lerp(pitchSound, 2f, 0.2f * Time.deltaTime);
					break;

				case 5 : 
					if(pitchSound > 1.7f)
					{
						pitchSound = 1.6f;
						GearShift.Play();
						CarGear = 6;
					}
					
					pitchSound = Mathf.Lerp(pitchSound, 2f, 0.2f * Time.deltaTime);
					break;

				case 6 : 
					pitchSound = Mathf.Lerp(pitchSound, 2f, 0.1f * Time.deltaTime);

					break;
				}
			}

			CarSound.pitch = pitchSound;
			Debug.Log("pitch : " + pitchSound);

			for(int i = 0; i < Roda.Length; i++)
				Roda[i].transform.Rotate(10, 0, 0);

			// Lerp with factor deltaTime toward x-0.5 moves the car 0.5 units per second; it stops
			// once x reaches -0.6.
			if(transform.position.x > -0.6f && Input.GetKey(KeyCode.LeftArrow))
			{
				transform.position = Vector3.Lerp(transform.position, transform.position - new Vector3(0.5f,0,0), 1f*Time.deltaTime);
				isLeft = true;
				if(sudut > -5)
				{
					sudut--;
				}

				if(goyang > -2)
				{
					goyang--;
				}
			}
			
			if(transform.position.x < 0.58f && Input.GetKey(KeyCode.RightArrow))
			{
				transform.position = Vector3.Lerp(transform.position, transform.position + new Vector3(0.5f,0,0), 1f*Time.deltaTime);
				isRight = true;
				if(sudut < 5)
				{
					sudut++;
				}

				if(goyang < 2)
				{
					goyang++;
				}
			}
			// Braking runs every frame while the key is held. It also raises Stage.SpeedEnvi by
			// 0.1 while it is at or below -5, so it can settle just above -5.
			if(Input.GetKey(KeyCode.Space))
			{
				isBrake = true;

				if(accel < 2f)
				{
					accel = accel + 0.1f;
				}

				if(Stage.SpeedEnvi <= -5f)
				{
					Stage.SpeedEnvi = Stage.SpeedEnvi + 0.1f;
				}
			}
			if(Input.GetKeyUp(KeyCode.Space))
			{
				isBrake = false;
			}

			// With no brake, a SpeedEnvi at or above -5 drives accel down 0.1 per frame to -2;
			// below -5 it eases accel to 0.
			if(Stage.SpeedEnvi >= -5f && !isBrake)
			{
				if(accel > -2f)
				{
					accel = accel - 0.1f;
				}

				accel = Mathf.Lerp(accel, accel, 0.001f*Time.deltaTime);
			}
			else if(Stage.SpeedEnvi < -5f && !isBrake)
			{
				accel = Mathf.Lerp(accel, 0f, 5f*Time.deltaTime);
			}

			// The gear loop is skipped while braking. Pitch eases toward 0.3 and the gear is
			// pinned at 3, so acceleration resumes from gear 3 on release.
			if(isBrake)
			{
				accel = Mathf.Lerp(accel, accel, 0.001f*Time.deltaTime);
				pitchSound = Mathf.Lerp(pitchSound, 0.3f, 1f * Time.deltaTime);
				CarGear = 3;
			}

			if(isLeft || isRight)
			{
				sudut = Mathf.Lerp(sudut, sudut, 5f*Time.deltaTime);
				transform.rotation = Quaternion.Euler(0,sudut,0);

				goyang = Mathf.Lerp(goyang, goyang, 5f*Time.deltaTime);
				GoyangMobil.transform.rotation = Quaternion.Euler(accel,sudut,goyang);
			}
			// Without steering, yaw returns to 0 twice as fast as roll.
			if(!isLeft && !isRight)
			{
				sudut = Mathf.Lerp(sudut, 0f, 10f*Time.deltaTime);
				transform.rotation = Quaternion.Euler(0,sudut,0);

				goyang = Mathf.Lerp(goyang, 0f, 5f*Time.deltaTime);
				GoyangMobil.transform.rotation = Quaternion.Euler(accel,sudut,goyang);
			}

			// Flags clear on key release after this frame's rotation, so that frame still uses the
			// steering branch.
			if(Input.GetKeyUp(KeyCode.LeftArrow))
			{
				isLeft = false;
			}
			
			if(Input.GetKeyUp(KeyCode.RightArrow))
			{
				isRight = false;
			}

			//control android
			if(Input.touchCount == 1)
			{
				touch1 = Input.GetTouch(0);

				if(touch1.phase == TouchPhase.Began)
				{
					Ray ray = KameraButton.ScreenPointToRay(touch1.position);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit) && hit.collider.gameObject.name == "NOS" && canActivatedNOS)
					{
						Kamera.animation.Play("NormalToNOS");
						isNOS = true;
						canActivatedNOS = false;
					}
				}

				if(touch1.phase == TouchPhase.Stationary)
				{
					Ray ray = KameraButton.ScreenPointToRay(touch1.position);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit))
					{
						if(hit.collider.gameObject.name == "Left")
						{
							if(transform.position.x > -0.6f)
							{
								transform.position = Vector3.Lerp(transform.position, transform.position - new Vector3(0.5f,0,0), 1f*Time.deltaTime);
								isLeft = true;
								if(sudut > -5)
								{
									sudut--;
								}

								if(goyang > -2)
								{
									goyang--;
								}
							}
						}

						if(hit.collider.gameObject.name == "Right")
						{
							if(transform.position.x < 0.58f)
							{
								transform.position = Vector3.Lerp(transform.position, transform.position + new Vector3(0.5f,0,0), 1f*Time.deltaTime);
								isRight = true;
								if(sudut < 5)
								{
									sudut++;
								}
								
								if(goyang < 2)
								{
									goyang++;
								}
							}
						}

						if(hit.collider.gameObject.name == "Brake")
						{
							isBrake = true;

							if(accel < 2f)
							{
								accel = accel + 0.1f;
							}								
							
							if(Stage.SpeedEnvi <= -5f)
							{
								Stage.SpeedEnvi = Stage.SpeedEnvi + 0.1f;
							}
						}
					}
				}

				if(touch1.phase == TouchPhase.Ended)
				{
					isLeft = false;
					isRight = false;
					isBrake = false;
				}
			}

			//control pc
			if(canActivatedNOS)
			{
				// The NOS button is found by name every frame and shown fully opaque while it is
				// available.
				GameObject.Find("NOS").renderer.material.color = Color.white;
				if(Input.GetKey(KeyCode.N))
				{
					Kamera.animation.Play("NormalToNOS");
					isNOS = true;
					canActivatedNOS = false;
				}
			}

			// This branch also runs during NOS, because activation clears canActivatedNOS. The
			// cooldown timer therefore counts through the 10-second boost, leaving about 20
			// seconds after it ends. The mask rises 0.065 units per second but is reset every
			// boost frame.
			if(!canActivatedNOS)
			{
				GameObject.Find("NOS").renderer.material.color = new Color(1f, 1f, 1f, 0.2f);
				NOSMasking.transform.position = NOSMasking.transform.position + new Vector3(0,0.065f,0) * Time.deltaTime;
				TimerCooldownNOS += Time.deltaTime;

				if(TimerCooldownNOS > 30)
				{
					TimerCooldownNOS = 0;
					canActivatedNOS = true;
				}
			}

			//NOS fitur
			if(!isNOS)
			{
				NOSSound.Stop();
				CarSound.volume = 0.7f * Stage.SFXVolume;
				NOS1.SetActive(false);
				NOS2.SetActive(false);
				Kamera.GetComponent<MotionBlur>().blurAmount = 0f;
			}
			// The boost lasts while TimerNOS stays at or below 10 seconds. After that it plays
			// NOSToNormal, clears isNOS and leaves canActivatedNOS false for the cooldown.
			if(isNOS)
			{
				CarSound.volume = 0.3f * Stage.SFXVolume;
				if(!NOSSound.isPlaying)
				{
					NOSSound.Play();
					NOSSound.loop = true;
				}
				NOSMasking.transform.position = PosMasking;
				NOS1.SetActive(true);
				NOS2.SetActive(true);
				Kamera.GetComponent<MotionBlur>().blurAmount = 0.6f;
				TimerNOS += Time.deltaTime;
				if(TimerNOS > 10)
				{
					Kamera.animation.Play("NOSToNormal");
					isNOS = false;
					canActivatedNOS = false;
					TimerNOS = 0;
				}
			}
			
			//end of NOS Fitur
			break;
		
		// Volumes are muted here. Gameplay sets the NOS volume back to the SFX volume every frame, and
		// the NOS branch restores the engine volume.
		case Stage.GS.Pause :
			CarSound.volume = 0f;
			NOSSound.volume = 0f;
			break;
		
		// The Result state is set by CarColl on a crash; here the engine is muted and the flames
		// hidden.
		case Stage.GS.Result :
			CarSound.volume = 0f;
			NOSSound.Stop();
			NOS1.SetActive(false);
			NOS2.SetActive(false);
			break;
		
		}
	}
	
	/// <summary>
	/// Moves the parent to the average world position of its children without moving them. It
	/// detaches them, repositions the parent, then reattaches them. Example: children at x=0 and
	/// x=4 put the parent at x=2.
	/// </summary>
	public void CenterOnChildred (Transform aParent)
	{
		List<Transform> children = aParent.Cast<Transform>().ToList();
		
		Vector3 center = Vector3.zero;

		foreach(Transform child in children)
		{
			center += child.position;
			child.parent = null;
		}

		center /= children.Count;
		aParent.position = center;

		foreach(Transform child in children)
		{
			child.parent = aParent;
		}
	}

	/// <summary>
	/// Turns tr1P so that its offset from tr1C points along tr2P→tr2C. It then places tr1P at tr2C
	/// plus that direction times the old offset length. Example: an offset of length 3 and a
	/// direction of +z put tr1P 3 units along +z from tr2C.
	/// </summary>
	private void Alignment (Transform tr1P, Transform tr1C, Transform tr2P, Transform tr2C)
	{
		Vector3 oldVector = tr1P.position - tr1C.position;
		Vector3 newVector = tr2C.position - tr2P.position;

		tr1P.rotation = Quaternion.FromToRotation(oldVector, newVector) * tr1P.rotation;

		tr1P.position = tr2C.position + newVector.normalized * oldVector.magnitude;
	}
}
