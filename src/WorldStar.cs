/*
 * Colors each stage button's three star images from GameProgress.star. Outside demo mode it also
 * unlocks stage buttons: the first one always, and each later one when it has stars or the
 * previous stage has any.
 */
using UnityEngine;

using UnityEngine.UI;
public class WorldStar : MonoBehaviour {

	public GameObject[] star = new GameObject[30];
	Color black = new Color(0,0,0);
	
	Color white = new Color(1,1,1);
	
	// Use this for initialization
	void Start () {

		for(int i = 0 ; i < star.Length ; i++){
			ToggleStar(i,GameProgress.star[i]);
		}

	}
	
	void ToggleStar(int index,int value){

		if (FindObjectOfType<GameMode>().mode != GameMode.Mode.Demo && index <= star.Length - 1) {

			if (index == 0) {
				star [index].GetComponent<Button>().interactable = true;

			} else {
			
				if (value > 0) {
					star [index].GetComponent<Button>().interactable = true;
				} else {
					if(GameProgress.star[index-1] > 0)
					{
						star [index].GetComponent<Button>().interactable = true;

					}else{
						star [index].GetComponent<Button>().interactable = false;
					}
				}
			}
		}



		for(int i = 0 ; i < 3 ; i++)
		{

			
			// Child 0 is skipped and children 1 to 3 are the stars; a value of 2 whitens children
			// 1 and 2 and blackens child 3.
			if (i + 1 > value) {
				star [index].transform.GetChild (i+1).GetComponent<Image>().color =black;
				
			} else {
				star [index].transform.GetChild (i+1).GetComponent<Image>().color =white;
			}
		}








	}

}
