// Stand-in for the Unity engine (version 4 API): the scene, the frame loop, sphere physics, and GUI
// and audio calls that are only recorded; no renderer, no audio device. Only what is called.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal virtual bool dead => false;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			// The copy keeps the source's name here, unlike Unity, which appends "(Clone)"; and
			// only a GameObject can be copied, where Unity also accepts a component.
			var copy = new GameObject(source.name) { tag = source.tag };
			copy.components = source.components.Select(c => c.Clone(copy)).ToList();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.scene.Add(copy);
			return copy;
		}

		/// <summary>
		/// Destroying a component here destroys its whole GameObject, and the object compares equal
		/// to null at once; Unity removes only that component and delays the destruction until the
		/// end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			((obj as GameObject) ?? ((Component)obj).gameObject).destroyed = true;
		}

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => a is null || a.dead ? b is null || b.dead : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		internal override bool dead => destroyed;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform => GetComponent<Transform>();
		public Camera camera => GetComponent<Camera>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool dead => gameObject.dead;
		public Transform transform => gameObject.transform;
		public Camera camera => gameObject.camera;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component Clone(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// This returns nothing here, unlike Unity, which returns a Coroutine handle.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
		public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Send(this, methodName);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;

		/// <summary>
		/// The angles are simply added, unlike Unity, which composes the new rotation with the
		/// current one.
		/// </summary>
		public void Rotate(Vector3 eulerAngles) => rotation.euler += eulerAngles;

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Vector3 v = position - point, k = axis.normalized;
			float c = (float)System.Math.Cos(angle * System.Math.PI / 180), s = (float)System.Math.Sin(angle * System.Math.PI / 180);
			var cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			position = point + v * c + cross * s + k * ((k.x * v.x + k.y * v.y + k.z * v.z) * (1 - c));
			rotation.euler += axis * angle;
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			if (d.magnitude > 0)
				rotation.euler = new Vector3((float)System.Math.Asin(-d.y / d.magnitude), (float)System.Math.Atan2(d.x, d.z), 0) * (float)(180 / System.Math.PI);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public static Vector3 zero => new Vector3();
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * System.Math.Clamp(t, 0f, 1f);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	// Rotations are kept plainly as Euler angles in degrees: nothing shows them.
	public struct Quaternion
	{
		public Vector3 euler;
		public static Quaternion identity => new Quaternion();
	}

	public static class Random
	{
		internal static System.Random generator;
		static float Unit => (float)generator.NextDouble() * 2 - 1;
		public static int Range(int min, int max) => generator.Next(min, max);
		public static Quaternion rotation => new Quaternion { euler = new Vector3(Unit, Unit, Unit) * 180 };

		public static Vector3 insideUnitSphere
		{
			get
			{
				var v = new Vector3(Unit, Unit, Unit);
				return v.magnitude <= 1 ? v : insideUnitSphere;
			}
		}
	}

	public static class Mathf
	{
		public static float Round(float f) => (float)System.Math.Round(f);
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Input
	{
		internal static string[] held = new string[0];

		/// <summary>
		/// Any axis name other than Horizontal reads the vertical keys, and the value jumps
		/// straight to -1, 0 or 1; Unity throws for an axis that is not set up and smooths keyboard
		/// axes over time.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? Held("d", "right") - Held("a", "left") : Held("w", "up") - Held("s", "down");
		static float Held(string letter, string arrow) => held.Contains(letter) || held.Contains(arrow) ? 1 : 0;
	}

	public enum EventType { Repaint, KeyDown }

	public class Event
	{
		public static Event current = new Event();
		public EventType type;
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.camera;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		internal Vector3 force;

		public void AddForce(Vector3 f) => force += f;

		// Pushes away from the position, weaker with distance and none beyond the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude < explosionRadius)
				AddForce(away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius)));
		}
	}

	// A sphere.
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AudioClip : Object { }

	public class AudioSource
	{
		public static List<string> played = new List<string>();
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => played.Add(clip.name);
	}

	public class Texture2D : Object { }

	public struct Rect
	{
		/// <summary>
		/// The arguments are dropped here, unlike Unity, where a Rect keeps its position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public struct Color
	{
		/// <summary>
		/// Both colors stay all zero here, while Unity's red and blue are opaque pure colors.
		/// </summary>
		public static Color red, blue;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}

	// Keeps what was drawn in the last frame: each label's text and each texture's name.
	public static class GUI
	{
		public static List<string> drawn = new List<string>();
		public static void Label(Rect position, string text, GUIStyle style) => drawn.Add(text);
		public static void DrawTexture(Rect position, Texture2D image) => drawn.Add(image.name);
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed here; Unity reports the real screen.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// The engine's own part: the scene's objects and the frame loop that sends them their messages.
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject>();
		public static List<System.Exception> errors = new List<System.Exception>();
		static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Empties the scene; random numbers start again from one seed, so each run plays the same.
		public static void Clear()
		{
			scene.Clear();
			errors.Clear();
			routines.Clear();
			touching.Clear();
			AudioSource.played.Clear();
			GUI.drawn.Clear();
			Time.time = 0;
			Random.generator = new System.Random(1);
		}

		public static void Step(float deltaTime, bool keyDown, params string[] keys)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.held = keys;
			var live = scene.ToList();
			var scripts = Scripts(live);
			foreach (var b in scripts.Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}

			// FixedUpdate runs exactly once per step here, while Unity runs it on its own fixed
			// timestep, zero or more times per frame.
			Each(scripts, "FixedUpdate");
			foreach (var body in live.Select(g => g.rigidbody).Where(r => r != null))
			{
				body.velocity += (body.force + (body.useGravity ? Physics.gravity : Vector3.zero)) * deltaTime;
				body.force = Vector3.zero;
				body.transform.position += body.velocity * deltaTime;
			}
			var colliders = live.Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToList();
			var at = colliders.Select(c => c.transform.position).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((at[i] - at[j]).magnitude < a.radius + b.radius && (a.rigidbody ?? b.rigidbody) != null && now.Add((a, b)) && !touching.Contains((a, b)))
						Touch(a, b);
				}
			touching = now;

			Each(scripts, "Update");
			var due = routines.FindAll(r => r.due < Time.time);
			routines.RemoveAll(r => r.due < Time.time);
			foreach (var r in due)
				Resume(r.owner, r.routine);
			Each(scripts, "LateUpdate");
			GUI.drawn.Clear();
			Event.current.type = keyDown ? EventType.KeyDown : EventType.Repaint;
			Each(scripts, "OnGUI");
			scene.RemoveAll(g => g.destroyed);
			routines.RemoveAll(r => r.owner.gameObject.destroyed);
		}

		static List<MonoBehaviour> Scripts(IEnumerable<GameObject> objects) => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static void Each(List<MonoBehaviour> scripts, string message)
		{
			foreach (var b in scripts.Where(b => b.enabled))
				Send(b, message);
		}

		static void Touch(Collider a, Collider b)
		{
			foreach (var (self, other) in new[] { (a, b), (b, a) })
				foreach (var script in Scripts(new[] { self.gameObject }))
					if (a.isTrigger || b.isTrigger)
						Send(script, "OnTriggerEnter", other);
					else
						Send(script, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
		}

		// Messages are found by name, private methods included; destroyed objects get none.
		internal static void Send(MonoBehaviour script, string message, params object[] args)
		{
			var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && !script.gameObject.destroyed)
				Try(() => method.Invoke(script, args));
		}

		// Runs a coroutine up to its next yield, then waits the yielded time, or one frame for null.
		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			bool more = false;
			Try(() => more = routine.MoveNext());
			if (more)
				routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		// A script's exception is kept for the start to print, and the frame goes on.
		static void Try(System.Action action)
		{
			try
			{
				action();
			}
			catch (System.Exception e)
			{
				errors.Add(e is TargetInvocationException ? e.InnerException : e);
			}
		}
	}
}
