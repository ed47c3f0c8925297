// The scenes of the build list, built in code as the engine would load them.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes of the build list in code. Install registers Title, Level and End as the
/// actions run when scene 0, 1 or 2 loads. The helpers make, label, panel and sprite each create a
/// named object at a local position under a parent, adding a Text, an inactive state or a
/// SpriteRenderer. Level wires the camera, the manager with its panels and labels, the player,
/// prefab objects, an enemy, a level end and a kill zone.
/// </summary>
public static class Scenes
{
	public static void Install()
	{
		// The order of Add fixes the build indexes LoadScene takes: Title 0, Level 1, End 2.
		SceneManager.buildSettings.Add(Title);
		SceneManager.buildSettings.Add(Level);
		SceneManager.buildSettings.Add(End);
	}

	/// <summary>
	/// x and y are local to parent, or world coordinates for a root, since Transform.position adds
	/// the parent's position; z is always 0.
	/// </summary>
	static GameObject make(string name, Transform parent, float x, float y)
	{
		GameObject o = new GameObject(name);
		o.transform.SetParent(parent);
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	static Transform label(string name, Transform parent)
	{
		GameObject o = make(name, parent, 0, 0);
		o.AddComponent<Text>();
		return o.transform;
	}

	/// <summary>
	/// A panel starts inactive, and its children count as inactive in hierarchy with it, so labels
	/// placed under it stay hidden until the panel is shown.
	/// </summary>
	static Transform panel(string name, Transform parent)
	{
		GameObject o = make(name, parent, 0, 0);
		o.SetActive(false);
		return o.transform;
	}

	static Transform sprite(Transform parent)
	{
		GameObject o = make("sprite", parent, 0, 0);
		o.AddComponent<SpriteRenderer>();
		return o.transform;
	}

	public static void Title()
	{
		Console.WriteLine("scene 0 loaded: title");
		// The music object is a root found by its name, as PlayerControl.onDeath does when it
		// pauses it.
		GameObject music = make("music", null, 0, 0);
		music.AddComponent<AudioSource>().Play();
		GameObject start = make("GameStart", null, 0, 0);
		start.AddComponent<AudioSource>();
		start.AddComponent<AudioSource>();
		start.AddComponent<GameStart>().music = music.transform;
	}

	public static void Level()
	{
		Console.WriteLine("scene 1 loaded: level");
		GameObject cam = make("Main Camera", null, 0, 0);
		// The MainCamera tag is how Camera.main finds this camera; CameraFollow copies only x and
		// y, so z stays -10.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFollow>();

		GameObject gm = make("GameManager", null, 0, 0);
		GameManager manager = gm.AddComponent<GameManager>();
		manager.gameplayPanel = panel("gameplayPanel", gm.transform);
		manager.pausePanel = panel("pausePanel", gm.transform);
		manager.levelCompletePanel = panel("levelCompletePanel", gm.transform);
		manager.newWeaponPanel = panel("newWeaponPanel", gm.transform);
		manager.scoreTextLabel = label("score", gm.transform);
		manager.scoreAddTextLabel = label("scoreAdd", gm.transform);
		manager.scoreAddTextLabel.gameObject.AddComponent<Transition>();
		manager.hi_scoreTextLabel = label("hi_score", manager.gameplayPanel);
		manager.bonus_scoreTextLabel = label("bonus", manager.levelCompletePanel);
		manager.time_bonus_scoreTextLabel = label("time_bonus", manager.levelCompletePanel);
		for (int i = 0; i < 3; i++) gm.AddComponent<AudioSource>();
		gm.AddComponent<AdsManager>();

		GameObject player = make("player", null, 0, 0);
		player.tag = "Player";
		player.AddComponent<PlayerControl>();
		player.AddComponent<BoxCollider2D>();
		Hit hit = player.AddComponent<Hit>();
		hit.sprite = sprite(player.transform);
		hit.destroy_in_death = false;
		hit.score_when_dead = 0;

		// The bullet and explosion stay inactive, so they skip updates, collisions and Find; the
		// enemy and its Hit are given them as the objects to copy.
		GameObject bullet = make("bullet", null, 0, 0);
		bullet.tag = "Bullet";
		bullet.SetActive(false);
		bullet.AddComponent<Bullet>().speed = new Vector3(8, 0, 0);
		bullet.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		GameObject explosion = make("explosion", null, 0, 0);
		explosion.SetActive(false);

		GameObject enemy = make("enemy", null, 12, 1);
		enemy.tag = "Enemy";
		Transform enemySprite = sprite(enemy.transform);
		enemySprite.gameObject.AddComponent<Animator>();
		// weaponSpawn sits 0.6 below the enemy sprite, at world y 0.4 for the enemy at (12, 1).
		make("weaponSpawn", enemySprite, 0, -0.6f);
		Enemy e = enemy.AddComponent<Enemy>();
		e.sprite = enemySprite;
		e.weaponsPrefab = bullet;
		e.activeDistance = 8;
		e.shoot_dist = 6;
		e.shoot_rate = 0.5f;
		e.max_shots = 2;
		e.anim1 = "walk";
		e.anim2 = "attack";
		Hit enemyHit = enemy.AddComponent<Hit>();
		enemyHit.sprite = enemySprite;
		enemyHit.explosionPrefab = explosion;
		enemy.AddComponent<CircleCollider2D>();

		make("platform", null, 5, -1).AddComponent<MovingPlateform>();
		GameObject background = make("background", null, 0, 0);
		background.AddComponent<Renderer>();
		background.AddComponent<ScrollingUV>().speed = new Vector2(0.1f, 0);

		GameObject end = make("levelEnd", null, 30, 0);
		end.AddComponent<LevelEnd>();
		end.AddComponent<BoxCollider2D>();
		// The 4 x 2 kill zone meets the player's 1 x 1 box when |dx| < 2.5 and |dy| < 1.5, so x
		// 17.5 to 22.5 and y -6.5 to -3.5; Program drops the player to y -5 at x 20, inside it.
		GameObject remover = make("Remover", null, 20, -5);
		remover.AddComponent<Remover>();
		remover.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
	}

	public static void End()
	{
		Console.WriteLine("scene 2 loaded: game end");
		GameEnd end = make("GameEnd", null, 0, 0).AddComponent<GameEnd>();
		end.hi_scoreTextLabel = label("hi_score", end.transform);
		end.new_hi_scoreTextLabel = label("new_hi_score", end.transform);
	}
}
