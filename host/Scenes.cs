// The engine's part that is the game's data: the objects, prefabs and inspector values of the scenes
// "MainMenu" and "Gameplay", made in code. No art: renderers are flags.
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Must run before Engine.Load, which looks the scene up in what is registered here.
	/// </summary>
	public static void Register () {
		Engine.AddScene("MainMenu", MainMenuScene);
		Engine.AddScene("Gameplay", GameplayScene);
		Engine.AddPrefab("Prefab/Camaro", () => CarPrefab("Camaro"));
		Engine.AddPrefab("Prefab/Lamborgini", () => CarPrefab("Lamborgini"));
		Engine.AddPrefab("Prefab/Ferrari", () => CarPrefab("Ferrari"));
		for (int i = 1; i <= 6; i++) {
			// name is declared inside the loop, so each lambda captures its own value; the paths
			// run from "Prefab/1" to "Prefab/6".
			string name = "" + i;
			Engine.AddPrefab("Prefab/" + name, () => TrafficPrefab(name));
		}
	}

	static GameObject Make (string name, GameObject parent, Vector3 position) {
		GameObject o = new GameObject(name);
		// The parent is set before the position, so the position given is the world position; the
		// setter stores it as an offset from the parent.
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.position = position;
		return o;
	}

	static GameObject Sprite (string name, GameObject parent, Vector3 position) {
		GameObject o = Make(name, parent, position);
		o.AddComponent<SpriteRenderer>();
		return o;
	}

	static GameObject Background (string name) {
		GameObject o = Make(name, null, Vector3.zero);
		o.AddComponent<GUITexture>();
		return o;
	}

	static void Box (GameObject o, Vector3 size) {
		o.AddComponent<BoxCollider>().size = size;
	}

	static void Sound (string name) {
		Make(name, null, Vector3.zero).AddComponent<AudioSource>();
	}

	static void MainMenuScene () {
		MainMenu menu = Make("MainMenu", null, Vector3.zero).AddComponent<MainMenu>();
		menu.BGOpening = Background("BGOpening");
		menu.BG = Background("BG");
		menu.BGCar = Background("BGCar");
		menu.BGCredit = Background("BGCredit");
		menu.BGTut = new GameObject[6];
		// Array slots 0 to 5 hold BGTut1 to BGTut6.
		for (int i = 0; i < 6; i++) menu.BGTut[i] = Sprite("BGTut" + (i + 1), null, Vector3.zero);
		Sound("BGM");
	}

	// Road segments 100 long, moving toward -z: each is recycled once it is wholly behind the car.
	static void GameplayScene () {
		Stage stage = Make("Stage", null, Vector3.zero).AddComponent<Stage>();
		// Segments at z -207.8, -107.8 and -7.8 lie 100 apart, one segment length. Each ObjEnd
		// marker starts at the z of its segment.
		stage.Paket1 = Sprite("Paket1", null, new Vector3(0, 0, -207.8f));
		stage.Paket2 = Sprite("Paket2", null, new Vector3(0, 0, -107.8f));
		stage.Paket3 = Sprite("Paket3", null, new Vector3(0, 0, -7.8f));
		stage.ObjEnd1 = Make("ObjEnd1", null, new Vector3(0, 0, -207.8f));
		stage.ObjEnd2 = Make("ObjEnd2", null, new Vector3(0, 0, -107.8f));
		stage.ObjEnd3 = Make("ObjEnd3", null, new Vector3(0, 0, -7.8f));
		Sound("BGM");
		GameObject speedBar = Make("BGSpeed", null, Vector3.zero);
		// Seventeen bars, Bar0 to Bar16, all under BGSpeed.
		for (int i = 0; i <= 16; i++) Sprite("Bar" + i, speedBar, Vector3.zero);
		Sprite("alert", null, Vector3.zero);

		// The main camera at z -219 sits 11.2 behind the first segment's position.
		GameObject camera = Make("Main Camera", null, new Vector3(0, 1.5f, -219f));
		camera.AddComponent<Camera>();
		Animation nos = camera.AddComponent<Animation>();
		// At 0.02 s a frame, a 1-second clip runs for 50 frames.
		nos.AddClip("NormalToNOS", 1f);
		nos.AddClip("NOSToNormal", 1f);
		camera.AddComponent<MotionBlur>();

		// The touch buttons lie far from the road, in front of the button camera: the screen point of
		// a button is its offset from that camera.
		Vector3 buttons = new Vector3(0, 1000, 0);
		Make("ButtonCam", null, buttons).AddComponent<Camera>();
		// A touch at the button's offset, such as (100, 100) for Left, casts a ray from ButtonCam
		// plus that offset along +z. That ray passes the box centre at z offset 10, and the box
		// spans 25 to 175 in x and y.
		Box(Make("Left", null, buttons + new Vector3(100, 100, 10)), new Vector3(150, 150, 1));
		Box(Make("Right", null, buttons + new Vector3(300, 100, 10)), new Vector3(150, 150, 1));
		Box(Make("Brake", null, buttons + new Vector3(1180, 100, 10)), new Vector3(150, 150, 1));
		GameObject nosButton = Make("NOS", null, buttons + new Vector3(1000, 100, 10));
		Box(nosButton, new Vector3(150, 150, 1));
		// Of the four buttons, only NOS gets a renderer.
		nosButton.AddComponent<Renderer>();
		// Masking has no collider, so a touch ray passes through it to the NOS box behind it.
		Sprite("Masking", null, buttons + new Vector3(1000, 0, 9));
		Sound("CarSound");
		Sound("GearShift");
		Sound("CarCrash");
		Sound("NOSSound");
	}

	// The car's box is 0.18 wide: at x 0 it sits between lanes 1 and 2, clear of both.
	static GameObject CarPrefab (string name) {
		GameObject root = Make(name, null, Vector3.zero);
		Car car = root.AddComponent<Car>();
		root.AddComponent<CarColl>();
		// The box is 0.18 wide, so it spans x -0.09 to 0.09 around the car.
		Box(root, new Vector3(0.18f, 1, 1));
		// GoyangMobil is the parent of both the body and the crash animation object, so moving it
		// moves both.
		car.GoyangMobil = Make("GoyangMobil", root, Vector3.zero);
		car.NOS1 = Sprite("NOS1", root, new Vector3(0.05f, 0.1f, -0.5f));
		car.NOS2 = Sprite("NOS2", root, new Vector3(-0.05f, 0.1f, -0.5f));

		GameObject body = Make(name + " Body", car.GoyangMobil, Vector3.zero);
		// These tags are what GameObject.FindGameObjectsWithTag matches to tell the driven body
		// from the animated one.
		body.tag = "ManualCar";
		body.AddComponent<Renderer>();
		Rigidbody rigidbody = body.AddComponent<Rigidbody>();
		rigidbody.mass = 20;
		rigidbody.drag = 0.05f;
		ManualCar manual = body.AddComponent<ManualCar>();
		GameObject anim = Make("Car Anim", car.GoyangMobil, Vector3.zero);
		anim.tag = "AnimCar";
		anim.AddComponent<Renderer>();
		// A 2-second clip runs 100 frames at 0.02 s a frame.
		anim.AddComponent<Animation>().AddClip("Nabrak", 2f);

		car.Roda = new GameObject[4];
		string[] wheels = { "FR", "FL", "BR", "BL" };
		for (int i = 0; i < 4; i++) {
			// An even i gives x 0.08 and an odd i gives -0.08; i below 2 gives z 0.3, the rest
			// -0.3. So FR is (0.08, 0, 0.3) and BL is (-0.08, 0, -0.3).
			car.Roda[i] = Make("Roda" + wheels[i], body, new Vector3(i % 2 == 0 ? 0.08f : -0.08f, 0, i < 2 ? 0.3f : -0.3f));
			car.Roda[i].AddComponent<Renderer>();
			car.Roda[i].AddComponent<WheelCollider>();
		}
		// Roda slots map 0 to FR, 1 to FL, 2 to BR and 3 to BL, and that order also feeds the back
		// colliders named RR and RL.
		manual.wheelFR = car.Roda[0].transform;
		manual.wheelFL = car.Roda[1].transform;
		manual.wheelBR = car.Roda[2].transform;
		manual.wheelBL = car.Roda[3].transform;
		manual.colliderFR = car.Roda[0].GetComponent<WheelCollider>();
		manual.colliderFL = car.Roda[1].GetComponent<WheelCollider>();
		manual.colliderRR = car.Roda[2].GetComponent<WheelCollider>();
		manual.colliderRL = car.Roda[3].GetComponent<WheelCollider>();
		return root;
	}

	// Hit is the car's size; NearMiss, 0.9 wide, reaches a car in the next lane.
	static GameObject TrafficPrefab (string name) {
		GameObject root = Make(name, null, Vector3.zero);
		root.AddComponent<Renderer>();
		root.AddComponent<Obstacle>();
		// Both boxes are centred on the obstacle: NearMiss spans x -0.45 to 0.45 and Hit spans
		// -0.09 to 0.09.
		Box(Make("NearMiss", root, Vector3.zero), new Vector3(0.9f, 1, 1));
		Box(Make("Hit", root, Vector3.zero), new Vector3(0.18f, 1, 1));
		return root;
	}
}
