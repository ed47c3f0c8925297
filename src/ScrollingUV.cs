/*
 * Scrolls the renderer's main texture at a constant rate by setting its offset from elapsed time
 * each frame.
 */
using UnityEngine;

public class ScrollingUV : MonoBehaviour
{
	// ------------------------------------------
	// VARIABLES
	// inspector
	public Vector2 speed = new Vector2(0.0f, 0.0f);



	// Use this for initialization
	void Start () 
	{
		
	}
	void Update() 
	{
	    float offsetX = Time.time * speed.x;
	    float offsetY = Time.time * speed.y;
		
		// Keeps only the fraction, e.g. 2.3 becomes 0.3 and -1.25 becomes -0.25.
		offsetX -= (int)offsetX;
		offsetY -= (int)offsetY;
		
	    GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2( offsetX, offsetY ));
	}
}
