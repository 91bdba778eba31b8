// Stand-in for the Unity engine (UnityEngine.dll), which is not on these machines: only the members
// that the game calls. It keeps the scene, clones prefabs, runs Awake, Start and Update, loads the levels
// that the start registers and delivers messages; it renders, plays and simulates nothing.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		internal Object Copy() {
			return (Object)MemberwiseClone();
		}

		public static implicit operator bool(Object o) {
			Component c = o as Component;
			return (object)o != null && !(c != null ? c.gameObject.destroyed : o.destroyed);
		}

		// Clones the object with its children and components, pointing references inside the copy at their clones.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Component c = original as Component;
			GameObject go = c != null ? c.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = go.Clone(map);
			foreach (Object o in map.Values) {
				for (System.Type t = o.GetType(); t != typeof(object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue(o) as Object;
						if (v != null && map.ContainsKey(v))
							f.SetValue(o, map[v]);
					}
				}
			}
			copy.prefab = false;
			// The rotation argument is ignored here, while Unity applies it to the clone.
			copy.transform.position = position;
			foreach (Object o in map.Values)
				if (o is MonoBehaviour)
					((MonoBehaviour)o).Call("Awake", null);
			return map[original];
		}

		/// <summary>
		/// Marks and removes the object and its children at once, where Unity waits until the end
		/// of the frame; passing a component fails the cast here, while Unity destroys just that
		/// component.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = (GameObject)obj;
			go.destroyed = true;
			GameObject.all.Remove(go);
			foreach (GameObject child in go.Children())
				Destroy(child);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		// The engine calls the scripts' messages by name, private ones included.
		internal void Call(string method, object arg) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg });
		}
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class GameObject : Object {
		// Every object there is, prefabs included; those of the scene are the ones active in the hierarchy.
		public static List<GameObject> all = new List<GameObject>();
		public Transform transform;
		public int layer;
		public bool prefab;
		public bool activeSelf { get; private set; }
		List<Component> components = new List<Component>();
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !prefab); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component {
			return components.Find(c => c is T) as T;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour)
				c.Call("Awake", null);
			return c;
		}

		public static GameObject Find(string name) {
			return all.Find(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// A message that no component has is silently dropped here, while Unity's default options
		/// log an error.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray())
				c.Call(methodName, value);
		}

		internal List<GameObject> Children() {
			return all.FindAll(g => g.transform.parent == transform);
		}

		internal GameObject Clone(Dictionary<Object, Object> map) {
			GameObject copy = (GameObject)Copy();
			map[this] = copy;
			copy.components = new List<Component>();
			foreach (Component c in components) {
				Component k = (Component)c.Copy();
				map[c] = k;
				copy.components.Add(k);
			}
			all.Add(copy);
			foreach (GameObject child in Children())
				child.Clone(map);
			return copy;
		}

		// One frame: Start once before the first Update, then Update, for the scripts of the scene.
		internal static void Frame() {
			foreach (GameObject g in all.ToArray()) {
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || !g.activeInHierarchy)
						continue;
					if (!b.started) {
						b.started = true;
						b.Call("Start", null);
					}
					b.Call("Update", null);
				}
			}
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				parentTransform = value;
				position = p;
			}
		}

		public Vector3 position {
			// The world position is the parent's position plus the local offset, ignoring the
			// parent's rotation and scale, which Unity applies.
			get { return parent != null ? parent.position + localPosition : localPosition; }
			set { localPosition = parent != null ? value - parent.position : value; }
		}

		public void Translate(Vector3 translation) {
			localPosition = localPosition + translation;
		}

		public void Translate(float x, float y, float z) {
			Translate(new Vector3(x, y, z));
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 up = new Vector3(0, 1, 0);

		public Vector3(float x, float y) : this(x, y, 0) {}

		public Vector3(float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float length = (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x; this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Quaternion {
		public static Quaternion identity = new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r; this.g = g; this.b = b; this.a = a;
		}
	}

	public class Mathf {
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
	}

	public class Time {
		public static float deltaTime;
	}

	public class Random {
		static System.Random random = new System.Random();

		public static int seed { set { random = new System.Random(value); } }

		public static int Range(int min, int max) { return random.Next(min, max); }

		public static float Range(float min, float max) { return min + (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min); }
	}

	public class LayerMask {
		static List<string> layers = new List<string>();

		/// <summary>
		/// An unknown name is registered and gets the next index here, so layers are numbered in
		/// the order they are first asked for; Unity returns -1 for a name that is not defined.
		/// </summary>
		public static int NameToLayer(string layerName) {
			if (!layers.Contains(layerName))
				layers.Add(layerName);
			return layers.IndexOf(layerName);
		}
	}

	public class Application {
		// Scenes are not written: the start registers the code that builds each level.
		public static Dictionary<int, System.Action> levels = new Dictionary<int, System.Action>();

		public static void LoadLevel(int index) {
			foreach (GameObject g in GameObject.all)
				g.destroyed = true;
			GameObject.all.Clear();
			levels[index]();
		}

		public static void RunFrame(float deltaTime) {
			Time.deltaTime = deltaTime;
			GameObject.Frame();
		}
	}

	// Records the triggers; where the level ties an animation event to a trigger, sends that message.
	public class Animator : Behaviour {
		public Dictionary<string, string> events = new Dictionary<string, string>();
		public string trigger;

		public void SetTrigger(string name) {
			trigger = name;
			if (events.ContainsKey(name))
				gameObject.SendMessage(events[name], null);
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public static List<AudioClip> played = new List<AudioClip>();

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			played.Add(clip);
		}
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class Material : Object {
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

		/// <summary>
		/// A property that was never set throws KeyNotFoundException here, where Unity returns the
		/// material's offset, which is zero unless set.
		/// </summary>
		public Vector2 GetTextureOffset(string propertyName) { return offsets[propertyName]; }
	}

	public class Renderer : Component {
		public Material material;
	}

	public class Sprite : Object {}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color;
	}

	public class Rigidbody2D : Component {
		public void AddForce(Vector2 force) {}
	}
}
