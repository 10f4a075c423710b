/*
 * Fills the end-of-stage panel with score, character, stars and stage label, records a better star
 * count and sends play to the next scene. A panel with a star container counts as a win and plays
 * track 5, and one without plays track 6.
 */
using UnityEngine;

public class WinPanel : MonoBehaviour {
	public GameManager gameManager;
	public Transform player;
	public Transform star;
	public UnityEngine.UI.Text txtnextstage;
	public UnityEngine.UI.Text txtScore;
	public UnityEngine.UI.Text txtStage;
	
	bool nextstage = false;
	void Start () {
		if(txtScore!=null) txtScore.text = gameManager.score.ToString();
		player.GetChild(gameManager.playerManager.selectedCharacter).gameObject.SetActive(true);
		if(star!=null){
			if(StageData.currentStage >= 29 && txtnextstage!=null){
				txtnextstage.text = LanguageManager.mode == LanguageManager.Mode.Thai ? "ฉากจบเกม" : "Ending Scene";
			}
			// starIndex counts stars past the first, so a value of 2 lights three children and
			// stores 3.
			for (int i = 0 ; i <= gameManager.starIndex ; i++){
				star.GetChild(i).gameObject.SetActive(true);
			}
			FindObjectOfType<AudioManager>().PlayMusic(5);

		if((gameManager.starIndex+1) > GameProgress.star[StageData.currentStage]){
			GameProgress.star[StageData.currentStage] = (gameManager.starIndex+1);
			FindObjectOfType<GameProgress>().Save();
		}
		
		}
		else{
			//not complete the game
			FindObjectOfType<AudioManager>().PlayMusic(6);
		}

		switch(LanguageManager.mode){
			case LanguageManager.Mode.English:
				txtStage.text = "Stage "+ (Mathf.Floor(StageData.currentStage/10)+1)+"-"+((StageData.currentStage%10)+1);
			break;
			case LanguageManager.Mode.Thai:
				txtStage.text = "ด่าน "+ (Mathf.Floor(StageData.currentStage/10)+1)+"-"+((StageData.currentStage%10)+1);
			break;
		}
	}

	/// <summary>
	/// Win(true) advances to the next stage. Lose keeps the stage and returns to the world map at
	/// loading index 1.
	/// </summary>
	public void Win(bool value)
	{
		nextstage = value;
		Lose();
	}
	
	public void Lose()
	{
		FindObjectOfType<GameProgress>().Save();
		FindObjectOfType<GameProgress>().Load();

		// Stage 29 moves to 30 through the cutscene scene. Other stages advance and load index 4
		// if the new stage ends in 9, or index 3 otherwise. A stage that Worldmap.HaveCutscene
		// reports overrides either choice with index 2.
		if(StageData.currentStage == 29 && nextstage){
			StageData.currentStage = 30;
			LoadingScene.loadSceneIndex = 2;
		}
		else if(nextstage){
			StageData.currentStage++;
			if(StageData.currentStage % 10 != 9)
			{
				LoadingScene.loadSceneIndex = 3;
			}
			else {
				LoadingScene.loadSceneIndex = 4;
			}
		}
		else {
			LoadingScene.loadSceneIndex = 1;		
		}
		if(nextstage && Worldmap.HaveCutscene())
		{
			LoadingScene.loadSceneIndex = 2;
		}
		Application.LoadLevel("Loading");
	}
}
