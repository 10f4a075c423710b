/*
 * Removes its object a quarter second after it appears.
 */
using UnityEngine;

public class MarbleBreak : MonoBehaviour {

	void Start () {
		Destroy(gameObject, 0.25f);
	}
}
