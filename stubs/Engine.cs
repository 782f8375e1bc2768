// A plain stand-in for the host side of the Unity engine, not Unity itself: it keeps the scene and
// turns frames in the order that shared/ENGINE.md gives, and offers the start its few members:
// register and load a scene, keep a prefab out of it, put assets under Resources paths, set a
// frame's input and turn it, and know that Quit was called.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const BindingFlags AnyAccess = BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static string pendingLevel;
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Set once Application.Quit has been called.</summary>
		public static bool quit;

		public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

		/// <summary>Starts the game afresh on the named scene: time at 0, no input, a new random sequence.</summary>
		public static void Load(string sceneName)
		{
			Time.time = 0;
			Random.source = new System.Random(1);
			quit = false;
			Input.held.Clear();
			Input.last.Clear();
			Build(sceneName);
		}

		/// <summary>Takes a built object out of the scene: it is an asset from then on.</summary>
		public static GameObject Prefab(GameObject original)
		{
			roots.Remove(original);
			return original;
		}

		public static void Resource(string path, Object asset)
		{
			if (asset is GameObject prefab)
				Prefab(prefab);
			Resources.assets[path] = asset;
		}

		/// <summary>Turns one frame with these keys held (KeyCode names) and the mouse at this pixel.</summary>
		public static void Frame(IEnumerable<string> keys, Vector3 mouse)
		{
			Time.time += Time.deltaTime;
			Input.last = Input.held;
			Input.held = new HashSet<string>(keys);
			Input.mousePosition = mouse;
			foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start", AnyAccess);
			}
			Send("FixedUpdate");
			foreach (NavMeshAgent agent in Active<NavMeshAgent>())
				Walk(agent);
			Triggers();
			Send("Update");
			Animate();
			foreach (GameObject o in doomed.ToArray())
			{
				foreach (GameObject x in Tree(o))
					x.destroyed = true;
				o.transform.parent = null;
			}
			doomed.Clear();
			if (pendingLevel != null)
				Build(pendingLevel);
		}

		internal static List<GameObject> Scene() => roots.ToArray().SelectMany(Tree).ToList();

		static IEnumerable<GameObject> Tree(GameObject o) =>
			new[] { o }.Concat(o.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));

		static List<T> Active<T>() => Scene().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		static void Build(string sceneName)
		{
			foreach (GameObject o in Scene())
				o.destroyed = true;
			roots.Clear();
			doomed.Clear();
			contacts.Clear();
			pendingLevel = null;
			scenes[sceneName]();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started))
				Call(b, message, AnyAccess);
		}

		static void SendTo(GameObject o, string message, BindingFlags access, params object[] args)
		{
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
				Call(b, message, access, args);
		}

		static void Call(MonoBehaviour b, string message, BindingFlags access, params object[] args)
		{
			if (!b.gameObject.activeInHierarchy)
				return;
			Type type = b.GetType();
			if (!methods.TryGetValue((type, message + access), out MethodInfo method))
				methods[(type, message + access)] = method = type.GetMethod(message, BindingFlags.Instance | access);
			try
			{
				method?.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(type.Name + "." + message + ": " + e.InnerException);
			}
		}

		static void Walk(NavMeshAgent agent)
		{
			if (!agent.moving)
				return;
			Vector3 p = agent.transform.position, d = agent.destination - p;
			d.y = 0;
			float step = agent.speed * Time.deltaTime;
			agent.transform.position = d.magnitude <= step ? p + d : p + d.normalized * step;
		}

		static Transform Root(Component c)
		{
			Transform t = c.transform;
			while (t.parent != null)
				t = t.parent;
			return t;
		}

		static void Triggers()
		{
			List<Collider> colliders = Active<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			var messages = new List<(Collider, Collider, string)>();
			foreach (Collider a in colliders)
				foreach (Collider b in colliders)
				{
					if (a.id >= b.id || !(a.isTrigger || b.isTrigger) || Root(a) == Root(b)
						|| (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
						continue;
					now.Add((a, b));
					messages.Add((a, b, contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter"));
				}
			foreach ((Collider a, Collider b) in contacts)
				if (!now.Contains((a, b)) && !a.gameObject.destroyed && !b.gameObject.destroyed
					&& a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					messages.Add((a, b, "OnTriggerExit"));
			contacts = now;
			foreach ((Collider a, Collider b, string message) in messages)
			{
				SendTo(a.gameObject, message, AnyAccess, b);
				SendTo(b.gameObject, message, AnyAccess, a);
			}
		}

		static void Animate()
		{
			foreach (Animator animator in Scene().SelectMany(o => o.components.OfType<Animator>()).ToList())
			{
				if (!animator.gameObject.activeInHierarchy)
				{
					animator.running = false;
					continue;
				}
				if (!animator.running && animator.defaultState != null)
					animator.Play(animator.defaultState);
				animator.running = true;
				animator.stateTime += Time.deltaTime;
				if (animator.state == null || !animator.events.TryGetValue(animator.state, out var events))
					continue;
				while (animator.fired < events.Length && events[animator.fired].time <= animator.stateTime)
					SendTo(animator.gameObject, events[animator.fired++].method, BindingFlags.Public);
			}
		}
	}
}
