// Stand-in for the Unity engine's scripting API: only what the game's scripts call, and what the
// example needs to play Unity's part. No engine runs here: a scene is the list of objects made while
// it is active, and the host (example/) builds it and calls Awake, Start and Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	public class Object {
		public string name;

		// Only the objects on active GameObjects of the loaded scene, as Unity.
		public static T[] FindObjectsOfType<T> () where T : Component {
			return SceneManager.GetActiveScene ().objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToArray ();
		}

		public static T FindObjectOfType<T> () where T : Component {
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			SceneManager.GetActiveScene ().objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {
	}

	public class Transform : Component {
		/// <summary>
		/// Position ignores the parent here: moving a parent leaves its children in place, unlike
		/// Unity.
		/// </summary>
		public Vector3 position, localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation;
		public Transform parent { get; private set; }
		readonly List<Transform> children = new List<Transform> ();

		public Vector3 eulerAngles => rotation.eulerAngles;

		public Transform GetChild (int index) {
			return children [index];
		}

		/// <summary>
		/// A null parent throws here, unlike Unity, where it moves the transform to the root.
		/// </summary>
		public void SetParent (Transform newParent) {
			parent?.children.Remove (this);
			parent = newParent;
			newParent.children.Add (this);
		}
	}

	public record struct Vector3 (float x, float y, float z) {
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

		public static float Distance (Vector3 a, Vector3 b) {
			return MathF.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}
	}

	// Keeps the angles it was made from: nothing here turns vectors.
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3 (x, y, z) };
		}
	}

	public record struct Color (float r, float g, float b, float a) {
		public static Color white => new Color (1, 1, 1, 1);
		public static Color black => new Color (0, 0, 0, 1);
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	// No sound device here: a clip played is not heard.
	public class AudioSource : Component {
		public bool mute;

		public void PlayOneShot (AudioClip clip) {
		}
	}

	public class HideInInspectorAttribute : Attribute {
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		public static readonly SortedDictionary<string, object> saved = new SortedDictionary<string, object> ();

		public static int GetInt (string key) => saved.GetValueOrDefault (key) is int value ? value : 0;
		public static float GetFloat (string key) => saved.GetValueOrDefault (key) is float value ? value : 0;
		public static void SetInt (string key, int value) => saved [key] = value;
		public static void SetFloat (string key, float value) => saved [key] = value;
		public static void DeleteAll () => saved.Clear ();
	}

	// The host moves time on at each frame.
	public static class Time {
		public static float time, timeScale = 1;
	}

	public enum KeyCode { None, Escape }

	// The host sets the key released in the frame it runs.
	public static class Input {
		public static KeyCode keyReleased;

		public static bool GetKeyUp (KeyCode key) => key == keyReleased;
	}

	public static class AudioListener {
		public static float volume = 1;
		public static bool pause;
	}

	public static class Debug {
		/// <summary>
		/// Writes to standard output, among the state lines, where Unity writes to its log.
		/// </summary>
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		// max excluded
		public static int Range (int min, int max) => random.Next (min, max);
	}

	// Stands for the sign-in and achievements service: the player is signed in once Authenticate is called.
	public static class Social {
		public static ILocalUser localUser = new LocalUser ();
		public static readonly Dictionary<string, double> reported = new Dictionary<string, double> ();

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			if (localUser.authenticated) {
				reported [achievementID] = progress;
			}
			callback (localUser.authenticated);
		}

		public class LocalUser : ILocalUser {
			public bool authenticated { get; private set; }

			public void Authenticate (Action<bool> callback) {
				authenticated = true;
				callback (true);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
		public Color color;
	}

	public class Image : Component {
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement {

	public class Scene {
		public int buildIndex { get; internal set; }
		internal readonly List<GameObject> objects = new List<GameObject> ();
	}

	// A load records the build index asked for; the host builds that scene and opens it.
	public static class SceneManager {
		static Scene active = new Scene ();
		public static int? requested;

		public static Scene GetActiveScene () => active;
		/// <summary>
		/// Returns nothing here, unlike Unity, which returns an AsyncOperation.
		/// </summary>
		public static void LoadScene (int sceneBuildIndex) => requested = sceneBuildIndex;
		public static void LoadSceneAsync (int sceneBuildIndex) => requested = sceneBuildIndex;

		// For the host: drops the scene before and makes an empty one with this index the active scene.
		public static void Open (int sceneBuildIndex) {
			active = new Scene { buildIndex = sceneBuildIndex };
			requested = null;
		}
	}
}
