/*
 * Drives the world map screen. On start it shows the stage page that holds the saved stage and
 * saves progress. It then lets the player pick a level and a character. PlayGame copies the
 * selection into StageData and sets LoadingScene.loadSceneIndex before opening the Loading scene.
 * Stage, character and window panels are switched by deactivating every entry in their array and
 * activating one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Worldmap : MonoBehaviour {

	public GameObject[] window;
	public GameObject[] stage;
	public GameObject[] character;
	public Button glacier_btn;
	int currentPage, selectedLevel, selectedCharacter;

	void Start () {
		// Integer division picks the page of ten stages, so stage 23 gives page 2.
		currentPage = (int)Mathf.Floor (StageData.currentStage / 10);
		ToggleStageAt (currentPage);

		// Progress is written each time the world map opens.
		FindObjectOfType<GameProgress> ().Save ();
	}

	public void ToggleStageAt(int value) {
		ToggleOffStages ();
		stage [value].SetActive (true);
	}

	public void ToggleCharacterAt(int value) {
		ToggleOffCharacters ();
		character [value].SetActive (true);
		selectedCharacter = value;
	}

	void ToggleWindowAt (int value) {
		ToggleOffWindows ();
		window [value].SetActive (true);
	}

	void ToggleOffWindows () {
		for (int i = 0; i < window.Length; i++) {
			window[i].SetActive (false);
		}
	}

	void ToggleOffStages () {
		for (int i = 0; i < stage.Length; i++) {
			stage[i].SetActive (false);
		}
	}

	void ToggleOffCharacters () {
		for (int i = 0; i < character.Length; i++) {
			character[i].SetActive (false);
		}
	}

	public void ToggleSetting () {
		ToggleWindowAt (0);
	}

	public void ToggleHome () {
		LoadingScene.loadSceneIndex = 5;
		Application.LoadLevel ("Loading");
	}

	public void ToggleSelectCharacter (int index) {
		selectedLevel = index;
		// Level 0 skips the character window and plays at once with character 2.
		if (index == 0) {
			selectedCharacter = 2;
			PlayGame ();
		} else {
			ToggleCharacterAt (1);
			ToggleWindowAt(1);
		}
	}

	/// <summary>
	/// Load after DeleteAll leaves the language untouched but zeroes the stage and every star; Save
	/// then rewrites those values.
	/// </summary>
	public void ResetAllData () {
		PlayerPrefs.DeleteAll ();

		FindObjectOfType<GameProgress> ().Load ();
		FindObjectOfType<GameProgress> ().Save ();

		LoadingScene.loadSceneIndex = 1;
		Application.LoadLevel ("Loading");

	}

	public static bool HaveCutscene () {
		for (int i = 0; i < CutsceneManager.haveCutscene.Length; i++) {
			if (StageData.currentStage == CutsceneManager.haveCutscene [i]) {
				return true;
			}
		}
		return false;
	}

	public static bool HaveTutorial () {
		for (int i = 0; i < TutorialManager.haveTutorial.Length; i++) {
			if (StageData.currentStage == TutorialManager.haveTutorial [i]) {
				return true;
			}
		}
		return false;

	}

	public void PlayGame () {
		// This must come before HaveCutscene, which reads StageData.currentStage.
		StageData.currentStage = selectedLevel;
		StageData.selectedCharacter = selectedCharacter;

		if (HaveCutscene ()) {
			LoadingScene.loadSceneIndex = 2;
			Application.LoadLevel ("Loading");
		} else {
			
			// A cutscene takes precedence; otherwise stages ending in 9, such as 9 or 19, load
			// scene 4 and the rest load scene 3.
			if (StageData.currentStage % 10 == 9) {
				LoadingScene.loadSceneIndex = 4;
				Application.LoadLevel ("Loading");
			} else {
				LoadingScene.loadSceneIndex = 3;
				Application.LoadLevel ("Loading");
			}
		}
	}
}
