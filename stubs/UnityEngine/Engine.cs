// Stand-in for the Unity engine's objects, scenes and player loop: only what the game's scripts
// call, and what the host (example/) needs to build scenes and step time. Unity cannot run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
	/// <summary>
	/// The host's side: scene builders registered by name, one running scene, frames stepped with a
	/// delta time.
	/// </summary>
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static bool quit { get; internal set; }
		internal static double time;
		internal static string nextScene;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		/// <summary>
		/// Starts the game afresh from a scene, as the editor plays the scene chosen.
		/// </summary>
		public static void Launch(string scene)
		{
			quit = false;
			time = 0;
			released.Clear();
			keysUp.Clear();
			Advertisement.isInitialized = false;
			Load(scene);
		}

		/// <summary>
		/// The key is up in the next frame.
		/// </summary>
		public static void Release(KeyCode key)
		{
			released.Add(key);
		}

		/// <summary>
		/// Every object of the scene, parents before children, active or not.
		/// </summary>
		public static List<GameObject> Objects()
		{
			return roots.SelectMany(r => r.transform.Tree()).Select(t => t.gameObject).ToList();
		}

		/// <summary>
		/// One frame; input runs where the event system would, before Update. True when the frame
		/// ended by loading a scene.
		/// </summary>
		public static bool Step(float deltaTime, Action input = null)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			keysUp.Clear();
			keysUp.UnionWith(released);
			released.Clear();
			foreach (var b in Behaviours()) {
				if (!b.awake && b.gameObject.activeInHierarchy) {
					b.awake = true;
					Send(b, "Awake");
					if (b.enabled) Send(b, "OnEnable");
				}
			}
			foreach (var b in Behaviours()) {
				if (!b.started && b.isActiveAndEnabled) {
					b.started = true;
					Send(b, "Start");
				}
			}
			input?.Invoke();
			Each("Update");
			foreach (var i in invokes.Where(i => i.due <= time + 1e-4).OrderBy(i => i.due).ToList()) {
				invokes.Remove(i);
				Send(i.owner, i.method);
			}
			foreach (var c in coroutines.ToList()) {
				if (!c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (c.due <= time + 1e-4) {
					coroutines.Remove(c);
					Resume(c.owner, c.routine);
				}
			}
			foreach (var a in Objects().SelectMany(o => o.GetComponents<Animator>())) {
				if (a.isActiveAndEnabled) a.Tick(deltaTime);
			}
			Each("LateUpdate");

			// End of frame: destroyed objects leave, then a scene load replaces the scene.
			if (doomed.Count > 0) {
				foreach (var o in doomed) {
					if (o.transform.parent == null) roots.Remove(o);
					else o.transform.parent.children.Remove(o.transform);
				}
				doomed.Clear();
				var live = Objects();
				invokes.RemoveAll(i => !live.Contains(i.owner.gameObject));
				coroutines.RemoveAll(c => !live.Contains(c.owner.gameObject));
			}
			if (nextScene == null) return false;
			Load(nextScene);
			return true;
		}

		static void Load(string scene)
		{
			nextScene = null;
			roots.Clear();
			invokes.Clear();
			coroutines.Clear();
			Application.loadedLevelName = scene;
			Scenes[scene]();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Objects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
		}

		static void Each(string message)
		{
			foreach (var b in Behaviours()) {
				if (b.started && b.isActiveAndEnabled) Send(b, message);
			}
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext()) {
				coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}

		/// <summary>
		/// Calls the named method, private too, when the script has it.
		/// </summary>
		internal static object Send(MonoBehaviour b, string method)
		{
			var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// The object leaves at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject o) Engine.doomed.Add(o);
		}
	}

	public sealed class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.roots.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was || !activeInHierarchy) return;
			foreach (var b in transform.Tree().SelectMany(t => t.gameObject.GetComponents<MonoBehaviour>()).ToList()) {
				if (b.awake && b.isActiveAndEnabled) Engine.Send(b, "OnEnable");
			}
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// "Name" finds an active object anywhere; "Root/Child/..." finds the active root, then its
		/// children by name, active or not.
		/// </summary>
		public static GameObject Find(string name)
		{
			var path = name.Split('/');
			foreach (var o in Engine.Objects()) {
				if (o.name != path[0] || !o.activeInHierarchy || (path.Length > 1 && o.transform.parent != null)) continue;
				var t = o.transform;
				for (int i = 1; t != null && i < path.Length; i++) t = t.Find(path[i]);
				if (t != null) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public void SetParent(Transform p)
		{
			if (parent == null) Engine.roots.Remove(gameObject);
			else parent.children.Remove(this);
			parent = p;
			p.children.Add(this);
		}

		public Transform Find(string n)
		{
			return children.FirstOrDefault(c => c.gameObject.name == n);
		}

		internal IEnumerable<Transform> Tree()
		{
			return children.SelectMany(c => c.Tree()).Prepend(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		/// <summary>
		/// Calls the named method after the given seconds, also while the script is disabled.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Engine.time + time));
		}

		public bool IsInvoking()
		{
			return Engine.invokes.Any(i => i.owner == this);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(this, routine);
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)Engine.Send(this, methodName));
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public class HideInInspector : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}
}
