/*
 * Runs the end-of-game screen: it counts finished games, compares the last score with the stored
 * high score, saves and shows the "new" label if beaten or the plain label otherwise, then returns
 * to scene 0 after 30 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEnd : MonoBehaviour {

	// Use this for initialization
	public Transform hi_scoreTextLabel;
	public Transform new_hi_scoreTextLabel;

	bool started;
	void Start () {

		started = false;
		
		// A missing key reads as 0, so the first end stores 1.
		int c = PlayerPrefs.GetInt("gameEndedTimes");
		PlayerPrefs.SetInt("gameEndedTimes", c+1);
		
		hi_scoreTextLabel.gameObject.SetActive(false);
		new_hi_scoreTextLabel.gameObject.SetActive(false);
		
		int score = PlayerPrefs.GetInt("score");
		int hi_score = PlayerPrefs.GetInt("hi_score");
		
		if(score > hi_score)
		{
			hi_score = score;
			PlayerPrefs.SetInt("hi_score", hi_score);
			new_hi_scoreTextLabel.gameObject.SetActive(true);
		}else
		{
			hi_scoreTextLabel.gameObject.SetActive(true);
		}
		
		// Both labels get the same value; only one of them is visible.
		setTextLabelValue(new_hi_scoreTextLabel, "NEW HI-SCORE : "+hi_score);
		setTextLabelValue(hi_scoreTextLabel, "HI-SCORE : "+hi_score);
		
		PlayerPrefs.Save();

		onStart();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void onStart()
	{
		// Only the first call schedules the return; later calls do nothing.
		if (!started) 
		{
			started = true;
			CancelInvoke ("LoadStartScene");
			Invoke("LoadStartScene", 30);
		}
	}

	void LoadStartScene()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene (0);
	}

	public void setTextLabelValue(Transform txt, string v)
	{
		if(txt == null) return;
		
		txt.GetComponent<Text>().text = v;
		if(txt.FindChild("front"))
			txt.FindChild("front").GetComponent<Text>().text = v;
	}
}
