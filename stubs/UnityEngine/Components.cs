// Stand-in for the game engine's built-in components and the ad service. They keep state only, so
// that a run can be read; nothing is drawn, played or shown. The engine is not rebuilt here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		internal abstract Vector2 box { get; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 box { get { return size; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		/// <summary>
		/// A circle collides here as its bounding square, unlike Unity, which tests the circle
		/// itself.
		/// </summary>
		internal override Vector2 box { get { return new Vector2(2 * radius, 2 * radius); } }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void UnPause() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public string state;
		public void Play(string stateName) { state = stateName; }
	}

	public class Material
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; offsets.TryGetValue(name, out v); return v; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
				return o ? o.GetComponent<Camera>() : null;
			}
		}

		/// <summary>
		/// Returns the offset from the camera in world units, unlike Unity, which projects to
		/// screen pixels.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position - transform.position; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static int shown;

		public static void Show(string placementId)
		{
			shown++;
			Console.WriteLine("ad shown: " + placementId);
		}
	}
}
