// Plain stand-in for the Unity engine (namespace UnityEngine): only the members that the game's
// scripts call. The host (example/) plays the engine's part: it builds the objects, calls
// Start, FixedUpdate and Update, moves the rigidbodies and sets what is visible.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		List<Component> componentes = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
		}
		/// <summary>
		/// Only sets the flag: unlike Unity, no OnEnable or OnDisable runs.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }
		public bool CompareTag (string tag) { return this.tag == tag; }
		public T AddComponent<T> () where T : Component, new () { return (T)AddComponent (typeof (T)); }
		/// <summary>
		/// Unity calls Awake on a new script at once; this stub only creates the component, so
		/// Awake never runs.
		/// </summary>
		public Component AddComponent (Type tipo)
		{
			Component componente = (Component)Activator.CreateInstance (tipo);
			componente.gameObject = this;
			componentes.Add (componente);
			return componente;
		}
		public T GetComponent<T> () { return componentes.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return componentes.OfType<T> ().ToArray (); }
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}
	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { }

	// No parents here: local and world values are the same.
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public void Rotate (float xAngle, float yAngle, float zAngle) { rotation = rotation * Quaternion.Euler (xAngle, yAngle, zAngle); }
		public void Rotate (Vector3 eulers) { Rotate (eulers.x, eulers.y, eulers.z); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}
	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
	}
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }
		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) { return Eixo (0, 1, 0, y) * Eixo (1, 0, 0, x) * Eixo (0, 0, 1, z); }
		static Quaternion Eixo (float ex, float ey, float ez, float graus)
		{
			float s = (float)Math.Sin (graus * Math.PI / 360);
			return new Quaternion (ex * s, ey * s, ez * s, (float)Math.Cos (graus * Math.PI / 360));
		}
	}
	public struct Color32
	{
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class Sprite { public string name; }
	public class Material
	{
		public string name;
		public Vector2 mainTextureOffset;
		public void SetTextureOffset (string name, Vector2 value) { mainTextureOffset = value; }
	}

	// The host moves a rigidbody by its velocity each physics step, and lets it fall with gravity.
	public class Rigidbody : Component
	{
		public bool useGravity;
		public Vector3 velocity;
		public void AddForce (Vector3 force) { velocity = velocity + force * Time.deltaTime; }
	}
	// isVisible is set by the host.
	public class Renderer : Component
	{
		public bool isVisible = true;
		public Material material;
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color32 color;
	}
	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Stays playing until Stop, while in Unity a clip stops by itself at its end.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public static class Random
	{
		static System.Random gerador = new System.Random ();
		// The max is left out.
		public static int Range (int min, int max) { return gerador.Next (min, max); }
		/// <summary>
		/// The max never comes out here, while Unity's float Range can return it.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)gerador.NextDouble () * (max - min); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		// The fixed physics step: the host runs one step a frame.
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.Error.WriteLine (message); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }
	public struct Resolution { public int width, height; }
	public static class Screen
	{
		public static int sleepTimeout;
		public static Resolution currentResolution = new Resolution { width = 720, height = 1280 };
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}
	// The host sets the touches and the tilt.
	public static class Input
	{
		public static bool multiTouchEnabled;
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches [index]; }
	}

	// Kept in a file of the working folder, so that a setting holds from one run to the next.
	public static class PlayerPrefs
	{
		const string arquivo = "PlayerPrefs.txt";
		static Dictionary<string, string> valores;

		static Dictionary<string, string> Valores ()
		{
			if (valores == null) {
				valores = new Dictionary<string, string> ();
				if (File.Exists (arquivo)) {
					foreach (string linha in File.ReadAllLines (arquivo)) {
						string[] partes = linha.Split ('\t');
						valores [partes [0]] = partes [1];
					}
				}
			}
			return valores;
		}
		/// <summary>
		/// Every set writes the file at once; Unity keeps changes in memory and writes them on
		/// PlayerPrefs.Save or on quit.
		/// </summary>
		static void Salva () { File.WriteAllLines (arquivo, valores.Select (p => p.Key + "\t" + p.Value)); }

		public static string GetString (string key)
		{
			string valor;
			return Valores ().TryGetValue (key, out valor) ? valor : "";
		}
		public static int GetInt (string key)
		{
			int valor;
			return int.TryParse (GetString (key), out valor) ? valor : 0;
		}
		public static float GetFloat (string key)
		{
			float valor;
			return float.TryParse (GetString (key), NumberStyles.Float, CultureInfo.InvariantCulture, out valor) ? valor : 0;
		}
		public static void SetString (string key, string value)
		{
			Valores () [key] = value;
			Salva ();
		}
		public static void SetInt (string key, int value) { SetString (key, value.ToString ()); }
		public static void SetFloat (string key, float value) { SetString (key, value.ToString (CultureInfo.InvariantCulture)); }
		public static void DeleteAll ()
		{
			Valores ().Clear ();
			Salva ();
		}
	}
}
