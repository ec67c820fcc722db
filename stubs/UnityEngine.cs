// Stand-in for the Unity engine (namespace UnityEngine), not Unity itself: only the members that src/ and the
// start call. Components on game objects, the messages Awake, OnEnable, OnDisable, Start and Update, coroutines,
// input fed by the host, orthographic cameras and box raycasts. Engine.Frame runs one frame: it is the host's
// part (Unity's player loop) that the start and the tests call. Pictures are decoded by StbImageSharp.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		bool unisten;

		// Destroyed at the end of the frame in Unity; here at once. A destroyed object tests false.
		public static void Destroy (Object obj) { if (obj != null) obj.unisten = true; }
		public static implicit operator bool (Object obj) => obj != null && !obj.unisten;

		/// <summary>
		/// Unlike Unity, whose DestroyImmediate destroys any Object at once, this accepts only a
		/// component. The component leaves its object's list, and a MonoBehaviour gets OnDisable,
		/// but it is not marked destroyed, so it still tests true afterward.
		/// </summary>
		public static void DestroyImmediate (Object obj)
		{
			var component = (Component) obj;
			component.gameObject.components.Remove (component);
			(component as MonoBehaviour)?.Disable ();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = Attach (new Transform ());
			all.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Propagate (value);
		}

		void Propagate (bool on)
		{
			foreach (var component in components.ToArray ())
				if (component is MonoBehaviour behaviour) { if (on) behaviour.Enable (); else behaviour.Disable (); }
			foreach (var child in transform.children.ToArray ())
				if (child.gameObject.activeSelf) child.gameObject.Propagate (on);
		}

		T Attach<T> (T component) where T : Component
		{
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var component = Attach (new T ());
			if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Enable ();
			return component;
		}

		public T GetComponent<T> () where T : class => components.Find (c => c is T) as T;

		public Component GetComponent (string type) => components.Find (c => c.GetType ().Name == type);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : class => gameObject.GetComponent<T> ();
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion localRotation;

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove (this); parentTransform = value; value?.children.Add (this); }
		}

		public Transform GetChild (int index) => children[index];

		public Vector3 position
		{
			// Only the parent's position is added here, while Unity also applies the parents'
			// rotation and scale to localPosition.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		bool awoken, started;
		internal bool on;
		readonly List<Coroutine> coroutines = new List<Coroutine> ();

		void Send (string message) =>
			GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[0], null)?.Invoke (this, null);

		internal void Enable ()
		{
			if (on) return;
			on = true;
			if (!awoken) { awoken = true; Send ("Awake"); }
			Send ("OnEnable");
		}

		internal void Disable ()
		{
			if (!on) return;
			on = false;
			coroutines.Clear ();
			Send ("OnDisable");
		}

		internal void RunFrame (float deltaTime)
		{
			foreach (var coroutine in coroutines.ToArray ())
				if (coroutines.Contains (coroutine) && (coroutine.wait -= deltaTime) <= 0 && !coroutine.Next ())
					coroutines.Remove (coroutine);
			if (!on) return;
			if (!started) { started = true; Send ("Start"); }
			Send ("Update");
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var coroutine = new Coroutine { routine = routine };
			if (coroutine.Next ()) coroutines.Add (coroutine);
			return coroutine;
		}

		public void StopAllCoroutines () => coroutines.Clear ();
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal float wait;

		internal bool Next ()
		{
			if (!routine.MoveNext ()) return false;
			// A WaitForEndOfFrame resumes the routine in the next frame here, not at the end of
			// the same frame as in Unity.
			wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0;
			return true;
		}
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// The host's part: one frame of the given length. Coroutines step first, then Start and Update, for the
	// behaviours that were active when the frame began; those enabled during it begin with the next one.
	public static class Engine
	{
		public static void Frame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			var behaviours = new List<MonoBehaviour> ();
			foreach (var gameObject in GameObject.all)
				if (gameObject.activeInHierarchy)
					foreach (var component in gameObject.components)
						if (component is MonoBehaviour behaviour) behaviours.Add (behaviour);
			foreach (var behaviour in behaviours)
				if (behaviour.on) behaviour.RunFrame (deltaTime);
		}

		// A new scene in a new run of the app: no objects, nothing saved.
		public static void Reset ()
		{
			GameObject.all.Clear ();
			PlayerPrefs.values.Clear ();
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
	}

	public enum KeyCode { Escape, C, Space }

	// Set by the host for each frame, as a device would feed it.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode> (), keysUp = new HashSet<KeyCode> ();

		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches[index];
		public static bool GetMouseButtonDown (int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp (int button) => button == 0 && mouseUp;
		public static bool GetKey (KeyCode key) => keysHeld.Contains (key);
		public static bool GetKeyUp (KeyCode key) => keysUp.Contains (key);
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect (0, 0, 1, 1);

		public static Camera main => GameObject.all.Find (g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera> ();

		/// <summary>
		/// This handles only an orthographic camera that is not rotated, while Unity projects
		/// through the camera's full transform.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 point)
		{
			float units = 2 * orthographicSize / (rect.height * Screen.height);
			var at = transform.position;
			return new Vector3 (at.x + (point.x - (rect.x + rect.width / 2) * Screen.width) * units,
				at.y + (point.y - (rect.y + rect.height / 2) * Screen.height) * units, at.z + point.z);
		}

		public Ray ScreenPointToRay (Vector3 point) => new Ray { origin = ScreenToWorldPoint (point), direction = new Vector3 (0, 0, 1) };
	}

	public class BoxCollider : Component { }

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		// The nearest active box collider ahead of the ray whose box (position and scale) holds the ray's point.
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = default;
			float nearest = float.MaxValue;
			foreach (var gameObject in GameObject.all)
			{
				if (!gameObject.activeInHierarchy || gameObject.GetComponent<BoxCollider> () == null) continue;
				Vector3 at = gameObject.transform.position, size = gameObject.transform.localScale;
				float distance = (at.z - ray.origin.z) / ray.direction.z;
				Vector3 point = ray.origin + ray.direction * distance;
				if (distance >= 0 && distance < nearest && System.Math.Abs (point.x - at.x) <= size.x / 2 && System.Math.Abs (point.y - at.y) <= size.y / 2)
				{
					nearest = distance;
					hit.transform = gameObject.transform;
				}
			}
			return hit.transform != null;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public float magnitude => (float) System.Math.Sqrt (x * x + y * y);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator - (Vector2 a) => new Vector2 (-a.x, -a.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) => new Quaternion { eulerAngles = new Vector3 (x, y, z) };
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "(x:{0:F3}, y:{1:F3}, width:{2:F3}, height:{3:F3})", x, y, width, height);
	}

	public enum TextureFormat { ARGB32 }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }

		// PNG or JPEG bytes; anything else leaves the texture as it was.
		public bool LoadImage (byte[] data)
		{
			try
			{
				var picture = StbImageSharp.ImageResult.FromMemory (data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				width = picture.Width;
				height = picture.Height;
				return true;
			}
			catch (System.Exception) { return false; }
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept in memory only, so they last until Reset or the end of the process,
		/// while Unity writes them to disk.
		/// </summary>
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public static string GetString (string key) => values.TryGetValue (key, out var value) ? (string) value : "";
		public static void SetString (string key, string value) => values[key] = value;
		public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue (key, out var value) ? (int) value : defaultValue;
		public static void SetInt (string key, int value) => values[key] = value;
	}

	public static class Debug
	{
		public static void Log (object message) => System.Console.WriteLine (message);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		public static int Range (int minInclusive, int maxExclusive) => random.Next (minInclusive, maxExclusive);
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		public int timesPlayed;
		/// <summary>
		/// This only counts calls and plays no clip.
		/// </summary>
		public void Play () => timesPlayed++;
	}
}
