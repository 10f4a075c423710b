/*
 * Shows a stage's tutorial lines one per ShowText call while the game is paused, then removes
 * itself and resumes time. Stages without a case destroy it at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

	public UnityEngine.UI.Text caption;
	public string[] strArray;
	public string[] strArrayEng;
	public string[] strArray2;
	public string[] strArrayEng2;
	public string[] strArray3;
	public string[] strArrayEng3;
	public string[] strArray4;
	public string[] strArrayEng4;

	//Add All Stage which have tutorial in here
	public static int[] haveTutorial = {0 , 10, 20, 1};
	
	public Queue<string> strQueue = new Queue<string>();
	public Queue<int> vceQueue = new Queue<int>();

	void Start () 
	{
		switch (StageData.currentStage)
		{
			case 0: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray : strArrayEng); break;
			case 10: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray2 : strArrayEng2); break;
			case 20: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray3 : strArrayEng3); break;
			case 1: LoadString(LanguageManager.mode == LanguageManager.Mode.Thai ? strArray4 : strArrayEng4); break;
			default: Destroy(gameObject); break;
		}
		
	}

	private void LoadString(string[] str)
	{
		for (int i = 0; i < str.Length; i++)
		{
			strQueue.Enqueue(str[i]);
		}

		ShowText();
	}

	public void ShowText()
	{
		// Pausing on every call holds gameplay while lines remain. Destroy takes effect at frame
		// end, so restoring the time scale after it still runs.
		Time.timeScale = 0;
		if (strQueue.Count == 0)
		{
			Destroy(gameObject);
			Time.timeScale = 1;
		}
		if (strQueue.Count > 0)
		{
			caption.text = strQueue.Dequeue().Replace("\\n", System.Environment.NewLine);
		}
	}
}
