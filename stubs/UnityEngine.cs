// Stand-in for the Unity engine (namespace UnityEngine): only the members the game's scripts call.
// Objects, components and their lifecycle calls, coroutines on simulated time, and PlayerLoop.Run,
// which runs frames as the engine's player loop would. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3 {
	public float x, y, z;
	public static readonly Vector3 zero = new Vector3(0, 0, 0);

	public Vector3(float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	/// <summary>
	/// Unity's Vector3.Lerp clamps t to 0..1, but this stub extrapolates when t falls outside that
	/// range.
	/// </summary>
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
		return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}

	/// <summary>
	/// Prints raw float values such as (0, 100, 0), whereas Unity's ToString rounds to fixed
	/// decimals.
	/// </summary>
	public override string ToString() {
		return "(" + x + ", " + y + ", " + z + ")";
	}
}

public static class Screen {
	/// <summary>
	/// Writable here so the scenes can set the size; in Unity, Screen.width and height are
	/// read-only.
	/// </summary>
	public static int width, height;
}

public static class Time {
	public static float time, deltaTime;
	public static int frameCount;
}

public static class PlayerPrefs {
	/// <summary>
	/// Holds only ints, in memory for the life of the process, whereas Unity's PlayerPrefs also
	/// stores floats and strings and saves them to disk.
	/// </summary>
	private static Dictionary<string, int> ints = new Dictionary<string, int>();

	public static void SetInt(string key, int value) {
		ints[key] = value;
	}

	public static int GetInt(string key, int defaultValue = 0) {
		return ints.GetValueOrDefault(key, defaultValue);
	}
}

public class WaitForSeconds {
	public readonly float seconds;

	public WaitForSeconds(float seconds) {
		this.seconds = seconds;
	}
}

public class Object {
	private static List<GameObject> doomed = new List<GameObject>();

	// Destroys at the end of the current frame, as Unity does.
	public static void Destroy(GameObject obj) {
		// Accepts only GameObjects, whereas Unity's Destroy also takes a single component.
		doomed.Add(obj);
	}

	/// <summary>
	/// Calls OnDisable through Sync but never OnDestroy, which Unity calls on the components it
	/// destroys.
	/// </summary>
	public static void DestroyImmediate(GameObject obj) {
		foreach (Component c in obj.components.ToArray()) {
			if (c is Behaviour b) {
				b.destroyed = true;
				b.Sync();
				Behaviour.all.Remove(b);
			}
		}
		foreach (Transform child in obj.transform.children.ToArray())
			DestroyImmediate(child.gameObject);
		if (obj.transform.parent != null)
			obj.transform.parent.children.Remove(obj.transform);
	}

	internal static void DestroyDoomed() {
		foreach (GameObject go in doomed.ToArray())
			DestroyImmediate(go);
		doomed.Clear();
	}

	// Clones the hierarchy and its components; fields that point inside the original point at the clones.
	public static GameObject Instantiate(GameObject original, Transform parent = null) {
		Dictionary<Object, Object> map = new Dictionary<Object, Object>();
		GameObject copy = Copy(original, map);
		foreach (Behaviour clone in map.Values.OfType<Behaviour>())
			for (Type t = clone.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(clone) is Object o && map.TryGetValue(o, out Object inner))
						f.SetValue(clone, inner);
		copy.transform.parent = parent;
		return copy;
	}

	private static GameObject Copy(GameObject original, Dictionary<Object, Object> map) {
		GameObject copy = new GameObject(original.name);
		copy.activeSelf = original.activeSelf;
		copy.transform.localPosition = original.transform.localPosition;
		copy.transform.localEulerAngles = original.transform.localEulerAngles;
		map[original] = copy;
		map[original.transform] = copy.transform;
		foreach (Component c in original.components) {
			if (c is Behaviour b) {
				Behaviour clone = (Behaviour)b.MemberwiseClone();
				clone.awoken = clone.live = clone.started = false;
				copy.Attach(clone);
				map[b] = clone;
			}
		}
		foreach (Transform child in original.transform.children) {
			Transform t = Copy(child.gameObject, map).transform;
			t.parentTransform = copy.transform;
			copy.transform.children.Add(t);
		}
		return copy;
	}
}

public class GameObject : Object {
	public string name;
	public readonly Transform transform = new Transform();
	internal List<Component> components = new List<Component>();

	public GameObject(string name = "GameObject") {
		this.name = name;
		Attach(transform);
	}

	public bool activeSelf { get; internal set; } = true;

	public GameObject gameObject {
		get { return this; }
	}

	public bool activeInHierarchy {
		get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
	}

	public void SetActive(bool value) {
		activeSelf = value;
		Refresh();
	}

	public T AddComponent<T>() where T : Component, new() {
		T c = new T();
		Attach(c);
		Refresh();
		return c;
	}

	public T GetComponent<T>() where T : class {
		foreach (Component c in components)
			if (c is T found)
				return found;
		return null;
	}

	/// <summary>
	/// Does nothing and reports nothing when no component has the method, whereas Unity's default
	/// SendMessage logs an error in that case.
	/// </summary>
	public void SendMessage(string methodName) {
		foreach (Component c in components.ToArray())
			c.Call(methodName);
	}

	internal void Attach(Component c) {
		c.gameObject = this;
		components.Add(c);
		if (c is Behaviour b)
			Behaviour.all.Add(b);
	}

	// Makes the lifecycle calls that a change of activity in this hierarchy brings.
	internal void Refresh() {
		foreach (Component c in components.ToArray())
			if (c is Behaviour b)
				b.Sync();
		foreach (Transform child in transform.children.ToArray())
			child.gameObject.Refresh();
	}
}

public class Component : Object {
	public GameObject gameObject;

	public Transform transform {
		get { return gameObject.transform; }
	}

	public T GetComponent<T>() where T : class {
		return gameObject.GetComponent<T>();
	}

	// Calls a method by name, private ones too, as the engine calls Awake, Start or OnClick.
	internal void Call(string methodName) {
		for (Type t = GetType(); t != null; t = t.BaseType) {
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
			if (m != null) {
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
				return;
			}
		}
	}
}

public class Transform : Component, IEnumerable<Transform> {
	public Vector3 localPosition;
	public Vector3 localEulerAngles;
	internal Transform parentTransform;
	internal List<Transform> children = new List<Transform>();

	public Transform parent {
		get { return parentTransform; }
		// Keeps localPosition unchanged, whereas Unity's parent setter keeps the world position
		// and changes localPosition instead.
		set {
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
			gameObject.Refresh();
		}
	}

	public IEnumerator<Transform> GetEnumerator() {
		return children.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}

public class Behaviour : Component {
	internal static List<Behaviour> all = new List<Behaviour>();
	internal bool awoken, live, started, destroyed;
	private bool isEnabled = true;

	public bool enabled {
		get { return isEnabled; }
		set {
			isEnabled = value;
			Sync();
		}
	}

	// Awake once the object is first active, then OnEnable/OnDisable as it comes and goes.
	internal void Sync() {
		bool active = !destroyed && gameObject.activeInHierarchy;
		if (active && !awoken) {
			awoken = true;
			Call("Awake");
		}
		if (!active)
			PlayerLoop.routines.RemoveAll(r => r.owner == this);
		if (live != (active && isEnabled)) {
			live = !live;
			Call(live ? "OnEnable" : "OnDisable");
		}
	}
}

public class MonoBehaviour : Behaviour {
	public void StartCoroutine(IEnumerator routine) {
		PlayerLoop.Routine r = new PlayerLoop.Routine { owner = this, steps = routine };
		PlayerLoop.routines.Add(r);
		PlayerLoop.Step(r);
	}
}

public class BoxCollider : Behaviour {
}

// The engine's frame loop on simulated time: Starts, Updates, due coroutines, then the frame's destroys.
public static class PlayerLoop {
	internal class Routine {
		public Behaviour owner;
		public IEnumerator steps;
		public float wakeTime;
		public int frame;
	}

	internal static List<Routine> routines = new List<Routine>();

	public static void Run(float seconds, float frameTime = 1f / 30f) {
		float end = Time.time + seconds;
		while (Time.time < end - 0.0001f)
			Frame(frameTime);
	}

	private static void Frame(float frameTime) {
		Time.frameCount++;
		Time.deltaTime = frameTime;
		Time.time += frameTime;
		for (int i = 0; i < Behaviour.all.Count; i++) {
			Behaviour b = Behaviour.all[i];
			if (b.live && !b.started) {
				b.started = true;
				b.Call("Start");
			}
		}
		foreach (Behaviour b in Behaviour.all.ToArray())
			if (b.live)
				b.Call("Update");
		foreach (Routine r in routines.ToArray())
			if (routines.Contains(r) && r.frame < Time.frameCount && Time.time >= r.wakeTime - 0.0001f)
				Step(r);
		Object.DestroyDoomed();
	}

	internal static void Step(Routine r) {
		r.frame = Time.frameCount;
		if (!r.steps.MoveNext())
			routines.Remove(r);
		else
			r.wakeTime = Time.time + (r.steps.Current is WaitForSeconds wait ? wait.seconds : 0f);
	}
}
