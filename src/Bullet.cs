using UnityEngine;

public class Bullet : MonoBehaviour {

	public Transform shooter;
	public Vector3 speed;
	public int damage = 1;

	// Update is called once per frame
	void Update () {
		transform.position += speed * Time.deltaTime;
	}

	public void destroy()
	{
		Destroy(gameObject);
	}
}
