// Stand-in for the Unity engine (the host program): the scene's objects, the frame loop that the start
// drives, and the small part of the engine API that the game's scripts call. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj)
		{
			if (obj != null)
				Engine.s_destroyed.Add(obj);
		}

		/// <summary>Copies a GameObject with its children and components; fields that point inside the
		/// copied tree point at the copies. The copy is put in the scene.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (Object o in map.Values)
			{
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object target;
						if (f.GetValue(o) is Object value && map.TryGetValue(value, out target))
							f.SetValue(o, target);
					}
				}
			}
			Engine.AddToScene(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's exact name, where Unity gives it a "(Clone)" suffix.
			GameObject copy = new GameObject(source.name, false);
			copy.m_activeSelf = source.m_activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.m_parent = parent;
			parent?.m_children.Add(copy.transform);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.m_components)
			{
				if (c is Transform)
					continue;
				Component cc = (Component)c.MemberwiseClone();
				cc.m_awoken = cc.m_enabledCalled = cc.m_started = false;
				copy.m_components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.m_children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.s_scene.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_inScene;
		public Transform transform;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { name = name, gameObject = this };
			m_components.Add(transform);
			if (inScene)
				Engine.AddToScene(this);
		}

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			if (!value)
				Engine.Disable(this);
			m_activeSelf = value;
			if (value && m_inScene)
				Engine.Enable(this);
		}

		public T GetComponent<T>() where T : class { return m_components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() where T : class
		{
			return m_components.OfType<T>().Concat(transform.m_children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Unity runs Awake and OnEnable inside AddComponent when the object is active; here
			// they wait until Engine enables the object, at the latest the next RunFrame for an
			// active object in the scene.
			T c = new T();
			c.gameObject = this;
			c.name = name;
			m_components.Add(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			return Engine.s_scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public void SendMessage(string method, object arg = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			// Unity sends no message to an inactive GameObject; this stub calls the method on each
			// MonoBehaviour whether or not its object is active.
			foreach (MonoBehaviour b in m_components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(b, method, arg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool m_awoken, m_enabledCalled, m_started;

		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> m_routines = new Stack<IEnumerator>();
		internal MonoBehaviour m_owner;
		internal bool m_done;

		internal void Step()
		{
			while (!m_done)
			{
				IEnumerator top = m_routines.Peek();
				if (top.Current is Coroutine wait && !wait.m_done)
					return;
				if (!top.MoveNext())
				{
					m_routines.Pop();
					m_done = m_routines.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator inner)
					m_routines.Push(inner);
				else if (!(top.Current is Coroutine))
					return;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float seconds)
		{
			Engine.s_invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(Time.time + seconds, new KeyValuePair<MonoBehaviour, string>(this, method)));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_owner = this };
			c.m_routines.Push(routine);
			c.Step();
			if (!c.m_done)
				Engine.s_coroutines.Add(c);
			return c;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>The host's side: the scene and the frame, run by the start and the tests.</summary>
	public static class Engine
	{
		internal static List<GameObject> s_scene = new List<GameObject>();
		internal static List<Object> s_destroyed = new List<Object>();
		internal static List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> s_invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();
		static HashSet<KeyValuePair<Collider, Collider>> s_contacts = new HashSet<KeyValuePair<Collider, Collider>>();
		static Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		public static IEnumerable<GameObject> Objects { get { return s_scene; } }

		/// <summary>Takes the given objects and their children out of the scene, as prefabs.</summary>
		public static void MakePrefab(GameObject prefab)
		{
			prefab.m_inScene = false;
			s_scene.Remove(prefab);
			foreach (Transform child in prefab.transform.m_children)
				MakePrefab(child.gameObject);
		}

		/// <summary>Clears the scene and the clock, as when a new scene is loaded.</summary>
		public static void Reset()
		{
			s_scene.Clear();
			s_invokes.Clear();
			s_coroutines.Clear();
			s_contacts.Clear();
			Time.timeScale = 1;
			Time.time = 0;
			Camera.main = null;
			Application.quitRequested = false;
		}

		internal static void AddToScene(GameObject g)
		{
			g.m_inScene = true;
			s_scene.Add(g);
			foreach (Transform child in g.transform.m_children)
				AddToScene(child.gameObject);
			if (g.transform.parent == null && g.activeInHierarchy)
				Enable(g);
		}

		internal static void Enable(GameObject g)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in g.m_components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.m_awoken)
				{
					b.m_awoken = true;
					Call(b, "Awake", null);
				}
				if (b.enabled && !b.m_enabledCalled)
				{
					b.m_enabledCalled = true;
					Call(b, "OnEnable", null);
				}
			}
			foreach (Transform child in g.transform.m_children.ToList())
				Enable(child.gameObject);
		}

		internal static void Disable(GameObject g)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in g.m_components.OfType<MonoBehaviour>().Where(b => b.m_enabledCalled).ToList())
			{
				b.m_enabledCalled = false;
				Call(b, "OnDisable", null);
			}
			foreach (Transform child in g.transform.m_children.ToList())
				Disable(child.gameObject);
		}

		/// <summary>Calls a message method by name, private ones and those of base classes too.</summary>
		internal static bool Call(object target, string method, object arg)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(target.GetType(), method);
			MethodInfo m;
			if (!s_methods.TryGetValue(key, out m))
			{
				for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				s_methods[key] = m;
			}
			if (m == null)
				return false;
			try
			{
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		static List<T> Active<T>() where T : Component
		{
			return s_scene.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<T>()).ToList();
		}

		/// <summary>One frame: Awake/OnEnable, Start, Update, Invokes, coroutines, physics, animators,
		/// then the Destroys.</summary>
		public static void RunFrame()
		{
			// Each frame advances a fixed 1/30 s times timeScale, where Unity measures the real
			// time between frames.
			Time.deltaTime = Time.fixedStep * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (GameObject g in s_scene.Where(g => g.transform.parent == null).ToList())
				Enable(g);
			List<MonoBehaviour> running = Active<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in running.Where(b => !b.m_started))
			{
				b.m_started = true;
				Call(b, "Start", null);
			}
			foreach (MonoBehaviour b in running.Where(b => b.enabled && b.gameObject.activeInHierarchy && !b.m_destroyed))
				Call(b, "Update", null);

			foreach (var due in s_invokes.Where(i => i.Key <= Time.time).ToList())
			{
				s_invokes.Remove(due);
				if (due.Value.Key != null)
					Call(due.Value.Key, due.Value.Value, null);
			}

			foreach (Coroutine c in s_coroutines.ToList())
			{
				if (c.m_owner == null || !c.m_owner.gameObject.activeInHierarchy)
					c.m_done = true;
				else
					c.Step();
			}
			s_coroutines.RemoveAll(c => c.m_done);

			// Physics moves once per frame, after Update, Invokes and coroutines, with this
			// frame's deltaTime; Unity steps it on a fixed timestep before Update, and no
			// FixedUpdate is called here.
			Physics.Step(Active<Rigidbody>(), Active<SphereCollider>(), s_contacts);
			foreach (Animator a in Active<Animator>())
				a.Step();

			foreach (Object o in s_destroyed.ToList())
			{
				GameObject g = o as GameObject;
				if (g == null)
				{
					// A destroyed component is only flagged and stays in its GameObject's list, so
					// GetComponent can still return it as a value that equals null; Unity removes
					// it.
					o.m_destroyed = true;
					continue;
				}
				Disable(g);
				g.transform.parent?.m_children.Remove(g.transform);
				foreach (GameObject part in g.GetComponentsInChildren<Transform>().Select(t => t.gameObject))
				{
					s_scene.Remove(part);
					part.m_destroyed = true;
					part.m_components.ForEach(c => c.m_destroyed = true);
				}
			}
			s_destroyed.Clear();
			Input.s_keyDown = null;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		/// <summary>Euler angles relative to the parent, turned Z, then X, then Y as Unity does.</summary>
		public Vector3 eulerAngles;

		public Transform parent { get { return m_parent; } set { SetParent(value); } }

		/// <summary>
		/// The local position is kept, so the world position changes, where Unity's SetParent and
		/// parent setter keep the world position by default; DetachChildren here moves children the
		/// same way.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			m_parent?.m_children.Remove(this);
			m_parent = newParent;
			newParent?.m_children.Add(this);
		}

		public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

		public void DetachChildren() { foreach (Transform child in this) child.SetParent(null); }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + m_parent.TransformDirection(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		Vector3 Rotate(Vector3 v, float sign)
		{
			Vector3 r = eulerAngles * (sign * Mathf.Deg2Rad);
			if (sign > 0)
				return RotY(RotX(RotZ(v, r.z), r.x), r.y);
			return RotZ(RotX(RotY(v, r.y), r.x), r.z);
		}

		static Vector3 RotX(Vector3 v, float a) { return new Vector3(v.x, v.y * MathF.Cos(a) - v.z * MathF.Sin(a), v.y * MathF.Sin(a) + v.z * MathF.Cos(a)); }
		static Vector3 RotY(Vector3 v, float a) { return new Vector3(v.x * MathF.Cos(a) + v.z * MathF.Sin(a), v.y, -v.x * MathF.Sin(a) + v.z * MathF.Cos(a)); }
		static Vector3 RotZ(Vector3 v, float a) { return new Vector3(v.x * MathF.Cos(a) - v.y * MathF.Sin(a), v.x * MathF.Sin(a) + v.y * MathF.Cos(a), v.z); }

		public Vector3 TransformDirection(Vector3 v)
		{
			v = Rotate(v, 1);
			return m_parent == null ? v : m_parent.TransformDirection(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			return Rotate(inParent - localPosition, -1);
		}

		public Vector3 up { get { return TransformDirection(Vector3.up); } }
		public Vector3 right { get { return TransformDirection(Vector3.right); } }
		public Vector3 forward { get { return TransformDirection(Vector3.forward); } }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		public float magnitude { get { return MathF.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }

		public override string ToString() { return string.Format("RGBA({0:F1}, {1:F1}, {2:F1}, {3:F1})", r, g, b, a); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f;
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Sqrt(float v) { return MathF.Sqrt(v); }
		public static float Tan(float v) { return MathF.Tan(v); }
		public static float Cos(float v) { return MathF.Cos(v); }
		public static float Sin(float v) { return MathF.Sin(v); }
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();
		public static int Range(int min, int max) { return s_random.Next(min, max); }
	}

	public static class Time
	{
		public const float fixedStep = 1f / 30f;
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed here; Unity reports the real window size.
		/// </summary>
		public static int width = 1000;
		public static int height = 800;
	}

	public enum KeyCode { Escape }

	/// <summary>The pointer and keys, fed by the start.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool s_buttonHeld;
		public static KeyCode? s_keyDown;

		public static bool GetMouseButton(int button) { return button == 0 && s_buttonHeld; }
		public static bool GetKeyDown(KeyCode key) { return s_keyDown == key; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this run, where Unity writes them to disk.
		/// </summary>
		static Dictionary<string, int> s_ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return s_ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { s_ints[key] = value; }
		public static void DeleteAll() { s_ints.Clear(); }
	}

	public static class Application
	{
		public static bool quitRequested;
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { quitRequested = true; Console.WriteLine("Application.Quit"); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Camera : Behaviour
	{
		public static Camera main;
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 1;

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 pos)
		{
			// Rays always fan out from the camera position by fieldOfView, even when orthographic
			// is set; Unity casts parallel rays for an orthographic camera and starts them at the
			// near plane.
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((2 * pos.x / Screen.width - 1) * h * Aspect, (2 * pos.y / Screen.height - 1) * h, 1);
			return new Ray(transform.position, transform.TransformDirection(local));
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			// This always maps as an orthographic camera and ignores fieldOfView, where Unity uses
			// the perspective frustum at depth z for a perspective camera.
			Vector3 local = new Vector3((2 * v.x - 1) * orthographicSize * Aspect, (2 * v.y - 1) * orthographicSize, v.z);
			return transform.position + transform.TransformDirection(local);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>Moves the bodies under gravity and tests the segment each moved along against the
		/// other spheres, so a fast ball does not pass through.</summary>
		internal static void Step(List<Rigidbody> bodies, List<SphereCollider> spheres, HashSet<KeyValuePair<Collider, Collider>> contacts)
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody body in bodies.Where(b => !b.isKinematic))
			{
				Vector3 from = body.transform.position;
				Vector3 to = from + body.velocity * dt + gravity * (0.5f * dt * dt);
				body.velocity = body.velocity + gravity * dt;
				body.transform.position = to;
				SphereCollider own = body.GetComponent<SphereCollider>();
				if (own == null)
					continue;
				// Every sphere overlap counts as a trigger, with no isTrigger check; bodies never
				// bounce or stop, and only OnTriggerEnter is sent, never OnTriggerExit,
				// OnTriggerStay or OnCollision messages as in Unity.
				foreach (SphereCollider other in spheres.Where(s => s.gameObject != body.gameObject))
				{
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(own, other);
					Vector3 seg = to - from;
					float t = seg.magnitude < 1e-6f ? 0 : Mathf.Clamp01(Vector3.Dot(other.transform.position - from, seg) / Vector3.Dot(seg, seg));
					if ((from + seg * t - other.transform.position).magnitude > own.radius + other.radius)
						contacts.Remove(pair);
					else if (contacts.Add(pair))
					{
						TriggerEnter(other.gameObject, own);
						TriggerEnter(body.gameObject, other);
					}
				}
			}
		}

		static void TriggerEnter(GameObject g, Collider other)
		{
			foreach (MonoBehaviour b in g.m_components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, "OnTriggerEnter", other);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] m_positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
	}

	public class TrailRenderer : Renderer { }

	public class ParticleSystem : Component { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop is called; Unity clears it when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum AvatarIKGoal { RightHand }

	public enum HumanBodyBones { RightHand }

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	/// <summary>The animator; its controller is data that the scene gives: the state each value of the
	/// int parameter enters, and the state that follows a state after its clip length.</summary>
	public class Animator : Behaviour
	{
		public Dictionary<int, string> m_enterOnValue = new Dictionary<int, string>();
		public Dictionary<string, KeyValuePair<float, string>> m_clips = new Dictionary<string, KeyValuePair<float, string>>();
		public string m_state;
		float m_stateTime;
		int m_value;
		string m_pending;

		public static int StringToHash(string name)
		{
			// These hashes differ from Unity's, so compare them only with hashes made by this
			// method.
			int h = 17;
			foreach (char c in name)
				h = h * 31 + c;
			return h;
		}

		public void SetInteger(string parameter, int value)
		{
			// The parameter name is ignored, so every SetInteger call feeds the same value table;
			// Unity keeps each named parameter apart.
			if (value != m_value && m_enterOnValue.ContainsKey(value))
				m_pending = m_enterOnValue[value];
			m_value = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { nameHash = StringToHash("Base Layer." + m_state) };
		}

		internal void Step()
		{
			m_stateTime += Time.deltaTime;
			KeyValuePair<float, string> clip;
			if (m_pending != null)
				Enter(m_pending);
			else if (m_clips.TryGetValue(m_state, out clip) && m_stateTime >= clip.Key)
				Enter(clip.Value);
			// OnAnimatorIK is sent every frame with layer 0; Unity sends it only when the layer's
			// IK pass is on.
			foreach (MonoBehaviour b in gameObject.m_components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, "OnAnimatorIK", 0);
		}

		void Enter(string state)
		{
			m_state = state;
			m_stateTime = 0;
			m_pending = null;
		}

		/// <summary>
		/// These IK and look-at setters do nothing here; in Unity they move the bones during the IK
		/// pass.
		/// </summary>
		public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { }
		public void SetIKPositionWeight(AvatarIKGoal goal, float weight) { }
		public void SetLookAtPosition(Vector3 position) { }
		public void SetLookAtWeight(float weight) { }

		public Transform GetBoneTransform(HumanBodyBones bone)
		{
			// A missing bone throws here, since First finds no match, where Unity returns null.
			return gameObject.GetComponentsInChildren<Transform>().First(t => t.name == bone.ToString());
		}
	}
}
