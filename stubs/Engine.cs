// Stand-in for UnityEngine's object model and player loop: Object (with Unity's fake null), GameObject, Component,
// Transform, RectTransform, Behaviour, MonoBehaviour, and Engine, the host's side of the loop (scenes, frames,
// messages, Invoke, Instantiate, Destroy). No rendering, no editor; the rules are those of ../shared/ENGINE.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
	public class Object
	{
		static int ids;
		readonly int id = ++ids;
		internal bool destroyed;
		public string name;

		public int GetInstanceID() => id;
		static bool Dead(Object o) => o is null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) => Engine.Clone(original, null, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static void Destroy(Object o) => Destroy(o, 0);
		public static void Destroy(Object o, float seconds) { if (o) Engine.pending.Add((o, Time.time + seconds)); }
		public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).transform.root.gameObject.keep = true;
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

		/// <summary>An array of that very element type, from active objects only.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = Engine.Active().SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
			Array array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool inScene = true, keep;
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
		public Transform transform => (Transform)comps[0];

		/// <summary>Joins the scene; with typeof(RectTransform) its transform is a RectTransform.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			comps.Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			comps[0].go = this;
			foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(t);
			Engine.objects.Add(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			comps.Add(c);
			return c;
		}

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
		public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

		public void SetActive(bool value)
		{
			activeSelf = value;
			foreach (GameObject g in Engine.Tree(this).ToList())
				Engine.Refresh(g);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();

		public Transform parent => parentT;
		public Transform root => parentT is null ? this : parentT.root;

		public Vector3 position
		{
			get => parentT is null ? localPosition : parentT.position + parentT.rotation * localPosition;
			// Positions here ignore scale, which this Transform does not have. Unity's positions
			// also apply the localScale of every parent.
			set => localPosition = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
		}

		public Quaternion rotation
		{
			get => parentT is null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;

		/// <summary>Setting it does not keep the heading: rotation becomes FromToRotation(up, value).</summary>
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		/// <summary>Keeps the world pose.</summary>
		public void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentT?.kids.Remove(this);
			parentT = p;
			p?.kids.Add(this);
			position = pos;
			rotation = rot;
		}

		public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);

		public void RotateAround(Vector3 point, Vector3 axis, float degrees)
		{
			Quaternion q = Quaternion.AngleAxis(degrees, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	/// <summary>A UI transform: position in screen pixels; rect and anchors are set by the scene.</summary>
	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax;
		/// <summary>
		/// In Unity, rect is computed from anchors and size and cannot be set. Here it is a plain
		/// field that the scene writes.
		/// </summary>
		public Rect rect;
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled { get => on; set { on = value; Engine.Refresh(go); } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, live;

		public void Invoke(string method, float time) => InvokeRepeating(method, time, -1);
		public void InvokeRepeating(string method, float time, float rate) => Engine.calls.Add(new Engine.Call { b = this, m = method, at = Time.time + time, rate = rate });
		public void CancelInvoke(string method) => Engine.calls.RemoveAll(c => c.b == (object)this && c.m == method);
		public bool IsInvoking(string method) => Engine.calls.Exists(c => c.b == (object)this && c.m == method);
		/// <summary>
		/// Unity's print writes through Debug.Log; here it goes straight to the console.
		/// </summary>
		public static void print(object message) => Console.WriteLine(message);
	}

	/// <summary>The host's side of the engine: scene registry, frames, messages, deferred destruction.</summary>
	public static class Engine
	{
		internal class Call { public MonoBehaviour b; public string m; public float at, rate; }

		/// <summary>The loaded scene's objects in the order they were made.</summary>
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static bool quit;
		internal static List<Call> calls = new List<Call>();
		internal static List<(Object o, float at)> pending = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loading, first = true;

		internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy);
		internal static IEnumerable<GameObject> Tree(GameObject g) => g.transform.kids.SelectMany(k => Tree(k.gameObject)).Prepend(g);

		/// <summary>Keeps the object and its children off the scene: a prefab, never awakened, never found.</summary>
		public static Transform Prefab(GameObject g)
		{
			foreach (GameObject x in Tree(g))
			{
				objects.Remove(x);
				x.inScene = false;
			}
			return g.transform;
		}

		/// <summary>Clears the scene, the clock, input and the ad stand-ins, as a fresh start of the game.</summary>
		public static void Reset()
		{
			Kill(objects.Where(g => g.transform.parentT is null).ToList<Object>());
			calls.Clear();
			pending.Clear();
			Physics.touching.Clear();
			Input.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Application.platform = RuntimePlatform.Android;
			Random.rng = new System.Random(1);
			PlayerPrefs.prefs = null;
			UnityEngine.Advertisements.Advertisement.ready = false;
			AdBuddizBinding.cached = false;
			ChartboostSDK.Chartboost.cached.Clear();
			first = true;
			quit = false;
		}

		internal static void Load(string name)
		{
			Action build = scenes[name];
			Kill(objects.Where(g => g.transform.parentT is null && !g.keep).ToList<Object>());
			loading = true;
			build();
			loading = false;
			Application.loadedLevelName = name;
			foreach (GameObject g in objects.ToList())
				Refresh(g);
			if (!first)
				foreach (MonoBehaviour b in Live())
					Send(b, "OnLevelWasLoaded");
			first = false;
		}

		/// <summary>One frame of 0.02 s: FixedUpdate, physics, Update, due Invokes, then deferred destruction.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			if (Time.timeScale > 0)
			{
				Each("FixedUpdate");
				Physics.Step();
			}
			Each("Update");
			foreach (Call c in calls.Where(c => Due(c.at)).ToList())
			{
				if (!calls.Contains(c))
					continue;
				if (c.rate >= 0)
					c.at += c.rate;
				else
					calls.Remove(c);
				Send(c.b, c.m);
			}
			var due = pending.Where(p => Due(p.at)).ToList();
			pending.RemoveAll(due.Contains);
			Kill(due.Select(p => p.o).ToList());
		}

		/// <summary>Due by now, allowing for the rounding of the summed 0.02 s steps.</summary>
		static bool Due(float at) => at <= Time.time + 1e-4f;

		static List<MonoBehaviour> Live() => objects.ToList().SelectMany(g => g.comps.OfType<MonoBehaviour>()).Where(b => b.live).ToList();

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Live().Where(b => !b.started))
				if (b.live)
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (MonoBehaviour b in Live())
				if (b.live && b.started)
					Send(b, message);
		}

		/// <summary>Awake when first active, then OnEnable or OnDisable as the behaviour turns on or off.</summary>
		internal static void Refresh(GameObject g)
		{
			if (loading || !g.inScene || g.destroyed)
				return;
			foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToList())
			{
				bool active = g.activeInHierarchy;
				if (active && !b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
				bool now = active && b.enabled && !b.destroyed;
				if (now != b.live)
				{
					b.live = now;
					Send(b, now ? "OnEnable" : "OnDisable");
				}
			}
		}

		/// <summary>Calls a message by name, private ones too; an exception is printed and the frame goes on.</summary>
		internal static void Send(MonoBehaviour b, string message, params object[] args)
		{
			if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
				methods[(b.GetType(), message)] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(b, m.GetParameters().Length > 0 ? args : null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		/// <summary>Destroys at once: OnDisable first while all can still be found, then fake null.</summary>
		static void Kill(List<Object> list)
		{
			list = list.Where(o => o).ToList();
			List<GameObject> gos = list.OfType<GameObject>().SelectMany(Tree).ToList();
			List<Component> comps = gos.SelectMany(g => g.comps).Concat(list.OfType<Component>()).ToList();
			// Unity also sends OnDestroy to destroyed scripts; this stub sends only OnDisable.
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().Where(b => b.live))
			{
				b.live = false;
				Send(b, "OnDisable");
			}
			foreach (Component c in comps)
				c.destroyed = true;
			foreach (Component c in list.OfType<Component>())
				c.go.comps.Remove(c);
			foreach (GameObject g in gos)
			{
				g.destroyed = true;
				objects.Remove(g);
			}
			foreach (GameObject g in list.OfType<GameObject>())
				g.transform.parentT?.kids.Remove(g.transform);
			calls.RemoveAll(c => c.b.destroyed);
		}

		/// <summary>Deep copy: references inside the copied tree point to their copies; public and engine fields are copied.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = Copy(original as GameObject ?? ((Component)original).go, map);
			root.name += "(Clone)";
			foreach (var (from, to) in map.Where(p => p.Key is Component))
				for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || t.Assembly == typeof(Object).Assembly))
						{
							object v = f.GetValue(from);
							// Unity copies arrays and lists into the clone, remaps the references
							// inside them, and also copies private fields marked SerializeField.
							// Here a field's value is copied as is. An array is therefore shared
							// with the original, and only a field that holds an Object directly is
							// remapped.
							f.SetValue(to, v is Object o && map.TryGetValue(o, out Object copy) ? copy : v);
						}
			if (position != null)
			{
				root.transform.position = position.Value;
				// new Quaternion() is all zeros; it counts as the identity.
				root.transform.rotation = rotation.Equals(default(Quaternion)) ? Quaternion.identity : rotation;
			}
			foreach (GameObject g in Tree(root).ToList())
				Refresh(g);
			return map[original];
		}

		static GameObject Copy(GameObject s, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(s.name, s.transform.GetType()) { activeSelf = s.activeSelf, layer = s.layer };
			map[s] = g;
			map[s.transform] = g.transform;
			foreach (Component c in s.comps.Skip(1))
				map[c] = g.AddComponent(c.GetType());
			foreach (Transform k in s.transform.kids)
			{
				Transform kid = Copy(k.gameObject, map).transform;
				kid.parentT = g.transform;
				g.transform.kids.Add(kid);
			}
			return g;
		}
	}
}
