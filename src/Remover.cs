/*
 * Kills a player that enters this trigger and disables its own box collider so the hit fires once;
 * a coroutine can then resume the music object and have the GameManager replay the level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Remover : MonoBehaviour {

	public GameObject splash;

	GameManager manager;
	AudioSource sound;


	void Awake () 
	{
		sound = GetComponent<AudioSource>();
		// Throws at startup if the scene has no object named GameManager.
		manager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	void OnTriggerEnter2D(Collider2D col) 
	{
		if (col.gameObject.tag == "Player") 
		{
			col.gameObject.GetComponent<PlayerControl>().onDeath();
			GetComponent<BoxCollider2D>().enabled = false;
			
		}
	}
	IEnumerator ReloadGame()
	{
		yield return new WaitForSeconds(4f);

		if(GameObject.Find("music"))
		{
		    GameObject.Find("music").GetComponent<AudioSource>().UnPause();
		}

		manager.onReplyLevel();
		
	}
}
