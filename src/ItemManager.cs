/*
 * Spawns one random item at a time on a 3x3 grid matching the player's moves. Update runs only
 * when the game is unpaused and the score is nonzero. Whenever no item exists, it starts a 2 to 4
 * second timer. When the timer fires, RandomGenerateItem picks a cell number through
 * Tools.RandomWithOutNum, passing the player's and the coin's cells. It converts that cell to
 * world coordinates and instantiates a jar, ice or box, or a bomb when those rolls fail. GridToNum
 * and NumToGrid map between grid coordinates and cell numbers 1 to 9.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemManager : Singleton<ItemManager> {
    #region Components
    [Header("Items")]
    public GameObject Coin;
    public GameObject Jar;
    public GameObject Bomb;
    public GameObject Box;
    public GameObject Ice;
    [Header("Probability 1 to 100")]
    public float jarProbability = 0f;
    public float boxProbability = 0f;
    public float iceProbability = 0f;
    #endregion
    #region Random Item

    [Header("Items")]
    public GameObject[] gos;
    [Header("物品权重")]
    public List<int> weightList;
    [HideInInspector]
    public int totalWeight;
    #endregion


    // storage the  value of the all Items' position
    // use to show which Item has been chosen

    private int _playerGridNum;
    private int _coinGridNum;
    private int _itemGridNum;
    /// <summary>
    /// Set by TimeCount when its wait ends; Update consumes it on the next frame.
    /// </summary>
    private bool timeArrived = false;

    /// <summary>
    /// True while a TimeCount coroutine is pending, so Update starts only one timer at a time.
    /// </summary>
    private bool randomStart = false;

    /// <summary>
    /// The currently spawned item. Unity makes a destroyed object compare equal to null, so a new
    /// timer starts only after this one is gone.
    /// </summary>
    public GameObject go = null;
    
    // storage the value of the item's position
    public int PlayerGridNum
    {
        get
        {
            // Always recomputed from the controller's current grid position.
            return GridToNum(Singleton<PlayerController>.Instance.GridX, Singleton<PlayerController>.Instance.GridY);
        }
        set { _playerGridNum = GridToNum(Singleton<PlayerController>.Instance.GridX, Singleton<PlayerController>.Instance.GridY); }
    }
    public int CoinGridNum
    {
        get { return _coinGridNum; }
        set { _coinGridNum = value; }
    }
    public int ItemGridNum
    {
        get { return _itemGridNum; }
        set { _itemGridNum = value; }
    }
    #region Public methods
    // convert the gridx and gridy to number 
    public int GridToNum(int gridX, int gridY)
    {
        // Cells are numbered 1 to 9 row by row, from the top row (gridY 1) and the left column
        // (gridX -1). Example: (1, -1) gives 1 + 6 + 2 = 9.
        int i = 1;
        if (gridY == 0) i += 3;
        if (gridY == -1) i += 6;
        if (gridX == 0) i++;
        if (gridX == 1) i += 2;
        return i;
    }

    // convert the number to grid position
    public Vector2 NumToGrid(int num)
    {
        int colum, row;
        // Inverse of GridToNum for 1 to 9: 9 gives row -1 and column 9 - 8 = 1; 5 gives (0, 0).
        if (num > 6)
        {
            row = -1;
            colum = num - 8;
        }
        else if (num > 3)
        {
            row = 0;
            colum = num - 5;
        }
        else
        {
            row = 1;
            colum = num - 2;
        }
        return new Vector2(colum, row);
    }

    #endregion

    void Awake()
    {
        foreach (var weight in weightList)
        {
            totalWeight += weight;
        }
    }
    


	// Use this for initialization
   
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // Nothing spawns while paused or before the first point is scored.
	    if (Singleton<GameManager>.Instance.OnPause || Singleton<GameManager>.Instance.Score==0)
	    {
	        return;
	    }
        //先初始化时间，然后开始坐 tiemCount，显然能保证一定只有一个物体被制作出来
        if (go == null &&  !randomStart)
        {
            ItemGridNum = 0;
            randomStart = true;
            timeArrived = false;
            // Integer Random.Range excludes its upper bound, so the wait is 2, 3 or 4 seconds.
            StartCoroutine(TimeCount(Random.Range(2,5)));
            
        }

        if (timeArrived)
        {
            RandomGenerateItem();
            timeArrived = false;
            randomStart = false;
        }
	}
    
    public void RandomGenerateItem()
    {
        // Gives 1 to 7: 1 or 2 tries a jar, 3 or 4 ice, 5 a box; 6 and 7 always fall through to
        // the bomb. The roll below gives 1 to 99.
        var randomNum = Random.Range(1, 8);
        var probabilityLookUp = Random.Range(1, 100);

        // choose one position to instantiate the item
        ItemGridNum = Tools.RandomWithOutNum(1, 10, PlayerGridNum,CoinGridNum);
        // variable that used to store the grid position
        var gridPos = NumToGrid(ItemGridNum);
        // the absolute position of target position
        var absPos = new Vector3(Singleton<GameManager>.Instance.offset.x + gridPos.x * Singleton<PlayerController>.Instance.moveDistance,
                                 Singleton<GameManager>.Instance.offset.y + gridPos.y * Singleton<PlayerController>.Instance.moveDistance, 5);

        // The randomNum ranges are disjoint, so at most one of these three branches instantiates.
        if (randomNum <=2  && probabilityLookUp<jarProbability)
        {
            go =Instantiate(Jar, absPos, Quaternion.identity);
        }
        if (randomNum > 2 && randomNum <= 4 && probabilityLookUp<iceProbability)
        {
            go = Instantiate(Ice, absPos, Quaternion.identity);
        }
        if (randomNum == 5 && probabilityLookUp< boxProbability)
        {
            go =Instantiate(Box, absPos, Quaternion.identity);
        }

        // A bomb spawns whenever the chosen branch's probability roll failed.
        if (go == null)
        {
            go = Instantiate(Bomb, absPos, Quaternion.identity);
        }
    }
    #region Coroutine method
    public IEnumerator TimeCount(int time)
    {
        yield return new WaitForSeconds(time);
        timeArrived = true;
    }

    #endregion
}
