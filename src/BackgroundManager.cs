/*
 * Shows one cutscene background from the list, tracked by a static index that survives scene
 * loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundManager : MonoBehaviour {

	public GameObject[] CutsceneList;
	public GameObject Transition;
	public static int currentBackground = 0;

	/// <summary>
	/// ResetBackground runs only when the index differs, so repeated calls change nothing.
	/// </summary>
	public void ChangeBackground(int index)
	{
		if(currentBackground == index) return;
		currentBackground = index;
		ResetBackground();
	}

	public void ResetBackground()
	{
		for(int i = 0; i < CutsceneList.Length; i++)
		{
			CutsceneList[i].SetActive(false);
		}
		CutsceneList[currentBackground].SetActive(true);
	}
}
