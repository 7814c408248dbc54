// Stand-in for the Unity engine (UnityEngine): the scene, the frame loop, time, scene loads and
// saved keys. Engine is the host's side of it: the example registers the scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>What builds each scene, by name; LoadLevel compares names case-insensitively.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static string loading;
		internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double wake;
		}

		/// <summary>Every scene object goes and the named scene is built.</summary>
		public static void Load(string name)
		{
			objects.Clear();
			destroyed.Clear();
			routines.Clear();
			started.Clear();
			touching.Clear();
			loading = null;
			scenes[name]();
		}

		internal static void Resume(Routine routine)
		{
			if (!routine.steps.MoveNext())
				return;
			routine.wake = Time.now + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
			routines.Add(routine);
		}

		/// <summary>One frame of 0.02 s: Start, Update, physics, due coroutines, LateUpdate, OnGUI,
		/// then destroyed objects leave and a pending scene load is applied.</summary>
		public static void Frame()
		{
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.real += 0.02;
			List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(started.Add).ToList())
				Send(behaviour, "Start");
			foreach (MonoBehaviour behaviour in behaviours)
				Send(behaviour, "Update");
			Physics.Step();
			foreach (Routine routine in routines.Where(r => r.wake <= Time.now).ToList())
			{
				routines.Remove(routine);
				Resume(routine);
			}
			foreach (MonoBehaviour behaviour in behaviours)
				Send(behaviour, "LateUpdate");
			GUI.labels.Clear();
			GUI.buttons.Clear();
			foreach (MonoBehaviour behaviour in behaviours)
				Send(behaviour, "OnGUI");
			GUI.click = null;
			objects.RemoveAll(destroyed.Contains);
			routines.RemoveAll(r => destroyed.Contains(r.owner.gameObject));
			destroyed.Clear();
			if (loading != null)
				Load(loading);
		}

		internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>A moving collider first overlapping another: both objects' scripts are told.</summary>
		internal static void Overlap(Collider a, Collider b, bool overlap)
		{
			if (!overlap)
			{
				touching.Remove((a, b));
				touching.Remove((b, a));
			}
			else if (touching.Add((a, b)) && touching.Add((b, a)))
			{
				foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
					Send(behaviour, "OnTriggerEnter", b);
				foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList())
					Send(behaviour, "OnTriggerEnter", a);
			}
		}
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders() => Engine.objects.Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();

		/// <summary>Each rigidbody moves by its velocity; moving colliders are checked for overlaps.</summary>
		internal static void Step()
		{
			foreach (Rigidbody body in Engine.objects.Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
				body.transform.position += body.velocity * Time.deltaTime;
			foreach (Collider a in Colliders().Where(c => c.GetComponent<Rigidbody>()?.velocity.sqrMagnitude > 0))
				foreach (Collider b in Colliders().Where(c => c != a))
					Engine.Overlap(a, b, (a.transform.position - b.transform.position).magnitude < a.radius + b.radius);
		}

		/// <summary>The nearest collider on the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit { distance = maxDistance };
			foreach (Collider collider in Colliders())
			{
				Vector3 to = collider.transform.position - ray.origin;
				float along = Vector3.Dot(to, ray.direction);
				float off = to.sqrMagnitude - along * along;
				if (off > collider.radius * collider.radius)
					continue;
				float half = (float)Math.Sqrt(collider.radius * collider.radius - off);
				float distance = Math.Max(0, along - half);
				if (along + half >= 0 && distance < hit.distance)
					hit = new RaycastHit { collider = collider, distance = distance };
			}
			return hit.collider != null;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Time
	{
		internal static double now, real;
		/// <summary>0 pauses scaled time; it survives scene loads.</summary>
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time => (float)now;
		public static float realtimeSinceStartup => (float)real;
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Engine.loading = name;

		/// <summary>The run ends after this frame.</summary>
		public static void Quit() => Engine.quit = true;
	}

	/// <summary>A missing key reads as the default. The host loads and saves the keys.</summary>
	public static class PlayerPrefs
	{
		public static readonly Dictionary<string, object> keys = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => keys.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

		public static void SetInt(string key, int value) => keys[key] = value;

		public static float GetFloat(string key, float defaultValue = 0) => keys.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

		public static void SetFloat(string key, float value) => keys[key] = value;

		public static void DeleteAll() => keys.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Random
	{
		static readonly System.Random numbers = new System.Random();

		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) => numbers.Next(min, max);
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}
}
