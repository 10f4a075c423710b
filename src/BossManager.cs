/*
 * Activates the boss for the current world, so stages 10 to 19 activate boss 1.
 */
using UnityEngine;

public class BossManager : MonoBehaviour {
	public GameObject[] boss;

	void Start () {
		boss[(int) Mathf.Floor(StageData.currentStage / 10)].SetActive(true);
	}
}
