/*
 * Moves a value between points over time: each frame t advances by deltaTime times speed, and
 * v_out is lerped between v1 and v2, optionally copied to the transform position. With two or more
 * points in v_list, play walks consecutive pairs and resets t per segment; otherwise it uses the
 * pair given to play. The callback fires once when the last segment finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Transition : MonoBehaviour {

	// ------------------------------------------
	// VARIABLES
	// inspector
	public Vector3 v1;
	public Vector3 v2;
	public Vector3 v_out;
	public List<Vector3> v_list = new List<Vector3>();
	public float speed;
	public Action<string> callback;
	public string callback_arg = string.Empty;
	public float t;
	public bool playing;
	public int current_v;
	public bool playInStat;
	public bool updateSelfTransform;
	public float playInStartDelay;

	// Use this for initialization
	void Start () 
	{
	    
		if(playInStat)
		{
			CancelInvoke("play");
			Invoke("play", playInStartDelay);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(playing)
		{
			// At speed 2 a segment takes half a second.
			t += Time.deltaTime * speed;

			// end
			if(t >= 1)
			{
				// One pair, set to end point
				if( v_list.Count < 2)
				{
					t = 1;
					playing = false;
					if(callback != null) callback(callback_arg);
				}
				// Check whether the last pair is reached
				else
				{
					// With 4 points the last pair starts at index 2, so current_v reaching Count -
					// 2 ends playback.
					if(current_v >= v_list.Count - 2)
					{
						t = 1;
						playing = false;
						if(callback != null) callback(callback_arg);
					}
					else 
					{
						// increase
						current_v ++;
						// Overshoot past 1 is dropped, so the next segment starts exactly at its
						// first point.
						t = 0;
						v1 = v_list[current_v];
						v2 = v_list[current_v + 1];
						
					}
				}

			}
			// update 
			v_out = Vector3.Lerp(v1, v2, t);

			// update self
			if(updateSelfTransform)
			{
				transform.position = v_out;
			}
		}
	
	}



	// --------------------------------
	// play
	public void play(Vector3 _v1, Vector3 _v2, float _speed, Action<string> _callback = null, string _callback_arg = "")
	{
		v1 = _v1;
		v2 = _v2;
		speed = _speed;
		callback = _callback;
		callback_arg = _callback_arg;
		play();
	}


	public void play()
	{
		t = 0;
		playing = true;

		current_v = 0;
		if( v_list.Count >= 2)
		{
			v1 = v_list[current_v];
			v2 = v_list[current_v + 1];

		}


	}


	// --------------------------------
	// init
	public void init(Vector3 p)
	{
		v1 = p;
		v2 = p;
		v_out = p;
		t = 0;
		speed = 0;
		playing = false;
		current_v = 0;
		v_list.Clear();
	}
	
	// --------------------------------
	// stop 
	public void stop()
	{
		playing = false;
	}
}
