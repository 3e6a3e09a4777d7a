// A plain stand-in for the Unity engine: only the members the game and its host call, and its frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject> ();
		public static Func<string, List<GameObject>> build;
		public static string next;
		public static bool running = true;

		public static void frame (string target = null, params string[] messages)
		{
			if (target != null) {
				GameObject go = GameObject.Find (target);
				Collider2D collider = go?.GetComponent<Collider2D> ();
				if (collider == null || !collider.enabled)
					Console.WriteLine ("nothing to press at " + target);
				else
					foreach (string m in messages)
						go.SendMessage (m);
			}
			foreach (GameObject go in objects.ToArray ())
				if (go.activeSelf)
					go.SendMessage ("Update");
			Input.escape = false;
			if (next != null) {
				objects = build (next);
				Console.WriteLine ("scene " + next);
				next = null;
				begin (objects.ToArray ());
			}
		}

		public static void begin (params GameObject[] gos)
		{
			foreach (string m in new[] { "Awake", "Start" })
				foreach (GameObject go in gos)
					go.SendMessage (m);
		}
	}

	public class Object
	{
		public string name;

		public static Object Instantiate (Object original)
		{
			GameObject copy = new GameObject (original.name);
			foreach (Component c in ((GameObject)original).components) {
				Component k = (Component)c.MemberwiseClone ();
				k.gameObject = copy;
				copy.components.Add (k);
			}
			Engine.objects.Add (copy);
			Engine.begin (copy);
			return copy;
		}

		/// <summary>
		/// Removes a GameObject from the frame list at once and ignores any other object, unlike
		/// Unity, which destroys both GameObjects and components later in the frame.
		/// </summary>
		public static void Destroy (Object o) => Engine.objects.Remove (o as GameObject);

		public static Object[] FindObjectsOfType (Type type)
		{
			Component[] found = Engine.objects.Where (g => g.activeSelf).SelectMany (g => g.components).Where (type.IsInstanceOfType).ToArray ();
			Array all = Array.CreateInstance (type, found.Length);
			found.CopyTo (all, 0);
			return (Object[])all;
		}
	}

	public class GameObject : Object
	{
		public List<Component> components = new List<Component> ();
		public Transform transform = new Transform ();
		public bool activeSelf = true;

		public GameObject (string name) => this.name = name;

		public static GameObject Find (string name) => Engine.objects.Find (g => g.activeSelf && g.name == name);

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public void SetActive (bool value) => activeSelf = value;

		public void SendMessage (string message, params object[] args)
		{
			foreach (Component c in components.ToArray ())
				for (Type t = c.GetType (); t != null; t = t.BaseType) {
					MethodInfo m = t.GetMethod (message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
					if (m != null) {
						m.Invoke (c, args);
						break;
					}
				}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform
	{
		public Vector3 position;
	}

	public class Renderer : Behaviour
	{
		public string sortingLayerName;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color { a = 1 };
	}

	public class Sprite : Object
	{
		public Rect rect;
		public Texture2D texture;

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name, texture = texture, rect = rect };
	}

	public class Texture2D : Object
	{
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public void Play () => Console.WriteLine ("play " + gameObject.name + " volume " + volume);
	}

	public class Collider2D : Behaviour
	{
	}

	public class GUISkin : Object
	{
	}

	public struct Vector2
	{
		/// <summary>
		/// Ignores both arguments, unlike Unity, which stores them as x and y.
		/// </summary>
		public Vector2 (float x, float y)
		{
		}
	}

	public struct Vector3
	{
		public float x, y;
	}

	public struct Color
	{
		public float a;
	}

	public struct Rect
	{
		public float xMin, yMax, width, height;

		public Rect (float x, float y, float width, float height)
		{
			xMin = x;
			yMax = y + height;
			this.width = width;
			this.height = height;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool escape;
		public static Vector3 mousePosition;

		/// <summary>
		/// Returns the escape flag whatever key is asked for, unlike Unity, which reports the given
		/// key.
		/// </summary>
		public static bool GetKeyDown (KeyCode key) => escape;
	}

	public static class Time
	{
		public static float timeScale = 1;

		/// <summary>
		/// A fixed 0.1 s per frame scaled by timeScale, unlike Unity, which uses the measured frame
		/// time.
		/// </summary>
		public static float deltaTime => 0.1f * timeScale;
	}

	public static class Application
	{
		public static void LoadLevel (string name) => Engine.next = name;

		public static void Quit ()
		{
			Console.WriteLine ("quit");
			Engine.running = false;
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Mathf
	{
		public static float Clamp01 (float value) => Math.Max (0, Math.Min (1, value));
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}
}
