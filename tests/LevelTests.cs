/*
 * Checks the flow between scenes: New Game from the title into the level, the level end with its
 * time bonus, panel and next scene, death and replay from the score the level started with, ad
 * counts on iPhone replays, the game end hi-score and return to the title, and the camera follow.
 * Results are read through PlayerPrefs keys, the active scene index and Advertisement.shown.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LevelTests
{
	// New Game from the title, with the score the level starts from.
	static void newGame(int score)
	{
		Play.Build(0);
		Play.Run(0.1f);
		Play.Get<GameStart>("GameStart").onNewGame();
		// Waits up to 100 frames, 2 s, for scene 1, then sets the score the level starts from.
		for (int i = 0; i < 100 && Play.Scene != 1; i++) Engine.Step(0.02f);
		PlayerPrefs.SetInt("score", score);
		Play.Run(0.1f);
	}

	[Fact]
	public void LevelEndAddsBonusesShowsPanelThenLoadsNextScene()
	{
		newGame(0);
		PlayerPrefs.SetInt("numLoses", 2);
		// Reaching levelEnd at x 30 turns off the camera follow and the player's input within 0.1
		// s.
		Play.Player.position = new Vector3(30, 0, 0);
		Play.Run(0.1f);
		Assert.False(GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollow>().enabled);
		Assert.False(Play.Player.GetComponent<PlayerControl>().receiveInput);
		Play.Player.position = new Vector3(0, 0, 0);
		Play.Run(0.2f);
		Play.Player.position = new Vector3(30, 0, 0);
		Play.Run(3.6f);
		// Counting from the first touch, the score is unchanged at 3.9 s and holds the bonuses at
		// 4.1 s.
		Assert.Equal(0, Play.Pref("score"));
		Play.Run(0.2f);
		// Taking 10 off leaves the time bonus, which must be 230 to 245 and match its label.
		int bonus = Play.Pref("score") - 10;
		Assert.InRange(bonus, 230, 245);
		Assert.True(Play.Manager.levelCompletePanel.gameObject.activeSelf);
		Assert.Equal("TIME BONUS : " + bonus, Play.Text(Play.Manager.time_bonus_scoreTextLabel));
		Play.Run(4.9f);
		// Scene 2 loads between 9.0 and 9.2 s after the first touch; then current_scene is 2,
		// numLoses drops from 2 to 0 and one ad has been shown.
		Assert.Equal(1, Play.Scene);
		Play.Run(0.2f);
		Assert.Equal(2, Play.Scene);
		Assert.Equal(2, Play.Pref("current_scene"));
		Assert.Equal(0, Play.Pref("numLoses"));
		Assert.Equal(1, Advertisement.shown);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DeathReplaysTheLevelFromItsStartScore(bool byDamage)
	{
		newGame(40);
		// These 5 points are gained inside the level, so the replay must drop them and return to
		// 40.
		Play.Manager.addScore(5, false, Vector3.zero);
		Transform player = Play.Player;
		AudioSource music = GameObject.Find("music").GetComponent<AudioSource>();
		if (byDamage)
		{
			// Two shots in one frame: the player dies twice, and replays once.
			player.GetComponent<Hit>().life = 1;
			Play.Shoot(player, GameObject.Find("enemy").transform);
			Play.Shoot(player, GameObject.Find("enemy").transform);
		}
		else player.position = new Vector3(20, -5, 0);
		Play.Run(0.1f);
		Assert.True(player.GetComponent<PlayerControl>().isDead());
		Assert.False(player.GetComponent<PlayerControl>().receiveInput);
		Assert.False(music.isPlaying);
		// The Remover's collider is on after a death by damage but off after a fall into it.
		Assert.Equal(byDamage, GameObject.Find("Remover").GetComponent<BoxCollider2D>().enabled);
		Play.Run(3.8f);
		Assert.Same(player, Play.Player);
		Play.Run(0.2f);
		Assert.True(music.isPlaying);
		// The replay comes between 3.9 and 4.1 s after the death, with a new player object and the
		// music playing again.
		Assert.NotSame(player, Play.Player);
		Assert.Equal(1, Play.Scene);
		Assert.Equal(40, Play.Pref("score"));
		Assert.Equal(1, Advertisement.shown);
	}

	[Fact]
	public void OnIPhoneEveryFourthReplayShowsAnAd()
	{
		newGame(0);
		Application.platform = RuntimePlatform.IPhonePlayer;
		for (int replay = 1; replay <= 4; replay++)
		{
			Play.Player.position = new Vector3(20, -5, 0);
			Play.Run(4.2f);
			// numLoses counts 1, 2, 3 and wraps to 0 on the fourth replay, which is also when
			// shown reaches 1: 4 % 4 = 0, 4 / 4 = 1.
			Assert.Equal(replay % 4, Play.Pref("numLoses"));
			Assert.Equal(replay / 4, Advertisement.shown);
		}
	}

	[Theory]
	[InlineData(1500, "NEW HI-SCORE : 1500")]
	[InlineData(1000, "HI-SCORE : 1000")]
	public void GameEndRecordsHiScoreAndReturnsToTitle(int score, string shown)
	{
		Play.Build(2);
		PlayerPrefs.SetInt("score", score);
		PlayerPrefs.SetInt("hi_score", 1000);
		Play.Run(0.1f);
		GameEnd end = Play.Get<GameEnd>("GameEnd");
		// 1500 beats the stored 1000 and shows the new hi-score label; 1000 only ties it, shows
		// the plain label and keeps 1000.
		Transform label = score > 1000 ? end.new_hi_scoreTextLabel : end.hi_scoreTextLabel;
		Assert.True(label.gameObject.activeSelf);
		Assert.Equal(shown, Play.Text(label));
		Assert.Equal(score, Play.Pref("hi_score"));
		Assert.Equal(1, Play.Pref("gameEndedTimes"));
		Play.Run(29.8f);
		Assert.Equal(2, Play.Scene);
		Play.Run(0.2f);
		// The game end returns to the title between 29.9 and 30.1 s after it loads.
		Assert.Equal(0, Play.Scene);
	}

	[Fact]
	public void CameraKeepsToPlayerUntilDisabled()
	{
		Play.Build(1);
		Play.Run(0.1f);
		Transform cam = Camera.main.transform;
		Play.Player.position = new Vector3(3, 2, 0);
		Play.Run(0.02f);
		Assert.Equal(new Vector3(3, 2, -10), cam.position);
		cam.GetComponent<CameraFollow>().enabled = false;
		Play.Player.position = new Vector3(5, 2, 0);
		Play.Run(0.02f);
		// Once CameraFollow is disabled the camera stays at x 3.
		Assert.Equal(3, cam.position.x);
	}
}
