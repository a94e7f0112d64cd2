// The start: does the engine's part. It builds the scene, plays one frame, then the steps given as
// arguments, and prints what the scene shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using SoundCloud;
using UnityEngine;

/// <summary>
/// Keeps one SoundCloudRequest and the local server's address. Client creates both on first use, so
/// every get, stream and post step of a run shares the same request and its cookies.
/// </summary>
public static class Program {
	static SoundCloudRequest request;
	static string server;

	public static void Main (string[] args) {
		// Invariant culture makes floats print with a dot, so Describe writes a volume as 0.3 and
		// never as 0,3, whatever the machine's settings.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Play(args);
		foreach (var o in Scene.objects) Console.WriteLine(Describe(o));
		// Shows the saved key=value lines, or nothing when no PlayerPrefs file has been written
		// yet.
		Console.WriteLine("PlayerPrefs: " + (File.Exists(PlayerPrefs.file) ? string.Join(", ", File.ReadAllLines(PlayerPrefs.file)) : ""));
		Console.WriteLine("loaded level: " + Application.loadedLevel);
	}

	// A start of the game: a new scene, its first frame, then the steps.
	public static void Play (params string[] steps) {
		// Build empties Scene.objects but PlayerPrefs stay, so a second Play starts a fresh scene
		// that reads what the first one saved.
		Build();
		// This first frame runs Start on every active behaviour before any step is applied.
		Scene.Frame();
		for (int i = 0; i < steps.Length; i++) {
			switch (steps[i]) {
				// Steps that take a value read it with ++i, so "frames 59" consumes two arguments
				// and plays 59 frames; a final step with no value after it throws.
				case "frames": for (int n = int.Parse(steps[++i]); n > 0; n--) Scene.Frame(); break;
				case "click": foreach (var o in Named(steps[++i])) o.SendMessage("OnClick"); break;
				case "press": foreach (var o in Named(steps[++i])) { o.SendMessage("OnPress", true); o.SendMessage("OnPress", false); } break;
				case "slide": GameObject.Find("Volume").GetComponent<UISlider>().value = float.Parse(steps[++i], CultureInfo.InvariantCulture); break;
				case "music": GameObject.Find("Music").GetComponent<AudioSource>().clip = LoadWav(steps[++i]); break;
				// The list is copied first, so a handler that creates or destroys objects doesn't
				// change the collection being walked.
				case "pause": case "resume": foreach (var o in Scene.objects.ToList()) o.SendMessage("OnApplicationPause", steps[i] == "pause"); break;
				case "quit": foreach (var o in Scene.objects.ToList()) o.SendMessage("OnApplicationQuit"); break;
				case "stream": Show(Client().GetStreamUrl(Address(steps[++i]))); break;
				case "get": Show(Client().GetRequest(Address(steps[++i]), steps[++i])); break;
				case "post":
					// Client() is evaluated before request.ResponseCookies, so request is set even
					// when post is the first network step; a WebException from the call ends only
					// this step.
					try { Show(Client().PostRequest(Address(steps[++i]), steps[++i], request.ResponseCookies)); }
					catch (WebException e) { Console.WriteLine("post failed: " + e.Message); }
					break;
			}
		}
	}

	// The scene, with each script's public fields wired as the editor would.
	static void Build () {
		Scene.objects.Clear();
		var bg = Make("BG", null, typeof(UITexture), typeof(SwitchBg));
		bg.tag = "BG";
		bg.GetComponent<UITexture>().height = 1280;
		var backgrounds = Make("Backgrounds", null, typeof(AudioSource));
		backgrounds.GetComponent<AudioSource>().clip = new AudioClip("Choose", new float[4410], 44100);
		foreach (var name in new[] { "bg1", "bg2", "bg3" }) {
			var icon = Make(name, backgrounds, typeof(UITexture), typeof(chooseBg));
			icon.tag = "bgIcon";
			Make("Frame", icon, typeof(UITexture));
			Make("Marker", icon, typeof(UITexture));
		}
		var arrows = new[] { Make("Arrow1", null, typeof(AudioSource)), Make("Arrow2", null, typeof(AudioSource)) };
		var tap = Make("Tap", null, typeof(AudioSource)).GetComponent<AudioSource>();
		tap.clip = new AudioClip("Tap", new float[4410], 44100);
		var volume = Make("Volume", null, typeof(UISlider), typeof(SliderVolume));
		foreach (var name in new[] { "Fill", "Back", "Thumb" }) Make(name, volume);
		Make("Mute", volume, typeof(UIButton), typeof(UITexture));
		volume.GetComponent<SliderVolume>().ArrowSound = arrows.Select(a => a.GetComponent<AudioSource>()).ToArray();
		volume.GetComponent<SliderVolume>().Tap = tap;
		var panel = Make("Panel", null);
		Make("Close", panel, typeof(UIButton));
		var trackName = Make("TrackName", panel, typeof(UILabel));
		panel.SetActive(false);
		var tutorial = Make("Tutorial", null, typeof(TUTORIAL)).GetComponent<TUTORIAL>();
		tutorial.PanelTutorial = panel;
		tutorial.Name = trackName.GetComponent<UILabel>();
		var hand = Make("Hand", null, typeof(UITexture));
		Make("Sign", hand, typeof(UITexture));
		Make("Check", null, typeof(UITexture), typeof(TutorCheck)).GetComponent<TutorCheck>().HAND = hand;
		var list = Make("List", null, typeof(UITexture), typeof(AudioSource), typeof(TweenBG));
		list.GetComponent<UITexture>().height = 2000;
		list.GetComponent<TweenBG>().Bg = bg.GetComponent<UITexture>();
		Make("Down", null, typeof(StartObj));
		list.GetComponent<TweenBG>().prefab = Make("Up", null, typeof(StartObj));
		var cube = Make("Cube", null);
		Make("Music", null, typeof(AudioSource), typeof(SoundAnalyzer)).GetComponent<SoundAnalyzer>().cube = cube.transform;
		Make("Back", null, typeof(backShop));
		Make("Analytics", null, typeof(AMAnalyticsLite.AMAnalyticsLite));
	}

	static GameObject Make (string name, GameObject parent, params Type[] components) {
		var o = new GameObject(name);
		// A null parent leaves the object at the root, where its position is its localPosition.
		o.transform.parent = parent?.transform;
		// Components are added in the order given, and GetComponent returns the first one of a
		// type.
		foreach (var type in components) o.AddComponent(type);
		return o;
	}

	// A 16-bit PCM WAV; its first channel becomes the clip.
	static AudioClip LoadWav (string file) {
		var bytes = File.ReadAllBytes(file);
		// Channel count and sample rate are read at offsets 22 and 24 of the standard header. The
		// chunk search starts at 12, just past the RIFF id, size and WAVE id. Each chunk that
		// isn't "data" is skipped by its 8-byte id and size plus its length, so a 16-byte fmt
		// chunk at 12 moves the search to 36.
		int channels = BitConverter.ToInt16(bytes, 22), rate = BitConverter.ToInt32(bytes, 24), at = 12;
		while (Encoding.ASCII.GetString(bytes, at, 4) != "data") at += 8 + BitConverter.ToInt32(bytes, at + 4);
		// The data size in bytes, divided by 2 bytes per sample and by the channel count, gives
		// the number of frames: 8820 bytes of stereo give 2205.
		var data = new float[BitConverter.ToInt32(bytes, at + 4) / 2 / channels];
		// Frame i starts i*2*channels bytes past the 8-byte chunk header. Only its first sample is
		// read, scaled by 1/32768, so 16384 becomes 0.5.
		for (int i = 0; i < data.Length; i++) data[i] = BitConverter.ToInt16(bytes, at + 8 + i * 2 * channels) / 32768f;
		return new AudioClip(Path.GetFileNameWithoutExtension(file), data, rate);
	}

	static SoundCloudRequest Client () {
		if (request == null) {
			server = SoundCloudServer.Start();
			request = new SoundCloudRequest("example-client", "example-secret");
			request.Print();
		}
		return request;
	}

	// Every object of that name: the Volume slider has a child named Back too.
	static GameObject[] Named (string name) { return Scene.objects.Where(o => o.name == name).ToArray(); }

	/// <summary>
	/// An empty path stays empty instead of becoming the bare server address.
	/// </summary>
	static string Address (string path) { return path == "" ? "" : server + path; }

	static void Show (string returned) {
		Console.WriteLine("returned: " + returned);
		Console.WriteLine("ResponseCookies: " + request.ResponseCookies);
		Console.WriteLine("ResponseLocation: " + request.ResponseLocation);
	}

	/// <summary>
	/// Each component's values are appended only if the object has that component; a texture with
	/// no mainTexture prints an empty name.
	/// </summary>
	static string Describe (GameObject o) {
		var line = o.name + " active=" + o.activeSelf + " position=" + o.transform.position + " scale=" + o.transform.localScale;
		var texture = o.GetComponent<UITexture>();
		if (texture != null) line += " texture=" + texture.mainTexture?.name + " alpha=" + texture.alpha;
		var slider = o.GetComponent<UISlider>();
		if (slider != null) line += " value=" + slider.value;
		var label = o.GetComponent<UILabel>();
		if (label != null) line += " text=" + label.text;
		var source = o.GetComponent<AudioSource>();
		if (source != null) line += " volume=" + source.volume;
		return line;
	}
}
