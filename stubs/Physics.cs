// Stand-in for Unity's physics, plain: rigidbodies move by velocity and forces (no gravity), wheel
// motor torque pushes forward, the road is the ground at height 0, colliders are world-aligned boxes
// that raycasts hit and whose overlaps send collision messages; a body moving into another collider is
// stopped at it (no bounce, no spin).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public Vector3 centerOfMass;
		[SerializeField]
		bool kinematic;
		internal Vector3 force;

		/// <summary>Turning kinematic on stops the body.</summary>
		public bool isKinematic
		{
			get => kinematic;
			set
			{
				kinematic = value;
				if (value)
					velocity = Vector3.zero;
			}
		}

		public void AddForce(Vector3 f) => force += f;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public abstract Bounds bounds { get; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
		{
			var corners = new List<Vector3>();
			for (int i = 0; i < 8; i++)
				corners.Add(t.TransformPoint(center + Vector3.Scale(size / 2, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1))));
			return Bounds.FromPoints(corners);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds => Box(transform, center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// Each axis of the box follows that axis of the scale, so a non-uniform scale makes it
		/// oblong, whereas Unity scales a sphere's radius by the largest scale component.
		/// </summary>
		public override Bounds bounds => Box(transform, center, Vector3.one * radius * 2);
	}

	public class MeshCollider : Collider
	{
		public bool convex;
		public Mesh sharedMesh;
		public override Bounds bounds => sharedMesh == null ? new Bounds(transform.position, Vector3.zero) : Box(transform, sharedMesh.bounds.center, sharedMesh.bounds.size);
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public struct WheelHit
	{
		public Vector3 normal;
		public float forwardSlip;
	}

	/// <summary>Pushes its rigidbody forward by motorTorque / radius, up to the tyre's grip; always on the ground, no slip.</summary>
	public class WheelCollider : Collider
	{
		public float radius = 0.35f;
		/// <summary>
		/// brakeTorque and steerAngle are never read in this stub, whereas Unity's WheelCollider
		/// brakes and steers with them.
		/// </summary>
		public float motorTorque, brakeTorque, steerAngle;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		public override Bounds bounds => new Bounds(transform.position, Vector3.zero);

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit { normal = Vector3.up };
			return true;
		}

		internal float Push(Rigidbody body)
		{
			var grip = body.mass * 9.81f * forwardFriction.stiffness / 4;
			return Mathf.Clamp(motorTorque / radius, -grip, grip);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Transform transform => (collider.attachedRigidbody ?? (Component)collider).transform;
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform => collider.transform;
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "SideCollider", "HeadCollider", "Road", "CityObjects" };

		public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
		public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() => Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>())
			.Where(c => c.enabled && !(c is WheelCollider)).ToList();

		/// <summary>
		/// A layerMask of -1 includes the Ignore Raycast layer, whereas Unity's default,
		/// DefaultRaycastLayers, leaves that layer out.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hit = RaycastAll(ray.origin, ray.direction, maxDistance, layerMask).FirstOrDefault();
			return hit.collider != null;
		}

		/// <summary>Hits sorted by distance; a collider the ray starts in is not hit.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			var ray = new Ray(origin, direction);
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				var b = c.bounds;
				if (!b.Contains(origin) && b.IntersectRay(ray, out var d) && d <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = d, point = origin + ray.direction * d });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		internal static void Step(float dt)
		{
			var bodies = Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).Where(b => !b.isKinematic).ToList();
			foreach (var body in bodies)
			{
				var force = body.force;
				body.force = Vector3.zero;
				foreach (var wheel in body.GetComponentsInChildren<WheelCollider>().Where(w => w.attachedRigidbody == body))
					force += body.transform.forward * wheel.Push(body);
				body.velocity += force / body.mass * dt;
				var p = body.transform.position + body.velocity * dt;
				if (p.y < 0)
				{
					p.y = 0;
					body.velocity.y = System.Math.Max(0, body.velocity.y);
				}
				body.transform.position = p;
			}
			var colliders = Colliders();
			var bounds = colliders.ToDictionary(c => c, c => c.bounds);
			var owners = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			var now = new HashSet<(Collider, Collider)>();
			foreach (var body in bodies)
				foreach (var a in colliders.Where(c => owners[c] == body))
					foreach (var b in colliders)
						if (owners[b] != body && bounds[a].Intersects(bounds[b]))
						{
							now.Add(a.id < b.id ? (a, b) : (b, a));
							Separate(body, bounds[a], bounds[b], owners[b]);
						}
			foreach (var pair in now)
				Notify(pair, contacts.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter", bounds);
			foreach (var pair in contacts.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList())
				Notify(pair, "OnCollisionExit", null);
			contacts = now;
		}

		/// <summary>A body moving into another collider goes back out along x or z, whichever is in less, and takes the other's speed there.</summary>
		static void Separate(Rigidbody body, Bounds a, Bounds b, Rigidbody other)
		{
			int axis = Depth(a, b, 0) < Depth(a, b, 2) ? 0 : 2;
			float side = a.center[axis] < b.center[axis] ? -1 : 1;
			if (body.velocity[axis] * side >= 0)
				return;
			var p = body.transform.position;
			p[axis] += side * Depth(a, b, axis);
			body.transform.position = p;
			body.velocity[axis] = other == null || other.isKinematic ? 0 : other.velocity[axis];
		}

		static float Depth(Bounds a, Bounds b, int axis) => System.Math.Min(a.max[axis] - b.min[axis], b.max[axis] - a.min[axis]);

		static void Notify((Collider a, Collider b) pair, string message, Dictionary<Collider, Bounds> bounds)
		{
			var point = bounds == null ? pair.a.transform.position : Bounds.FromPoints(new[] { Vector3.Max(bounds[pair.a].min, bounds[pair.b].min), Vector3.Min(bounds[pair.a].max, bounds[pair.b].max) }).center;
			Send(pair.a, pair.b, message, point);
			Send(pair.b, pair.a, message, point);
		}

		static void Send(Collider self, Collider other, string message, Vector3 point)
		{
			var target = self.attachedRigidbody != null ? self.attachedRigidbody.gameObject : self.gameObject;
			var collision = new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
			foreach (var b in target.GetComponents<MonoBehaviour>().Where(b => b.awoken))
				Engine.Send(b, message, collision);
		}
	}
}
