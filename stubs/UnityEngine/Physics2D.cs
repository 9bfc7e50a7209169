// Stand-in for Unity's 2D physics: bodies fall under gravity and move by their velocity each step;
// colliders are axis-aligned boxes. A box that starts to overlap another sends OnTriggerEnter2D
// (trigger) or OnCollisionEnter2D (solid) to the scripts on both objects, once per contact, and a
// solid stops the body on its top. Collider (3D) is only held: nothing moves it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;

		public void AddForce (Vector2 force) {
			velocity = velocity + force * (Engine.FrameTime / mass);
		}
	}

	public class Collider2D : Behaviour {
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;

		internal Vector2 Min { get { return (Vector2)transform.position + offset - size * 0.5f; } }
		internal Vector2 Max { get { return (Vector2)transform.position + offset + size * 0.5f; } }

		internal bool Overlaps (Collider2D other) {
			return Min.x < other.Max.x && Max.x > other.Min.x && Min.y < other.Max.y && Max.y > other.Min.y;
		}
	}

	public class BoxCollider2D : Collider2D { }

	public class Collider : Component { }

	public class Collision2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		public static readonly Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step () {
			List<Collider2D> colliders = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components)
				.OfType<Collider2D>().Where(c => c.enabled).ToList();
			var touching = new List<(Collider2D, Collider2D)>();
			foreach (Rigidbody2D body in colliders.Select(c => c.GetComponent<Rigidbody2D>()).Where(b => b != null).Distinct().ToList()) {
				body.velocity = body.velocity + gravity * (body.gravityScale * Engine.FrameTime);
				body.transform.position = body.transform.position + (Vector3)(body.velocity * Engine.FrameTime);
				foreach (Collider2D own in body.gameObject.components.OfType<Collider2D>().Where(colliders.Contains)) {
					foreach (Collider2D other in colliders.Where(c => c.gameObject != body.gameObject && own.Overlaps(c))) {
						if (!own.isTrigger && !other.isTrigger) {
							Vector3 p = body.transform.position;
							body.transform.position = new Vector3(p.x, p.y + other.Max.y - own.Min.y, p.z);
							body.velocity = new Vector2(body.velocity.x, 0);
						}
						touching.Add((own, other));
					}
				}
			}
			HashSet<(Collider2D, Collider2D)> before = contacts;
			contacts = new HashSet<(Collider2D, Collider2D)>(touching);
			foreach ((Collider2D own, Collider2D other) in touching.Where(pair => !before.Contains(pair))) {
				Enter(own, other);
			}
		}

		static void Enter (Collider2D own, Collider2D other) {
			bool trigger = own.isTrigger || other.isTrigger;
			string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
			Engine.SendMessage(own.gameObject, message, trigger ? other : (object)new Collision2D { collider = other });
			Engine.SendMessage(other.gameObject, message, trigger ? own : (object)new Collision2D { collider = own });
		}
	}
}
