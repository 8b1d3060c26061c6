// A stand-in for the Unity engine: only what the game's scripts, the example and the tests call.
// No physics, rendering or animation: the host calls Engine.frame and delivers contacts and events.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static object call (object target, string method, object value = null){
			MethodInfo m = target.GetType ().GetMethod (method, all);
			return m?.Invoke (target, m.GetParameters ().Length == 0 ? null : new [] { value });
		}

		// Awake of new behaviours, Start, Update, due coroutines, then what was destroyed goes.
		public static void frame (float deltaTime){
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			var live = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (var b in live.Where (b => b.state == 0)) { b.state = 1; call (b, "Awake"); }
			foreach (var b in live.Where (b => b.state == 1 && b.enabled)) { b.state = 2; call (b, "Start"); }
			foreach (var b in live.Where (b => b.state == 2 && b.enabled && b.gameObject.activeInHierarchy)) call (b, "Update");
			foreach (var c in coroutines.ToList ())
				if (coroutines.Contains (c) && !c.owner.gameObject.gone && c.wake <= Time.time) c.step ();
			coroutines.RemoveAll (c => c.owner.gameObject.gone);
			objects.RemoveAll (o => o.gone);
		}
	}

	class Coroutine {
		public MonoBehaviour owner;
		public IEnumerator routine;
		public float wake;

		public void step (){
			if (routine.MoveNext ()) wake = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
			else Engine.coroutines.Remove (this);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds){ this.seconds = seconds; }
	}

	public class Object {
		internal bool destroyed;

		public static void Destroy (Object obj){ obj.destroyed = true; }

		// References inside the copy to the original's parts point at the copy's own.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation){
			var map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			GameObject copy = ((GameObject)original).copy (map);
			foreach (object o in map.Values)
				for (System.Type t = o.GetType (); t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (Engine.all | BindingFlags.DeclaredOnly))
						if (f.GetValue (o) is object v && map.TryGetValue (v, out object mine)) f.SetValue (o, mine);
			copy.transform.position = position;
			copy.SetActive (true);
			return copy;
		}
	}

	public class GameObject : Object {
		public string name, tag;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name){
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool gone => destroyed || transform.parent != null && transform.parent.gameObject.gone;
		public void SetActive (bool value){ activeSelf = value; }
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new (){
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		/// <summary>
		/// A method no behaviour has is skipped silently, unlike Unity, whose default logs an error
		/// when nothing receives the message.
		/// </summary>
		public void SendMessage (string method, object value){
			foreach (var c in components.OfType<MonoBehaviour> ().ToList ()) Engine.call (c, method, value);
		}

		internal GameObject copy (Dictionary<object, object> map){
			var children = Engine.objects.Where (o => o.transform.parent == transform).ToList ();
			var g = (GameObject)MemberwiseClone ();
			map [this] = g;
			g.components = components.Select (c => (Component)(map [c] = c.clone ())).ToList ();
			Engine.objects.Add (g);
			children.ForEach (child => child.copy (map));
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		internal virtual Component clone () => (Component)MemberwiseClone ();
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3 (1, 1, 1);
		public Transform parent;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal int state;

		public void StartCoroutine (string methodName){
			var c = new Coroutine { owner = this, routine = (IEnumerator)Engine.call (this, methodName) };
			Engine.coroutines.Add (c);
			c.step ();
		}

		public void StopAllCoroutines (){ Engine.coroutines.RemoveAll (c => c.owner == this); }
		public static void print (object message){ System.Console.WriteLine (message); }
	}

	public class Animator : Behaviour {
		public bool applyRootMotion;
		public Dictionary<string, bool> parameters = new Dictionary<string, bool> ();
		public void SetTrigger (string name){ parameters [name] = true; }
		public void SetBool (string name, bool value){ parameters [name] = value; }

		internal override Component clone (){
			var a = (Animator)base.clone ();
			a.parameters = new Dictionary<string, bool> (parameters);
			return a;
		}
	}

	public class Rigidbody2D : Component {
		public bool isKinematic;
		public Vector3 force;
		/// <summary>
		/// Forces only add up here and nothing moves the body, unlike Unity's physics.
		/// </summary>
		public void AddForce (Vector2 force){ this.force += force; }
	}

	public class Collider2D : Component {}
	public class Collision2D { public GameObject gameObject; }
	public class SpriteRenderer : Component { public Color color; }
	public class AudioClip : Object {}

	public class AudioSource : Component {
		public List<AudioClip> played = new List<AudioClip> ();
		/// <summary>
		/// Only records the clip, unlike Unity, which plays it.
		/// </summary>
		public void PlayOneShot (AudioClip clip, float volumeScale = 1){ played.Add (clip); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y){ this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		/// <summary>
		/// A zero vector gives NaN here, unlike Unity, which returns a zero vector.
		/// </summary>
		public Vector3 normalized => this * (1 / (float)System.Math.Sqrt (x * x + y * y + z * z));
	}

	public struct Quaternion { public static Quaternion identity; }
	public struct Color { public float g; }

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory, unlike Unity, which keeps them between runs.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int> ();
		public static int GetInt (string key) => values.GetValueOrDefault (key);
		public static void SetInt (string key, int value){ values [key] = value; }
	}

	public static class Application {
		public static string loadedLevelName;
		public static bool isLoadingLevel;

		// The objects go at the end of the frame; the host then builds the scene.
		public static void LoadLevel (string name){
			loadedLevelName = name;
			isLoadingLevel = true;
			Engine.objects.ForEach (o => o.destroyed = true);
		}
	}

	public static class Input {
		public static bool screenHeld;
		/// <summary>
		/// The button number is ignored, unlike Unity, which tells buttons apart.
		/// </summary>
		public static bool GetMouseButton (int button) => screenHeld;
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
}
