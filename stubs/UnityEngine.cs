// Stand-in for the Unity engine (namespace UnityEngine): the members the scripts call, and a Scene that plays frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		/// <summary>
		/// Unlike Unity, which copies the object with its components and children, this makes a new
		/// object with only a Transform, named as the original plus (Clone).
		/// </summary>
		public static GameObject Instantiate (GameObject original) { return new GameObject(original.name + "(Clone)"); }
		/// <summary>
		/// Removes a GameObject from the scene at once, where Unity destroys it at the end of the
		/// frame; a component passed here is ignored, while Unity would remove that component.
		/// </summary>
		public static void Destroy (Object obj) { Scene.objects.Remove(obj as GameObject); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal List<IEnumerator> coroutines = new List<IEnumerator>();
		public void StartCoroutine (IEnumerator routine) { if (routine.MoveNext()) coroutines.Add(routine); }
		// Messages reach private methods by name, as the engine's do.
		internal void Message (string methodName, object value) {
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public class GameObject : Object {
		public string tag;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		public GameObject (string name) { this.name = name; transform = (Transform)AddComponent(typeof(Transform)); Scene.objects.Add(this); }
		public void SetActive (bool value) { activeSelf = value; }
		public Component AddComponent (Type componentType) {
			var component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		/// <summary>
		/// Finds inactive objects too, unlike Unity, which returns only active ones.
		/// </summary>
		public static GameObject Find (string name) { return Scene.objects.FirstOrDefault(o => o.name == name); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Scene.objects.Where(o => o.tag == tag).ToArray(); }
		public void SendMessage (string methodName, object value = null) {
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Message(methodName, value);
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Transform parent { get { return parentTransform; } set { parentTransform = value; value?.children.Add(this); } }
		/// <summary>
		/// Parent rotation and scale are ignored here, unlike Unity: the position is only the sum
		/// of local positions up the chain.
		/// </summary>
		public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition; } }
		public Transform GetChild (int index) { return children[index]; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 one = new Vector3(1, 1, 1);
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public override string ToString () { return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z); }
	}

	public static class Time {
		/// <summary>
		/// Fixed at a sixtieth of a second, where Unity measures each frame.
		/// </summary>
		public static float deltaTime = 1f / 60;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogWarning (object message) { Console.WriteLine("Warning: " + message); }
	}

	public static class Application {
		public static int loadedLevel;
		public static void LoadLevel (int index) { loadedLevel = index; Debug.Log("LoadLevel " + index); }
	}

	public class WaitForEndOfFrame { }

	public class Texture : Object { }

	public static class Resources {
		// The placeholder art of src/Resources, copied beside the program.
		public static Object Load (string path) {
			return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture { name = path } : null;
		}
	}

	// Kept in a plain file in the working folder, so that the next start finds them.
	public static class PlayerPrefs {
		public const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;
		static Dictionary<string, string> Prefs {
			get { return prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>(); }
		}
		static void Set (string key, string value) { Prefs[key] = value; File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value)); }
		static string Get (string key) { return Prefs.TryGetValue(key, out var value) ? value : null; }
		public static bool HasKey (string key) { return Prefs.ContainsKey(key); }
		public static void SetInt (string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString (string key, string value) { Set(key, value); }
		public static int GetInt (string key) { return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0; }
		public static float GetFloat (string key) { return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0; }
		public static string GetString (string key) { return Get(key) ?? ""; }
		public static void DeleteAll () { prefs = new Dictionary<string, string>(); File.Delete(file); }
	}

	public class AudioClip : Object {
		public float[] data;
		public int frequency;
		public int samples { get { return data.Length; } }
		public AudioClip (string name, float[] data, int frequency) { this.name = name; this.data = data; this.frequency = frequency; }
	}

	public enum FFTWindow { Hamming }

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public int timeSamples;
		public void PlayOneShot (AudioClip clip) { Debug.Log("PlayOneShot " + clip.name); }
		// The magnitudes of the DFT of a Hamming-windowed block of 2n samples from timeSamples, each divided by 2n.
		public float[] GetSpectrumData (int numSamples, int channel, FFTWindow window) {
			var spectrum = new float[numSamples];
			if (clip == null) return spectrum;
			int n = numSamples * 2;
			var block = new double[n];
			for (int i = 0; i < n && timeSamples + i < clip.samples; i++)
				block[i] = clip.data[timeSamples + i] * (0.54 - 0.46 * Math.Cos(2 * Math.PI * i / (n - 1)));
			var cos = Enumerable.Range(0, n).Select(i => Math.Cos(2 * Math.PI * i / n)).ToArray();
			var sin = Enumerable.Range(0, n).Select(i => Math.Sin(2 * Math.PI * i / n)).ToArray();
			for (int k = 0; k < numSamples; k++) {
				double re = 0, im = 0;
				for (int i = 0, angle = 0; i < n; i++, angle = angle + k < n ? angle + k : angle + k - n) { re += block[i] * cos[angle]; im -= block[i] * sin[angle]; }
				spectrum[k] = (float)(Math.Sqrt(re * re + im * im) / n);
			}
			return spectrum;
		}
	}

	// The engine's part: the live GameObjects, and one call that plays a frame of Time.deltaTime.
	public static class Scene {
		public static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> Behaviours () { return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList(); }
		public static void Frame () {
			foreach (var b in Behaviours().Where(b => !b.started)) { b.started = true; b.Message("Start", null); }
			foreach (var b in Behaviours()) b.Message("Update", null);
			foreach (var b in Behaviours()) foreach (var routine in b.coroutines.ToList()) if (!routine.MoveNext()) b.coroutines.Remove(routine);
			// Advances every source with a clip, playing or not, where Unity's timeSamples moves
			// only while a source plays.
			foreach (var source in objects.SelectMany(o => o.components.OfType<AudioSource>()))
				if (source.clip != null) source.timeSamples += (int)Math.Round(Time.deltaTime * source.clip.frequency);
		}
	}
}
