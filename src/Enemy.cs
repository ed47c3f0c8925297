/*
 * Moves an enemy each frame in the mode named by `behavior`, but only once it has been activated.
 * Activation happens when the player comes within `activeDistance`, or, if
 * `active_after_x`/`active_after_y` are nonzero, when the player passes that offset from the
 * enemy. "follow" chases the player inside a box around `startPos` and schedules `createWeapon`
 * through `Invoke`. "left_right" hands the sweep to a `Transition`, whose end callback
 * `onTransEnd` flips `facing` for the next leg. Animation changes go through `switchAnim`, which
 * hides attack-trigger children on every change, while animation events call
 * `enableAttackTrigger`.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public Transform player;
	public Transform sprite;
	public GameObject weaponsPrefab;
	/// <summary>
	/// Picks the `Update` branch: "follow", "left_right", "left_right_sin", "look" or
	/// "left_or_right". With any other value an activated enemy only updates `velocity`.
	/// </summary>
	public string behavior = "follow";
	public Vector3 speed = new Vector3(2, 2, 0);
	public Vector3 target_offset = new Vector3(0, 0, 0);
	/// <summary>
	/// In "follow" these are the half-extents of the box around `startPos` the enemy may move in;
	/// in the oscillating modes `range.x` is the sweep half-width and `range.y` the sine amplitude.
	/// </summary>
	public Vector3 range = new Vector3(2, 0, 0);
	/// <summary>
	/// In "follow", x bounds the distance to the target and y bounds the vertical gap, both
	/// strictly. In "left_right", `range_min.x` is the distance at which the enemy stops to attack.
	/// </summary>
	public Vector3 range_min = new Vector3(1, 0, 0);
	public Vector3 range_max = new Vector3(1000, 1000, 0);
	public float shoot_dist = 2;
	public float shoot_rate = 2;
    public int max_shots = 3;
    public bool flip_y = false;
    /// <summary>
    /// -2 leaves the sine offset signed, 1 forces it upward via its absolute value, and -1 forces
    /// it downward; any other value acts like -2.
    /// </summary>
    public float sin_sign = -2;
    public bool flip_sin = false;
    public string anim1 = ""; //walking
    public string anim2 = ""; //attack
    public string anim3 = ""; //jump
    /// <summary>
    /// Nonzero means activation waits until the player is more than this far to the right; only
    /// when both offsets are zero does `activeDistance` apply.
    /// </summary>
    public float active_after_x = 0;
    public float active_after_y = 0;
    private bool activated = false;
    public float activeDistance = 25;

    private string facing = "left";
	/// <summary>
	/// The sprite's authored x scale; facing right uses `-sx`, so the art is drawn facing left.
	/// </summary>
	private float sx = 1;
	private int shots = 0;
	private Vector3 startPos;
	private Transition transition;
	private Vector3 lastPos;
	/// <summary>
	/// Displacement over the last frame, not divided by `deltaTime`; only its sign is read.
	/// </summary>
	private Vector3 velocity;

	private Animator anim;
	private string current_anim = "";
    // Use this for initialization
    private void Awake()
    {
        anim = sprite.GetComponent<Animator>();

        // Needs an object tagged Player; if `FindGameObjectWithTag` returns null, reading
        // `.transform` throws.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        sx = sprite.transform.localScale.x;
        facing = "left";
        startPos = transform.position;
        lastPos = transform.position;
        velocity = Vector3.zero;
        transition = GetComponent<Transition>();
        desableAttackTriggers();

        // `transition` is optional here, but the "left_right" and "left_or_right" branches
        // dereference it every frame.
        if (transition) transition.init(startPos);

        cancelInvokes();
    }
    void Start () {
        activated = false;
        // The enemy stays hidden and non-colliding until `activate()` runs.
        sprite.gameObject.SetActive(false);
        if (GetComponent<CircleCollider2D>()) GetComponent<CircleCollider2D>().enabled = false;
        if (GetComponent<BoxCollider2D>()) GetComponent<BoxCollider2D>().enabled = false;

        startPos = transform.position;
    }

    private void activate()
    {
        // Repeat calls do nothing until `onDeath` clears the flag.
        if (activated) return;

        activated = true;
        if (!sprite.gameObject.activeInHierarchy) sprite.gameObject.SetActive(true);
        if (GetComponent<CircleCollider2D>()) GetComponent<CircleCollider2D>().enabled = true;
        if (GetComponent<BoxCollider2D>()) GetComponent<BoxCollider2D>().enabled = true;
    }
	// Update is called once per frame
	void Update () {

        float distToPlayer = Vector3.Distance(player.transform.position, transform.position);

        // Example: with `activeDistance` 25, a player 24 units away activates the enemy.
        if (distToPlayer < activeDistance && active_after_x == 0 && active_after_y == 0) activate();

        // Example: with `active_after_x` 5 and the enemy at x=10, activation comes once the
        // player's x exceeds 15.
        if (player.transform.position.x > transform.position.x+active_after_x && active_after_x != 0) activate();
        if (player.transform.position.y > transform.position.y+active_after_y && active_after_y != 0) activate();

        if (!activated) return;

        if (behavior == "follow")
		{
			//go to player position
			float dist = Vector3.Distance(player.transform.position+target_offset, transform.position);
			// The direction is normalized and then scaled per axis, so `speed` caps each axis and
			// a diagonal approach moves slower on each axis than its cap.
			Vector3 dir = player.transform.position + target_offset - transform.position;
			dir.Normalize();
			dir.x *= speed.x;
			dir.y *= speed.y;
			dir.z *= speed.z;

			float height = Mathf.Abs(player.transform.position.y - transform.position.y);

			// These are (min, max) pairs. With `range.y` 0 the vertical pair collapses to
			// `startPos.y`, so the enemy only moves sideways.
			Vector2 rangeH = new Vector2(startPos.x - range.x, startPos.x + range.x);
			Vector2 rangeV = new Vector2(startPos.y - range.y, startPos.y + range.y);

			// The clamp below keeps the enemy inside the box, so the box test fails only if it
			// starts or is pushed outside. A player at exactly the same height fails the strict
			// `height > range_min.y` test.
			if( dist > range_min.x && dist < range_max.x &&
				height > range_min.y && height < range_max.y &&
				transform.position.x >= rangeH.x && transform.position.x <= rangeH.y &&
				transform.position.y >= rangeV.x && transform.position.y <= rangeV.y &&
           			!player.GetComponent<PlayerControl>().isDead())
			{
            
				transform.position += dir * Time.deltaTime;
				transform.position = new Vector3 ( Mathf.Clamp(transform.position.x, rangeH.x, rangeH.y),
					Mathf.Clamp(transform.position.y, rangeV.x, rangeV.y), transform.position.z );

				Vector3 scale = sprite.transform.localScale;
				if( dir.x > 0 )
				{
					scale.x = -sx;
					facing = "right";
				}else{
					scale.x = sx;
					facing = "left";
				}
				sprite.transform.localScale = scale;

				// Exact equality works here because `Clamp` returns the bound itself. Sitting at
				// either horizontal edge shows `anim1`, while chasing elsewhere shows `anim2`.
				if(transform.position.x == rangeH.x || transform.position.x == rangeH.y)
				{
					if(anim1 != "")
						switchAnim(anim1);
				}else{
					if(anim2 != "")
						switchAnim(anim2);
				}
			}else if(anim1 != "")
				switchAnim(anim1);

			// `IsInvoking` keeps at most one shot pending. `shots` only ever increases, so
			// `max_shots` caps shots for the enemy's lifetime.
			if(dist < shoot_dist && !IsInvoking("createWeapon") && shots < max_shots)
			{
				cancelInvokes();
				Invoke("createWeapon", shoot_rate);
			}
		}else if(behavior == "left_right")
		{
			transition.v_list.Clear();
			//go left and right
			Vector3 scale = sprite.transform.localScale;
			Vector3 xRange = new Vector3(range.x, 0, 0);

			//anim strings
			if((anim1 != "") && (anim2 != ""))
			{
				float dist = Vector3.Distance(player.transform.position, transform.position);
				// Inside `range_min.x` the transition speed drops to 0, so the enemy holds still
				// and attacks. Outside, it walks with its attack hitboxes hidden.
				if(dist < range_min.x)
				{
					//atacar
					transition.speed = 0; //stop

					switchAnim(anim2);
				}else
				{
					transition.speed = speed.x;
					switchAnim(anim1);

					desableAttackTriggers();
				}
			}

			// A new leg starts only after the previous one finishes. Example: `startPos.x` 10 and
			// `range.x` 2 gives a left leg from 12 to 8; `onTransEnd` then flips `facing`, so the
			// next leg runs 8 to 12.
			if(facing == "left")
			{
				if(!transition.playing)
				{
					transition.play(startPos + xRange, startPos - xRange, speed.x, onTransEnd, "left_right");
				}

				scale.x = sx; 
			}else{
				if(!transition.playing)
				{
					transition.play(startPos - xRange, startPos + xRange, speed.x, onTransEnd, "left_right");
				}

				scale.x = -sx;
			}
			
			// Position is rebuilt from `v_out` before adding the sine, so the bob does not
			// accumulate.
			this.transform.position = transition.v_out;
			
			float offY = (Mathf.Sin(speed.y * Time.time) * range.y);


			// This overrides the facing-based flip with the sign of last frame's vertical motion.
			if(flip_y) scale.x = (velocity.y >= 0) ? sx : -sx;
			if(flip_sin) offY *= -1;
            if(sin_sign != -2)
            {
                if (sin_sign == 1) offY = Mathf.Abs(offY);
                else if (sin_sign == -1) offY = -Mathf.Abs(offY);
            }
			transform.position = new Vector3(transform.position.x, transform.position.y + offY, transform.position.z);

			sprite.transform.localScale = scale;
			
		}else if(behavior == "left_right_sin")
		{
			Vector3 scale = sprite.transform.localScale;
			// Resetting to `startPos` makes both offsets absolute: x follows cos with amplitude
			// `range.x` and y follows sin with amplitude `range.y`.
			transform.position = startPos;

			float vs = Mathf.Sin(speed.y * Time.time);
			float offY = vs * range.y;
			float offX = (Mathf.Cos(speed.x * Time.time) * range.x);

			scale.x = (velocity.x > 0) ? -sx : sx;
			
			// Near the middle of the vertical swing (|sin| < 0.3) `anim1` plays; elsewhere `anim2`
			// plays while rising and `anim3` while falling.
			if(Mathf.Abs(vs) < 0.3f)
			{
				switchAnim(anim1);
			}else{
				switchAnim( (velocity.y >= 0) ? anim2 : anim3);
			}



			if(flip_sin) offY *= -1;
            if (sin_sign != -2)
            {
                if (sin_sign == 1) offY = Mathf.Abs(offY);
                else if (sin_sign == -1) offY = -Mathf.Abs(offY);
            }
			transform.position = new Vector3(transform.position.x + offX, transform.position.y + offY, transform.position.z);
			sprite.transform.localScale = scale;
			
		}else if(behavior == "look")
		{
			//look the player
			Vector3 dir = player.transform.position - transform.position;
			dir.Normalize();


			Vector3 scale = sprite.transform.localScale;

			if(dir.x > 0)
			{
				scale.x = -sx;
				facing = "right";
			}else{
				scale.x = sx;
				facing = "left";
			}
			sprite.transform.localScale = scale;
		}else if(behavior == "left_or_right")
		{
			transition.v_list.Clear();
			Vector3 scale = sprite.transform.localScale;
			if(facing == "left")
			{
				scale.x = sx; 
			}else{
				scale.x = -sx;
			}
			// Moves `speed.x` units per second, and the sign of `speed.x` sets the direction; this
			// branch never changes `facing`.
			this.transform.position = this.transform.position + new Vector3(speed.x * Time.deltaTime, 0, 0);
			
			float offY = (Mathf.Sin(speed.y * Time.time) * range.y);


			if(flip_y) scale.x = (velocity.y >= 0) ? sx : -sx;
			if(flip_sin) offY *= -1;
            if (sin_sign != -2)
            {
                if (sin_sign == 1) offY = Mathf.Abs(offY);
                else if (sin_sign == -1) offY = -Mathf.Abs(offY);
            }
			// Unlike "left_right", the offset is added to the current y, so it accumulates across
			// frames.
			transform.position = new Vector3(transform.position.x, transform.position.y + offY, transform.position.z);

			sprite.transform.localScale = scale;
			
		}
		velocity = transform.position - lastPos;
		lastPos = transform.position;

	}

	void switchAnim(string animName)
	{
		// Triggers are hidden only on a real change, though `Play` is called every frame.
		if(current_anim != animName) desableAttackTriggers();

		anim.Play(animName);
		current_anim = animName;
	}

	/// <summary>
	/// This is passed to `transition.play`, and it toggles `facing` only for the "left_right" tag.
	/// </summary>
	void onTransEnd(string str)
	{
		if(str == "left_right")
		{
			if(facing == "left")
			{
				facing = "right";
			}else{
				facing = "left";
			}
		}
	}

	public void createWeapon()
	{
		if (!activated) return;
		
		Debug.Log("createWeapon");
		if(!weaponsPrefab) return;

		// The bullet spawns at the sprite child "weaponSpawn". Setting `shooter` lets `Hit` ignore
		// enemy-fired bullets on enemies, and when facing left the prefab's speed and x scale are
		// mirrored.
		GameObject go = (GameObject)Instantiate (weaponsPrefab, sprite.FindChild("weaponSpawn").position, transform.rotation);
		go.SetActive (true);
		Bullet b = go.GetComponent<Bullet> ();
		b.shooter = this.gameObject.transform;
		if (facing == "left") 
		{
			b.speed.x = -go.GetComponent<Bullet> ().speed.x;
			go.transform.localScale = new Vector3 (-go.transform.localScale.x, go.transform.localScale.y, go.transform.localScale.z);
		}

        shots++;
	}

	//called by anim
	public void enableAttackTrigger()
	{
		// Example: current animation "attack" activates the sprite child named "attack", if one
		// exists.
		if(sprite.FindChild(current_anim))
			sprite.FindChild (current_anim).gameObject.SetActive (true);
	}

	//called by anim
	public void desableAttackTriggers()
	{
		// Deactivates only direct sprite children that carry a `BoxCollider2D`.
		for (int i = 0; i < sprite.childCount; ++i) 
		{
			if(sprite.GetChild(i) && sprite.GetChild(i).GetComponent<BoxCollider2D>())
				sprite.GetChild(i).gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Reached through `SendMessage` from `Hit.destroy`; it stops the sweep, drops any pending shot
    /// and clears `activated`.
    /// </summary>
    public void onDeath()
    {
        if (!activated) return;

        if (transition) transition.stop();
        cancelInvokes();
        activated = false;
    }

    private void cancelInvokes()
    {
        CancelInvoke("createWeapon");
    }
}
