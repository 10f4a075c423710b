/*
 * Drives the home menu. Start saves progress; if the current stage reads 30 it resets it to 0,
 * saves again, shows the credit window with the menu hidden, and quits after 27 seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HomeScene : MonoBehaviour {

	public GameObject CreditWindow;
	public GameObject ButtonsParent;
	public GameObject ButtonSetting;
	// Use this for initialization
	public void Start () {

		FindObjectOfType<GameProgress> ().Save ();
		if (StageData.currentStage == 30) {
			StageData.currentStage=0;
			FindObjectOfType<GameProgress>().Save();
			ToggleCredit(true);
			ButtonsParent.SetActive(false);
			ButtonSetting.SetActive(false);
			// Made non-interactable so clicking the window does nothing during the timed credits.
			CreditWindow.GetComponent<Button>().interactable = false;
		    Invoke("QuitGame",27);

		}
	
	
	}

	public void ToggleCredit(bool value){
		CreditWindow.SetActive (value);

	}

	
	public void PlayGame(){
		LoadingScene.loadSceneIndex = 1;
		Application.LoadLevel("Loading");
	}

	public void QuitGame(){
		Application.Quit ();
	}

	public void ResetAllData(){

		PlayerPrefs.DeleteAll ();
		// Reloads progress from the emptied prefs and writes it back, then reopens the game
		// through the Loading scene.
		FindObjectOfType<GameProgress> ().Load ();
		FindObjectOfType<GameProgress> ().Save ();

		LoadingScene.loadSceneIndex = 1;
		Application.LoadLevel("Loading");
	

		
	}
}
