// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SocialPlatforms), not the engine:
// only the members that src/Harmonic.cs and the host in example/ call. It keeps a scene of GameObjects,
// does the transform maths, player prefs, resources and input, and runs a frame when the host calls
// PlayerLoop. Nothing is drawn and no sound is played (there is no screen or audio device here).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool active = true;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			scene.Add(this);
		}

		internal bool live => active && (transform.parent == null || transform.parent.gameObject.live);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			if (component is RectTransform rect) {
				rect.Take(transform);
				components.Remove(transform);
				transform = rect;
			}
			components.Add(component);
			if (component is TextMesh) {
				AddComponent<MeshRenderer>();
			}
			if (component is MonoBehaviour behaviour) {
				// as Unity's serializer: public lists start empty, not null
				foreach (FieldInfo field in behaviour.GetType().GetFields()) {
					if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(behaviour) == null) {
						field.SetValue(behaviour, Activator.CreateInstance(field.FieldType));
					}
				}
				// Awake runs here even when the object or a parent is inactive; Unity holds it
				// back until the object becomes active.
				PlayerLoop.Call(behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// A tag that is not defined gives null in this stub, as an unmatched tag does; Unity
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag && g.live);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		Vector3 localEuler;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				// Local values stay as they were, so the world position follows the new parent;
				// Unity's parent setter keeps the world position.
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform GetChild(int index) => children[index];

		public Vector3 localEulerAngles {
			get => Angles(localEuler);
			set => localEuler = value;
		}

		public Quaternion localRotation {
			get => Quaternion.Euler(localEuler.x, localEuler.y, localEuler.z);
			set => localEuler = value.eulerAngles;
		}

		public Vector3 eulerAngles {
			get => parent == null ? localEulerAngles : Angles(parent.eulerAngles + localEuler);
			set => localEuler = parent == null ? value : value - parent.eulerAngles;
		}

		// world position = parent's position + parent's z-rotation applied to (parent's world scale x localPosition)
		public Vector3 position {
			get {
				if (parent == null) {
					return localPosition;
				}
				Vector3 scale = parent.lossyScale;
				return parent.position + Turn(new Vector3(localPosition.x * scale.x, localPosition.y * scale.y, localPosition.z * scale.z), parent.eulerAngles.z);
			}
			set {
				if (parent == null) {
					localPosition = value;
					return;
				}
				Vector3 scale = parent.lossyScale;
				Vector3 turned = Turn(value - parent.position, -parent.eulerAngles.z);
				localPosition = new Vector3(turned.x / scale.x, turned.y / scale.y, turned.z / scale.z);
			}
		}

		internal Vector3 lossyScale {
			get {
				if (parent == null) {
					return localScale;
				}
				Vector3 scale = parent.lossyScale;
				return new Vector3(localScale.x * scale.x, localScale.y * scale.y, localScale.z * scale.z);
			}
		}

		// AddComponent<RectTransform>() puts the new transform in this one's place
		internal void Take(Transform old)
		{
			localPosition = old.localPosition;
			localScale = old.localScale;
			localEuler = old.localEuler;
			foreach (Transform child in old.children) {
				child.parentTransform = this;
				children.Add(child);
			}
			parentTransform = old.parentTransform;
			if (parentTransform != null) {
				parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			}
		}

		static Vector3 Turn(Vector3 v, float degrees)
		{
			float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
			float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);
			return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
		}

		// each angle in [0, 360), as Unity gives it
		internal static float Angle(float degrees)
		{
			float angle = degrees % 360;
			if (angle < 0) {
				angle += 360;
			}
			return angle >= 360 ? angle - 360 : angle;
		}

		static Vector3 Angles(Vector3 v) => new Vector3(Angle(v.x), Angle(v.y), Angle(v.z));
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// The rect here is sizeDelta alone; in Unity that holds only when the anchors meet in one
		/// point.
		/// </summary>
		public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	// only z turns in this game: a rotation is kept as its angles
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			float turn = Transform.Angle(b.eulerAngles.z - a.eulerAngles.z);
			if (turn > 180) {
				turn -= 360;
			}
			return Euler(0, 0, a.eulerAngles.z + turn * Mathf.Clamp(t, 0, 1));
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1, 1);
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public struct Rect
	{
		public float width;
		public float height;
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Abs(float f) => Math.Abs(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) => generator = new System.Random(seed);
		/// <summary>
		/// NextDouble stays below 1, so value never returns 1 and the float Range never returns
		/// max; Unity's can return both.
		/// </summary>
		public static float value => (float)generator.NextDouble();
		public static int Range(int min, int max) => generator.Next(min, max);
		public static float Range(float min, float max) => min + value * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public static class Screen
	{
		/// <summary>
		/// This is fixed at 1920 whatever the window; Unity reports the current screen height.
		/// </summary>
		public static int height => 1920;
	}

	public static class Time
	{
		/// <summary>
		/// Each frame counts as 0.02 seconds here; Unity's deltaTime is the measured time since the
		/// last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
	}

	// kept in a plain text file, one key=value a line, written at each change
	public static class PlayerPrefs
	{
		static string file;
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		// stand-in only: the host and each test name the file
		public static void Load(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path)) {
				foreach (string line in File.ReadAllLines(path)) {
					values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
			}
		}

		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static string GetString(string key) => values.TryGetValue(key, out string value) ? value : "";
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		public static void SetString(string key, string value)
		{
			values[key] = value;
			File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	// reads the game's Resources folder, copied beside the build
	public static class Resources
	{
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object, new()
		{
			string folder = Path.Combine(root, Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
			return file == null ? null : Asset<T>(file);
		}

		// in natural order: HeroSkins_2 before HeroSkins_10
		public static T[] LoadAll<T>(string path) where T : Object, new()
		{
			return Directory.GetFiles(Path.Combine(root, path))
				.OrderBy(f => Regex.Replace(Path.GetFileName(f), @"\d+", m => m.Value.PadLeft(9, '0')))
				.Select(Asset<T>).ToArray();
		}

		static T Asset<T>(string file) where T : Object, new()
		{
			T asset = new T { name = Path.GetFileNameWithoutExtension(file) };
			if (asset is Sprite sprite) {
				// a PNG's width and height stand at bytes 16 and 20 of its header
				byte[] png = File.ReadAllBytes(file);
				sprite.textureRect = new Rect { width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
			}
			return asset;
		}
	}

	public class Sprite : Object
	{
		public Rect textureRect;
	}

	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Font : Object
	{
		public Material material = new Material();
	}

	// no audio device here: a source keeps only whether it is muted
	public class AudioSource : Behaviour
	{
		public bool mute;
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		readonly List<string> triggers = new List<string>();

		// stand-in only: the scene's animation, played once a frame while the animator is enabled
		public Action clip;

		/// <summary>
		/// Any name becomes a parameter here; Unity warns and ignores a parameter that the
		/// controller does not define.
		/// </summary>
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;

		public void SetTrigger(string name)
		{
			// Play clears a trigger after one frame; Unity keeps a trigger set until a transition
			// uses it or ResetTrigger is called.
			parameters[name] = true;
			triggers.Add(name);
		}

		// a trigger lasts one frame
		internal void Play()
		{
			if (enabled) {
				clip?.Invoke();
			}
			foreach (string trigger in triggers) {
				parameters[trigger] = false;
			}
			triggers.Clear();
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer { }

	public class MeshRenderer : Renderer { }

	public enum TextAnchor { MiddleCenter }

	public class TextMesh : Component
	{
		public Font font;
		public string text;
		public TextAnchor anchor;
		public float characterSize;
		public int fontSize;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize;
		public Color backgroundColor;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Collider2D : Behaviour
	{
		// stand-in only: the collider is a circle of this radius, scaled by the object's world scale
		public float radius;
	}

	public enum KeyCode { W, LeftArrow, RightArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static Touch? touch;

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		// stand-in only: the device is a phone, which takes touches, with a finger on it only when the host feeds one
		public static bool touchSupported => true;
		public static int touchCount => touch.HasValue ? 1 : 0;
		/// <summary>
		/// The index is ignored and the fed touch is returned, and with no touch fed, Value throws
		/// InvalidOperationException. Unity throws for an index not below touchCount.
		/// </summary>
		public static Touch GetTouch(int index) => touch.Value;

		// stand-in only: the host feeds the input of the next frame
		public static void Feed(KeyCode key, bool down)
		{
			held.Add(key);
			if (down) {
				pressed.Add(key);
			}
		}

		public static void Feed(Touch fed) => touch = fed;

		internal static void Spend()
		{
			held.Clear();
			pressed.Clear();
			touch = null;
		}
	}

	public static class Social
	{
		/// <summary>
		/// This is null until a platform such as PlayGamesPlatform.Activate sets it, so Social
		/// calls before that throw; Unity supplies a default platform.
		/// </summary>
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}

	// stand-in only: the engine's player loop, which the host calls
	public static class PlayerLoop
	{
		// one frame, in Unity's order
		public static void Frame()
		{
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started)) {
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			// Disabled behaviours get Start, FixedUpdate and Update here, and FixedUpdate runs
			// exactly once a frame. Unity skips disabled behaviours and runs FixedUpdate once per
			// fixed step, possibly never in a frame.
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>()) {
				Call(behaviour, "FixedUpdate");
			}
			// Any two overlapping enabled colliders send each other OnTriggerStay2D every frame,
			// with no enter or exit message. Unity also needs a trigger and a Rigidbody2D.
			List<Collider2D> colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					if (Overlap(colliders[i], colliders[j])) {
						Trigger(colliders[i], colliders[j]);
						Trigger(colliders[j], colliders[i]);
					}
				}
			}
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>()) {
				Call(behaviour, "Update");
			}
			foreach (Animator animator in Live<Animator>()) {
				animator.Play();
			}
			Input.Spend();
		}

		public static void Quit()
		{
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>()) {
				Call(behaviour, "OnApplicationQuit");
			}
			Reset();
		}

		// empties the scene
		public static void Reset()
		{
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>()) {
				Call(behaviour, "OnDestroy");
			}
			GameObject.scene.Clear();
			Input.Spend();
		}

		static List<T> Live<T>() => GameObject.scene.Where(g => g.live).SelectMany(g => g.components.OfType<T>()).ToList();

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector3 d = a.transform.position - b.transform.position;
			return Math.Sqrt(d.x * d.x + d.y * d.y) < Radius(a) + Radius(b);
		}

		static float Radius(Collider2D c) => c.radius * Math.Max(Math.Abs(c.transform.lossyScale.x), Math.Abs(c.transform.lossyScale.y));

		static void Trigger(Collider2D own, Collider2D other)
		{
			foreach (MonoBehaviour behaviour in own.gameObject.components.OfType<MonoBehaviour>()) {
				Call(behaviour, "OnTriggerStay2D", other);
			}
		}

		// callbacks are found by name, private ones too; an exception is printed and the frame goes on
		internal static void Call(MonoBehaviour behaviour, string callback, params object[] args)
		{
			try {
				behaviour.GetType().GetMethod(callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1;
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
