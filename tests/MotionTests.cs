/*
 * Checks the motion scripts in scene 1 by stepping the engine through Play and comparing
 * positions, velocities and texture offsets with formulas in Time.time. The platform test
 * recomputes the cosine or sine swing and a finite-difference velocity. The Transition tests drive
 * one component through a two-point tween, a three-point list, stop and resume, init and a delayed
 * start, with callbacks recorded in a shared static list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MotionTests
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PlatformSwingsAroundItsStart(bool inverse)
	{
		Play.Build(1);
		MovingPlateform platform = Play.Get<MovingPlateform>("platform");
		platform.inverse = inverse;
		Play.Run(1);
		float t = Time.time;
		float x = inverse ? Mathf.Sin(t) : Mathf.Cos(t);
		Assert.Equal(5 + 2 * x, platform.transform.position.x, 4);
		Assert.Equal(inverse ? -1 : 1, platform.transform.position.y, 4);
		// The expected velocity is the change in position over the last 0.02 s frame divided by
		// that frame, 2*(x(t)-x(t-0.02))/0.02, so only two digits are compared.
		float step = (inverse ? Mathf.Sin(t) - Mathf.Sin(t - 0.02f) : Mathf.Cos(t) - Mathf.Cos(t - 0.02f)) * 2 / 0.02f;
		Assert.Equal(step, platform.velocity.x, 2);
	}

	[Fact]
	public void ScrollingTextureOffsetIsFractionOfTimeTimesSpeed()
	{
		Play.Build(1);
		Play.Run(12);
		Vector2 offset = Play.Get<Renderer>("background").material.GetTextureOffset("_MainTex");
		// After 12 s Time.time*0.1 is about 1.2, and the offset is asserted with the whole 1 taken
		// away.
		Assert.Equal(Time.time * 0.1f - 1, offset.x, 4);
	}

	static List<string> calls = new List<string>();

	[Fact]
	public void TransitionRunsPairThenListWithOneCallback()
	{
		Play.Build(1);
		Transition tr = new GameObject("tween").AddComponent<Transition>();
		tr.updateSelfTransform = true;
		Play.Run(0.02f);
		// The list is static, so entries from any earlier run are dropped first.
		calls.Clear();
		tr.play(new Vector3(0, 0, 0), new Vector3(4, 0, 0), 2, calls.Add, "done");
		// Because updateSelfTransform is set, v_out is also expected on the transform's position.
		Play.Run(0.25f);
		Assert.Equal(2, tr.v_out.x, 0);
		Assert.Equal(tr.v_out, tr.transform.position);
		Play.Run(0.5f);
		Assert.Equal(new Vector3(4, 0, 0), tr.v_out);
		Assert.Equal(new[] { "done" }, calls);

		// Along the list, the tween is asserted near (1,1,0) before the stop, unchanged while
		// stopped, and at (1,2,0) after a second play, which fires the stored "done" callback a
		// second time.
		tr.v_list.AddRange(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 2, 0) });
		tr.play();
		Play.Run(0.25f);
		Assert.Equal(0.5f, tr.v_out.x, 1);
		Play.Run(0.5f);
		Vector3 stopped = tr.v_out;
		Assert.True(Vector3.Distance(new Vector3(1, 1, 0), stopped) < 0.1f);
		tr.stop();
		Play.Run(1);
		Assert.Equal(stopped, tr.v_out);
		tr.play();
		Play.Run(1.5f);
		Assert.Equal(new Vector3(1, 2, 0), tr.v_out);
		Assert.Equal(new[] { "done", "done" }, calls);

		// init puts v_out at the given point and leaves the tween not playing.
		tr.init(new Vector3(7, 7, 0));
		Assert.Equal(new Vector3(7, 7, 0), tr.v_out);
		Assert.False(tr.playing);
	}

	[Fact]
	public void TransitionPlaysInStartAfterDelay()
	{
		Play.Build(1);
		Transition tr = new GameObject("tween").AddComponent<Transition>();
		tr.v2 = new Vector3(1, 0, 0);
		tr.speed = 1;
		tr.playInStat = true;
		tr.playInStartDelay = 0.5f;
		// A 0.5 s start delay means the tween is still idle at 0.4 s and running by 0.6 s.
		Play.Run(0.4f);
		Assert.False(tr.playing);
		Play.Run(0.2f);
		Assert.True(tr.playing);
	}
}
