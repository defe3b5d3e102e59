/*
 * Drives the gameplay scene through the Play helpers and checks what a player would see. Most
 * tests start with Race, which ends once the countdown is over and Stage.Gamestate is Gameplay.
 * Time then moves forward with Do("wait …"), Frames or Until. The checks read static state such as
 * Stage, Car and CarColl, objects found by name, and the GUI.drawn list of what was drawn. The
 * Play constructor reseeds UnityEngine.Random and releases every key, so traffic and timing repeat
 * from run to run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : Play {
	/// <summary>
	/// The car's root transform is two parents above the first object tagged ManualCar; the
	/// steering checks read its position and yaw.
	/// </summary>
	static Transform Car () { return GameObject.FindGameObjectsWithTag("ManualCar")[0].transform.parent.parent; }
	/// <summary>
	/// eulerAngles are in the 0 to 360 range, so a tilt of -2 degrees reads as 358.
	/// </summary>
	static Vector3 Euler (string name) { return GameObject.Find(name).transform.rotation.eulerAngles; }
	/// <summary>
	/// Looked up again on each call, so a car that has been removed from Engine.objects drops out
	/// of the list.
	/// </summary>
	static List<GameObject> Traffic () { return Engine.objects.Where(o => o.name == "Obstacle").ToList(); }

	[Theory]
	[InlineData(1, "Camaro")]
	[InlineData(2, "Lamborgini")]
	[InlineData(3, "Ferrari")]
	public void ChosenCarStartsAtTheLine (int car, string name) {
		// These are the figures the selection screen shows beside type 3 (see MenuTests), so Race
		// can pick any of the three cars.
		PlayerPrefs.SetInt("Highscore", 121500);
		PlayerPrefs.SetFloat("High Distance", 90);
		Race(car);
		// The position is compared as a string, so this also fixes its rounding and format; all
		// three cars must start at the same spot.
		Assert.Equal("(0, 0, -215.2346)", "" + GameObject.Find(name).transform.position);
	}

	[Fact]
	public void CountdownThenPlay () {
		Menu();
		// The first click leaves the title screen. Unlike Race, nothing waits here, so the whole
		// countdown is still ahead.
		Do("click", "click btn_play", "click btn_race");
		List<string> shown = new List<string>();
		// 5.1 s is the same wait Race uses. Each label is kept only the first time it shows, so
		// the list records the order of the labels.
		Frames(5.1f, () => {
			string text = GUI.drawn.Where(d => d.style == "txt_race").Select(d => d.text).FirstOrDefault();
			if (text != null && !shown.Contains(text)) shown.Add(text);
		});
		Assert.Equal(new[] { "READY!", "3", "2", "1", "GO!" }, shown);
		Assert.True(Drawn("btn_pause"));
	}

	// Score ticks of 10 (near misses add 100); distance is play time / 10; full speed shows 250 with 12 bars.
	[Fact]
	public void HudCountsScoreDistanceAndSpeed () {
		Race(1);
		List<int> ticks = new List<int>();
		int last = Stage.ScoreInt;
		// Records each change of the score; 110 is a 10-point tick and a 100-point near miss in
		// the same frame.
		Frames(10, () => { if (Stage.ScoreInt != last) ticks.Add(Stage.ScoreInt - last); last = Stage.ScoreInt; });
		Assert.All(ticks, t => Assert.True(t == 10 || t == 100 || t == 110));
		// 80 to 100 ticks of 10 in 10 s means about one tick every 0.1 s.
		Assert.InRange(ticks.Count(t => t != 100), 80, 100);
		// The first txt_white text is the distance: about 10 s of play / 10 gives 1.0, with 0.02
		// of slack.
		Assert.InRange(float.Parse(GUI.drawn.First(d => d.style == "txt_white").text), 1.0f, 1.02f);
		Assert.True(Drawn("txt_speed", "250") || Drawn("txt_speed", "251"));
		// Thirteen enabled children are expected under BGSpeed; the one subtracted is not a bar.
		Assert.Equal(12, GameObject.Find("BGSpeed").transform.Cast<Transform>().Count(t => t.renderer.enabled) - 1);
	}

	[Fact]
	public void RoadSegmentsKeepTheirChainAsTheyRecycle () {
		Race(1);
		float first = GameObject.Find("Paket1").transform.position.z;
		bool recycled = false;
		Frames(20, () => {
			// Sorted by z, the three segments must stay 100 apart in every frame, and the rearmost
			// one must never fall behind -307.8.
			float[] z = new[] { "Paket1", "Paket2", "Paket3" }.Select(n => GameObject.Find(n).transform.position.z).OrderBy(v => v).ToArray();
			Assert.InRange(z[1] - z[0], 99.9f, 100.1f);
			Assert.InRange(z[2] - z[1], 99.9f, 100.1f);
			Assert.True(z[0] > -307.8f);
			// Paket1 is seen ahead of its starting z once it has been moved to the front of the
			// chain.
			recycled |= GameObject.Find("Paket1").transform.position.z > first;
		});
		Assert.True(recycled);
	}

	[Fact]
	public void TrafficSpawnsByLaneMovesAndIsRemoved () {
		Race(1);
		// Index is the lane, that is, the position of the car's x in Stage.RandomX; the cars in
		// lanes 0 and 1 face 180 degrees.
		float[] speeds = { -28, -27, -22, -20 };
		Dictionary<GameObject, float> z = new Dictionary<GameObject, float>();
		Frames(10, () => {
			foreach (GameObject o in Traffic()) {
				// The car's x must equal a RandomX entry exactly for the lane to be found.
				int lane = Array.IndexOf(Stage.RandomX, o.transform.position.x);
				Assert.Equal(lane < 2 ? 180f : 0f, o.transform.rotation.eulerAngles.y, 2);
				Assert.True(o.transform.position.z >= -217f);
				if (z.ContainsKey(o)) {
					// Between two frames a car moves speeds[lane] * Time.deltaTime along z.
					Assert.Equal(speeds[lane] * Time.deltaTime, o.transform.position.z - z[o], 3);
				} else {
					// A car seen for the first time must still be at the spawn z.
					Assert.Equal(-67.65639f, o.transform.position.z);
				}
				z[o] = o.transform.position.z;
			}
		});
		Assert.InRange(z.Count, 3, 10);
		// At least one car that was tracked has since been removed, before it passed the -217
		// bound checked above.
		Assert.Contains(z.Keys, o => !Engine.objects.Contains(o));
	}

	// Traffic speeds by lane while braking (from the brake's first frame) and during NOS.
	[Fact]
	public void TrafficLaneSpeedsWhileBrakingAndDuringNos () {
		Race(1);
		// Seven seconds of play leave traffic on the road, which NotEmpty relies on.
		Do("wait 7");
		// The first pass holds Space to brake; the second sets isNOS directly, with no charge.
		// Space is released at the end of each pass, so the NOS pass does not brake.
		foreach (float[] speeds in new[] { new[] { -12f, -10f, -2.3f, -2.6f }, new[] { -56f, -54f, -27f, -26f } }) {
			if (speeds[0] == -12f) Input.SetKey(KeyCode.Space, true);
			else global::Car.isNOS = true;
			// One frame lets the new state take effect before the snapshot, so the next frame is
			// measured at the new speeds.
			Engine.Frame();
			Dictionary<GameObject, float> z = Traffic().ToDictionary(o => o, o => o.transform.position.z);
			Engine.Frame();
			Assert.NotEmpty(z);
			// Cars removed during that frame are skipped.
			foreach (GameObject o in z.Keys.Where(o => Engine.objects.Contains(o)))
				Assert.Equal(speeds[Array.IndexOf(Stage.RandomX, o.transform.position.x)] * Time.deltaTime, o.transform.position.z - z[o], 3);
			Input.SetKey(KeyCode.Space, false);
		}
	}

	[Fact]
	public void ArrowsSteerBetweenTheLaneLimitsWithYawAndRoll () {
		Race(1);
		Input.SetKey(KeyCode.RightArrow, true);
		// After 1.5 s of holding right the car is pinned at the right lane limit, at about 0.58 to
		// 0.6.
		Frames(1.5f, () => {});
		Assert.InRange(Car().position.x, 0.58f, 0.6f);
		// While it steers right, the car yaws 5 degrees and GoyangMobil rolls 2; the camera
		// follows to 0.5 to 0.58.
		Assert.Equal(5f, Car().rotation.eulerAngles.y, 2);
		Assert.Equal(2f, Euler("GoyangMobil").z, 2);
		Assert.InRange(GameObject.Find("Main Camera").transform.position.x, 0.5f, 0.58f);
		Input.SetKey(KeyCode.RightArrow, false);
		Input.SetKey(KeyCode.LeftArrow, true);
		// 2.5 s is enough to cross to the left limit, where both angles are mirrored: 355 and 358.
		Frames(2.5f, () => {});
		Assert.InRange(Car().position.x, -0.62f, -0.6f);
		Assert.Equal(355f, Car().rotation.eulerAngles.y, 2);
		Assert.Equal(358f, Euler("GoyangMobil").z, 2);
		Input.SetKey(KeyCode.LeftArrow, false);
		Do("wait 1");
		// Within 1 s of letting go, the yaw is back at zero.
		Assert.Equal(0f, Car().rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void BrakeSlowsTiltsAndDropsThePitch () {
		Race(1);
		// Five seconds of play let the engine pitch climb first, so the drop can be measured.
		Do("wait 5");
		float pitch = Get<AudioSource>("CarSound").pitch;
		Input.SetKey(KeyCode.Space, true);
		Frames(4.5f, () => {});
		// After 4.5 s of braking the HUD shows 49, and GoyangMobil pitches forward by 2 degrees.
		Assert.True(Drawn("txt_speed", "49"));
		Assert.Equal(2f, Euler("GoyangMobil").x, 2);
		Assert.True(Get<AudioSource>("CarSound").pitch < pitch - 0.5f);
		Input.SetKey(KeyCode.Space, false);
		// A single frame after Space is released, the brake is already off.
		Engine.Frame();
		Assert.False(global::Car.isBrake);
	}

	[Fact]
	public void EnginePitchClimbsThroughSixGearShifts () {
		Race(1);
		AudioSource engine = Get<AudioSource>("CarSound");
		float last = engine.pitch;
		int shifts = 0;
		// Each frame where the pitch falls counts as one gear shift; 15 s of play must hold
		// exactly six.
		Frames(15, () => { if (engine.pitch < last) shifts++; last = engine.pitch; });
		Assert.Equal(6, shifts);
		Assert.True(Get<AudioSource>("GearShift").isPlaying);
		Assert.InRange(engine.pitch, 1.6f, 2f);
	}

	// The boost is charged after 30 s of play, lasts 10 s, then charges again, and the speed comes
	// back to 250.
	[Fact]
	public void NosChargesThenBoostsForTenSeconds () {
		Race(1);
		Renderer button = Get<Renderer>("NOS");
		float mask = GameObject.Find("Masking").transform.position.y;
		// At 29 s of play the boost is not yet charged, so N does nothing and the button stays
		// faint at alpha 0.2.
		Do("wait 29", "key N");
		Assert.False(global::Car.isNOS);
		Assert.Equal(0.2f, button.material.color.a);
		// By then the Masking object has risen 1.8 to 1.95 from where it started.
		Assert.InRange(GameObject.Find("Masking").transform.position.y - mask, 1.8f, 1.95f);
		// At 30.5 s of play the button is fully opaque and N starts the boost.
		Do("wait 1.5");
		Assert.Equal(1f, button.material.color.a);
		Do("key N");
		Assert.True(global::Car.isNOS && GameObject.Find("NOS1") != null && GameObject.Find("NOS2") != null);
		Assert.Equal(0.6f, Get<MotionBlur>("Main Camera").blurAmount);
		Assert.True(Get<Animation>("Main Camera").IsPlaying("NormalToNOS"));
		Assert.True(Get<AudioSource>("NOSSound").isPlaying);
		Assert.Equal(0.3f, Get<AudioSource>("CarSound").volume);
		List<int> ticks = new List<int>();
		List<bool> alert = new List<bool>();
		int last = Stage.ScoreInt;
		// During 9.8 s of boost the score ticks by 20 and never by 10, and the alert sprite blinks
		// on and off.
		Frames(9.8f, () => {
			if (Stage.ScoreInt != last) ticks.Add(Stage.ScoreInt - last);
			last = Stage.ScoreInt;
			alert.Add(Get<SpriteRenderer>("alert").enabled);
		});
		Assert.Contains(20, ticks);
		Assert.DoesNotContain(10, ticks);
		Assert.True(alert.Contains(true) && alert.Contains(false));
		Assert.True(global::Car.isNOS);
		// At 10 s the boost ends; it cannot be used again at once, and the button goes back to
		// alpha 0.2.
		Do("wait 0.2");
		Assert.False(global::Car.isNOS || global::Car.canActivatedNOS);
		Assert.Null(GameObject.Find("NOS1"));
		Assert.Equal(0f, Get<MotionBlur>("Main Camera").blurAmount);
		Assert.Equal(0.2f, button.material.color.a);
		Do("wait 3");
		Assert.Equal(-25f, Stage.SpeedEnvi);
	}

	[Fact]
	public void TouchButtonsActLikeTheKeys () {
		Race(1);
		// Touching NOS right after the countdown does nothing, because the boost is not yet
		// charged.
		Do("touch NOS");
		Assert.False(global::Car.isNOS);
		Do("touch Right 0.5");
		// Half a second of holding Right moves the car partway, and the same time on Left brings
		// it back to about 0.
		Assert.InRange(Car().position.x, 0.2f, 0.3f);
		Do("touch Left 0.5");
		Assert.InRange(Car().position.x, -0.005f, 0.005f);
		Do("wait 2");
		// A stationary touch at this point is held through the next frames and keeps braking until
		// SpeedEnvi is above -5.
		Input.SetTouch(new Vector2(1180, 100), TouchPhase.Stationary);
		Frames(3, () => {});
		Assert.True(global::Car.isBrake && Stage.SpeedEnvi > -5f);
		// A touch command on Brake ends with the brake released.
		Do("touch Brake");
		Assert.False(global::Car.isBrake);
		// Thirty more seconds charge the boost, and the touch button then starts it.
		Do("wait 30", "touch NOS");
		Assert.True(global::Car.isNOS);
	}

	[Fact]
	public void NearMissAddsAHundredAndShowsCombo () {
		Race(1);
		int score = 0;
		// The score is taken each frame until the first near miss, so the gain covers only the
		// miss and perhaps one tick in the same frame.
		Until(() => { bool hit = CarColl.combo > 0; if (!hit) score = Stage.ScoreInt; return hit; }, 20);
		Assert.Equal(1, CarColl.combo);
		Assert.InRange(Stage.ScoreInt - score, 100, 110);
		Assert.True(Drawn("combo"));
		// The combo label must be gone within 2.1 s.
		Until(() => !Drawn("combo"), 2.1f);
	}

	// A crash saves the score and distance only when they beat the saved ones.
	[Theory]
	[InlineData(0, 0f)]
	[InlineData(999999, 999f)]
	public void CrashShowsTheResultAndKeepsTheBetterRecord (int savedScore, float savedDistance) {
		// Row one has nothing saved, so the crash must write new records; row two has records this
		// run cannot beat.
		PlayerPrefs.SetInt("Highscore", savedScore);
		PlayerPrefs.SetFloat("High Distance", savedDistance);
		Race(1);
		StringWriter output = new StringWriter();
		// Console output is captured so the Handheld.Vibrate call can be seen in it.
		Console.SetOut(output);
		// Holds right for 0.3 s, then waits up to 60 s for a crash to reach the result screen.
		Do("key RightArrow 0.3");
		Until(() => Stage.Gamestate == Stage.GS.Result, 60);
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("Handheld.Vibrate", output.ToString());
		Assert.True(Get<AudioSource>("CarCrash").isPlaying);
		// On a crash the ManualCar's renderer is hidden and Car Anim is shown.
		Assert.False(GameObject.FindGameObjectsWithTag("ManualCar")[0].renderer.enabled);
		Assert.True(Get<Renderer>("Car Anim").enabled);
		Engine.Frame();
		// For the first frame only retak is drawn; the result panel shows after 2 s more.
		Assert.True(Drawn("retak") && !Drawn("bg_result"));
		Do("wait 2");
		Assert.True(Drawn("bg_result") && Drawn("txt_whitelarge", "" + Stage.ScoreInt) && Drawn("txt_white", "" + CarColl.combo));
		// The distance is shown with two decimals and " KM".
		Assert.True(Drawn("txt_white", Stage.TotalDistance.ToString("F2") + " KM"));
		Assert.Equal(Math.Max(savedScore, Stage.ScoreInt), PlayerPrefs.GetInt("Highscore"));
		Assert.Equal(Math.Max(savedDistance, Stage.TotalDistance), PlayerPrefs.GetFloat("High Distance"));
		// Retry reloads Gameplay and starts again from the intro.
		Do("click btn_retry");
		Assert.Equal(Stage.GS.Intro, Stage.Gamestate);
		Assert.Equal("Gameplay", Engine.loadedLevel);
	}

	[Fact]
	public void PauseStopsPlayUntilContinue () {
		Race(1);
		Do("wait 6", "click btn_pause");
		int score = Stage.ScoreInt;
		float road = GameObject.Find("Paket1").transform.position.z;
		// Snapshot taken while paused; the score, the road and every car must stay where they are
		// for 2 s.
		Dictionary<GameObject, float> z = Traffic().ToDictionary(o => o, o => o.transform.position.z);
		Do("wait 2");
		Assert.Equal(score, Stage.ScoreInt);
		Assert.Equal(road, GameObject.Find("Paket1").transform.position.z);
		Assert.All(z, p => Assert.Equal(p.Value, p.Key.transform.position.z));
		Assert.Equal(0f, Get<AudioSource>("CarSound").volume);
		Do("click btn_continue", "wait 1");
		Assert.True(Stage.ScoreInt > score);
		// Retry from the pause menu goes back to the intro; 5.1 s later play has resumed, and Main
		// Menu loads MainMenu.
		Do("click btn_pause", "click btn_retry");
		Assert.Equal(Stage.GS.Intro, Stage.Gamestate);
		Do("wait 5.1", "click btn_pause", "click btn_mainmenu");
		Assert.Equal("MainMenu", Engine.loadedLevel);
	}

	[Fact]
	public void OptionSlidersSetTheVolumes () {
		Race(1);
		Do("click btn_pause", "click btn_option");
		// Before any change the slider is drawn with the value 1.
		Assert.True(Drawn("horizontalslider", "1"));
		// Two clicks on the slider tracks. The volumes are then checked after Back and Continue,
		// so the settings must outlast the option panel.
		Do("click 625 300", "click 462.5 450");
		Assert.Equal(0.25f, Get<AudioSource>("BGM").volume);
		Do("click btn_back");
		Assert.True(Drawn("bg_pause"));
		Do("click btn_continue");
		Assert.Equal(0.35f, Get<AudioSource>("CarSound").volume);
		Assert.Equal(0.5f, Get<AudioSource>("GearShift").volume);
		Assert.Equal(0.5f, Get<AudioSource>("CarCrash").volume);
	}

	[Fact]
	public void ManualCarDrivesByWheelTorqueUpTo300 () {
		Race(1);
		ManualCar manual = GameObject.FindGameObjectsWithTag("ManualCar")[0].GetComponent<ManualCar>();
		// Within 3 s of play the manual car reaches about 300 and then stays there.
		Do("wait 3");
		Assert.InRange(manual.currentSpeed, 299, 301);
		Do("wait 2");
		Assert.InRange(manual.currentSpeed, 299, 301);
		Assert.True(manual.colliderRL.rpm > 1000 && manual.colliderFR.rpm > 1000);
		// Snapshot of the rear wheel mesh; one frame later it must have turned.
		Quaternion wheel = manual.wheelBR.rotation;
		Input.SetKey(KeyCode.LeftArrow, true);
		Engine.Frame();
		Assert.Equal(-2f, manual.colliderFL.steerAngle);
		Vector3 axle = manual.wheelFL.rotation * new Vector3(1, 0, 0);
		// A mesh yawed by θ turns the axis (1,0,0) into (cos θ, 0, -sin θ), so atan2(-z, x) gives
		// θ back. For θ = -2°, that is atan2(-0.0349, 0.9994) = -2°.
		Assert.Equal(-2f, Mathf.Atan2(-axle.z, axle.x) * Mathf.Rad2Deg, 2);
		Assert.NotEqual(wheel, manual.wheelBR.rotation);
		Input.SetKey(KeyCode.LeftArrow, false);
		// One second of DownArrow slows the car to 200 to 260.
		Do("key DownArrow 1");
		Assert.InRange(manual.currentSpeed, 200, 260);
	}

	[Fact]
	public void CenterOnChildrenMovesOnlyTheParent () {
		// Runs without loading a scene, so only the call itself is tested.
		GameObject parent = new GameObject("parent");
		GameObject a = new GameObject("a"), b = new GameObject("b");
		a.transform.parent = parent.transform;
		b.transform.parent = parent.transform;
		a.transform.position = new Vector3(1, 0, 2);
		b.transform.position = new Vector3(3, 4, 0);
		// The parent goes to the mean of its children's positions: ((1+3)/2, (0+4)/2, (2+0)/2) =
		// (2, 2, 1). The children keep their world positions and stay attached.
		parent.AddComponent<Car>().CenterOnChildred(parent.transform);
		Assert.Equal("(2, 2, 1)", "" + parent.transform.position);
		Assert.Equal("(1, 0, 2)", "" + a.transform.position);
		Assert.Equal("(3, 4, 0)", "" + b.transform.position);
		Assert.Equal(2, parent.transform.childCount);
	}
}
