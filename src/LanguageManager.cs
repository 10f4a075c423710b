/*
 * Holds the global language in a static field and fills the listed texts from the matching Thai or
 * English array. Each array needs at least as many entries as textList.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour {
	public enum Mode{Thai, English};
	public static  Mode mode = Mode.Thai;
	public Mode modeDebug;

	public Text[] textList;
	public string[] thai;
	public string[] english;

	void Start () {
		if(FindObjectOfType<GameMode>().mode == GameMode.Mode.Debug)
		{
			mode = modeDebug;
		}

		ShowText();
	}
	public void ToggleLanguage()
	{
		if(mode == Mode.Thai){
			mode = Mode.English;
		}
		else{ 
			mode = Mode.Thai;
		}
		// Switching saves progress and reloads the current scene through the loading scene, so
		// every text is rebuilt in the new language.
		LoadingScene.loadSceneIndex = Application.loadedLevel;      
		FindObjectOfType<GameProgress>().Save();
		Application.LoadLevel("Loading");
	}

	public void ToggleEnglish()
	{
		mode = Mode.English;
	}

	public void ShowText()
	{
		switch(mode)
		{
			case Mode.Thai:
				for (int i = 0; i < textList.Length ; i++)
				{
					textList[i].text = thai[i].Replace("\\n", System.Environment.NewLine);
				}
			break;
			case Mode.English:
				for (int i = 0; i < textList.Length ; i++)
				{
					textList[i].text = english[i].Replace("\\n", System.Environment.NewLine);
				}
			break;
		}
	}
}
