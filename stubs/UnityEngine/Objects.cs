// A plain stand-in for the Unity engine: objects, components, the hierarchy and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string _name = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool (Object obj)
		{
			return obj != null && !obj.destroyed;
		}

		/// <summary>Marks the object; it is removed at the end of the frame.</summary>
		public static void Destroy (Object obj)
		{
			if (obj != null) Host.destroyQueue.Add (obj);
		}

		public override string ToString ()
		{
			return name + " (" + GetType ().FullName + ")";
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf = true;

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name)
		{
			this.name = name;
			Host.objects.Add (this);
			AddComponent<Transform> ();
		}

		public Transform transform { get { return GetComponent<Transform> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }

		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelf) return false;
				return true;
			}
		}

		public void SetActiveRecursively (bool state)
		{
			activeSelf = state;
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively (state);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			return (T)AddComponent (typeof(T));
		}

		/// <summary>The type is looked up by name in every loaded assembly.</summary>
		public Component AddComponent (string className)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies ()
				.Select (a => a.GetType (className) ?? a.GetType ("UnityEngine." + className))
				.FirstOrDefault (t => t != null && typeof(Component).IsAssignableFrom (t));
			return type == null ? null : AddComponent (type);
		}

		private Component AddComponent (Type type)
		{
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			Host.Added (component);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		/// <summary>Self first, then the active children, depth first.</summary>
		public T[] GetComponentsInChildren<T> () where T : Component
		{
			List<T> found = new List<T> (components.OfType<T> ());
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf) found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			return found.ToArray ();
		}

		/// <summary>Active objects only; "A/B/C" is a path from a root object.</summary>
		public static GameObject Find (string name)
		{
			string[] path = name.Split ('/');
			IEnumerable<GameObject> candidates = path.Length == 1
				? Host.objects
				: Host.objects.Where (o => o.transform.parent == null);
			GameObject found = candidates.FirstOrDefault (o => !o.destroyed && o.name == path [0] && o.activeInHierarchy);
			for (int i = 1; i < path.Length && found != null; i++) {
				found = found.transform.children.Select (t => t.gameObject)
					.FirstOrDefault (o => !o.destroyed && o.name == path [i] && o.activeSelf);
			}
			return found;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			return gameObject.GetComponentInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			return gameObject.GetComponentsInChildren<T> ();
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();

		/// <summary>
		/// position and rotation are stored as given and are never combined with the parent's,
		/// unlike Unity, where they are world values derived through the hierarchy and kept when
		/// the parent changes.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null) _parent.children.Remove (this);
				_parent = value;
				if (_parent != null) _parent.children.Add (this);
			}
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public void Rotate (Vector3 eulers)
		{
			rotation = rotation * Quaternion.Euler (eulers);
		}

		/// <summary>The direct children.</summary>
		public IEnumerator GetEnumerator ()
		{
			return children.ToList ().GetEnumerator ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingOn;
		internal float resumeAt;
		internal int since;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Runs the iterator to its first yield at once.</summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add (coroutine);
			Host.Step (coroutine);
			return coroutine;
		}

		public void StopAllCoroutines ()
		{
			Host.coroutines.RemoveAll (c => c.owner == this);
		}

		/// <summary>Ends only the coroutines started by that name; this stand-in starts none by name.</summary>
		public void StopCoroutine (string methodName)
		{
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}
}
