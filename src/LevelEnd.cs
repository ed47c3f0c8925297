/*
 * Ends a level when a Player still accepting input enters this trigger: it stops camera follow,
 * disables input, and after 4 seconds reports `score` to `GameManager`.
 */
using UnityEngine;
using System.Collections;

public class LevelEnd : MonoBehaviour {

    public GameObject splash;
	private GameManager manager;
	public int score = 10;
	
	// Use this for initialization
	void Awake () {
        manager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && col.GetComponent<PlayerControl>().receiveInput)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollow>().enabled = false;
            col.GetComponent<PlayerControl>().onDesableInput();

            StartCoroutine("NextLevel");
        }
    }

    IEnumerator NextLevel()
    {
        // Scaled time, so pausing delays the report.
        yield return new WaitForSeconds(4);
		manager.onLevelFinished(score);        
    }
    	
}
