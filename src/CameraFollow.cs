/*
 * Each frame, moves the camera to the Player-tagged object's x and y, keeping its own z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	private Transform player;

	void Awake () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}

	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(player.position.x, player.position.y, transform.position.z);
	}
}
