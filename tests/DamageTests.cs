/*
 * Checks damage in the level scene: an enemy bullet takes one life from the player and tints its
 * sprite briefly, contact with an Enemy- or Obstacle-tagged object costs one, a killed enemy
 * explodes and adds its score with a moving popup, and some bullets are ignored by the enemy. Each
 * test starts with Play.Build(1), moves the player by setting its position between timed runs, and
 * asserts on Hit, SpriteRenderer, GameManager labels and PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class DamageTests
{
	static Hit playerHit() { return Play.Player.GetComponent<Hit>(); }

	[Fact]
	public void EnemyBulletCostsPlayerItsDamageAndTints()
	{
		Play.Build(1);
		Play.Run(0.1f);
		// At x 7 the player is about 5.1 from the enemy at (12, 1), near enough for it to fire
		// within 0.55 s, as the next assertion requires.
		Play.Player.position = new Vector3(7, 0, 0);
		Play.Run(0.55f);
		GameObject bullet = GameObject.FindGameObjectWithTag("Bullet");
		Assert.True(bullet);
		// At 8 units a second a bullet from near x 12 needs roughly 0.6 s, about 30 frames, to
		// reach x 7, so 50 frames cover it; the loop ends as soon as the bullet is destroyed.
		for (int i = 0; i < 50 && bullet; i++) Engine.Step(0.02f);
		Assert.Equal(2, playerHit().life);
		SpriteRenderer sprite = playerHit().sprite.GetComponent<SpriteRenderer>();
		// The hit turns the sprite from white, and it must be white again within 0.12 s.
		Assert.NotEqual(new Color(1, 1, 1), sprite.color);
		Play.Run(0.12f);
		Assert.Equal(new Color(1, 1, 1), sprite.color);
	}

	[Theory]
	[InlineData("Enemy")]
	[InlineData("Obstacle")]
	public void TouchingAnEnemyOrObstacleCostsOne(string tag)
	{
		Play.Build(1);
		// The object carries only a default 1 x 1 box and no script, so the lost life comes from
		// the player's scripts reacting to its tag.
		GameObject thing = new GameObject(tag);
		thing.tag = tag;
		thing.transform.position = new Vector3(3, 0, 0);
		thing.AddComponent<BoxCollider2D>();
		Play.Run(0.1f);
		Play.Player.position = new Vector3(3, 0, 0);
		Play.Run(0.1f);
		Assert.Equal(2, playerHit().life);
	}

	[Fact]
	public void KilledEnemyExplodesAndAddsItsScoreWithPopup()
	{
		Play.Build(1);
		PlayerPrefs.SetInt("score", 10);
		Play.Run(0.1f);
		Play.Player.position = new Vector3(6, 0, 0);
		Play.Run(0.1f);
		Transform enemy = GameObject.Find("enemy").transform;
		// Three player shots of damage 1 empty the enemy's life, which the last test here shows
		// starts at 3.
		for (int i = 0; i < 3; i++) Play.Shoot(enemy, Play.Player);
		Play.Run(0.02f);
		Assert.False(enemy);
		Assert.True(GameObject.Find("explosion"));
		GameManager m = Play.Manager;
		// The stored 10 plus the enemy's score, shown as "+2", gives 12.
		Assert.Equal(12, Play.Pref("score"));
		Assert.Equal("+2", Play.Text(m.scoreAddTextLabel));
		Assert.True(m.GetComponents<AudioSource>()[0].isPlaying);
		Transition popup = m.scoreAddTextLabel.GetComponent<Transition>();
		Assert.True(m.scoreAddTextLabel.gameObject.activeSelf);
		// The popup runs from where the enemy died to a point 2 left and 3 up.
		Assert.Equal(enemy.position, popup.v1);
		Assert.Equal(enemy.position + new Vector3(-2, 3, 0), popup.v2);
		Play.Run(0.5f);
		// The label sits at v_out less the camera position, the offset WorldToScreenPoint gives.
		Assert.True(Vector3.Distance(popup.v_out - Camera.main.transform.position, m.scoreAddTextLabel.position) < 0.1f);
		Play.Run(0.6f);
		// After 1.1 s in all the popup label is hidden again.
		Assert.False(m.scoreAddTextLabel.gameObject.activeSelf);
		Play.Run(2);
		Assert.Null(GameObject.FindGameObjectWithTag("Bullet"));
	}

	[Theory]
	[InlineData("enemy shot")]
	[InlineData("no shooter")]
	[InlineData("receive_hit off")]
	public void EnemyIgnoresEnemyAndShooterlessBulletsOrAllWhenReceiveHitOff(string shot)
	{
		Play.Build(1);
		GameObject other = new GameObject("other");
		other.tag = "Enemy";
		Play.Run(0.1f);
		Play.Player.position = new Vector3(6, 0, 0);
		Play.Run(0.1f);
		Transform enemy = GameObject.Find("enemy").transform;
		enemy.GetComponent<Hit>().receive_hit = shot != "receive_hit off";
		// The three cases are a bullet from the other Enemy-tagged object, one with no shooter,
		// and a player bullet while receive_hit is off; life stays at 3 in each.
		Transform shooter = shot == "enemy shot" ? other.transform : shot == "no shooter" ? null : Play.Player;
		Play.Shoot(enemy, shooter);
		Play.Run(0.02f);
		Assert.Equal(3, enemy.GetComponent<Hit>().life);
	}
}
