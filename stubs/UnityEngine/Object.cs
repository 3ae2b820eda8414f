// Stand-in for the Unity engine's objects, components and scene: the plainest real behaviour of the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// Base of everything in the scene. A destroyed object equals null, as in Unity.
	public class Object {

		internal bool _destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a._destroyed;
			bool bNull = ReferenceEquals(b, null) || b._destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public override bool Equals(object other) {
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// Sends OnDestroy and takes the object out of the scene; a GameObject takes its children and components with it.
		public static void Destroy(Object obj) {
			if (obj == null) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				c._Send("OnDestroy");
				c._destroyed = true;
				c.gameObject._components.Remove(c);
				return;
			}
			go._destroyed = true;
			for (int i = go.transform.childCount - 1; i >= 0; --i) {
				Destroy(go.transform.GetChild(i).gameObject);
			}
			foreach (Component c in go._components.ToArray()) {
				c._Send("OnDestroy");
				c._destroyed = true;
			}
			go.transform.parent = null;
			GameObject._scene.Remove(go);
		}

		/// Makes an active copy of a GameObject, with copies of its components and children.
		public static Object Instantiate(Object original) {
			return ((GameObject)original)._Clone(null);
		}

		public static Object FindObjectOfType(Type type) {
			return _FindObjectsOfType<Component>().FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		/// All live components of type T on active objects.
		internal static T[] _FindObjectsOfType<T>() {
			return GameObject._scene.Where(go => go.activeInHierarchy).SelectMany(go => go._components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object {

		internal static readonly List<GameObject> _scene = new List<GameObject>();
		internal readonly List<Component> _components = new List<Component>();
		private bool _active = true;

		public GameObject(string name) {
			this.name = name;
			_scene.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool activeInHierarchy {
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			_active = value;
		}

		/// Adds the component and sends it Awake at once.
		public T AddComponent<T>() where T : Component, new() {
			return (T)_Add(new T());
		}

		/// Adds a UnityEngine component by its class name.
		public Component AddComponent(string className) {
			return _Add((Component)Activator.CreateInstance(typeof(Object).Assembly.GetType("UnityEngine." + className, true)));
		}

		private Component _Add(Component c) {
			c.gameObject = this;
			_components.Add(c);
			c._Send("Awake");
			return c;
		}

		public T GetComponent<T>() where T : class {
			return _components.OfType<T>().FirstOrDefault();
		}

		public void SendMessage(string methodName) {
			foreach (Component c in _components.ToArray()) {
				c._Send(methodName);
			}
		}

		internal GameObject _Clone(Transform parent) {
			GameObject copy = new GameObject(name);
			copy._active = _active || parent == null;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			foreach (Component c in _components.Skip(1)) {
				copy._Add(c._Copy());
			}
			for (int i = 0; i < transform.childCount; ++i) {
				transform.GetChild(i).gameObject._Clone(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {

		internal bool _started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}

		internal Component _Copy() {
			Component c = (Component)MemberwiseClone();
			c._started = false;
			return c;
		}

		/// Calls the method of that name, of any access, on this class or a base class, as Unity sends its messages.
		internal void _Send(string message, params object[] args) {
			if (_destroyed) {
				return;
			}
			for (Type t = GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				if (m != null) {
					m.Invoke(this, args);
					return;
				}
			}
		}
	}

	public class MonoBehaviour : Component {
	}

	/// Translation only: no rotation or scale.
	public sealed class Transform : Component {

		private Transform _parent;
		private readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition;

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// Keeps the world position, as Unity does.
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				if (_parent != null) {
					_parent._children.Remove(this);
				}
				_parent = value;
				if (value != null) {
					value._children.Add(this);
				}
				position = p;
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index) {
			return _children[index];
		}

		public void Translate(Vector3 translation) {
			localPosition += translation;
		}
	}

	public sealed class Rigidbody : Component {

		public float mass = 1;
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		private Vector3 _force;

		public void AddForce(Vector3 force) {
			_force += force;
		}

		/// One physics step: the forces of this step and gravity accelerate the body, which then moves.
		internal void _Step(float dt) {
			velocity += (_force / mass + (useGravity ? Physics.gravity : new Vector3())) * dt;
			transform.position += velocity * dt;
			_force = new Vector3();
		}
	}

	public sealed class Collider : Component {
		public bool enabled = true;
	}
}
