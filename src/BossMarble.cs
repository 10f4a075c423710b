using UnityEngine;

public class BossMarble : MonoBehaviour {
	public int HP;

	/// <summary>
	/// Adds change to HP; at 0 or below the stage is won.
	/// </summary>
	public void UpdateHP(int change)
	{
		HP += change;
		if(HP <= 0) FindObjectOfType<GameManager>().WinGame();
	}
}
