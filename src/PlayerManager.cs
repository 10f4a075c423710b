/*
 * Spawns the stage's characters under spawn points and gates shooting. Shoot fires only from
 * spawn[1], and only while canShoot is set and marbles remain, then clears canShoot. Setting the
 * static reset flag makes the next Update re-enable shooting, reset the side characters and
 * respawn spawn[1]'s marbles. Demo mode skips spawning.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	public Transform[] spawnPoint;
	public Player[] spawn;
	public GameObject[] playerPrefab;
	public int selectedCharacter;
	public MarbleParent marbleParent;
	public int stage;
	public bool canShoot;
	public float shootSpeed;
	public static bool reset;
	public GameManager gameManager;

	// Use this for initialization
	void Start () {
		if(FindObjectOfType<GameMode>().mode == GameMode.Mode.Demo) return;

		stage = StageData.currentStage +1;
		selectedCharacter = StageData.selectedCharacter;

		SpawnCharacter(Worldmap.HaveTutorial());
	}
	
	// Update is called once per frame
	void Update () {

		if (reset) {
				 canShoot = true;
				spawn[0].Reset();
				spawn[1].MarbleSpawn(stage);
				if(spawn[2] != null) spawn[2].Reset();
				reset = false;		
		}
	
	}


	public void SpawnCharacter(bool tutorial){

		// In the tutorial on stage 0, one fewer character is spawned, so the last spawn slot is
		// not filled here.
		for(int i = 0; i < (tutorial && StageData.currentStage == 0 ? playerPrefab.Length - 1 : playerPrefab.Length) ;i++){

			// The prefab index rotates from selectedCharacter+2; with 3 prefabs and
			// selectedCharacter 0, slots 0, 1, 2 get prefabs 2, 0, 1, so the selected character
			// sits in slot 1, the one that shoots.
			GameObject go = Instantiate(playerPrefab[(selectedCharacter+i+2)%playerPrefab.Length], spawnPoint[i].position, Quaternion.identity) as GameObject;
			go.transform.SetParent(spawnPoint[i]);
			go.transform.localScale = new Vector3(1,1,1);
			spawn[i] = go.GetComponent<Player>();
			spawn[i].playerManager = this;

			spawn[i].MarbleSpawn(stage);
			}

	}

	public void Shoot(){
			if(!canShoot) return;


		if(gameManager.marbleleft <= 0)return;
			spawn[1].Shoot();
			canShoot = false;
			gameManager.marbleleft -= 1;

			}
}
