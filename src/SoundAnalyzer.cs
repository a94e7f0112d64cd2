/*
 * Flags a beat when the summed 1024-bin spectrum of this object's AudioSource passes a threshold,
 * and stretches cube vertically while the flag holds. A coroutine started in Start repeats the
 * check every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundAnalyzer : MonoBehaviour {
	AudioSource _audioSource;
	float[] spectrum;
	public int sensitivity = 100;
	IEnumerator MyUpdate() {
		while (true) {
			spectrum = _audioSource.GetSpectrumData(1024, 0, FFTWindow.Hamming);
			var res = GetSum(spectrum);
			// With sensitivity 100 the threshold is 0.1.
			beat = res > 0.001f * sensitivity;
			cube.localScale = beat ? new Vector3(1,1.5f,1) : Vector3.one;
			yield return new WaitForEndOfFrame();
		}
	}
	public bool beat;
	public Transform cube;

	float GetSum(float[] array) {
		float sum = 0;
		for (int i = 0; i < array.Length; i++) {
			sum += array[i];
		}
		return sum;
	}

	void Start() {
		beat = false;
		_audioSource = GetComponent<AudioSource>();
		
		StartCoroutine(MyUpdate());
	}
}
