using UnityEngine;

/// <summary>
/// Has no behaviour; language choice is handled by LoadingScene.
/// </summary>
public class ChooseLanguage : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
