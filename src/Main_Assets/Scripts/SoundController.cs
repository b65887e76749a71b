/*
 * Awake stores the instance in the static Static, through which other code plays the back,
 * button-click and engine-start clips as one-shots on one AudioSource.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public static SoundController Static;
	public AudioSource audioSource;
	public AudioClip backSound, buttonClickSound, startEngineSound;

	void Awake () {
		Static = this;
	}

	public void playBackSound () {
		audioSource.PlayOneShot (backSound);
	}

	public void PlayButtonClickSound () {
		audioSource.PlayOneShot (buttonClickSound);
	}

	public void PlayStartEngineSound () {
		audioSource.PlayOneShot (startEngineSound);
	}
}
