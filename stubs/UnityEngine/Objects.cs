// A plain stand-in for the game engine, which these machines do not have: the object tree,
// components and the messages that the scripts send and receive.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Copies a GameObject with its children and components; the copy of an inactive
		/// GameObject, which stands in for a prefab, comes out active.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here, and a component throws on the cast. Unity
			// copies the component's GameObject and returns the component's copy.
			return ((GameObject)original).Copy(null);
		}

		/// <summary>
		/// The object is removed at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			// Only a GameObject can be destroyed here. Unity's Destroy also removes a single
			// component.
			Engine.removals.Add((GameObject)obj);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if(activeInHierarchy)
				c.Wake();
			return c;
		}

		/// <summary>
		/// Awake and OnEnable run for the scripts that this makes active in the tree.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			// Deactivating sends no OnDisable in this stub, unlike Unity.
			if(!was && activeInHierarchy)
				Wake();
		}

		void Wake()
		{
			foreach(Component c in components.ToArray())
				c.Wake();
			foreach(Transform t in transform.children.ToArray())
			{
				if(t.gameObject.activeSelf)
					t.gameObject.Wake();
			}
		}

		/// <summary>
		/// Calls each script method of that name whose parameter fits the value.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if(destroyed)
				return;
			bool received = false;
			foreach(MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
				received |= m.Call(methodName, value);
			if(!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		internal IEnumerable<Component> Tree()
		{
			return components.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject g = new GameObject(name);
			g.activeSelf = false;
			g.tag = tag;
			g.layer = layer;
			g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			g.transform.localScale = transform.localScale;
			foreach(Component c in components.Where(c => c != transform))
				g.components.Add(c.CopyTo(g));
			foreach(Transform t in transform.children)
				t.gameObject.Copy(g.transform);
			g.activeSelf = parent != null && activeSelf;
			if(parent == null)
				g.SetActive(true);
			return g;
		}

		internal void Remove()
		{
			destroyed = true;
			Engine.objects.Remove(this);
			foreach(Transform t in transform.children)
				t.gameObject.Remove();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			// Inactive children are searched too, while Unity's GetComponentsInChildren skips them
			// by default.
			return gameObject.Tree().OfType<T>().ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}

		internal virtual void Wake() {}

		internal virtual Component CopyTo(GameObject g)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			return c;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		/// <summary>
		/// Setting the parent keeps the world position and rotation.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			// The local scale is kept, not the world scale, unlike Unity's parent setter.
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parent == null ? local : parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(localRotation) * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
			return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
		}

		public Transform Find(string name)
		{
			// Only direct children match, by exact name. Unity's Find also takes a path such as
			// a/b.
			return children.FirstOrDefault(c => c.name == name);
		}

		public void RotateAroundLocal(Vector3 axis, float radians)
		{
			localRotation = localRotation * Quaternion.AxisAngle(axis, radians);
		}
	}

	public class MonoBehaviour : Component
	{
		bool awake;
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, body = routine };
			Engine.coroutines.Add(c);
			c.Advance();
		}

		public void StopAllCoroutines()
		{
			foreach(Coroutine c in Engine.coroutines.Where(c => c.owner == this))
				c.done = true;
		}

		internal override void Wake()
		{
			if(!awake)
			{
				awake = true;
				Call("Awake");
			}
			Call("OnEnable");
		}

		internal override Component CopyTo(GameObject g)
		{
			MonoBehaviour m = (MonoBehaviour)base.CopyTo(g);
			m.awake = m.started = false;
			return m;
		}

		internal bool Call(string method, object value = null)
		{
			bool found = false;
			foreach(MethodInfo mi in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] ps = mi.GetParameters();
				if(mi.Name != method || ps.Length > 1 || ps.Length == 1 && !ps[0].ParameterType.IsInstanceOfType(value))
					continue;
				found = true;
				if(mi.Invoke(this, ps.Length == 0 ? null : new[] { value }) is IEnumerator routine)
					StartCoroutine(routine);
			}
			return found;
		}
	}

	class Coroutine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		public bool done;
		int frame;
		double until;

		public bool Due { get { return !done && frame < Engine.frame && Engine.time >= until; } }

		public void Advance()
		{
			if(!body.MoveNext())
			{
				done = true;
				return;
			}
			frame = Engine.frame;
			// Any other yielded value, WaitForEndOfFrame and null included, resumes on a later
			// Tick. Unity resumes WaitForEndOfFrame in the same frame, after rendering.
			until = body.Current is WaitForSeconds w ? Engine.time + w.seconds : 0;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {}

	/// <summary>
	/// The host's part: each Tick runs one frame of the given length.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> removals = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		internal static double time;

		public static void Tick(float seconds)
		{
			frame++;
			time += seconds;
			Time.deltaTime = seconds;
			Time.realtimeSinceStartup = (float)time;
			Input.NextFrame();
			// FixedUpdate runs once per Tick, with Time.deltaTime as the frame length. Unity runs
			// it on a fixed step, zero or more times a frame.
			Each("FixedUpdate");
			Physics.Step(seconds);
			Each("Update");
			foreach(Coroutine c in coroutines.ToArray())
			{
				if(c.Due)
					c.Advance();
			}
			coroutines.RemoveAll(c => c.done || !c.owner.gameObject.activeInHierarchy);
			foreach(GameObject g in removals)
			{
				g.transform.parent?.children.Remove(g.transform);
				g.Remove();
			}
			removals.Clear();
		}

		/// <summary>
		/// Empties the world, for a new scene.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
			removals.Clear();
			coroutines.Clear();
			Physics.touching.Clear();
			Input.axes.Clear();
			frame = 0;
			time = 0;
			Application.loadedLevelName = null;
		}

		// A script not yet started gets Start first.
		static void Each(string message)
		{
			foreach(MonoBehaviour m in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
			{
				if(!m.started)
				{
					m.started = true;
					m.Call("Start");
				}
				m.Call(message);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Input
	{
		static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>
		/// True during the one frame that follows the host's Press.
		/// </summary>
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		/// <summary>
		/// Returns the set value at once, and 0 for an unknown name. Unity smooths keyboard axes
		/// and throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) { return axes.GetValueOrDefault(name); }
		public static void Press(string button) { pressed.Add(button); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void NextFrame()
		{
			down = pressed;
			pressed = new HashSet<string>();
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name)
		{
			// Only records the name. Unlike Unity, no scene is loaded or unloaded.
			loadedLevelName = name;
			Debug.Log("Level loaded: " + name);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
	}
}
