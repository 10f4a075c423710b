/*
 * Plays a stage's dialogue cutscene. Start picks one of eight parallel data sets by current stage
 * and language, and LoadString queues its lines, faces, backgrounds and music. Each ShowText call
 * then advances one line through the ChangeBackGround coroutine, which fades through the
 * transition object when the background changes. The canclick flag blocks further calls until that
 * coroutine ends. When the lines run out, stage 30 plays the ending, stages ending in 9 load scene
 * index 4, and all others load index 3.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CutsceneManager : MonoBehaviour {

	public GameObject Transition;
	public GameObject Ending;
	public Text caption;

	/// <summary>
	/// Within each numbered set, line k uses face k and background k. The face and background
	/// arrays therefore need at least as many entries as there are lines, or a dequeue fails.
	/// </summary>
	public string[] strArray;
	public string[] strArrayEng;
	public int[] CharacterFace;
	public int[] Background;
	/// <summary>
	/// Needs one track for the start plus one for each later line whose background index differs
	/// from the one showing, since ChangeBackGround dequeues music only then.
	/// </summary>
	public int[] BGM;
	
	public string[] strArray2;
	public string[] strArrayEng2;
	public int[] CharacterFace2;
	public int[] Background2;
	public int[] BGM2;
	
	public string[] strArray3;
	public string[] strArrayEng3;
	public int[] CharacterFace3;
	public int[] Background3;
	public int[] BGM3;
	
	public string[] strArray4;
	public string[] strArrayEng4;
	public int[] CharacterFace4;
	public int[] Background4;
	public int[] BGM4;
	
	public string[] strArray5;
	public string[] strArrayEng5;
	public int[] CharacterFace5;
	public int[] Background5;
	public int[] BGM5;
	
	public string[] strArray6;
	public string[] strArrayEng6;
	public int[] CharacterFace6;
	public int[] Background6;
	public int[] BGM6;
	
	public string[] strArray7;
	public string[] strArrayEng7;
	public int[] CharacterFace7;
	public int[] Background7;
	public int[] BGM7;
	
	public string[] strArray8;
	public string[] strArrayEng8;
	public int[] CharacterFace8;
	public int[] Background8;
	public int[] BGM8;

	//Add All Stage which have cutscene in here
	public static int[] haveCutscene = { 0, 1, 9, 10, 19, 20, 29, 30 };
	
	private CharFaceManager charFaceManager;
	private BackgroundManager backGroundManager;

	public Queue<string> strQueue = new Queue<string>();
	public Queue<int> chrQueue = new Queue<int>();
	public Queue<int> bckQueue = new Queue<int>();
	public Queue<int> bgmQueue = new Queue<int>();
	
	private bool canclick = true;

	void Awake()
	{
		charFaceManager = this.GetComponent<CharFaceManager>();
		backGroundManager = this.GetComponent<BackgroundManager>();
	}
	void Start () {
		switch (StageData.currentStage)
		{
			case 0: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray : strArrayEng, CharacterFace, Background, BGM); break;
			case 1: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray2 : strArrayEng2, CharacterFace2, Background2, BGM2); break;
			case 9: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray3 : strArrayEng3, CharacterFace3, Background3, BGM3); break;
			case 10: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray4 : strArrayEng4, CharacterFace4, Background4, BGM4); break;
			case 19: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray5 : strArrayEng5, CharacterFace5, Background5, BGM5); break; 
			case 20: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray6 : strArrayEng6, CharacterFace6, Background6, BGM6); break;
			case 29: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray7 : strArrayEng7, CharacterFace7, Background7, BGM7); break;
			case 30: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray8 : strArrayEng8, CharacterFace8, Background8, BGM8); break;
			default: break;
		}
	}

	private void LoadString(string[] str, int[] chr, int[] bck, int[] bgm)
	{
		for (int i = 0; i < str.Length; i++)
		{
			strQueue.Enqueue(str[i]);
		}
		for (int i = 0; i < chr.Length; i++)
		{
			chrQueue.Enqueue(chr[i]);
		}
		for (int i = 0; i < bck.Length; i++)
		{
			// The first background is shown at once, with no transition, and is also queued. The
			// first ChangeBackGround call then sees no change and skips the fade.
			if(i==0)
			{
				BackgroundManager.currentBackground = bck[i];
				backGroundManager.ResetBackground();
				bckQueue.Enqueue(bck[i]);
			}
			else {
				bckQueue.Enqueue(bck[i]);
			}
		}
		for (int i = 0; i < bgm.Length; i++)
		{
			bgmQueue.Enqueue(bgm[i]);
		}

		//Start first music
		FindObjectOfType<AudioManager>().PlayMusic(bgmQueue.Dequeue());
		ShowText();
	}

	public void ShowText()
	{
		if(!canclick) return;

		// Once the lines are used up, the next scene depends on the stage: stage 30 plays the
		// ending, 9, 19 or 29 go to loading index 4, and other stages go to index 3.
		if (strQueue.Count == 0)
		{
			if(StageData.currentStage == 30){ 
				canclick = false;
				Ending.SetActive(true);
				StartCoroutine(EndingScene());
			}
			else if (StageData.currentStage % 10 == 9)
			{
				LoadingScene.loadSceneIndex = 4;
				Application.LoadLevel("Loading");
			}
			else {
				LoadingScene.loadSceneIndex = 3;
				Application.LoadLevel("Loading");
			}
		}
		if (strQueue.Count > 0)
		{
			StartCoroutine(ChangeBackGround());
		}
	}

	IEnumerator EndingScene()
	{
		yield return new WaitForSeconds(1f);
		//anim outro
		yield return new WaitForSeconds(5f);
		Transition.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		LoadingScene.loadSceneIndex = 5;
		Application.LoadLevel("Loading");
	}
	IEnumerator ChangeBackGround()
	{
		// Clicks are ignored until the coroutine finishes, so a transition cannot be skipped or
		// overlapped halfway.
		canclick = false;
		int bckindex = bckQueue.Dequeue();
		bool change = false;
		// For example, with background 0 showing and next index 2, the transition appears and
		// music changes after 0.5 s. The text, face and background then update while covered, and
		// the transition hides 0.5 s later.
		if(bckindex != BackgroundManager.currentBackground)
		{
			change = true;
			Transition.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			//start next music
			FindObjectOfType<AudioManager>().PlayMusic(bgmQueue.Dequeue());
		}
		// Stored lines mark line breaks with the two characters backslash and n.
		caption.text = strQueue.Dequeue().Replace("\\n", System.Environment.NewLine);
		charFaceManager.ChangeFace(chrQueue.Dequeue());
		backGroundManager.ChangeBackground(bckindex);
		

		if(change){
			yield return new WaitForSeconds(0.5f);
			Transition.SetActive(false);
		}
		canclick = true;
	}
}
