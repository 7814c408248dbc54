// Stand-in for the Unity engine (UnityEngine): objects, components and the plain components the
// game's scripts use. Only the members that src/ and the example call; no rendering, no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Clones the object with all its components (fields copied) into the scene, named
		/// "name(Clone)".
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.transform.position = position;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component copy = (Component)component.MemberwiseClone();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			return clone;
		}

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			Engine.destroyed.Add((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;

		/// <summary>A new object is in the scene at once.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	/// <summary>The engine calls Start, Update, LateUpdate, OnGUI and OnTriggerEnter by name.</summary>
	public class MonoBehaviour : Component
	{
		/// <summary>Runs the routine to its first yield; the frame loop resumes it when due.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Routine { owner = this, steps = routine });
		}

		public static void print(object message) => Debug.Log(message);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Texture2D { }

	public class AudioClip { }

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture2D mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) { }
	}

	public class AudioListener : Component
	{
		public static float volume = 1;
	}

	/// <summary>Every collider is a sphere of this radius around its object's position.</summary>
	public class Collider : Component
	{
		public float radius;
	}

	public enum ForceMode { Impulse }

	/// <summary>Mass 1, no gravity: an impulse adds to the velocity.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

		public void AddTorque(float x, float y, float z) { }
	}

	/// <summary>At its object's position, looking along +z with a 60 degree vertical field of view.</summary>
	public class Camera : Component
	{
		public float nearClipPlane = 0.3f;

		public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		// The way through a screen point, scaled so that its z is 1.
		Vector3 Through(Vector3 point)
		{
			float tan = (float)Math.Tan(Math.PI / 6);
			return new Vector3((point.x * 2 / Screen.width - 1) * tan * Screen.width / Screen.height, (point.y * 2 / Screen.height - 1) * tan, 1);
		}

		public Ray ScreenPointToRay(Vector3 point) => new Ray(transform.position, Through(point));

		/// <summary>The point at distance point.z in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position + Through(point) * point.z;
	}
}
