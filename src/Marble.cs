/*
 * Handles one marble: grid marbles know their cell (i, j) and their MarbleParent, while a shot
 * marble has neither. When a shot touches a grid marble, the grid marble handles the contact. Type
 * 7 (bomb) and type 8 (colour) consume the shot, and other types attach it beside themselves.
 * Hitting the boss deals 10 damage and resets the board, and crossing the bound either ends a shot
 * or scores a falling grid marble.
 */
using UnityEngine;

public class Marble : MonoBehaviour {
	public int type;
	public int i;
	public int j;
	bool IsChecked = false;
	/// <summary>
	/// Setting this also renames the object to True or False.
	/// </summary>
	public bool isChecked{get{ return IsChecked;} set{IsChecked = value ; gameObject.name = value.ToString();}}
	public bool isNull = false;
	public Rigidbody2D rb;

	public MarbleParent mp;

	public Animator animator;

	void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
		// Null placeholders have no Animator. Other marbles freeze their break animation until
		// Break sets its speed to 1.
		if(!isNull){
			animator = GetComponent<Animator>();
			animator.speed = 0;
		}
	}

	void Start () {
		if(isNull)	isChecked = true;
		else	isChecked = false;
	}

	public void Break()
	{
		FindObjectOfType<AudioManager>().PlaySFX(0);

		// Breaking frees the cell by storing the shared null placeholder and adds 10 points, while
		// a fall adds 20.
		mp.marbleData[i][j] = mp.nullMarbleScript;
		mp.marbleCount[type]--;
		mp.playerManager.gameManager.score += 10;
		animator.speed = 1;
		Destroy(gameObject,0.4f);
	}

	public void Fall()
	{
		mp.marbleData[i][j] = mp.nullMarbleScript;
		mp.marbleCount[type]--;

		rb.isKinematic = false;
		rb.gravityScale = 100;
		GetComponent<Collider2D>().enabled = false;
		mp.playerManager.gameManager.score += 20;
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.collider.CompareTag("Marble")){
			Marble marblescript = collision.gameObject.GetComponent<Marble>();
			if(marblescript.mp == null && mp != null)
			{
				//Bomb
				if(type==7){
					Destroy(marblescript.gameObject);
					mp.ItemBomb(this);
				}
				//Color
				else if(type ==8)
				{
					int shotType = marblescript.type;
					Destroy(marblescript.gameObject);
					mp.ItemColor(shotType, this);
				}
				//Normal Marble
				else{
					mp.PlaceMarble(this, collision.gameObject.GetComponent<Marble>(), ContactPos(collision.transform.position -transform.position));
				}
			}
		}
		if(collision.collider.CompareTag("BossMarble")){
			//Damage boss
			collision.collider.GetComponent<BossMarble>().UpdateHP(-10);

			FindObjectOfType<MarbleParent>().BossReset();
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.CompareTag("Bound"))
		{
			if(mp == null)
			{
				PlayerManager.reset = true;

				if(FindObjectOfType<GameManager>().marbleleft <= 0)
				{
					FindObjectOfType<GameManager>().LoseGame();
				}
				Destroy(gameObject);
			}
			else
			{
				mp.playerManager.gameManager.score += 20;
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Picks the neighbour direction closest in angle to the offset from this marble to the shot
	/// one, then lets MarbleParent adjust it.
	/// </summary>
	int ContactPos(Vector3 contact)
	{
		Vector2 contact2D = new Vector2(contact.x,contact.y);
		float smallestAngle = Mathf.Infinity;
		int direction = 0;
		for (int i = 0; i < mp.dir.Length; i++)
		{
			float angle = Vector2.Angle(mp.dir[i],contact2D);
			if(angle < smallestAngle){
				smallestAngle = angle;
				direction = i;
			}
		}
		direction = mp.PossibleMove(this, direction);
		return direction;
	}


}
