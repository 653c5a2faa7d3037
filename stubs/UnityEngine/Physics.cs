// Stand-in for the Unity engine: a small 2D physics step. Every collider acts as a trigger.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		Vector2 force;

		public Vector2 position => transform.position;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			// Mass plays no part here: an impulse adds straight to velocity and a force to the
			// next step's acceleration, unlike Unity, which divides both by the body's mass.
			if (mode == ForceMode2D.Impulse)
				velocity += force;
			else
				this.force += force;
		}

		public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			float a = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
			float cos = (float)System.Math.Cos(a), sin = (float)System.Math.Sin(a);
			AddForce(new Vector2(force.x * cos - force.y * sin, force.x * sin + force.y * cos), mode);
		}

		public void AddTorque(float torque) => angularVelocity += torque;
		public void MoveRotation(float angle) => transform.rotation.eulerAngles = new Vector3(0, 0, angle);

		internal void Step(float step)
		{
			// A kinematic body stands still here, unlike Unity, where a kinematic body still moves
			// at its set velocity.
			if (!isKinematic) {
				velocity += force * step;
				transform.position += (Vector3)(velocity * step);
				transform.Rotate(new Vector3(0, 0, angularVelocity * step));
			}
			force = Vector2.zero;
		}
	}

	public class Collider2D : Behaviour
	{
		internal virtual Vector2 half => Vector2.zero;
		internal bool live => enabled && gameObject.activeInHierarchy;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 half => size * 0.5f;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public struct LayerMask
	{
		public int value;
		/// <summary>
		/// Only these two names are known and any other gives -1, where Unity looks the name up in
		/// the project's layers.
		/// </summary>
		public static int NameToLayer(string layerName) => layerName == "Vehicles" ? 8 : layerName == "Default" ? 0 : -1;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static IEnumerable<T> Live<T>() where T : Component =>
			Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

		internal static void Reset() => touching.Clear();

		/// <summary>Moves the bodies, then sends OnTriggerEnter2D to both sides of each pair that has just met.</summary>
		internal static void Step(float step)
		{
			foreach (Rigidbody2D body in Live<Rigidbody2D>())
				body.Step(step);
			List<Collider2D> colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var met = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					var pair = (colliders[i], colliders[j]);
					if (Overlap(pair.Item1, pair.Item2) && (pair.Item1.GetComponent<Rigidbody2D>() || pair.Item2.GetComponent<Rigidbody2D>())) {
						now.Add(pair);
						if (!touching.Contains(pair))
							met.Add(pair);
					}
				}
			touching = now;
			foreach (var (a, b) in met)
				if (a.live && b.live) {
					Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
					Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
				}
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 d = a.transform.position - b.transform.position, reach = a.half + b.half;
			return System.Math.Abs(d.x) < reach.x && System.Math.Abs(d.y) < reach.y;
		}

		/// <summary>The collider on a layer in layerMask that the segment meets nearest to start.</summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (Collider2D c in Live<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0)) {
				float t = Enter(start, end - start, c.transform.position, c.half);
				if (t < nearest) {
					nearest = t;
					hit.collider = c;
				}
			}
			return hit;
		}

		/// <summary>Where along the segment, from 0 to 1, it enters the box; MaxValue if it misses.</summary>
		static float Enter(Vector2 start, Vector2 d, Vector2 centre, Vector2 half)
		{
			float t0 = 0, t1 = 1;
			float[] s = { start.x, start.y }, dir = { d.x, d.y }, lo = { centre.x - half.x, centre.y - half.y }, hi = { centre.x + half.x, centre.y + half.y };
			for (int i = 0; i < 2; i++) {
				if (dir[i] == 0) {
					if (s[i] < lo[i] || s[i] > hi[i])
						return float.MaxValue;
					continue;
				}
				float a = (lo[i] - s[i]) / dir[i], b = (hi[i] - s[i]) / dir[i];
				t0 = System.Math.Max(t0, System.Math.Min(a, b));
				t1 = System.Math.Min(t1, System.Math.Max(a, b));
			}
			return t0 <= t1 ? t0 : float.MaxValue;
		}
	}
}
