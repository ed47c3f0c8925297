using UnityEngine;

public class PlayerControl : MonoBehaviour {

	public bool receiveInput = true;
	private bool dead = false;

	public bool isDead()
	{
		return dead;
	}

	public void onDesableInput()
	{
		receiveInput = false;
	}

	public void onDeath()
	{
		// Death in the kill zone and death by damage both end here, once.
		if (dead) return;

		dead = true;
		receiveInput = false;

		if (GameObject.Find("music"))
			GameObject.Find("music").GetComponent<AudioSource>().Pause();

		GameObject.Find("Remover").GetComponent<Remover>().StartCoroutine("ReloadGame");
	}
}
