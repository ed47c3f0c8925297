/*
 * Moves a platform around its start position on a cosine path, or a sine path if `inverse` is set,
 * with each axis using its own frequency (`speed`) and amplitude (`range`). It exposes `velocity`
 * in units per second.
 */
using UnityEngine;

public class MovingPlateform : MonoBehaviour {

	[HideInInspector]
	public Vector2 velocity;

	public Vector2 speed = new Vector2 (1, 0);
	public Vector2 range = new Vector2 (2, 2);
	public bool inverse = false;

	private Vector3 original_pos;
	private Vector3 last_pos;
	// Use this for initialization
	void Start () {
		original_pos = this.transform.position;
		last_pos = original_pos;
		velocity = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = original_pos;

		if (!inverse) {
			// Example: `speed.x` 1 and `range.x` 2 swing x between start-2 and start+2 every 2π
			// seconds.
			pos.x += Mathf.Cos (speed.x * Time.time) * range.x;
			pos.y += Mathf.Cos (speed.y * Time.time) * range.y;
		} else {
			pos.x += Mathf.Sin (speed.x * Time.time) * range.x;
			pos.y += Mathf.Sin (speed.y * Time.time) * range.y;
		}

		transform.position = pos;

		// Unlike `Enemy.velocity`, this value is divided by `deltaTime`, giving units per second.
		velocity.x = (pos.x - last_pos.x) / Time.deltaTime;
		velocity.y = (pos.y - last_pos.y) / Time.deltaTime;

		last_pos = pos;
	}

	
}
