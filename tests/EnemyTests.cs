/*
 * Checks the Enemy script in the level scene: waking when the player comes near or passes
 * active_after_x, the follow chase, the other movement behaviors, facing by the sprite's
 * localScale.x, the walk and attack animation states, shooting at most max_shots bullets, and the
 * attack trigger child. Tests change Enemy fields after Play.Build(1) and before the first run,
 * then move the player by setting its position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	static Enemy enemy() { return Play.Get<Enemy>("enemy"); }

	[Fact]
	public void FollowEnemyWakesNearPlayerAndChasesInsideItsBox()
	{
		Play.Build(1);
		Play.Run(0.5f);
		Enemy e = enemy();
		// Before the player comes near, the sprite is inactive, the collider is off and the enemy
		// is still at its built x 12.
		Assert.False(e.sprite.gameObject.activeSelf);
		Assert.False(e.GetComponent<CircleCollider2D>().enabled);
		Assert.Equal(12, e.transform.position.x);

		// At (6, 0) the player is about 6.08 from the enemy at (12, 1), inside the activeDistance
		// of 8 set in Scenes.
		Play.Player.position = new Vector3(6, 0, 0);
		Play.Run(0.2f);
		Assert.True(e.sprite.gameObject.activeSelf);
		Assert.True(e.GetComponent<CircleCollider2D>().enabled);
		Assert.InRange(e.transform.position.x, 10.1f, 11.9f);
		Assert.Equal(1, e.sprite.localScale.x);
		Assert.Equal("attack", e.sprite.GetComponent<Animator>().state);
		Play.Run(1);
		// The chase rests at x 10, 2 short of its start, and the height stays 1 although the
		// player is at y 0.
		Assert.Equal(10, e.transform.position.x);
		Assert.Equal(1, e.transform.position.y);
		Assert.Equal("walk", e.sprite.GetComponent<Animator>().state);

		Play.Player.position = new Vector3(13, 0, 0);
		Play.Run(0.1f);
		// With the player now to its right at x 13, localScale.x turns from 1 to -1.
		Assert.Equal(-1, e.sprite.localScale.x);
	}

	[Theory]
	[InlineData(1, 1000, false)]
	[InlineData(0, 3, false)]
	[InlineData(0, 1000, true)]
	public void FollowHoldsForSameHeightOutOfRangeOrDeadPlayer(float playerY, float rangeMax, bool dead)
	{
		Play.Build(1);
		// The three cases are a player at the enemy's own height y 1, an x range of 3 with the
		// player 4 away at x 8, and a dead player; each wakes the enemy but leaves it at x 12.
		enemy().range_max = new Vector3(rangeMax, 1000, 0);
		Play.Run(0.1f);
		Play.Player.position = new Vector3(8, playerY, 0);
		if (dead) Play.Player.GetComponent<PlayerControl>().onDeath();
		Play.Run(0.5f);
		Assert.True(enemy().sprite.gameObject.activeSelf);
		Assert.Equal(12, enemy().transform.position.x);
	}

	[Fact]
	public void ActiveAfterXReplacesProximityWakeUp()
	{
		Play.Build(1);
		enemy().active_after_x = 2;
		Play.Run(0.1f);
		// Hidden at x 13.5 but shown at 14.5 fits a threshold at the enemy's x plus
		// active_after_x, 12 + 2 = 14, rather than nearness.
		Play.Player.position = new Vector3(13.5f, 0, 0);
		Play.Run(0.1f);
		Assert.False(enemy().sprite.gameObject.activeSelf);
		Play.Player.position = new Vector3(14.5f, 0, 0);
		Play.Run(0.1f);
		Assert.True(enemy().sprite.gameObject.activeSelf);
	}

	[Fact]
	public void LeftRightPatrolsTurnsAndHaltsNearPlayer()
	{
		Play.Build(1);
		Enemy e = enemy();
		e.behavior = "left_right";
		e.speed = new Vector3(2, 0, 0);
		e.gameObject.AddComponent<Transition>();
		Play.Run(0.02f);
		// The player stands 6 below the enemy, near enough to wake it but not to stop its patrol.
		Play.Player.position = new Vector3(12, -5, 0);
		Play.Run(0.3f);
		// At speed 2 the enemy moves at most 0.6 left in 0.3 s, so it lies between 10.5 and 11.9,
		// facing left with scale 1.
		Assert.InRange(e.transform.position.x, 10.5f, 11.9f);
		Assert.Equal(1, e.sprite.localScale.x);
		Play.Run(0.4f);
		float turned = e.transform.position.x;
		Play.Run(0.1f);
		Assert.True(e.transform.position.x > turned);
		// By 0.8 s it has turned and moves right, facing -1.
		Assert.Equal(-1, e.sprite.localScale.x);

		// With the player on top of it the enemy halts in place and plays attack.
		Play.Player.position = e.transform.position;
		Play.Run(0.1f);
		float x = e.transform.position.x;
		Play.Run(0.2f);
		Assert.Equal(x, e.transform.position.x);
		Assert.Equal("attack", e.sprite.GetComponent<Animator>().state);
	}

	[Theory]
	[InlineData("left_right_sin")]
	[InlineData("look")]
	[InlineData("left_or_right")]
	[InlineData("none")]
	public void OtherBehaviorsMoveByTheirRule(string behavior)
	{
		Play.Build(1);
		Enemy e = enemy();
		e.behavior = behavior;
		e.range = new Vector3(2, 0.5f, 0);
		e.anim1 = e.anim2 = e.anim3 = "swing";
		// left_or_right gets a zero range, so it is not held to a box and can end near the player.
		if (behavior == "left_or_right") e.range = Vector3.zero;
		e.gameObject.AddComponent<Transition>();
		Play.Run(0.02f);
		Play.Player.position = new Vector3(14, 0, 0);
		Play.Run(1);
		Vector3 p = e.transform.position;
		float t = Time.time;
		if (behavior == "left_right_sin")
		{
			// left_right_sin traces x = 12 + cos(2t) * 2 and y = 1 + sin(2t) * 0.5 from the range
			// (2, 0.5) and the total Time.time, facing 1 while sin(2t) is positive.
			Assert.Equal(12 + Mathf.Cos(2 * t) * 2, p.x, 3);
			Assert.Equal(1 + Mathf.Sin(2 * t) * 0.5f, p.y, 3);
			Assert.Equal(Mathf.Sin(2 * t) > 0 ? 1 : -1, e.sprite.localScale.x);
		}
		else if (behavior == "left_or_right") Assert.InRange(p.x, 13.9f, 14.05f);
		else Assert.Equal(new Vector3(12, 1, 0), p);
		// look stays in place but faces the player on its right with scale -1.
		if (behavior == "look") Assert.Equal(-1, e.sprite.localScale.x);
	}

	/// <summary>
	/// Keeps only active bullets, which leaves out the inactive bullet prefab from Scenes.Level.
	/// </summary>
	static GameObject[] bullets() { return Engine.objects.Where(o => o && o.activeSelf && o.tag == "Bullet").ToArray(); }

	[Fact]
	public void FollowEnemyShootsAtMostMaxShotsAfterWakeUp()
	{
		Play.Build(1);
		// Three seconds with the player at its start position give no bullet.
		Play.Run(3);
		Assert.Empty(bullets());

		// At (8, 3) the player is about 4.47 from the enemy.
		Play.Player.position = new Vector3(8, 3, 0);
		Play.Run(0.4f);
		Assert.Empty(bullets());
		// The first shot comes between 0.4 and 0.6 s after wake-up, which fits the shoot_rate of
		// 0.5.
		Play.Run(0.2f);
		Enemy e = enemy();
		GameObject b = Assert.Single(bullets());
		Assert.Same(e.transform, b.GetComponent<Bullet>().shooter);
		// The copy's speed x and scale x are negated so it flies left toward the player, at the
		// height of weaponSpawn.
		Assert.Equal(-8, b.GetComponent<Bullet>().speed.x);
		Assert.Equal(-1, b.transform.localScale.x);
		Assert.Equal(e.sprite.FindChild("weaponSpawn").position.y, b.transform.position.y);
		Play.Run(3);
		// Three more seconds add only one more bullet, the max_shots of 2 set in Scenes.
		Assert.Equal(2, bullets().Length);
	}

	[Fact]
	public void AttackTriggerFollowsTheCurrentAnimation()
	{
		Play.Build(1);
		Enemy e = enemy();
		// A child named "attack" under the sprite plays the attack trigger.
		GameObject trigger = new GameObject("attack");
		trigger.transform.SetParent(e.sprite);
		trigger.AddComponent<BoxCollider2D>();
		Play.Run(0.1f);
		// The trigger is switched off once the enemy starts, before it wakes.
		Assert.False(trigger.activeSelf);
		Play.Player.position = new Vector3(6, 0, 0);
		Play.Run(0.1f);
		e.enableAttackTrigger();
		Assert.True(trigger.activeSelf);
		e.desableAttackTriggers();
		Assert.False(trigger.activeSelf);
		e.enableAttackTrigger();
		Play.Run(1);
		Assert.Equal("walk", e.sprite.GetComponent<Animator>().state);
		// A second later the animation is back to walk and the trigger is off again.
		Assert.False(trigger.activeSelf);
	}
}
