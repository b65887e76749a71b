// Plays Unity's part for the game's scripts: makes the objects that live across scenes, builds the
// menu (scene 0) and the gameplay scene (1 to 6), calls Awake, Start and Update, and presses the
// buttons. Commands come one a line on standard input; after each, one frame runs and the state prints.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host {
	/// <summary>
	/// Frame adds frameTime × Time.timeScale, so 13 frames at scale 1 add 0.26 and frames at scale
	/// 0 add nothing.
	/// </summary>
	const float frameTime = 0.02f;
	static readonly string[] closedPanels = { "levcomptObj", "levFailedObj", "pauseMenuObj", "soundMenuObj", "loadingObj" };
	/// <summary>
	/// Every LevelManager panel field that is built and reported, with the ones in closedPanels
	/// built inactive; State lists the open ones in this order.
	/// </summary>
	static readonly string[] panels = closedPanels.Concat (new[] { "healthObj", "help1", "help2", "FreemodeStand", "Controller" }).ToArray ();
	/// <summary>
	/// Found again by every Load: in the menu levelManager is null, in a level levelSelect is null,
	/// and Run and State branch on that.
	/// </summary>
	public static LevelSelect levelSelect;
	public static LevelManager levelManager;

	static void Main () {
		Boot ();
		for (string line; (line = Console.ReadLine ()) != null;) {
			Console.WriteLine (Run (line));
		}
	}

	// Starts the game: the objects that live across scenes, then the menu.
	public static void Boot () {
		// These are made before Load(0) opens a new scene, so Call never reaches them; only the
		// Awake sent here runs, and the statics it sets stay reachable.
		var sound = Make ("SoundController").AddComponent<SoundController> ();
		sound.audioSource = sound.gameObject.AddComponent<AudioSource> ();
		sound.backSound = new AudioClip ();
		sound.buttonClickSound = new AudioClip ();
		sound.startEngineSound = new AudioClip ();
		Send (sound, "Awake");
		Send (Make ("adMobManager").AddComponent<adMobManager> (), "Awake");
		Send (Make ("chart_Ads").AddComponent<chart_Ads> (), "Awake");
		Load (0);
	}

	/// <summary>
	/// An empty or unknown command returns an error without running a frame; each known one ends
	/// with one frame and the state line.
	/// </summary>
	public static string Run (string line) {
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		var arg = words.ElementAtOrDefault (1);
		switch (words.FirstOrDefault ()) {
		case "pref":
			// A value with a dot is saved as a float in the invariant culture, otherwise as an
			// int: "pref SoundVol 0.5" saves 0.5f, "pref Mode 1" saves 1.
			if (words [2].Contains ('.')) {
				PlayerPrefs.SetFloat (arg, float.Parse (words [2], CultureInfo.InvariantCulture));
			} else {
				PlayerPrefs.SetInt (arg, int.Parse (words [2]));
			}
			break;
		case "prefs":
			Console.WriteLine (string.Join (" ", PlayerPrefs.saved.Select (pref => pref.Key + "=" + pref.Value)));
			break;
		case "load":
			Load (int.Parse (arg));
			break;
		case "click":
			// Targets the level manager in a level, else the level select; further words become
			// int arguments, so "click LoadLevel 12" calls LoadLevel(12).
			Send ((MonoBehaviour)levelManager ?? levelSelect, arg, words.Skip (2).Select (word => (object)int.Parse (word)).ToArray ());
			break;
		case "key":
			// Frame clears it after Update, so GetKeyUp sees it only in the frame this command
			// runs.
			Input.keyReleased = Enum.Parse<KeyCode> (arg);
			break;
		case "drive":
			for (int metre = 0; metre < int.Parse (arg); metre++) {
				// Looked up each metre because a frame may have loaded another scene.
				var car = levelManager.PlayerSrObj;
				if (car.canControl && Time.timeScale > 0) {
					// Yaw is in degrees: at y = 90 the step is (1, 0, 0), one unit, which the
					// car's Update counts as one metre; a car that cannot be controlled, or paused
					// time, stays put, yet the frame still runs.
					float yaw = car.transform.eulerAngles.y * MathF.PI / 180;
					car.transform.position += new Vector3 (MathF.Sin (yaw), 0, MathF.Cos (yaw));
				}
				Frame ();
			}
			break;
		case "show":
			Panel (arg).SetActive (true);
			break;
		case "signin":
			Social.localUser.Authenticate (success => { });
			break;
		default:
			return "unknown command: " + line;
		}
		// A load the command asked for happens at the start of this frame, so the state below
		// already shows the new scene.
		Frame ();
		return State ();
	}

	/// <summary>
	/// Opening first gives the builders an empty scene; every Awake then runs before any Start, and
	/// only behaviours on objects active in the hierarchy get them.
	/// </summary>
	public static void Load (int buildIndex) {
		SceneManager.Open (buildIndex);
		if (buildIndex == 0) {
			BuildMenu ();
		} else {
			BuildLevel ();
		}
		levelSelect = Object.FindObjectOfType<LevelSelect> ();
		levelManager = Object.FindObjectOfType<LevelManager> ();
		Call ("Awake");
		Call ("Start");
	}

	public static void Frame () {
		// A load asked for since the last frame comes first, so the new scene gets Awake, Start
		// and its first Update in this frame.
		if (SceneManager.requested is int buildIndex) {
			Load (buildIndex);
		}
		Time.time += frameTime * Time.timeScale;
		Call ("Update");
		Input.keyReleased = KeyCode.None;
	}

	public static string State () {
		var scene = "scene " + SceneManager.GetActiveScene ().buildIndex;
		if (levelManager == null) {
			// A level is unlocked when its lock is inactive and selected when its button shows
			// SelLevImg; numbers start at 1, so index 2 prints as 3.
			var unlocked = Enumerable.Range (0, 30).Where (i => !levelSelect.Locks [i].activeSelf);
			var selected = Enumerable.Range (0, 30).Where (i => levelSelect.transform.GetChild (i).GetComponent<Image> ().sprite == levelSelect.SelLevImg);
			return $"{scene} | unlocked: {string.Join (" ", unlocked.Select (i => i + 1))} | selected: {string.Join (" ", selected.Select (i => i + 1))}";
		}
		var level = levelManager;
		var open = string.Join (" ", panels.Where (name => Panel (name).activeSelf));
		return $"{scene} | {level.LevelNoText.text} | {level.energytext.text} | {level.DistanceTxt.text} | {level.GearTxt.text} | open: {open} | timeScale {Time.timeScale} | audio {(AudioListener.pause ? "paused" : "on")}, volume {AudioListener.volume}";
	}

	static GameObject Panel (string name) {
		return (GameObject)typeof(LevelManager).GetField (name).GetValue (levelManager);
	}

	static void Call (string method) {
		// The array is taken once, so objects made during these calls wait for the next call.
		foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour> ()) {
			Send (behaviour, method);
		}
	}

	// Calls the method by its name, and logs what it throws, as Unity.
	static void Send (MonoBehaviour behaviour, string method, params object[] args) {
		// Private methods count too; a missing method is skipped, and an exception thrown inside
		// is logged so Call goes on.
		try {
			behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (behaviour, args);
		} catch (TargetInvocationException e) {
			Debug.Log (e.InnerException);
		}
	}

	static GameObject Make (string name, Transform parent = null, bool active = true) {
		var gameObject = new GameObject (name);
		if (parent != null) {
			gameObject.transform.SetParent (parent);
		}
		gameObject.SetActive (active);
		return gameObject;
	}

	static void BuildMenu () {
		var select = Make ("LevelSelect").AddComponent<LevelSelect> ();
		select.Locks = new GameObject [30];
		for (int i = 0; i < 30; i++) {
			var button = Make ("Level " + (i + 1), select.transform);
			button.AddComponent<Image> ();
			Make ("Text", button.transform).AddComponent<Text> ().text = "" + (i + 1);
			select.Locks [i] = Make ("Lock " + (i + 1));
		}
		select.SelLevImg = new Sprite ();
		select.unSeleImg = new Sprite ();
		select.loadingObj = Make ("Loading", null, false);
	}

	static void BuildLevel () {
		// Inactive cars get no Awake, Start or Update until one is turned on.
		var cars = new[] { Make ("Car 1", null, false), Make ("Car 2", null, false) };
		foreach (var car in cars) {
			var controller = car.AddComponent<RCCCarControllerV2> ();
			controller.musicSound = car.AddComponent<AudioSource> ();
			controller.engineSound = car.AddComponent<AudioSource> ();
		}
		var level = Make ("LevelManager").AddComponent<LevelManager> ();
		level.AllCars = cars;
		level.AllLevels = new GameObject [30];
		level.PlayerPos = new Transform [30];
		level.EndPos = new Transform [30];
		level.finishedObj = Make ("Finished");
		for (int i = 0; i < 30; i++) {
			level.AllLevels [i] = Make ("Level " + (i + 1));
			level.PlayerPos [i] = Make ("Start " + (i + 1)).transform;
			// Starts lie 100 apart on x and turn 90 degrees per level in a cycle of four: index 13
			// starts at x = 1300 facing y = 90.
			level.PlayerPos [i].position = new Vector3 (100 * i, 0, 0);
			level.PlayerPos [i].rotation = Quaternion.Euler (0, 90 * (i % 4), 0);
			level.EndPos [i] = Make ("End " + (i + 1)).transform;
			Make ("Finish " + (i + 1), level.finishedObj.transform, false);
		}
		foreach (var name in panels) {
			typeof(LevelManager).GetField (name).SetValue (level, Make (name, null, !closedPanels.Contains (name)));
		}
		level.track1 = Make ("track1");
		level.track2 = Make ("track2");
		level.obstacles = Make ("obstacles");
		level.LevelNoText = Make ("LevelNoText").AddComponent<Text> ();
		level.energytext = Make ("energytext").AddComponent<Text> ();
		level.DistanceTxt = Make ("DistanceTxt").AddComponent<Text> ();
		level.GearTxt = Make ("GearTxt").AddComponent<Text> ();
		level.pauseAnim = Make ("pauseAnim").AddComponent<DOTweenAnimation> ();
		level.soundAnim = Make ("soundAnim").AddComponent<DOTweenAnimation> ();
		level.SeatBeltAnim = Make ("SeatBeltAnim").AddComponent<DOTweenAnimation> ();
		level.startEngineAnim = Make ("startEngineAnim").AddComponent<DOTweenAnimation> ();
		level.startEnBtnImg = Make ("startEnBtn").AddComponent<Image> ();
		level.startEnBtnSprite = new Sprite ();
	}
}
