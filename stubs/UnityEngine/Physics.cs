// Stand-in of the Unity engine's physics.
// Triggers: box colliders that start to overlap call OnTriggerEnter on both objects' behaviours.
// Wheels, each fixed step: a wheel's motor torque speeds its rigidbody (the nearest one up its parents)
// along the body's forward by torque / (radius * mass) per second, and each body's drag takes
// drag * velocity per second off; then each wheel's rpm is that forward speed over its
// circumference, per minute. No body is moved by it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Physics {
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		static List<T> Active<T> () where T : Component {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		}

		internal static void Reset () { touching.Clear(); }

		internal static void Step () {
			List<WheelCollider> wheels = Active<WheelCollider>();
			foreach (WheelCollider w in wheels) {
				Rigidbody body = Body(w.transform);
				if (body != null)
					body.velocity += body.transform.rotation * Vector3.forward * (w.motorTorque / (w.radius * body.mass) * Time.deltaTime);
			}
			foreach (Rigidbody body in Active<Rigidbody>()) body.velocity *= 1 - body.drag * Time.deltaTime;
			foreach (WheelCollider w in wheels) {
				Rigidbody body = Body(w.transform);
				float speed = body == null ? 0 : Vector3.Dot(body.velocity, body.transform.rotation * Vector3.forward);
				w.rpm = speed / (2 * (float)System.Math.PI * w.radius) * 60;
			}

			List<BoxCollider> boxes = Active<BoxCollider>();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					if (!Overlap(a, b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Engine.Send(a.gameObject, "OnTriggerEnter", b);
					Engine.Send(b.gameObject, "OnTriggerEnter", a);
				}
			}
			touching = now;
		}

		static Rigidbody Body (Transform t) {
			for (; t != null; t = t.parent) {
				Rigidbody body = t.gameObject.rigidbody;
				if (body != null) return body;
			}
			return null;
		}

		static bool Overlap (BoxCollider a, BoxCollider b) {
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for (int k = 0; k < 3; k++)
				if (amax[k] <= bmin[k] || bmax[k] <= amin[k]) return false;
			return true;
		}

		// The nearest box collider the ray meets (slab test).
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (BoxCollider box in Active<BoxCollider>()) {
				Vector3 min = box.min, max = box.max;
				float near = 0, far = float.MaxValue;
				for (int k = 0; k < 3 && near <= far; k++) {
					float o = ray.origin[k], d = ray.direction[k];
					if (Mathf.Abs(d) < 1e-6f) {
						if (o < min[k] || o > max[k]) near = float.MaxValue;
						continue;
					}
					float t1 = (min[k] - o) / d, t2 = (max[k] - o) / d;
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if (near <= far && near < hit.distance) hit = new RaycastHit { collider = box, distance = near };
			}
			return hit.collider != null;
		}
	}
}
