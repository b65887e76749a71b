/*
 * xUnit tests that play the game through Host.Run line by line, as on the console, then check the
 * returned state line, saved prefs, panel and car fields, and the console log. The constructor
 * resets the statics the game keeps between runs, sends console output into log and boots afresh,
 * so no test sees another's state. Because that state is static and the console is shared,
 * parallel runs are turned off. Where the game may load either scene of a pair, Scenes repeats the
 * commands 30 times and compares the set of scenes reached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the game afresh and plays it through the example, command by command.
public class GameTests {
	/// <summary>
	/// Everything the game logs, ad lines included; Logged counts matches in all of it since the
	/// test began.
	/// </summary>
	readonly StringWriter log = new StringWriter ();

	public GameTests () {
		PlayerPrefs.DeleteAll ();
		LevelManager.counter = LevelManager.counter1 = 0;
		LevelManager.isFromLevelComptNext = LevelManager.isFromLevelComptRetry = LevelManager.isFromLevelComptHome = false;
		Social.localUser = new Social.LocalUser ();
		Social.reported.Clear ();
		Time.timeScale = 1;
		Console.SetOut (log);
		Host.Boot ();
	}

	static LevelManager Level => Host.levelManager;
	static int Scene => SceneManager.GetActiveScene ().buildIndex;

	/// <summary>
	/// ToArray makes every line run in order; Last alone on a projection of an array need not call
	/// the selector for the earlier lines.
	/// </summary>
	static string Run (params string[] lines) => lines.Select (Host.Run).ToArray ().Last ();

	/// <summary>
	/// Zero-based indices of the objects whose own flag is on: with only AllLevels[6] active the
	/// result is {6}.
	/// </summary>
	static int[] Active (IEnumerable<GameObject> objects) => objects.Select ((o, i) => o.activeSelf ? i : -1).Where (i => i >= 0).ToArray ();

	int Logged (string ad) => Regex.Matches (log.ToString (), ad).Count;

	// The scenes that 30 runs of the lines end in.
	static int[] Scenes (params string[] lines) => Enumerable.Range (0, 30).Select (i => { Run (lines); return Scene; }).Distinct ().Order ().ToArray ();

	[Theory]
	[InlineData (1, "scene 0 | unlocked: 1 2 3 | selected: 3")]
	[InlineData (2, "scene 0 | unlocked: 1 2 3 4 5 | selected: 5")]
	public void Level_select_unlocks_the_levels_reached_and_highlights_the_current_one (int mode, string state) {
		// Mode 1 reads LevelNum and mode 2 reads LevelNumTM, so with 3 and 5 saved, mode 1 opens
		// levels 1 to 3 with 3 selected, and mode 2 opens 1 to 5 with 5 selected.
		Assert.Equal (state, Run ($"pref Mode {mode}", "pref LevelNum 3", "pref LevelNumTM 5", "load 0"));
		var levels = Host.levelSelect.transform;
		// Child 2 is level 3 and child 4 is level 5; the selected level's number is black while
		// level 1 stays white.
		Assert.Equal (Color.black, levels.GetChild (mode == 1 ? 2 : 4).GetChild (0).GetComponent<Text> ().color);
		Assert.Equal (Color.white, levels.GetChild (0).GetChild (0).GetComponent<Text> ().color);
	}

	[Theory]
	[InlineData (1, "LevelID", 5, 1)]
	[InlineData (1, "LevelID", 12, 3)]
	[InlineData (1, "LevelID", 25, 5)]
	[InlineData (2, "LevelIDTIME", 5, 1)]
	[InlineData (2, "LevelIDTIME", 12, 3)]
	[InlineData (2, "LevelIDTIME", 25, 5)]
	public void Choosing_a_level_stores_it_and_loads_either_scene_of_its_group (int mode, string key, int id, int scene) {
		// Saving 30 for both modes unlocks every level, so any id is accepted.
		Run ($"pref Mode {mode}", "pref LevelNum 30", "pref LevelNumTM 30", "load 0");
		// Taken before the click, since the click's frame loads the next scene and clears
		// Host.levelSelect.
		var loading = Host.levelSelect.loadingObj;
		Run ($"click LoadLevel {id}");
		Assert.True (loading.activeSelf);
		Assert.Equal (id, PlayerPrefs.GetInt (key));
		// Ids pair up with scenes: 5 with 1 or 2, 12 with 3 or 4, 25 with 5 or 6; each of the 30
		// runs starts from the menu again.
		Assert.Equal (new[] { scene, scene + 1 }, Scenes ("load 0", $"click LoadLevel {id}"));
	}

	[Fact]
	public void Choosing_a_level_in_time_mode_loads_only_an_unlocked_one () {
		// With LevelNumTM 3, id 3 is refused: the menu stays and nothing is saved, while id 2 is
		// stored and loads scene 1 or 2.
		Run ("pref Mode 2", "pref LevelNumTM 3", "load 0", "click LoadLevel 3");
		Assert.Equal (0, Scene);
		Assert.False (PlayerPrefs.saved.ContainsKey ("LevelIDTIME"));
		Run ("click LoadLevel 2");
		Assert.Equal (2, PlayerPrefs.GetInt ("LevelIDTIME"));
		Assert.InRange (Scene, 1, 2);
	}

	[Fact]
	public void Setting_up_a_level_shows_only_its_parts_and_the_chosen_car () {
		// LevelID counts from 0, so 6 is index 6 of the level arrays; SoundVol has a dot and so is
		// saved as a float.
		Run ("pref Mode 1", "pref LevelID 6", "pref CarID 1", "pref SoundVol 0.5", "load 1");
		Assert.Equal (new[] { 6 }, Active (Level.AllLevels));
		Assert.Equal (new[] { 6 }, Active (Level.EndPos.Select (end => end.gameObject)));
		Assert.True (Level.track2.activeSelf && Level.obstacles.activeSelf);
		Assert.False (Level.track1.activeSelf || Level.help1.activeSelf);
		Assert.Same (Level.AllCars [1].GetComponent<RCCCarControllerV2> (), Level.PlayerSrObj);
		Assert.Equal (0.5f, AudioListener.volume);
		Assert.True (AudioListener.pause);
	}

	[Theory]
	[InlineData (1, "LevelID", 10, false, false)]
	[InlineData (1, "LevelID", 15, true, false)]
	[InlineData (2, "LevelIDTIME", 2, false, true)]
	[InlineData (2, "LevelIDTIME", 25, true, false)]
	public void Setting_up_a_level_picks_the_track_and_the_tutorial_hint_by_level (int mode, string key, int id, bool track2, bool tutorial) {
		// In these cases track 2 with obstacles comes with ids 15 and 25 but not with 10 or 2, and
		// the tutorial hint comes only with time mode id 2.
		Run ($"pref Mode {mode}", $"pref {key} {id}", "load 1");
		Assert.Equal (track2, Level.track2.activeSelf && Level.obstacles.activeSelf);
		Assert.Equal (!track2, Level.track1.activeSelf);
		Assert.Equal (tutorial, Level.help1.activeSelf);
	}

	[Theory]
	[InlineData (0, true, false)]
	[InlineData (2, false, false)]
	[InlineData (3, false, true)]
	public void Setting_up_a_level_applies_the_saved_control_scheme (int scheme, bool steeringWheel, bool accelerometer) {
		Run ("pref Mode 1", $"pref controll {scheme}", "load 1");
		Assert.Equal (steeringWheel, Level.PlayerSrObj.steeringWheelControl);
		Assert.Equal (accelerometer, Level.PlayerSrObj.useAccelerometerForSteer);
		// A saved 0 is rewritten to 1 with the steering wheel on; 2 turns both off, and 3 turns on
		// the accelerometer.
		Assert.Equal (scheme == 0 ? 1 : scheme, PlayerPrefs.GetInt ("controll"));
	}

	[Fact]
	public void Free_drive_hides_health_and_keeps_the_stand () {
		Run ("pref Mode 3", "load 1");
		Assert.False (Level.healthObj.activeSelf);
		Assert.True (Level.FreemodeStand.activeSelf);
	}

	[Theory]
	[InlineData (1, "scene 3 | STAGE - 14 | ENERGY")]
	[InlineData (2, "scene 3 | STAGE - 05 | FUEL")]
	public void Starting_a_level_places_the_car_and_labels_the_stage (int mode, string state) {
		// Both ids are saved so each mode reads only its own: mode 1 takes LevelID 13 and labels
		// it stage 14, mode 2 takes LevelIDTIME 4 and labels it 05.
		int id = mode == 1 ? 13 : 4;
		Assert.StartsWith (state, Run ($"pref Mode {mode}", "pref LevelID 13", "pref LevelIDTIME 4", "load 3"));
		Assert.Equal (Level.PlayerPos [id].position, Level.playerCar.position);
		Assert.Equal (Level.PlayerPos [id].eulerAngles, Level.playerCar.eulerAngles);
		Assert.Equal (new[] { id }, Active (Enumerable.Range (0, 30).Select (i => Level.finishedObj.transform.GetChild (i).gameObject)));
		Assert.False (Level.FreemodeStand.activeSelf);
	}

	[Fact]
	public void Starting_after_the_complete_panel_shows_an_ad () {
		// Going on from the complete panel shows one AdMob ad; retrying from it then shows one
		// Chartboost ad, counted over the whole log.
		Run ("pref Mode 1", "load 1", "show levcomptObj", "click NextLev");
		Assert.Equal (1, Logged ("AdMob interstitial"));
		Run ("show levcomptObj", "click RetryLev");
		Assert.Equal (1, Logged ("Chartboost"));
	}

	[Fact]
	public void Starting_a_level_reports_achievements_only_for_a_signed_in_player () {
		// TimeSpend has a dot so it is saved as a float; without sign-in nothing is reported, and
		// after signin and a reload the four achievements are, sorted here by key.
		Run ("pref Mode 2", "pref TravelledDistance 10000", "pref TimeSpend 7200.0", "load 1");
		Assert.Empty (Social.reported);
		Run ("signin", "load 1");
		var expected = new[] { "ACHIEVEMENT_ID_DISTANCE_1", "ACHIEVEMENT_ID_DISTANCE_2", "ACHIEVEMENT_ID_TIME_1", "ACHIEVEMENT_ID_TIME_MODE" };
		Assert.Equal (expected, Social.reported.Keys.Order ());
	}

	[Fact]
	public void Driving_shows_the_distance_and_the_gear () {
		Run ("pref Mode 1", "load 1", "click startEngineButton");
		// Set directly because nothing in RCCCarControllerV2 changes it; drive 5 moves the car 5
		// units, shown as 5 M.
		Level.PlayerSrObj.currentGear = 2;
		Assert.Contains ("| 5 M | 2 Gear |", Run ("drive 5"));
	}

	[Fact]
	public void Back_key_closes_the_sound_menu_else_resumes_else_pauses () {
		// Escape first opens the pause menu, then closes an open sound menu and leaves pause open,
		// then resumes with help1 showing; with the fail panel open it does not pause.
		Run ("pref Mode 1", "load 1", "key Escape");
		Assert.True (Level.pauseMenuObj.activeSelf);
		Run ("click OptionMenu", "key Escape");
		Assert.False (Level.soundMenuObj.activeSelf);
		Assert.True (Level.pauseMenuObj.activeSelf);
		Run ("key Escape");
		Assert.False (Level.pauseMenuObj.activeSelf);
		Assert.True (Level.help1.activeSelf);
		Run ("show levFailedObj", "key Escape");
		Assert.False (Level.pauseMenuObj.activeSelf);
	}

	[Fact]
	public void Pause_stops_time_and_audio_and_resume_applies_the_saved_settings () {
		// Pausing sets time scale 0, pauses audio and hides the controller and seat belt hint;
		// resume rereads the controll and SoundVol saved in the meantime.
		Run ("pref Mode 1", "load 1", "click startEngineButton", "click PauseMenu1");
		Assert.Equal (0, Time.timeScale);
		Assert.True (AudioListener.pause);
		Assert.False (Level.Controller.activeSelf || Level.help2.activeSelf);
		Run ("pref controll 3", "pref SoundVol 0.3", "click ResumeMenu");
		Assert.Equal (1, Time.timeScale);
		Assert.False (AudioListener.pause);
		Assert.True (Level.Controller.activeSelf && Level.PlayerSrObj.useAccelerometerForSteer);
		Assert.Equal (0.3f, AudioListener.volume);
		Assert.True (Level.help2.activeSelf);
		Run ("click SeatBeltButton", "click PauseMenu1", "click ResumeMenu");
		Assert.False (Level.help1.activeSelf || Level.help2.activeSelf);
	}

	[Theory]
	[InlineData (1, "LevelID")]
	[InlineData (2, "LevelIDTIME")]
	public void Next_level_adds_up_the_totals_and_loads_the_next_level (int mode, string key) {
		// From 3 the next level is 4, labelled STAGE - 05; distance becomes 100 + 10 driven = 110,
		// and 0.26 is 13 frames of 0.02 s since the level started: one after the load, one after
		// the engine start and 11 from drive 10.
		Run ($"pref Mode {mode}", $"pref {key} 3", "pref TravelledDistance 100", "load 1", "click startEngineButton", "drive 10");
		var loading = Level.loadingObj;
		Assert.Matches ("^scene [12] \\| STAGE - 05", Run ("click NextLev"));
		Assert.True (loading.activeSelf);
		Assert.Equal (4, PlayerPrefs.GetInt (key));
		Assert.Equal (110, PlayerPrefs.GetInt ("TravelledDistance"));
		Assert.Equal (0.26, PlayerPrefs.GetFloat ("TimeSpend"), 3);
	}

	[Theory]
	[InlineData (1, "LevelID")]
	[InlineData (2, "LevelIDTIME")]
	public void Next_on_the_last_level_starts_again_from_the_first (int mode, string key) {
		// Next from index 29 wraps to 0, shown as STAGE - 01, in the last pair of scenes.
		Assert.Matches ("^scene [56] \\| STAGE - 01", Run ($"pref Mode {mode}", $"pref {key} 29", "load 5", "click NextLev"));
		Assert.Equal (0, PlayerPrefs.GetInt (key));
	}

	[Theory]
	[InlineData (2, 1, 2)]
	[InlineData (4, 3, 4)]
	[InlineData (6, 5, 6)]
	public void Next_and_retry_load_either_scene_of_the_group (int scene, int first, int last) {
		// Both retry and next stay within the scene's own pair: 2 gives 1 or 2, 4 gives 3 or 4, 6
		// gives 5 or 6.
		Run ("pref Mode 1");
		Assert.Equal (new[] { first, last }, Scenes ($"load {scene}", "click RetryLev"));
		Assert.Equal (new[] { first, last }, Scenes ($"load {scene}", "click NextLev"));
	}

	[Fact]
	public void Retry_adds_up_the_totals_and_shows_an_ad_every_second_time () {
		Run ("pref Mode 1", "load 1", "click startEngineButton", "drive 3", "show levFailedObj", "click RetryLev");
		Assert.Equal (3, PlayerPrefs.GetInt ("TravelledDistance"));
		Run ("click PauseMenu1", "click PauseRetryLev");
		// Chartboost counts over four retries that alternate between the fail panel and the pause
		// menu: none after the first two, one after the third, two after the fourth.
		Assert.Equal (0, Logged ("Chartboost"));
		Run ("show levFailedObj", "click RetryLev");
		Assert.Equal (1, Logged ("Chartboost"));
		Run ("click PauseMenu1", "click PauseRetryLev");
		Assert.Equal (2, Logged ("Chartboost"));
	}

	[Fact]
	public void Home_adds_the_totals_only_from_the_end_panels () {
		// Going home mid-level adds nothing; from the complete panel it adds 4 without an ad, and
		// from the fail panel it adds 4 more with one Chartboost ad.
		Run ("pref Mode 1", "pref LevelNum 1", "load 1", "click startEngineButton", "drive 4", "click BacktoHome");
		Assert.Equal (0, Scene);
		Assert.Equal (0, PlayerPrefs.GetInt ("TravelledDistance"));
		Run ("load 1", "click startEngineButton", "drive 4", "show levcomptObj", "click BacktoHome");
		Assert.Equal (4, PlayerPrefs.GetInt ("TravelledDistance"));
		Assert.Equal (0, Logged ("Chartboost"));
		Run ("load 1", "click startEngineButton", "drive 4", "show levFailedObj", "click PauseTotoHome");
		Assert.Equal (8, PlayerPrefs.GetInt ("TravelledDistance"));
		Assert.Equal (1, Logged ("Chartboost"));
		Assert.Equal (0, Scene);
	}

	[Fact]
	public void Sound_settings_are_saved_and_applied_to_the_car () {
		// gameSoundToOFF mutes only the music; GMusic and VSound hold 1 for off and 0 for on, and
		// the second OptionMenu click closes the sound menu.
		Run ("pref Mode 1", "load 1", "click OptionMenu", "click gameSoundToOFF");
		var car = Level.PlayerSrObj;
		Assert.True (Level.soundMenuObj.activeSelf);
		Assert.True (car.musicSound.mute);
		Assert.False (car.engineSound.mute);
		Run ("click vehicleSoundToOFF", "click gameSoundToON");
		Assert.Equal ((0, 1), (PlayerPrefs.GetInt ("GMusic"), PlayerPrefs.GetInt ("VSound")));
		Assert.False (car.musicSound.mute);
		Assert.True (car.engineSound.mute);
		Run ("click vehicleSoundToON", "click OptionMenu");
		Assert.False (car.engineSound.mute || Level.soundMenuObj.activeSelf);
	}

	[Fact]
	public void Controls_switch_between_steering_wheel_and_analog () {
		// Each ControllMenu then ControllAnimMenu pair toggles controll between 2, analog, and 1,
		// steering wheel.
		Run ("pref Mode 1", "load 1", "click ControllMenu", "click ControllAnimMenu");
		Assert.Equal (2, PlayerPrefs.GetInt ("controll"));
		Assert.False (Level.PlayerSrObj.steeringWheelControl);
		Run ("click ControllMenu", "click ControllAnimMenu");
		Assert.Equal (1, PlayerPrefs.GetInt ("controll"));
		Assert.True (Level.PlayerSrObj.steeringWheelControl);
	}

	[Theory]
	[InlineData (1, "LevelID", 2, true)]
	[InlineData (1, "LevelID", 3, false)]
	[InlineData (2, "LevelIDTIME", 2, true)]
	public void Starting_the_engine_lets_the_car_go_and_asks_for_the_seat_belt_in_the_first_levels (int mode, string key, int id, bool seatBeltHint) {
		// Before the engine starts, drive moves nothing because the car cannot be controlled;
		// afterwards 2 metres show.
		Assert.Contains ("| 0 M |", Run ($"pref Mode {mode}", $"pref {key} {id}", "load 1", "drive 2"));
		Assert.Contains ("| 2 M |", Run ("click startEngineButton", "drive 2"));
		Assert.Same (Level.startEnBtnSprite, Level.startEnBtnImg.sprite);
		Assert.False (AudioListener.pause || Level.help1.activeSelf);
		// The seat belt hint shows for id 2 in either mode but not for id 3.
		Assert.Equal (seatBeltHint, Level.help2.activeSelf);
		Run ("click SeatBeltButton");
		Assert.False (Level.help2.activeSelf);
	}
}
