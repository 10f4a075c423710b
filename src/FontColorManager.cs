/*
 * Colours the listed texts by world: white for stages 0-9 and 20-29, black for 10-19, and
 * unchanged beyond that.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontColorManager : MonoBehaviour {
	public Text[] textList;
	
	void Start () {
		for (int i = 0; i < textList.Length; i++)
		{
			switch((int)Mathf.Floor(StageData.currentStage/10))
			{
				case 0: textList[i].color = Color.white; break;
				case 1: textList[i].color = Color.black; break;
				case 2: textList[i].color = Color.white; break;
			}
		}
	}
}
