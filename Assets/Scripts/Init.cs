/*
 * Runs once at launch: it survives scene loads, locks portrait orientation and 60 fps, and seeds
 * default PlayerPrefs on the first run as counted by GameCounter. Start then restores the enemy
 * display counter, adding one for every enemyAddTime seconds since the saved quit time and capping
 * at enemyMax. After that it unlocks content for each stage passed, registers sound effects,
 * applies the mute setting and loads the Opening scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Init : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad (this);
		Screen.orientation = ScreenOrientation.Portrait;
		Application.targetFrameRate = 60;

		int counter = PlayerPrefs.GetInt ("GameCounter");
		// GetInt returns 0 for a missing key, so a zero GameCounter means first launch, and every
		// progress key is reset to 0.
		if (counter == 0) {
			PlayerPrefs.SetInt("Version", 1);
			PlayerPrefs.SetInt("StageNo", 0);
			PlayerPrefs.SetInt("Natsuki", 0);
			PlayerPrefs.SetInt("WatchManga", 0);
			PlayerPrefs.SetInt("WatchTutorialRoom", 0);
			PlayerPrefs.SetInt("WatchTutorialBattle", 0);
			PlayerPrefs.SetInt("EnemyCounter", 0);
			PlayerPrefs.SetInt("SoundMute", 0);
			PlayerPrefs.SetInt("Bath", 0);
			PlayerPrefs.SetInt("Piano", 0);
			PlayerPrefs.SetInt("FallProne", 0);
			PlayerPrefs.SetInt("Thief", 0);
			PlayerPrefs.SetInt("Bipedal", 0);
			PlayerPrefs.SetInt("CSE", 0);
		}
		counter++;
		PlayerPrefs.SetInt ("GameCounter", counter);
		PlayerPrefs.Save ();
	}
	
	// Use this for initialization
	void Start() {
		MainManager.Instance.mode = MainManager.GAMEMODE_INIT;

		MainManager.Instance.enemyDisplayCounter = PlayerPrefs.GetInt ("EnemyDispCounter");
		int savedTime = PlayerPrefs.GetInt ("AppQuitTime");
		int currentTime;
		int diffTime;
		DateTime toDay = DateTime.Now;
		TimeSpan sp = toDay.Subtract( new DateTime (1970, 1, 1));// 差分TimeSpanを求める
		// Current time as whole seconds since the Unix epoch, computed from local time.
		currentTime = (int)sp.TotalSeconds;

		if (savedTime <= 0) {
			savedTime = currentTime;
			MainManager.Instance.enemyDisplayCounter = 0;
		}

		// Example: with enemyAddTime 60 and 150 seconds elapsed, integer division adds 2 enemies
		// and drops the remainder.
		diffTime = (currentTime - savedTime) / MainManager.Instance.enemyAddTime;
		MainManager.Instance.enemyDisplayCounter += diffTime;
		if (MainManager.Instance.enemyDisplayCounter > MainManager.Instance.enemyMax) {
			MainManager.Instance.enemyDisplayCounter = MainManager.Instance.enemyMax;
		}

		//finalize AIJYOU
		int stageNo = PlayerPrefs.GetInt ("StageNo");
		// Unlocks are cumulative: StageNo n enables every unlock whose threshold is below n, so
		// StageNo 3 gives Bath, Piano and FallProne.
		if (stageNo > 0) {
			MainManager.Instance.addAijyouList ("Bath");
			PlayerPrefs.SetInt ("Bath", 1);
		}
		if (stageNo > 1) {
			MainManager.Instance.addAijyouList ("Piano");
			PlayerPrefs.SetInt ("Piano", 1);
		}
		if (stageNo > 2) {
			// FallProne becomes a neko motion that can lead on to Walk or Sit, and Sit, Walk and
			// Wagglingtail each gain FallProne as a next motion.
			List<string> fallList = new List<string> ();
			fallList.Add ("Walk");
			fallList.Add ("Sit");
			MainManager.Instance.nekoNextMotionList.Add ("FallProne", fallList);
			MainManager.Instance.nekoNextMotionList ["Sit"].Add ("FallProne");
			MainManager.Instance.nekoNextMotionList ["Walk"].Add ("FallProne");
			MainManager.Instance.nekoNextMotionList ["Wagglingtail"].Add ("FallProne");
			PlayerPrefs.SetInt ("FallProne", 1);
		}
		if (stageNo > 3) {
			MainManager.Instance.addAijyouList ("Thief");
			PlayerPrefs.SetInt ("Thief", 1);
		}
		if (stageNo > 4) {
			MainManager.Instance.addAijyouList ("Bipedal");
			PlayerPrefs.SetInt ("Bipedal", 1);
		}
		if (stageNo > 5) {
			MainManager.Instance.addAijyouList ("CSE");
			PlayerPrefs.SetInt ("CSE", 1);
		}

		PlayerPrefs.Save ();

		SoundManager.Instance.addSE ("SE/button65", "ButtonClickSE");
		SoundManager.Instance.addSE ("SE/button56", "ButtonNGSE");
		SoundManager.Instance.addSE ("SE/bomb1", "EnemyCrashSE");
		SoundManager.Instance.addSE ("SE/nyaa_01", "StaruButtonClickSE");
		SoundManager.Instance.addSE ("SE/unyaa_01", "Mew");
		SoundManager.Instance.addSE ("SE/piano", "Piano");
		SoundManager.Instance.addSE ("SE/shyuin", "SendReportSE");
		int mute = PlayerPrefs.GetInt ("SoundMute");
		if (mute == 0) {
			SoundManager.Instance.setMuteVolume (false);
		} else {
			SoundManager.Instance.setMuteVolume (true);
		}
		Application.LoadLevel("Opening");
	}

	// Update is called once per frame
	void Update() {

	}
}
