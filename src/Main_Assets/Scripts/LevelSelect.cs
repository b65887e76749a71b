/*
 * Drives the level-select grid. Start reads the unlocked count for the current mode, hides the
 * locks of unlocked levels and highlights the latest unlocked button. LoadLevel stores the picked
 * index and loads a scene for it. The buttons are this object's first 30 children, each with a
 * Text as its first child.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;



public class LevelSelect : MonoBehaviour {
	public GameObject[] Locks;	
	public Sprite SelLevImg, unSeleImg;
	public GameObject loadingObj;
	int unlockedLevels;
	public Text[] bestTime;

	void Awake() {
           
	}

	void Start () {
		if (PlayerPrefs.GetInt ("Mode") == 1) {
			unlockedLevels = PlayerPrefs.GetInt ("LevelNum");
			// Hides Locks[0] through Locks[count-1]; a count of 3 unlocks the first three buttons.
			for (int i = 0; i <= unlockedLevels; i++) {
				if (unlockedLevels > i) {
					Locks [i].SetActive (false);
				}
			}
			for (int i = 0; i < 30; i++) {
				transform.GetChild (i).GetComponent<Image> ().sprite = unSeleImg;
				transform.GetChild (i).GetChild (0).GetComponent<Text> ().color = Color.white;
			}
			// Highlights the most recently unlocked level, so the count must be at least 1 for
			// this child index to be valid.
			transform.GetChild (PlayerPrefs.GetInt ("LevelNum") - 1).GetComponent<Image> ().sprite = SelLevImg;
			transform.GetChild (PlayerPrefs.GetInt ("LevelNum") - 1).GetChild (0).GetComponent<Text> ().color = Color.black;
		} else 	if (PlayerPrefs.GetInt ("Mode") == 2) {
			unlockedLevels = PlayerPrefs.GetInt ("LevelNumTM");
			for (int i = 0; i <= unlockedLevels; i++) {
				if (unlockedLevels > i) {
					Locks [i].SetActive (false);
				}
			}
			for (int i = 0; i < 30; i++) {
				transform.GetChild (i).GetComponent<Image> ().sprite = unSeleImg;
				transform.GetChild (i).GetChild (0).GetComponent<Text> ().color = Color.white;
			}
			transform.GetChild (PlayerPrefs.GetInt ("LevelNumTM") - 1).GetComponent<Image> ().sprite = SelLevImg;
			transform.GetChild (PlayerPrefs.GetInt ("LevelNumTM") - 1).GetChild (0).GetComponent<Text> ().color = Color.black;
		}
	
	}

	public void LoadLevel (int id) {

        // Mode 1 accepts any id; mode 2 only accepts ids below the unlocked count read in Start.
        // Ids 0–9 load scene 1 or 2, ids 10–19 scene 3 or 4, and ids of 20 and up scene 5 or 6.
        if (PlayerPrefs.GetInt("Mode") == 1) {
			
			PlayerPrefs.SetInt ("LevelID", id);
			loadingObj.SetActive (true);

             if (id<10)
             {
                    SceneManager.LoadSceneAsync(UnityEngine.Random.Range(1, 3));
              }

             else if(id>=10 && id <20)
             {
                    SceneManager.LoadSceneAsync(UnityEngine.Random.Range(3, 5));
              }

             else if (id >= 20)
             {
                    SceneManager.LoadSceneAsync(UnityEngine.Random.Range(5, 7));
             }
        } else if (PlayerPrefs.GetInt("Mode") == 2 && id <unlockedLevels) {
			
			PlayerPrefs.SetInt ("LevelIDTIME", id);
			loadingObj.SetActive (true);

            if (id < 10)
            {
                SceneManager.LoadSceneAsync(UnityEngine.Random.Range(1, 3));
            }

            else if (id >= 10 && id < 20)
            {
                SceneManager.LoadSceneAsync(UnityEngine.Random.Range(3, 5));
            }

            else if (id >= 20)
            {
                SceneManager.LoadSceneAsync(UnityEngine.Random.Range(5, 7));
            }
        }
	}
}
