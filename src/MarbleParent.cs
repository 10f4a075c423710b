using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The grid, rows by columns. Odd rows are shifted half a marble to the right, and an empty slot
/// holds the shared null marble. The child Marbles are the stage's layout.
/// </summary>
public class MarbleParent : MonoBehaviour {
	public PlayerManager playerManager;
	public int rows;
	public int columns;
	public Marble nullMarbleScript;
	public GameObject marbleBreak;
	public Marble[][] marbleData;
	/// <summary>
	/// Marbles in the grid by type: colours below 7, 7 the bomb, 8 the colour item.
	/// </summary>
	public int[] marbleCount = new int[9];
	/// <summary>
	/// The six neighbour offsets, counter-clockwise from the right.
	/// </summary>
	public Vector2[] dir = { new Vector2(1, 0), new Vector2(0.5f, 0.866f), new Vector2(-0.5f, 0.866f), new Vector2(-1, 0), new Vector2(-0.5f, -0.866f), new Vector2(0.5f, -0.866f) };

	void Awake () {
		marbleData = new Marble[rows][];
		for(int i = 0; i < rows; i++)
		{
			marbleData[i] = new Marble[columns];
			for(int j = 0; j < columns; j++) marbleData[i][j] = nullMarbleScript;
		}
		for(int k = 0; k < transform.childCount; k++)
		{
			Marble marble = transform.GetChild(k).GetComponent<Marble>();
			marble.mp = this;
			marbleData[marble.i][marble.j] = marble;
			marbleCount[marble.type]++;
		}
	}

	public Vector3 Position(int i, int j)
	{
		return transform.position + new Vector3(j + (i % 2) * 0.5f, -i * 0.866f, 0);
	}

	/// <summary>
	/// The slot beside the marble in that direction; false when it lies outside the grid.
	/// </summary>
	bool Slot(Marble marble, int direction, out int i, out int j)
	{
		i = marble.i + (dir[direction].y > 0 ? -1 : dir[direction].y < 0 ? 1 : 0);
		j = (int)(marble.j + (marble.i & 1) * 0.5f + dir[direction].x - (i & 1) * 0.5f);
		return i >= 0 && i < rows && j >= 0 && j < columns;
	}

	List<Marble> Neighbours(Marble marble)
	{
		List<Marble> list = new List<Marble>();
		int i, j;
		for(int d = 0; d < dir.Length; d++)
		{
			if(Slot(marble, d, out i, out j) && !marbleData[i][j].isNull) list.Add(marbleData[i][j]);
		}
		return list;
	}

	/// <summary>
	/// The direction when its slot is inside the grid and empty, else the nearest free one, trying
	/// alternately each side and widening.
	/// </summary>
	public int PossibleMove(Marble marble, int direction)
	{
		int i, j;
		for(int k = 0; k < dir.Length; k++)
		{
			int d = (direction + (k % 2 == 1 ? (k + 1) / 2 : dir.Length - k / 2)) % dir.Length;
			if(Slot(marble, d, out i, out j) && marbleData[i][j].isNull) return d;
		}
		return direction;
	}

	public void PlaceMarble(Marble hit, Marble loose, int direction)
	{
		Slot(hit, direction, out loose.i, out loose.j);
		loose.mp = this;
		loose.transform.SetParent(transform);
		loose.transform.position = Position(loose.i, loose.j);
		loose.rb.isKinematic = true;
		loose.rb.velocity = Vector2.zero;
		marbleData[loose.i][loose.j] = loose;
		marbleCount[loose.type]++;

		BreakGroup(loose);
		EndTurn();
	}

	public void ItemBomb(Marble bomb)
	{
		List<Marble> around = Neighbours(bomb);
		Break(bomb);
		foreach(Marble marble in around) Break(marble);
		DropFloating();
		EndTurn();
	}

	/// <summary>
	/// The item takes the thrown colour and breaks with its group as a placed marble would.
	/// </summary>
	public void ItemColor(int type, Marble item)
	{
		marbleCount[item.type]--;
		item.type = type;
		marbleCount[type]++;

		BreakGroup(item);
		EndTurn();
	}

	public void BossReset()
	{
		EndTurn();
	}

	/// <summary>
	/// Breaks the marble's group of its colour when it holds three or more, then drops what floats.
	/// </summary>
	void BreakGroup(Marble marble)
	{
		marble.isChecked = true;
		List<Marble> group = Spread(new List<Marble> { marble }, true);
		if(group.Count >= 3)
		{
			foreach(Marble m in group) Break(m);
		}
		DropFloating();
	}

	/// <summary>
	/// Marbles no longer joined to the top row fall.
	/// </summary>
	void DropFloating()
	{
		List<Marble> top = new List<Marble>();
		for(int j = 0; j < columns; j++)
		{
			if(marbleData[0][j].isNull) continue;
			marbleData[0][j].isChecked = true;
			top.Add(marbleData[0][j]);
		}
		List<Marble> held = Spread(top, false);
		for(int i = 0; i < rows; i++)
		{
			for(int j = 0; j < columns; j++)
			{
				if(!marbleData[i][j].isNull && !marbleData[i][j].isChecked) marbleData[i][j].Fall();
			}
		}
		foreach(Marble m in held) m.isChecked = false;
	}

	/// <summary>
	/// Grows the group through unchecked neighbours, checking each one it takes; of the first one's
	/// colour only when sameType, and then unchecked again before it returns. The caller checks the
	/// marbles it starts from.
	/// </summary>
	List<Marble> Spread(List<Marble> group, bool sameType)
	{
		for(int k = 0; k < group.Count; k++)
		{
			foreach(Marble n in Neighbours(group[k]))
			{
				if(n.isChecked || (sameType && n.type != group[0].type)) continue;
				n.isChecked = true;
				group.Add(n);
			}
		}
		if(sameType) foreach(Marble m in group) m.isChecked = false;
		return group;
	}

	void Break(Marble marble)
	{
		Instantiate(marbleBreak, marble.transform.position, Quaternion.identity);
		marble.Break();
	}

	/// <summary>
	/// In a puzzle stage an empty grid wins. Otherwise, unless the game is already won, no marbles
	/// left loses, and else the next throw is allowed.
	/// </summary>
	void EndTurn()
	{
		GameManager gameManager = playerManager.gameManager;
		int left = 0;
		for(int t = 0; t < marbleCount.Length; t++) left += marbleCount[t];

		if(gameManager.mode == GameManager.Mode.Puzzle && left == 0) gameManager.WinGame();
		else if(!gameManager.winPanel.activeSelf)
		{
			if(gameManager.marbleleft <= 0) gameManager.LoseGame();
			else PlayerManager.reset = true;
		}
	}
}
