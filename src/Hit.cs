/*
 * Gives an object hit points that drop on trigger contact: bullets subtract their damage, and an
 * Enemy or Obstacle touching the Player subtracts 1. Each hit tints the sprite for 0.1 seconds. At
 * zero or below, `destroy` spawns an explosion, optionally removes the object, sends `onDeath`,
 * and awards `score_when_dead` with a popup.
 */
using UnityEngine;

public class Hit : MonoBehaviour {

	private Color hit_color = new Color(0.9f, 0.5f, 0.5f, 0.75f);
	private Color normal_color = new Color(1, 1, 1);
	
	public Transform sprite;
	public GameObject explosionPrefab;
	public int score_when_dead = 2;
	public float life = 3;
	public bool destroy_in_death = true;
	public bool receive_hit = true;

	void Start () {
		resetColor ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!receive_hit)
						return;

		

		// Enemies ignore bullets from enemies or with no shooter, so only the player's bullets
		// harm them.
		if (other.tag == "Bullet" && gameObject.tag == "Enemy") 
		{
			if(other.GetComponent<Bullet>().shooter != null && other.GetComponent<Bullet>().shooter.tag == "Enemy" || 
			   other.GetComponent<Bullet>().shooter == null)
			{
				return;	
			}
		}

		// A bullet never damages its own shooter.
		if ((other.tag == "Bullet" && this.gameObject.transform != other.GetComponent<Bullet> ().shooter) || 
		    	(gameObject.tag == "Player" && other.gameObject.tag == "Enemy") ||
			(gameObject.tag == "Player" && other.gameObject.tag == "Obstacle")	) 
		{
			sprite.GetComponent<SpriteRenderer>().color = hit_color;
			CancelInvoke("resetColor");
			Invoke("resetColor", 0.1f);

			if(other.GetComponent<Bullet>())
			{
				other.GetComponent<Bullet>().destroy();
				life -= other.GetComponent<Bullet>().damage;
			}else{
				life-= 1;
			}

			// Otherwise `onHit` goes to this object's components, and is ignored if none handles
			// it.
			if (life <= 0) destroy();
			else SendMessage("onHit", SendMessageOptions.DontRequireReceiver);
		}
	}


	void resetColor()
	{
		sprite.GetComponent<SpriteRenderer>().color = normal_color;
	}

	public void destroy()
	{
		if(explosionPrefab)
		{
			GameObject go = (GameObject)Instantiate (explosionPrefab, transform.position, transform.rotation);
			go.SetActive(true);
		}

		// `Destroy` is deferred to the end of the frame, so the message and score below still run.
		if (destroy_in_death)
						Destroy (gameObject);
		SendMessage ("onDeath", SendMessageOptions.DontRequireReceiver);
		GameObject.Find("GameManager").GetComponent<GameManager>().addScore(score_when_dead, true, gameObject.transform.position);
					
	}
}
