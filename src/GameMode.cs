/*
 * Keeps a single instance alive across scene loads: the first to wake persists, later copies
 * destroy themselves.
 */
using UnityEngine;

public class GameMode : MonoBehaviour {

	public enum Mode {
		Debug,
		Build,
		Demo
	}

	public static GameObject dontDestroy;
	public Mode mode;

	void Awake () {
		if (dontDestroy == null) {
			DontDestroyOnLoad (gameObject);
			dontDestroy = gameObject;
		} else if (dontDestroy != gameObject) {
			Destroy (gameObject);
		}
	}

}
