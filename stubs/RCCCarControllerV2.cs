// Stand-in for the RCC car controller asset: no physics here. The player (the host) moves the car's
// transform; this keeps the distance travelled, the gear, the control settings and the car's sounds.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {
	public bool steeringWheelControl, useAccelerometerForSteer, canControl;
	public int currentGear;
	public float distanceTravelled;
	public AudioSource musicSound, engineSound;
	Vector3? lastPosition;

	void Update () {
		if (lastPosition != null) {
			distanceTravelled += Vector3.Distance (transform.position, lastPosition.Value);
		}
		lastPosition = transform.position;
	}

	// GMusic and VSound: 1 = off, 0 = on
	public void SoundSettingMenu () {
		musicSound.mute = PlayerPrefs.GetInt ("GMusic") == 1;
		engineSound.mute = PlayerPrefs.GetInt ("VSound") == 1;
	}
}
