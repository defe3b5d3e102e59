// Stand-in of the Standard Assets image effect MotionBlur: it keeps the amount and draws nothing.
using UnityEngine;

public class MotionBlur : MonoBehaviour {
	public float blurAmount;
}
