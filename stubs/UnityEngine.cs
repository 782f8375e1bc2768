// A plain stand-in for the Unity engine, not Unity itself: the members that src/ calls, written
// from those callers so that the game's scripts build and run here (see shared/ENGINE.md and the
// README). The frame loop and the host's few members are in Engine.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public void Normalize() { this = normalized; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *(float f, Vector3 a) => a * f;
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			float h = degrees * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
			axis = axis.normalized;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		// z first, then x, then y.
		public static Quaternion Euler(Vector3 e) =>
			AngleAxis(e.y, new Vector3(0, 1, 0)) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, new Vector3(0, 0, 1));

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * new Vector3(0, 0, 1), r = this * new Vector3(1, 0, 0), u = this * new Vector3(0, 1, 0);
				float ex = (float)Math.Asin(Math.Clamp(-f.y, -1, 1)), ey, ez = 0;
				if (Math.Abs(Math.Cos(ex)) > 1e-4)
				{
					ey = (float)Math.Atan2(f.x, f.z);
					ez = (float)Math.Atan2(r.y, u.y);
				}
				else
				{
					ey = (float)Math.Atan2(-r.z, r.x);
				}
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}

		static float Wrap(float radians)
		{
			float d = radians * Mathf.Rad2Deg % 360;
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(p.x, p.y, p.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct Plane
	{
		Vector3 normal;
		float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		public bool Raycast(Ray ray, out float enter)
		{
			float d = Vector3.Dot(ray.direction, normal);
			enter = Math.Abs(d) < 1e-6f ? 0 : -(Vector3.Dot(ray.origin, normal) + distance) / d;
			return enter > 0;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
		public static float Abs(float f) => Math.Abs(f);
		internal static float Clamp01(float f) => Math.Clamp(f, 0, 1);
	}

	public static class Random
	{
		internal static System.Random source = new System.Random(1);
		/// <summary>
		/// Here max is never returned, since NextDouble stays below 1, whereas Unity's float Range
		/// can return max.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * (float)source.NextDouble();
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 seconds a frame, where Unity's varies with the real frame time.
		/// </summary>
		public static float deltaTime => 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum KeyCode { Return, Escape, Space, A, D, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, LeftControl, LeftAlt, Mouse0, Mouse1 }

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKeyDown => held.Any(k => !last.Contains(k));
		public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && !last.Contains(key.ToString());
		public static bool GetKeyUp(KeyCode key) => !GetKey(key) && last.Contains(key.ToString());
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		/// <summary>
		/// Gives exactly -1, 0 or 1 at once, with none of the smoothing of Unity's axes, and any
		/// name other than Horizontal reads as vertical, where Unity throws for an axis that is not
		/// set up.
		/// </summary>
		public static float GetAxis(string axis) => axis == "Horizontal"
			? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
			: Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
		static float Axis(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;
	}

	public static class Application
	{
		public static void Quit() => Engine.quit = true;
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path, Type type) =>
			assets.TryGetValue(path, out Object o) && type.IsInstanceOfType(o) ? o : null;
	}

	public class Object
	{
		internal static int count;
		internal int id = ++count;
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy(null);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			Engine.roots.Add(copy);
			return copy;
		}

		/// <summary>
		/// Only GameObjects are accepted: passing a component throws InvalidCastException here,
		/// whereas Unity destroys the component alone.
		/// </summary>
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
	}

	public class GameObject : Object
	{
		internal bool active = true;
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			AddComponent<Transform>();
			if (inScene)
				Engine.roots.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Renderer renderer => GetComponent<Renderer>();
		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T);

		public static GameObject Find(string name) => Engine.Scene().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene().Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name, false) { tag = tag, active = active };
			Transform t = copy.transform;
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			t.parent = parent;
			foreach (Component c in components.Skip(1))
				copy.components.Add(c.CopyTo(copy));
			foreach (Transform child in transform.children)
				child.gameObject.Copy(t);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.id = ++count;
			return c;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		/// <summary>Setting it keeps the local position and rotation, so the start builds in local values.</summary>
		public Transform parent
		{
			get => parentTransform;
			// Unity's parent setter keeps the world position instead.
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				else
					Engine.roots.Remove(gameObject);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// localScale plays no part here, unlike Unity, where a parent's scale also scales the
		/// child's offset.
		/// </summary>
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		/// <summary>
		/// Only direct children by exact name; a path such as a/b, which Unity follows, gives null
		/// here.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.magnitude < 1e-5f)
				return;
			d = d.normalized;
			rotation = Quaternion.Euler(new Vector3((float)-Math.Asin(d.y) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0));
		}

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void RotateAround(Vector3 axis, float degrees) => rotation = Quaternion.AngleAxis(degrees, axis) * rotation;
		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Light : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		/// <summary>
		/// Prints the clip's name instead of playing it.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
				Console.Error.WriteLine("PlayOneShot was called with a null AudioClip");
			else
				Console.WriteLine("sfx " + clip.name);
		}
	}

	public class Animator : Component
	{
		/// <summary>Host side: the state an animator starts when its object becomes active, and each state's events (seconds, method).</summary>
		public string defaultState;
		public Dictionary<string, (float time, string method)[]> events = new Dictionary<string, (float, string)[]>();
		internal string state;
		internal float stateTime;
		internal int fired;
		internal bool running;

		public void Play(string stateName)
		{
			state = stateName;
			stateTime = 0;
			fired = 0;
		}
	}

	/// <summary>
	/// A plain component with a sphere radius, unlike Unity's Collider, which is abstract and
	/// cannot be added by itself.
	/// </summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class CharacterController : Collider
	{
		public float height = 2;
		public bool isGrounded { get; private set; }

		/// <summary>
		/// Ground is a fixed plane at y 0 and nothing else blocks the move, unlike Unity's, which
		/// collides with the scene's colliders.
		/// </summary>
		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			isGrounded = p.y - height / 2 < 0;
			if (isGrounded)
				p.y = height / 2;
			transform.position = p;
		}
	}

	public class NavMeshAgent : Component
	{
		public float speed = 3.5f;
		public Vector3 destination { get; private set; }
		bool hasGoal;
		internal bool moving;

		public float remainingDistance
		{
			get
			{
				Vector3 d = destination - transform.position;
				return hasGoal ? new Vector3(d.x, 0, d.z).magnitude : 0;
			}
		}

		public void SetDestination(Vector3 target)
		{
			destination = target;
			hasGoal = moving = true;
		}

		public void Stop() => moving = false;
	}

	public class Camera : Component
	{
		public float orthographicSize = 5;
		/// <summary>Host side: the screen's size in pixels.</summary>
		public int pixelWidth = 800, pixelHeight = 600;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		/// <summary>
		/// Always projects orthographically onto a fixed 800 by 600 screen, whereas Unity uses
		/// perspective unless the camera is set to orthographic.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 pixel)
		{
			float scale = 2 * orthographicSize / pixelHeight;
			Vector3 origin = transform.position
				+ transform.TransformDirection(new Vector3(1, 0, 0)) * ((pixel.x - pixelWidth / 2f) * scale)
				+ transform.TransformDirection(new Vector3(0, 1, 0)) * ((pixel.y - pixelHeight / 2f) * scale);
			return new Ray(origin, transform.TransformDirection(new Vector3(0, 0, 1)));
		}
	}
}
