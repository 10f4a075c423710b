/*
 * Keeps game progress in PlayerPrefs. The first instance survives scene loads and fills the static
 * stage, language and 30 star values from saved data. Save writes those same values back.
 */
using UnityEngine;

public class GameProgress : MonoBehaviour {

	public static GameObject dontDestroy;
	public static int[] star = new int[30];

	void Awake () {
		if (dontDestroy == null) {
			dontDestroy = gameObject;
			DontDestroyOnLoad (gameObject);
			// Only the first surviving instance loads, so a scene reload never overwrites values
			// changed in memory.
			Load ();
		} else if (dontDestroy != gameObject) {
			Destroy (gameObject);
		}
	}

	public void Load () {

		// The stage, like the stars below, is reset first so a wiped save reads as stage 0.
		StageData.currentStage = 0;
		if (PlayerPrefs.HasKey ("currentStage")) {
			StageData.currentStage = PlayerPrefs.GetInt ("currentStage");
		}

		if (PlayerPrefs.HasKey ("language")) {
			
			switch (PlayerPrefs.GetInt ("language")) {
				case 0:
					LanguageManager.mode = LanguageManager.Mode.English;
					break;
				case 1:
					LanguageManager.mode = LanguageManager.Mode.Thai;
					break;
				// Any stored value other than 0 or 1 falls back to English; with no key at all the
				// mode is left unchanged.
				default:
					LanguageManager.mode = LanguageManager.Mode.English;
					break;
			}

		}

		for (int i = 0; i < star.Length; i++) {
			star [i] = 0;
			// Keys run from "star0" to "star29", matching the 30-slot array.
			if (PlayerPrefs.HasKey ("star" + i.ToString ())) {
				star [i] = PlayerPrefs.GetInt ("star" + i.ToString ());
			}
		}


	}

	public void Save () {
		PlayerPrefs.SetInt ("currentStage", StageData.currentStage);
		// Every mode other than English is stored as 1, which Load reads back as Thai.
		PlayerPrefs.SetInt ("language", (LanguageManager.mode == LanguageManager.Mode.English) ? 0 : 1);

		for (int i = 0; i < star.Length; i++) {
			PlayerPrefs.SetInt ("star" + i.ToString(), star [i]);
		}

		PlayerPrefs.Save ();
	}

}
