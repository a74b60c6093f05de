// Stand-in for Unity's engine (UnityEngine), written for this project: Unity can't be had here, so
// this plain replacement holds only the members that the game's scripts call, with the behaviour
// that they need. Objects, components and scripts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.IsDestroyed;
		}

		internal virtual bool IsDestroyed {
			get { return destroyed; }
		}

		// Copies a GameObject into the scene with its tag, position, rotation and components: fresh
		// script instances, and a renderer with its own material.
		public static Object Instantiate(Object original) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component part in source.components) {
				if (part is Transform) continue;
				Component added = copy.AddComponent(part.GetType());
				if (part is Renderer) ((Renderer)added).material.mainTexture = ((Renderer)part).material.mainTexture;
			}
			return copy;
		}

		// Takes effect at the end of the frame, with the object's children.
		public static void Destroy(Object obj) {
			if (obj != null) Engine.doomed.Add((GameObject)obj);
		}

		// Only GameObject is asked for: the active scene objects, in creation order.
		public static Object[] FindObjectsOfType(Type type) {
			return Engine.Active().ToArray();
		}
	}

	public sealed class GameObject : Object {
		static int count;
		internal readonly int id = ++count;
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public static GameObject Find(string name) {
			foreach (GameObject g in Engine.Active()) if (g.name == name) return g;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject g in Engine.Active()) if (g.tag == tag) return g;
			return null;
		}

		public Component AddComponent(string className) {
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type type = assembly.GetType(className);
				if (type != null) return AddComponent(type);
			}
			return null;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type) {
			Component part = (Component)Activator.CreateInstance(type);
			part.gameObject = this;
			components.Add(part);
			return part;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component part in components) if (part is T) return (T)part;
			return null;
		}

		// A button tap: every script of this object that has the method gets it; none is required.
		public void SendMessage(string methodName) {
			foreach (Component part in components.ToArray()) if (part is MonoBehaviour) Engine.Call(part, methodName);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal override bool IsDestroyed {
			get { return gameObject.destroyed; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public enum Space {
		World,
	}

	// The world position is stored directly; the parent only forms the hierarchy, and the rotation is
	// kept for drawing. A destroyed object's position can't be had, as in Unity.
	public class Transform : Component {
		Vector3 place;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public Vector3 position {
			get { return Alive().place; }
			set { Alive().place = value; }
		}

		Transform Alive() {
			if (IsDestroyed) throw new InvalidOperationException("The " + gameObject.name + " object has been destroyed but you are still trying to access it.");
			return this;
		}

		public void Translate(Vector3 translation) {
			position = position + translation;
		}

		public void Translate(Vector3 translation, Space relativeTo) {
			Translate(translation);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo) {
			rotation = Quaternion.Euler(eulerAngles) * rotation;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartRoutine(this, routine, null);
		}

		public void StartCoroutine(string methodName) {
			Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
		}

		public void StartCoroutine(string methodName, object value) {
			Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName, value), methodName);
		}

		public void StopCoroutine(string methodName) {
			Engine.StopRoutines(this, methodName);
		}
	}

	public class Texture2D : Object {
		public Texture2D(int width, int height) {
		}
	}

	public class Material {
		public Texture2D mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	// Every active object with a Collider is a cube of edge 0.2 around its position.
	public class Collider : Component {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public float volume = 1;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("sound " + clip.name);
		}
	}

	public class Camera : Component {
		public static Camera main {
			get {
				GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
				return camera == null ? null : camera.GetComponent<Camera>();
			}
		}
	}
}
