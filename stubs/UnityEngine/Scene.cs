// Stand-in for the Unity engine, plain and with the called members only: the scene tree of game
// objects and components, their messages (Awake, OnEnable, OnDisable, Update), coroutines and the
// frame step that the host calls in place of Unity's player loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		public static GameObject Instantiate(GameObject original) => Instantiate(original, null);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
		{
			GameObject copy = Instantiate(original, parent);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Copies the object with its children and components; references inside the copied tree
		// point at the copies. The copy wakes when it lands active in the scene.
		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = original.Copy(map);
			foreach (Component c in map.Values.OfType<Component>())
			{
				c.Remap(map);
			}
			copy.name = original.name + "(Clone)";
			copy.transform.SetParent(parent);
			if (copy.activeInHierarchy)
			{
				copy.Notify(true);
			}
			return copy;
		}

		/// <summary>
		/// Unlike Unity, which destroys at the end of the frame and also removes a component passed
		/// to it, this stub detaches a game object at once and does nothing for any other object.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go && !go.destroyed)
			{
				if (go.activeInHierarchy)
				{
					go.Notify(false);
				}
				go.transform.SetParent(null);
				GameObject.roots.Remove(go);
				go.destroyed = true;
			}
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			roots.Add(this);
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelf || destroyed)
				{
					return false;
				}
				return transform.parent != null ? transform.parent.gameObject.activeInHierarchy : roots.Contains(this);
			}
		}

		// Finds an active object of that name anywhere in the scene.
		public static GameObject Find(string name) => roots.SelectMany(r => r.Tree()).FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy)
			{
				Notify(value);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy)
			{
				behaviour.Notify(true);
			}
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Unlike Unity, whose default skips inactive objects, this stub searches the object and
		/// every descendant whether active or not.
		/// </summary>
		public T GetComponentInChildren<T>() => Tree().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

		/// <summary>
		/// A method name no behaviour has is ignored silently here, where Unity's default logs an
		/// error for a message without a receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				behaviour.Send(methodName, value);
			}
		}

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

		// Tells the behaviours of this object and its active children that they were enabled
		// (waking them the first time) or disabled.
		internal void Notify(bool enabled)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				behaviour.Notify(enabled);
			}
			foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf).ToList())
			{
				child.gameObject.Notify(enabled);
			}
		}

		internal GameObject Copy(Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { activeSelf = activeSelf };
			roots.Remove(copy);
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Skip(1))
			{
				Component clone = c.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy(map).transform.SetParent(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component Clone() => (Component)MemberwiseClone();

		internal void Remap(Dictionary<Object, Object> map)
		{
			for (System.Type t = GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(this) is Object o && map.TryGetValue(o, out Object copy))
					{
						f.SetValue(this, copy);
					}
				}
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public int GetSiblingIndex() => parent.children.IndexOf(this);

		public void SetParent(Transform p)
		{
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			else
			{
				GameObject.roots.Remove(gameObject);
			}
			parent = p;
			if (p != null)
			{
				p.children.Add(this);
			}
			else
			{
				GameObject.roots.Add(gameObject);
			}
		}

		// Finds a child by name, or a descendant by a path such as "a/b/c".
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class MonoBehaviour : Component
	{
		bool awoken;

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				Frame.routines.Add((this, routine));
			}
		}

		internal void Notify(bool enabled)
		{
			if (enabled && !awoken)
			{
				awoken = true;
				Send("Awake");
			}
			Send(enabled ? "OnEnable" : "OnDisable");
		}

		internal void Send(string method, params object[] args)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal override Component Clone()
		{
			var clone = (MonoBehaviour)base.Clone();
			clone.awoken = false;
			return clone;
		}
	}

	// The host's frame step: advances Time, calls Update on the active behaviours, then resumes
	// the coroutines whose wait is over.
	public static class Frame
	{
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();

		public static void Step(float deltaTime = 1 / 30f)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour behaviour in GameObject.roots.ToList().SelectMany(r => r.Tree()).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				behaviour.Send("Update");
			}
			foreach (var c in routines.ToList())
			{
				bool waiting = (c.routine.Current is WaitUntil wait && !wait.predicate()) || (c.routine.Current is WaitForSeconds seconds && Time.time < seconds.until);
				if (!c.owner.gameObject.activeInHierarchy || (!waiting && !c.routine.MoveNext()))
				{
					routines.Remove(c);
				}
			}
		}
	}
}
