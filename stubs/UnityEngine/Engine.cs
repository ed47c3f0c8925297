// Stand-in for the game engine's own loop: frames, timers, coroutines, triggers, destroys and scene
// loads, plus its time, preferences, platform and log. The engine is not rebuilt here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer { public MonoBehaviour owner; public string method; public IEnumerator routine; public float due; }

		public static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> waking = new List<MonoBehaviour>(), live = new List<MonoBehaviour>();
		internal static List<Timer> timers = new List<Timer>();
		internal static List<Object> destroying = new List<Object>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void Reset()
		{
			objects.Clear(); waking.Clear(); live.Clear(); timers.Clear(); destroying.Clear(); touching.Clear();
			SceneManager.buildSettings.Clear();
			SceneManager.active = 0;
			SceneManager.loading = -1;
			PlayerPrefs.values.Clear();
			Time.time = Time.deltaTime = Time.loaded = 0;
			Time.timeScale = 1;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Advertisement.shown = 0;
		}

		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;

			MonoBehaviour[] ready = waking.Where(b => b && b.gameObject.activeInHierarchy).ToArray();
			waking.RemoveAll(ready.Contains);
			live.AddRange(ready);
			// Awake runs at the next Step here, together with Start, unlike Unity, which calls it
			// as soon as the component is added to an active object.
			foreach (MonoBehaviour b in ready) call(b, "Awake");
			foreach (MonoBehaviour b in ready) call(b, "Start");

			foreach (MonoBehaviour b in live.ToArray())
				if (b && b.enabled && b.gameObject.activeInHierarchy) call(b, "Update");

			Collider2D[] cols = objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					Vector3 d = a.transform.position - b.transform.position;
					// Overlap here is two axis-aligned boxes at the transforms' positions, and a
					// new overlap sends OnTriggerEnter2D to both sides with no other condition,
					// unlike Unity, which needs a Rigidbody2D on one side and a trigger collider.
					if (a.gameObject == b.gameObject || Mathf.Abs(d.x) * 2 >= a.box.x + b.box.x || Mathf.Abs(d.y) * 2 >= a.box.y + b.box.y) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>()) call(m, "OnTriggerEnter2D", b);
					foreach (MonoBehaviour m in b.GetComponents<MonoBehaviour>()) call(m, "OnTriggerEnter2D", a);
				}
			touching = now;

			foreach (Timer t in timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
			{
				if (!timers.Remove(t) || !t.owner) continue;
				if (t.routine != null) resume(t.owner, t.routine);
				else call(t.owner, t.method);
			}

			flush();
			if (SceneManager.loading < 0) return;
			destroying.AddRange(objects.Where(o => o.transform.parent == null && !o.kept));
			flush();
			SceneManager.active = SceneManager.loading;
			SceneManager.loading = -1;
			Time.loaded = Time.time;
			SceneManager.buildSettings[SceneManager.active]();
		}

		static void flush()
		{
			foreach (Object o in destroying) kill(o);
			destroying.Clear();
			objects.RemoveAll(o => o.destroyed);
			waking.RemoveAll(b => !b);
			live.RemoveAll(b => !b);
			timers.RemoveAll(t => !t.owner);
		}

		static void kill(Object o)
		{
			o.destroyed = true;
			GameObject g = o as GameObject;
			if (ReferenceEquals(g, null)) return;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform child in g.transform.children) kill(child.gameObject);
		}

		internal static void resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			timers.Add(new Timer { owner = owner, routine = routine, due = Time.time + (wait == null ? 0 : wait.seconds) });
		}

		internal static object call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
			return m == null ? null : m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		internal static float loaded;
		public static float timeSinceLevelLoad { get { return time - loaded; } }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key) { int v; values.TryGetValue(key, out v); return v; }
		public static void SetInt(string key, int value) { values[key] = value; }
		/// <summary>
		/// Save does nothing and values live only in memory for the run, unlike Unity, which writes
		/// them to disk.
		/// </summary>
		public static void Save() { }
	}

	public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static List<Action> buildSettings = new List<Action>();
		internal static int active, loading = -1;
		public static int sceneCountInBuildSettings { get { return buildSettings.Count; } }
		public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }
		public static void LoadScene(int sceneBuildIndex) { loading = sceneBuildIndex; }
	}
}
