/*
 * Runs a level's UI and score. `showPanel` keeps one panel visible, pause works through
 * `Time.timeScale`, and the score lives in PlayerPrefs "score" so it carries across scenes. The
 * "+N" popup moves in world space via a `Transition` and is projected to screen each frame.
 * Finishing a level adds a time bonus plus the level score and loads the next build index after 5
 * seconds, while a replay restores the score from level start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public Transform gameplayPanel;
    public Transform pausePanel;
    public Transform levelCompletePanel;
    public Transform newWeaponPanel;

    public Transform scoreTextLabel;
    public Transform scoreAddTextLabel;
    public Transform hi_scoreTextLabel;
    public Transform bonus_scoreTextLabel;
    public Transform time_bonus_scoreTextLabel;

    private AdsManager ads;

    private bool paused;
	public Transform player;
    private float time;
    int iniScore;


    /// <summary>
    /// Ordered as the `AudioSource` components on this object.
    /// </summary>
    AudioSource[] sounds;           //0 = ScoreUp;
    
    private void Awake() {        

        sounds = GetComponents<AudioSource>();
        ads = GetComponent<AdsManager>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Use this for initialization
    void Start () {

        restart();
        onStartGame();
    }

    public void restart()
    {
        paused = false;
        // An empty name matches no panel, so all four are hidden.
        showPanel("");
        scoreAddTextLabel.gameObject.SetActive(false);
        scoreAddTextLabel.GetComponent<Transition>().init(scoreAddTextLabel.transform.position);
        Time.timeScale = 1;

        // This snapshot lets `onReplyLevel` discard points earned in a failed attempt.
        iniScore = PlayerPrefs.GetInt("score");
    }

    // Update is called once per frame
    void Update () {
        // `v_out` is in world coordinates; converting it each frame keeps the popup over its
        // gameplay position, and the popup is hidden once the transition ends.
        if (scoreAddTextLabel.GetComponent<Transition>().playing)
        {
            Vector3 pos = scoreAddTextLabel.GetComponent<Transition>().v_out;
            Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
            scoreAddTextLabel.transform.position = screenPos;
        }else
        {
            scoreAddTextLabel.gameObject.SetActive(false);
        }
    }

    public void showPanel(string panel)
    {
        pausePanel.gameObject.SetActive(panel == "pause");
        gameplayPanel.gameObject.SetActive(panel == "gameplay");
        levelCompletePanel.gameObject.SetActive(panel == "levelComplete");
        newWeaponPanel.gameObject.SetActive(panel == "newWeapon");
    }

    public void onPause()
    {
        paused = !paused;
        // A timeScale of 0 also freezes `deltaTime`-based motion and `Invoke` timers.
        Time.timeScale = (paused) ? 0 : 1;
        showPanel(paused ? "pause" : "gameplay");
    }

    public void onHideNewWeapon()
    {
        paused = false;
        Time.timeScale = 1;
        showPanel("gameplay");
    }

    public void onStartGame()
    {
        showPanel("gameplay");
        // Adding 0 just refreshes the labels with the stored score.
        addScore(0, false, Vector3.zero);
        time = 0;
        CancelInvoke("onShowNewWeapon");
    }

    public void onNextLevel()
    {
        // Storing the next index lets Continue resume at the following level.
        PlayerPrefs.SetInt("current_scene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + 1);
        PlayerPrefs.SetInt("numLoses", 0);
        PlayerPrefs.Save();

        onShowAds();

        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void onReplyLevel()
    {
        int c = PlayerPrefs.GetInt("numLoses");
        c++;

        bool show = false;

        // lossesBeforeAd is the loss count that triggers an ad. It is 4 on iPhone, so an ad plays
        // every 4th replay. It is 0 elsewhere, so an ad plays on every replay. The count resets
        // after each ad.
        int lossesBeforeAd = 0;
        if (Application.platform == RuntimePlatform.Android) lossesBeforeAd = 0;
        else if (Application.platform == RuntimePlatform.IPhonePlayer) lossesBeforeAd = 4;

        if (c >= lossesBeforeAd)
        {
            show = true;
            c = 0;
        }

        PlayerPrefs.SetInt("numLoses", c);
        // Puts back the score from level start.
        PlayerPrefs.SetInt("score", iniScore);
        PlayerPrefs.Save();

        if (show) onShowAds();

        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    public void onLevelFinished(int score)
    {
        Debug.Log("time : "+Time.timeSinceLevelLoad);

        // Truncated: 40 seconds gives 25, and over 1000 seconds gives 0. The time includes
        // `LevelEnd`'s 4-second wait.
        int timeBonus = (int)(1000 / Time.timeSinceLevelLoad);
        setTextLabelValue(time_bonus_scoreTextLabel, "TIME BONUS : "+timeBonus);
        // Each `addScore` overwrites the BONUS label with its own amount, so after both calls it
        // shows the level score.
        addScore(timeBonus, false, Vector3.zero);

        addScore(score, false, Vector3.zero);
        showPanel("levelComplete");
        CancelInvoke("onNextLevel");
        Invoke("onNextLevel", 5);
    }

    private void onShowAds()
    {
        ads.ShowRewardedAd();
    }

    public void addScore(int s, bool showAddText, Vector3 pos)
    {
        // `hi_score` is only displayed here; `GameEnd` is what raises it.
        int c = PlayerPrefs.GetInt("score");
        int hi = PlayerPrefs.GetInt("hi_score");

        c += s;
        PlayerPrefs.SetInt("score", c);

        setTextLabelValue(scoreTextLabel, "SCORE:" + c);
        setTextLabelValue(scoreAddTextLabel, "+" + s);
        setTextLabelValue(bonus_scoreTextLabel, "BONUS:" + s);
        setTextLabelValue(hi_scoreTextLabel, "" + hi);

        // The popup flies from `pos` toward `pos + (-2, 3, 0)`, and only for a nonzero, requested
        // amount.
        if (showAddText && scoreAddTextLabel && s != 0)
        {
            sounds[0].Play();

            scoreAddTextLabel.gameObject.SetActive(true);

            scoreAddTextLabel.GetComponent<Transition>().v1 = pos;
            scoreAddTextLabel.GetComponent<Transition>().v2 = pos + new Vector3(-2, 3, 0);
            scoreAddTextLabel.GetComponent<Transition>().speed = 1;
            scoreAddTextLabel.GetComponent<Transition>().play();
        }

        
    }

    public void setTextLabelValue(Transform txt, string v)
    {
        if (txt == null) return;

        txt.GetComponent<Text>().text = v;
        // A child named "front", if present, gets the same text.
        if (txt.FindChild("front"))
            txt.FindChild("front").GetComponent<Text>().text = v;
    }

    public void stopSounds()
    {
        // Stops the first three sources.
        for(int i = 0; i < 3; i++) sounds[i].Stop();
    }

    public void stopSound(int id)
    {
        sounds[id].Stop();
    }

    public void playSound(int id)
    {
        sounds[id].Play();
    }
}
