// Stand-in for the Unity engine: objects, components and their life cycle. Engine runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Takes the object and its children out of the scene at once.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject go = (GameObject)obj;
			if(go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			Engine.roots.Remove(go);
			go.MarkDestroyed();
		}

		public static void Destroy (Object obj, float t) {
			Engine.After(t, (GameObject)obj, () => Destroy(obj));
		}

		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).keep = true;
		}

		/// <summary>
		/// Active components of the type, in scene order.
		/// </summary>
		public static Object[] FindObjectsOfType (Type type) {
			List<Object> found = new List<Object>();
			foreach(GameObject go in Engine.roots.ToList()) go.Collect(type, found);
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object FindObjectOfType (Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T> () where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>
		/// Copies the object with its components and children into the scene, then wakes it.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Copy((GameObject)original);
			copy.transform.position = position;
			Engine.Awake(copy);
			return copy;
		}

		static GameObject Copy (GameObject original) {
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.active = original.active;
			copy.transform.localScale = original.transform.localScale;
			foreach(Component c in original.components.Where(c => !(c is Transform))) {
				Component n = (Component)c.MemberwiseClone();
				n.gameObject = copy;
				n.awoken = n.started = false;
				copy.components.Add(n);
			}
			foreach(Transform child in original.transform.children) Copy(child.gameObject).transform.SetParent(copy.transform);
			return copy;
		}
	}

	public class GameObject : Object {
		public Transform transform;
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool active = true, keep, destroyed;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Activating an object that has never been awake runs its Awake now and its Start next frame.
		/// </summary>
		public void SetActive (bool value) {
			active = value;
			Engine.Awake(this);
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			Engine.Awake(this);
			return c;
		}

		/// <summary>
		/// Calls the named method, public or not, on every component that has it.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			foreach(Component c in components.ToList()) Engine.Call(c, methodName, value);
		}

		internal bool InScene {
			get {
				Transform t = transform;
				while(t.parent != null) t = t.parent;
				return Engine.roots.Contains(t.gameObject);
			}
		}

		internal void MarkDestroyed () {
			destroyed = true;
			foreach(Transform child in transform.children) child.gameObject.MarkDestroyed();
		}

		internal void Collect (Type type, List<Object> found) {
			if(!active) return;
			found.AddRange(components.Where(type.IsInstanceOfType));
			foreach(Transform child in transform.children.ToList()) child.gameObject.Collect(type, found);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}

		public bool CompareTag (string tag) {
			return gameObject.tag == tag;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) {
			Engine.After(time, gameObject, () => Engine.Call(this, methodName));
		}

		/// <summary>
		/// Runs the routine up to its first yield now; a WaitForSeconds resumes it on scaled time.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			if(!routine.MoveNext()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			Engine.After(wait == null ? 0 : wait.seconds, gameObject, () => StartCoroutine(routine));
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
		internal List<Transform> children = new List<Transform>();

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		public void SetParent (Transform p) {
			if(parent != null) parent.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parent = p;
			if(p != null) p.children.Add(this);
			else Engine.roots.Add(gameObject);
		}
	}
}
