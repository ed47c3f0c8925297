/*
 * Drives the example's scenes for the tests: Build resets the static engine, installs the scenes,
 * loads one and steps one frame. Run advances in fixed 0.02 s frames, and the other members read
 * objects, prefs and labels back. Parallel runs are turned off because every test shares this
 * static engine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's scenes on a fresh engine, one test at a time.
public static class Play
{
	// Builds the scene; its scripts wake on the next frame.
	public static void Build(int scene)
	{
		Engine.Reset();
		Scenes.Install();
		SceneManager.LoadScene(scene);
		Engine.Step(0.02f);
	}

	public static void Run(float seconds)
	{
		// seconds/0.02 is rounded to a whole number of frames, so Run(1) steps 50 frames and
		// Run(0.1) steps 5; zero or negative time steps none.
		for (int i = (int)System.Math.Round(seconds / 0.02f); i > 0; i--) Engine.Step(0.02f);
	}

	public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	public static Transform Player { get { return GameObject.FindGameObjectWithTag("Player").transform; } }
	public static GameManager Manager { get { return Get<GameManager>("GameManager"); } }
	public static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }
	public static int Pref(string key) { return PlayerPrefs.GetInt(key); }
	public static string Text(Transform label) { return label.GetComponent<Text>().text; }

	public static void Shoot(Transform at, Transform shooter)
	{
		// Needs an object named "enemy" with an Enemy component in the loaded scene, whose weapons
		// prefab is cloned at the given transform.
		GameObject b = (GameObject)Object.Instantiate(Get<Enemy>("enemy").weaponsPrefab, at.position, at.rotation);
		b.SetActive(true);
		b.GetComponent<Bullet>().shooter = shooter;
	}
}
