/*
 * Runs a stage's score, move count and star display, and shows the win or lose panel. Start shows
 * the move notice, stage label and world background. After two seconds it hides the notice and
 * lets the player shoot.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	public PlayerManager playerManager;
	
	public GameObject noticeMe;
	public Text noticeText;
	public Text txtStage;

	public int Score;
	/// <summary>
	/// Setting the value through this property refreshes its label and stars, which is why Start
	/// assigns both values back to themselves.
	/// </summary>
	public int score{get{ return Score;} set{Score = value ; UpdateScore();}}
	
	public int MarbleLeft;
	public int marbleleft{get{ return MarbleLeft;} set{MarbleLeft = value ; UpdateMarbleLeft();}}

	public Text txtScore;
	public Text txtMarbleLeft;

	public GameObject winPanel;
	public GameObject losePanel;

	#region Background stage
	public enum Mode {Puzzle, Boss};
	public Mode mode = Mode.Puzzle;

	public int starIndex = 0;
	public int[] goal;
	public GameObject[] star;
	public Image bgImage;
	public Sprite[] bgSprite;
	#endregion 
	void Start () {
		score = Score;
		marbleleft = MarbleLeft;

		switch(LanguageManager.mode){
			case LanguageManager.Mode.English:
				noticeText.text = "Clear stage within "+marbleleft+" moves";
			break;
			case LanguageManager.Mode.Thai:
				noticeText.text = "เคลียร์ด่านด้วยลูกแก้ว "+marbleleft+" ลูก";
			break;
		}

		// Stage 12 shows as 2-3: the world is stage / 10 plus one, and the level is stage % 10
		// plus one.
		txtStage.text = "" + (Mathf.Floor(StageData.currentStage/10)+1)+"-"+((StageData.currentStage%10)+1);
		bgImage.sprite = bgSprite[(int) Mathf.Floor(StageData.currentStage / 10)];

		Invoke("GameStart", 2);
	}
	
	public void RestartGame()
	{
		LoadingScene.loadSceneIndex = Application.loadedLevel;
		Application.LoadLevel("Loading");
	}

	public void WinGame()
	{
		// Each unused move is worth 10 points, added before the count is set to zero.
		score += marbleleft*10;
		marbleleft = 0;
		winPanel.SetActive(true);
	}

	public void LoseGame()
	{
		losePanel.SetActive(true);
	}

	void GameStart()
	{
		noticeMe.SetActive(false);
		playerManager.canShoot = true;
	}

	void UpdateScore()
	{
		txtScore.text = Score.ToString();
		UpdateStar();
	}

	void UpdateStar(){
		// Stars advance by at most one per score change, and only once the score strictly exceeds
		// the next goal.
		if(starIndex > goal.Length-1) return;

		if(score > goal[starIndex]){
			starIndex++;
			ToggleStar(starIndex);
		}
	}

	void ToggleStar(int index){
		//reset
		for(int i =0;i<star.Length;i++){
			star[i].SetActive(false);
		}
		star[index].SetActive(true);
	}

	void UpdateMarbleLeft()
	{
		txtMarbleLeft.text = marbleleft.ToString();
	}

	public void BackToWorldMap()
	{
		LoadingScene.loadSceneIndex = 1;
		Application.LoadLevel("Loading");
	}
}
