using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	public PlayerManager playerManager;
	/// <summary>
	/// One prefab per colour type, indexed by type.
	/// </summary>
	public GameObject[] marblePrefab;
	public GameObject marble;

	/// <summary>
	/// Drops the marble still held and takes a new loose one, of a colour the grid still holds, or of
	/// any colour once the grid holds none.
	/// </summary>
	public void MarbleSpawn(int stage)
	{
		if(marble != null) Destroy(marble);

		List<int> colours = new List<int>();
		for(int t = 0; t < marblePrefab.Length; t++)
		{
			if(playerManager.marbleParent.marbleCount[t] > 0) colours.Add(t);
		}
		int type = colours.Count > 0 ? colours[Random.Range(0, colours.Count)] : Random.Range(0, marblePrefab.Length);

		marble = Instantiate(marblePrefab[type], transform.position, Quaternion.identity) as GameObject;
		marble.transform.SetParent(transform);
		marble.GetComponent<Rigidbody2D>().isKinematic = true;
	}

	public void Shoot()
	{
		Vector3 aim = Camera.main.ScreenToWorldPoint(Input.mousePosition) - marble.transform.position;
		marble.transform.SetParent(null);
		Rigidbody2D rb = marble.GetComponent<Rigidbody2D>();
		rb.isKinematic = false;
		rb.velocity = new Vector2(aim.x, aim.y).normalized * playerManager.shootSpeed;
		marble = null;
	}

	/// <summary>
	/// Draws the held marble again, so a waiting player never shows a colour the grid has lost.
	/// </summary>
	public void Reset()
	{
		MarbleSpawn(playerManager.stage);
	}
}
