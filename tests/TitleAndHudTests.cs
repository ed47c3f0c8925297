/*
 * Tests the title scene 0 and the level HUD of scene 1 through PlayerPrefs, the active scene and
 * UI state. The first two tests cover the new-game and continue flows. The last test reads the
 * four panel flags through panels and checks pausing, the restoring of timeScale and playback by
 * sound index.
 */
using UnityEngine;
using Xunit;

public class TitleAndHudTests
{
	[Fact]
	public void NewGameSeedsHiScoreAndLoadsLevelOneOnce()
	{
		Play.Build(0);
		PlayerPrefs.SetInt("numLoses", 3);
		PlayerPrefs.SetInt("score", 50);
		PlayerPrefs.SetInt("current_scene", 2);
		// The title scene is expected to rewrite these prefs within these five frames, setting
		// hi_score to 1000 and numLoses to 0.
		Play.Run(0.1f);
		Assert.Equal(1000, Play.Pref("hi_score"));
		Assert.Equal(0, Play.Pref("numLoses"));

		GameStart start = Play.Get<GameStart>("GameStart");
		start.onNewGame();
		Assert.True(start.GetComponents<AudioSource>()[1].isPlaying);
		Assert.Equal(0, Play.Pref("score"));
		Assert.Equal(0, Play.Pref("current_scene"));
		Play.Run(1.4f);
		// A second call at 1.4 s leaves scene 0 active, and level 1 loads only 0.2 s later, about
		// 1.6 s after the first call.
		start.onNewGame();
		Assert.Equal(0, Play.Scene);
		Play.Run(0.2f);
		Assert.Equal(1, Play.Scene);
		Assert.True(GameObject.Find("music").GetComponent<AudioSource>().isPlaying);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	public void ContinueFromTitleOrLastSceneStartsLevelOne(int stored)
	{
		Play.Build(0);
		PlayerPrefs.SetInt("hi_score", 5000);
		PlayerPrefs.SetInt("current_scene", stored);
		Play.Run(0.1f);
		Play.Get<GameStart>("GameStart").onContinue();
		Play.Run(1.6f);
		Assert.Equal(1, Play.Scene);
		Assert.Equal(5000, Play.Pref("hi_score"));
	}

	static bool[] panels(GameManager m)
	{
		// The order is gameplay, pause, level complete, new weapon; the asserts compare arrays in
		// this order.
		return new[] { m.gameplayPanel.gameObject.activeSelf, m.pausePanel.gameObject.activeSelf, m.levelCompletePanel.gameObject.activeSelf, m.newWeaponPanel.gameObject.activeSelf };
	}

	[Fact]
	public void LevelStartsOnGameplayPanelAndPauseToggles()
	{
		Play.Build(1);
		PlayerPrefs.SetInt("score", 7);
		PlayerPrefs.SetInt("hi_score", 1200);
		// timeScale is zeroed before a frame so that the asserted reset to 1 has to come from the
		// level's own scripts.
		Time.timeScale = 0;
		Engine.Step(0.02f);
		GameManager m = Play.Manager;
		Assert.Equal(new[] { true, false, false, false }, panels(m));
		Assert.Equal("SCORE:7", Play.Text(m.scoreTextLabel));
		Assert.Equal("1200", Play.Text(m.hi_scoreTextLabel));
		Assert.False(m.scoreAddTextLabel.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);

		m.onPause();
		Assert.Equal(new[] { false, true, false, false }, panels(m));
		Assert.Equal(0, Time.timeScale);
		m.onPause();
		Assert.Equal(new[] { true, false, false, false }, panels(m));
		Assert.Equal(1, Time.timeScale);
		m.showPanel("newWeapon");
		// timeScale is zeroed by hand so that onHideNewWeapon's reset to 1 can be observed.
		Time.timeScale = 0;
		m.onHideNewWeapon();
		Assert.Equal(new[] { true, false, false, false }, panels(m));
		Assert.Equal(1, Time.timeScale);

		AudioSource[] sounds = m.GetComponents<AudioSource>();
		m.playSound(0);
		m.playSound(2);
		m.stopSound(2);
		Assert.True(sounds[0].isPlaying);
		Assert.False(sounds[2].isPlaying);
		m.playSound(1);
		m.stopSounds();
		Assert.DoesNotContain(sounds, s => s.isPlaying);
	}
}
