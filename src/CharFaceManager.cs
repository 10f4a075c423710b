/*
 * Shows one character face at a time and sets the nameplate to that character's name, in Thai or
 * English by the global language setting.
 */
using UnityEngine;

public class CharFaceManager : MonoBehaviour {

	public GameObject[] FaceList;
	public UnityEngine.UI.Text txtName;
	/// <summary>
	/// Starts at -1 so that the first ChangeFace call with any valid index always runs.
	/// </summary>
	int currentface = -1;
	
	public void ChangeFace (int index) {

		if(currentface == index) return;

		currentface = index;
		ResetFaces();
		FaceList[index].SetActive(true);
		ChangeName(index);
	}

	private void ResetFaces()
	{
		for(int i = 0; i < FaceList.Length; i++)
		{
			FaceList[i].SetActive(false);
		}
	}

	/// <summary>
	/// Maps face indices to nameplate slots: 0-1 give 0, 2-7 give 1, 8 gives 2, 9 gives 3, 10 gives
	/// 4 and 11-12 give 5. Anything above 12 falls back to 0, and negative indices also give 0.
	/// </summary>
	private int GetNameIndex(int index)
	{
		//Nameplate index
		if(index <= 1)
		{
			return 0;
		}
		else if(index <= 7)
		{
			return 1;
		}
		else if(index <= 8)
		{
			return 2;
		}
		else if(index <= 9)
		{
			return 3;
		}
		else if(index <= 10)
		{
			return 4;
		}
		else if(index <= 12)
		{
			return 5;
		}
		return 0;
	}

	private string GetName(int index)
	{
		switch (index)
		{
			case 0: return LanguageManager.mode == LanguageManager.Mode.Thai ? "มังกรน้ำแข็งกราเซีย" : "Glacier the Ice dragon";
			case 1: return LanguageManager.mode == LanguageManager.Mode.Thai ? "เด็กน้อยเมสซี่" : "Messe the Little girl";
			case 2: return LanguageManager.mode == LanguageManager.Mode.Thai ? "แมวน้อยอัลปาก้า" : "Alpaca the Cat";
			case 3: return LanguageManager.mode == LanguageManager.Mode.Thai ? "มนุษย์หิมะโอลี่" : "Ollie the Snowman";
			case 4: return LanguageManager.mode == LanguageManager.Mode.Thai ? "ปีศาจหินโกเล็ม" : "Golem the Guardian";
			case 5: return LanguageManager.mode == LanguageManager.Mode.Thai ? "ราชินีน้ำแข็งแอนเทีย" : "Anthea the Queen";
			default: return LanguageManager.mode == LanguageManager.Mode.Thai ? "มังกรน้ำแข็งกราเซีย" : "Glacier the Ice dragon";
		}
	}

	private void ChangeName(int index)
	{
		txtName.text = GetName(GetNameIndex(index));
	}
}
