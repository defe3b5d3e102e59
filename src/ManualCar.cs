using UnityEngine;

public class ManualCar : MonoBehaviour {
	public WheelCollider colliderFR;		// wheel physics collider // front right collider
	public WheelCollider colliderFL;		// wheel physics collider // front left collider
	public WheelCollider colliderRR;		// wheel physics collider // rear right collider
	public WheelCollider colliderRL;		// wheel physics collider // rear left collider
	public Transform wheelFR;				// real object from the car					// front right wheel
	public Transform wheelFL;				// real object from the car					// front left wheel
	public Transform wheelBR;				// real object from the car					// back right wheel
	public Transform wheelBL;				// real object from the car					// back left wheel

	float steerMax = 2;				// rotation when steering
	float motorMax = 23;				// engine power
	float brakeMax = 100;			// stoppping force max value
	float decelleration = 25;		// decelleration value when not pressing any key

	public float currentSpeed;

	// Use this for initialization
	void Start () {
	}

	
	// Update is called once per frame
	void Update () {
		// We update all four wheels on update to make sure wheels are rotating in a correct way (not related to the rigidbody)
		wheelFR.Rotate(colliderFR.rpm/60*360*Time.deltaTime, 0, 0);
		wheelFL.Rotate(colliderFL.rpm/60*360*Time.deltaTime, 0, 0);
		// Rear meshes spin with the opposite sign, which points to the rear wheel models facing
		// the other way.
		wheelBR.Rotate(colliderRR.rpm/60*-360*Time.deltaTime, 0, 0);
		wheelBL.Rotate(colliderRL.rpm/60*-360*Time.deltaTime, 0, 0);
		// Yaw follows the collider steer angle; only the front wheels steer.
		wheelFR.localEulerAngles = new Vector3(wheelFR.localEulerAngles.x, colliderFR.steerAngle - wheelFR.localEulerAngles.z, wheelFR.localEulerAngles.z);
		wheelFL.localEulerAngles = new Vector3(wheelFL.localEulerAngles.x, colliderFL.steerAngle - wheelFL.localEulerAngles.z, wheelFL.localEulerAngles.z);
	}

	void FixedUpdate()
	{
	// Metres per second times 3.6 gives km/h. For example, 10 m/s is 36 km/h.
	currentSpeed = rigidbody.velocity.magnitude * 3.6f;
	currentSpeed = Mathf.Round(currentSpeed);
	// Above 300 km/h drive torque is cut. At exactly 300 neither branch runs, so motorMax keeps
	// its last value. The initial 23 is replaced on the first step.
	if(currentSpeed > 300)
	{
		motorMax = 0;
	}
	if(currentSpeed < 300)
	{
		motorMax = 15;
	}
// So, since we are only using motorTorque we either enter this condition or the else-one depending on if we are pressing the Down arrow (down = backwards, otherwise forwards)
if(Input.GetKey(KeyCode.DownArrow))
{
colliderRL.motorTorque = -5*motorMax;
colliderRR.motorTorque = -5*motorMax;
}
else
	{
	colliderRL.motorTorque = 5*motorMax;
	colliderRR.motorTorque = 5*motorMax;
	}
colliderFR.steerAngle = steerMax * Input.GetAxis("Horizontal");
colliderFL.steerAngle = steerMax * Input.GetAxis("Horizontal");
	}
}
