/*
 * Runs the game through Program.Play with scripted steps and checks the scene, the saved
 * PlayerPrefs and the captured console log. Each test starts from a deleted PlayerPrefs file and a
 * cleared parser instance. Several tests call Play more than once, because each Play rebuilds the
 * scene but keeps PlayerPrefs, so a setting saved in one run must be read back by the next. The
 * SoundCloud tests skip the scene and talk directly to the loopback server, checking bodies,
 * cookies, redirect locations and failures.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using AMConfigsParser;
using SoundCloud;
using UnityEngine;
using Xunit;

// The engine's state is static, so these run one at a time, each from empty PlayerPrefs.
public class JobTests {
	/// <summary>
	/// Static, so one server is started once and serves every test of the class.
	/// </summary>
	static readonly string server = SoundCloudServer.Start();

	public JobTests () {
		PlayerPrefs.DeleteAll();
		// isParseEnd reads this static, so a parser left by an earlier test would count as already
		// ended.
		AMParseJsonConfig.instance = null;
	}

	// Starts the game as the example does and returns what it logged.
	static string Play (params string[] steps) {
		var log = new StringWriter();
		// Everything written to the console, Debug.Log included, lands in this writer until the
		// next SetOut.
		Console.SetOut(log);
		Program.Play(steps);
		return log.ToString();
	}

	static T Get<T> (string name) { return GameObject.Find(name).GetComponent<T>(); }
	static string TextureOf (string name) { return Get<UITexture>(name).mainTexture?.name; }
	/// <summary>
	/// Child 1 is the Marker, since Build makes each icon's Frame before its Marker.
	/// </summary>
	static float MarkerOf (string icon) { return GameObject.Find(icon).transform.GetChild(1).GetComponent<UITexture>().alpha; }

	[Fact]
	public void VolumeStartsAt07AndASlideIsSavedForTheNextStart () {
		Play();
		Assert.Equal(0.7f, Get<UISlider>("Volume").value);
		Play("slide", "0.3");
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("Volume"));
		Assert.Equal(0.3f, Get<AudioSource>("Arrow1").volume);
		Assert.Equal(0.3f, Get<AudioSource>("Arrow2").volume);
		Play();
		Assert.Equal(0.3f, Get<UISlider>("Volume").value);
		Assert.Equal("OnS", TextureOf("Mute"));
	}

	[Fact]
	public void MuteKeepsTheLevelASavedZeroStartsMutedAndUnmuteRestoresIt () {
		var log = Play("slide", "0.3", "click", "Mute");
		Assert.Contains("Interstitial shown", log);
		Assert.Contains("PlayOneShot Tap", log);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("StateVol"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("Volume"));
		Assert.Equal(0f, Get<AudioSource>("Arrow1").volume);
		Assert.Equal("OffS", TextureOf("Mute"));
		Play();
		Assert.Equal(0f, Get<UISlider>("Volume").value);
		Assert.Equal("OffS", TextureOf("Mute"));
		Play("click", "Mute");
		Assert.Equal(0.3f, Get<UISlider>("Volume").value);
		Assert.Equal("OnS", TextureOf("Mute"));
	}

	[Fact]
	public void ChoosingABackgroundLightsItsIconAndShowsIt () {
		Play();
		Assert.Equal("bg1s", PlayerPrefs.GetString("BG"));
		Assert.Equal("bg1s", TextureOf("BG"));
		var log = Play("click", "bg2");
		Assert.Contains("Interstitial shown", log);
		Assert.Contains("PlayOneShot Choose", log);
		Assert.Equal("bg2on", TextureOf("bg2"));
		Assert.Equal("bg1", TextureOf("bg1"));
		Assert.Equal(new[] { 0f, 1f, 0f }, new[] { MarkerOf("bg1"), MarkerOf("bg2"), MarkerOf("bg3") });
		Assert.Equal("bg2s", PlayerPrefs.GetString("BG"));
		Assert.Equal("bg2s", TextureOf("BG"));
	}

	[Fact]
	public void ASavedBackgroundLightsItsIconAtTheNextStart () {
		PlayerPrefs.SetString("BG", "bg3s");
		Play();
		Assert.Equal("bg3on", TextureOf("bg3"));
		Assert.Equal(new[] { 0f, 0f, 1f }, new[] { MarkerOf("bg1"), MarkerOf("bg2"), MarkerOf("bg3") });
		Assert.Equal("bg3s", TextureOf("BG"));
	}

	[Fact]
	public void TheBackgroundShowsTheSavedOne () {
		// No icon is named for "bg1", so only the background's own script shows it.
		PlayerPrefs.SetString("BG", "bg1");
		Play();
		Assert.Equal("bg1", TextureOf("BG"));
	}

	[Fact]
	public void TutorialOpensWithTheTrackNameAndCloseClosesIt () {
		var log = Play("click", "Tutorial");
		Assert.Contains("Interstitial shown", log);
		Assert.True(GameObject.Find("Panel").activeSelf);
		Assert.Equal("Deep Dreams", Get<UILabel>("TrackName").text);
		PlayerPrefs.SetString("NameTrack", "Night Drive");
		Play("click", "Tutorial", "click", "Close");
		Assert.False(GameObject.Find("Panel").activeSelf);
		Assert.Equal("Night Drive", Get<UILabel>("TrackName").text);
	}

	[Fact]
	public void HintCheckFlipsSavesAndFadesTheHand () {
		Play();
		Assert.Equal("CheckOn", TextureOf("Check"));
		Assert.Equal("OK1", TextureOf("Sign"));
		// Each press shows the hand again and fades it; the first fade ends after 101 frames.
		var log = Play("press", "Check", "frames", "101", "press", "Check", "frames", "10");
		Assert.Contains("Interstitial shown", log);
		Assert.Equal("CheckOn", TextureOf("Check"));
		Assert.Equal("OK1", TextureOf("Sign"));
		// Alpha is compared after rounding to three decimals.
		Assert.Equal(0.89, Get<UITexture>("Hand").alpha, 3);
		Play("press", "Check", "frames", "101");
		Assert.Equal("CheckOff", TextureOf("Check"));
		Assert.Equal("cross", TextureOf("Sign"));
		Assert.Equal(0, PlayerPrefs.GetInt("TutHand"));
		// The range lets the finished fade end just below zero.
		Assert.InRange(Get<UITexture>("Hand").alpha, -0.01f, 0f);
	}

	[Fact]
	public void ASavedHintOffStartsOff () {
		PlayerPrefs.SetInt("TutHand", 0);
		Play();
		Assert.Equal("CheckOff", TextureOf("Check"));
		Assert.Equal("cross", TextureOf("Sign"));
		Play("press", "Check", "frames", "101", "press", "Check", "frames", "10");
		Assert.Equal("CheckOff", TextureOf("Check"));
		Assert.Equal(0.89, Get<UITexture>("Hand").alpha, 3);
	}

	[Fact]
	public void TheListLogsItsSamplesAndScrollsDown () {
		var log = Play("frames", "59");
		Assert.StartsWith("0" + Environment.NewLine, log);
		// The first frame plus 59 more make 60 frames, one second at a deltaTime of 1/60; y is
		// expected at 1000 - 1280 - 100 = -380, to two decimals.
		Assert.Equal(1000 - 1280 - 100, GameObject.Find("List").transform.position.y, 2);
	}

	[Fact]
	public void BackLoadsTheSavedLevel () {
		PlayerPrefs.SetInt("scena", 2);
		Play("click", "Back");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void TheCubeRisesOnABeat () {
		Play();
		// 8192 samples at 44100 Hz: the first 2048 are silence and the rest a sine. The source's
		// timeSamples starts at 0 and grows by round(44100/60) = 735 each frame.
		Get<AudioSource>("Music").clip = new AudioClip("tone", Enumerable.Range(0, 8192).Select(i => i < 2048 ? 0 : (float)Math.Sin(i * 0.1)).ToArray(), 44100);
		Scene.Frame();
		Assert.Equal(Vector3.one, GameObject.Find("Cube").transform.localScale);
		for (int i = 0; i < 3; i++) Scene.Frame();
		// After four frames timeSamples is 4 x 735 = 2940, past the silent start.
		Assert.Equal(new Vector3(1, 1.5f, 1), GameObject.Find("Cube").transform.localScale);
	}

	[Fact]
	public void OnlyDownFalls () {
		Play("frames", "59");
		// After the same 60 frames Down has fallen to -300, while Up, the list's prefab, stays at
		// 0.
		Assert.Equal(-300, GameObject.Find("Down").transform.position.y, 2);
		Assert.Equal(0, GameObject.Find("Up").transform.position.y);
	}

	[Fact]
	public void AnalyticsGoesOnceTheParseHasEndedAndAddsNoSecondParser () {
		Play();
		Assert.NotNull(GameObject.Find("Analytics"));
		Assert.NotNull(GameObject.Find("AMConfigsParser"));
		// The parser made during the first frame wasn't started there, since Frame lists the
		// behaviours before calling Start. Its Start in this frame sets ended and runs the waiting
		// callbacks.
		Scene.Frame();
		Assert.Null(GameObject.Find("Analytics"));
		Play();
		// The instance from the first Play is still set and ended within this test, so the second
		// Play gets its callback at once and makes no new parser.
		Assert.Null(GameObject.Find("AMConfigsParser"));
		Assert.Null(GameObject.Find("Analytics"));
	}

	[Fact]
	public void SoundCloudRequestsReturnBodiesCookiesAndLocations () {
		var request = new SoundCloudRequest("test-client", "test-secret");
		Assert.Equal("GET /connect?a=1", request.GetRequest(server + "/connect", "a=1"));
		// The cookie is the URL-encoded path and query: /connect?a=1 becomes %2Fconnect%3Fa%3D1.
		Assert.Equal("session=%2Fconnect%3Fa%3D1", request.ResponseCookies);
		Assert.Equal("POST /connect user=me", request.PostRequest(server + "/connect", "user=me", request.ResponseCookies));
		Assert.Equal("/callback#user=me", request.ResponseLocation);
		// The stream address answers with a redirect to /media plus the path plus .mp3, and that
		// location is what GetStreamUrl returns.
		Assert.Equal("/media/tracks/7/stream.mp3", request.GetStreamUrl(server + "/tracks/7/stream"));
		// Each answer is closed, so repeated calls hold no more than one connection.
		Func<int> open = () => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections().Count(c => c.RemoteEndPoint.Port == new Uri(server).Port && c.State == TcpState.Established);
		int before = open();
		for (int i = 0; i < 5; i++) request.GetStreamUrl(server + "/tracks/7/stream");
		Assert.True(open() - before <= 1);
		var log = new StringWriter();
		Console.SetOut(log);
		request.Print();
		Assert.Equal("test-client", log.ToString().Trim());
	}

	[Fact]
	public void SoundCloudErrorsGiveEmptyAnswersOrReachTheCaller () {
		var request = new SoundCloudRequest("", "");
		Assert.Equal("", request.GetStreamUrl(""));
		// The server refuses a stream request without client_id with 401; that comes back here as
		// an empty string.
		Assert.Equal("", request.GetStreamUrl(server + "/tracks/7/stream"));
		// A post with no cookie is answered with 403, which reaches the caller as a WebException.
		Assert.Throws<WebException>(() => request.PostRequest(server + "/connect", "user=me", request.ResponseCookies));
		request.GetRequest(server + "/connect", "a=1");
		// An empty query is answered with 400 and gives an empty string, and the cookie from the
		// previous answer stays.
		Assert.Equal("", request.GetRequest(server + "/connect", ""));
		Assert.Equal("session=%2Fconnect%3Fa%3D1", request.ResponseCookies);
	}
}
