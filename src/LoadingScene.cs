/*
 * Restores the saved language at Awake. On the first Start of a run it resets the temporary
 * volumes and, if no language is saved, shows the language panel instead of loading the scene at
 * loadSceneIndex.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {

	public static bool firstPlay;
	public static int loadSceneIndex = 5;
	public GameObject languagePanel;

	private void Awake()
	{
	
		if(PlayerPrefs.HasKey("language"))
		{
			// Stored 0 means English and 1 means Thai; any other value falls back to English.
			switch (PlayerPrefs.GetInt("language"))
			{
			case 0:
				LanguageManager.mode = LanguageManager.Mode.English;
				break;
			case 1:
				LanguageManager.mode = LanguageManager.Mode.Thai;
				break;
			default:
				LanguageManager.mode = LanguageManager.Mode.English;
				break;
			}	
		
		}
	
	}
	// Use this for initialization
	void Start () {

		if (!firstPlay) {

			AudioManager.tempmusicvolume = 1.0f;
			AudioManager.tempsfxvolume = 1.0f;
			firstPlay = true;


			if(!PlayerPrefs.HasKey("language") )
			{
				languagePanel.SetActive(true);
				// Skips the load; firstPlay is already true, so the next Start loads directly.
				return;
			}



		}

			LoadLevel(loadSceneIndex);



	}
	public void LoadLevel(int sceneIndex){
		Application.LoadLevel (sceneIndex);
	}
			

}
