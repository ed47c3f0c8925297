/*
 * Runs the title screen: it keeps the music object across scene loads, resets the loss counter and
 * seeds `hi_score` when none is stored. New Game clears the score and saved scene; Continue keeps
 * them. Either button loads the saved scene after 1.5 seconds, and `started` lets only the first
 * press count.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {

    public int hi_score = 1000;
    public Transform music;

    bool started;
    AudioSource[] sounds;   //0 = StartUp; 1 = Btn up

    // Use this for initialization
    void Start () {

        DontDestroyOnLoad (music);

        sounds = GetComponents<AudioSource>();

        started = false;
        int hi = PlayerPrefs.GetInt("hi_score");


        PlayerPrefs.SetInt("numLoses", 0);
        PlayerPrefs.Save();

        // A stored 0 counts as no high score and is replaced by the `hi_score` field.
        if (hi == 0)
        {
            hi = hi_score;
            PlayerPrefs.SetInt("hi_score", hi);
            PlayerPrefs.Save();
        }

    }
	
	// Update is called once per frame
	void Update () 
	{

	}

    public void onNewGame()
    {
        if (!started)
        {
            started = true;

            sounds[1].Play();
            PlayerPrefs.SetInt("score", 0);
            PlayerPrefs.SetInt("current_scene", 0);
            
            PlayerPrefs.Save();
            CancelInvoke("LoadCurrentScene");
            Invoke("LoadCurrentScene", 1.5f);
        }
    }

    public void onContinue()
    {
        if (!started)
        {
            started = true;

            sounds[1].Play();
            
            CancelInvoke("LoadCurrentScene");
            Invoke("LoadCurrentScene", 1.5f);
        }
    }

    void LoadCurrentScene()
    {
        int level = PlayerPrefs.GetInt("current_scene");

        // Saved index 0 maps to 1, so a game never loads scene 0, which is the one `GameEnd`
        // returns to.
        if (level == 0)
        {
            level = 1;
        }


        // The last build index also maps to 1; for example, with 6 scenes a saved 5 loads 1.
        if (level == UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings -1)
        { //loadFailed
            level = 1;
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene(level);
    }
}
