// Stand-in for the Unity engine: values, input, time, saved settings, components, UI and scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) => (this.x, this.y) = (x, y);
		public static Vector2 one => new Vector2 (1, 1);
		public static Vector2 operator - (Vector2 v) => new Vector2 (-v.x, -v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public static class Mathf
	{
		public static float Abs (float f) => Math.Abs (f);
		public static float Round (float f) => MathF.Round (f);
		public static int RoundToInt (float f) => (int)MathF.Round (f);
		public static int Min (int a, int b) => Math.Min (a, b);
	}

	public static class Random
	{
		static System.Random r = new System.Random ();
		public static void InitState (int seed) => r = new System.Random (seed);
		// The max is excluded.
		public static int Range (int min, int max) => r.Next (min, max);
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// The host sets the touches of a frame.
	public static class Input
	{
		public static Touch[] touches = new Touch [0];
		public static int touchCount => touches.Length;
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	// Kept in memory.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> kho = new Dictionary<string, int> ();
		public static void SetInt (string k, int v) => kho [k] = v;
		public static int GetInt (string k, int v = 0) => kho.TryGetValue (k, out int g) ? g : v;
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	// Plays nothing; keeps what it played for the host to show.
	public class AudioSource : Behaviour
	{
		public bool mute;
		public List<AudioClip> played = new List<AudioClip> ();
		public void PlayOneShot (AudioClip c) => played.Add (c);
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// An empty body: no parameter is stored, while Unity sets the named parameter.
		/// </summary>
		public void SetBool (string ten, bool v) { }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first camera found is returned whatever its tag. Unity returns the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera> ().FirstOrDefault ();
	}

	// A unit square about its object's position.
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class ParticleSystem : Component { }

	public class Renderer : Component
	{
		public string sortingLayerName;
	}

	public class WaitForSeconds
	{
		internal float s;
		public WaitForSeconds (float s) => this.s = s;
	}

	public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public Image image => GetComponent<Image> ();
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public enum LoadSceneMode { Single }

	// A load takes effect at the end of the frame.
	public static class SceneManager
	{
		public static Action<Scene, LoadSceneMode> sceneLoaded;
		internal static int canh, cho = -1;
		public static void LoadScene (int i) => cho = i;
		public static Scene GetActiveScene () => new Scene { buildIndex = canh };
	}
}
