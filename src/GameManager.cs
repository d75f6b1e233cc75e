/*
 * Runs a round of the grid game and the hero picker around it. StartGame clears Item-tagged
 * objects, resets the helper singletons and calls InitGame, which spawns a random level, reloads
 * coins and scores from PlayerPrefs and starts coin spawning. Update spawns enemies on a timer
 * once the score is above zero and play is not paused, and each normal coin picked raises the
 * score, speeds up the enemies and may spawn the next coin. PlayerDie either uses up a shield, or
 * hides the player, clears items and, after a shake and a flash, offers a continue or opens the
 * finish screen. Coins, score and best score persist in PlayerPrefs through UpdateInformations,
 * and the hero choice through the PlayerIndex and PlayerN keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager>
{
    #region 游戏全局信息
    [Header("Coin Setting")]
    public GameObject Coin;
    /// <summary>
    /// World position of coin grid cell (0,0); cell (x,y) is placed at this offset plus x and y
    /// times _gridDistance.
    /// </summary>
    public Vector2 offset;

    [Header("Player")]
    public GameObject Player;
    public GameObject ContinueEffects;
    [HideInInspector]
    public int PlayerDeadTimes = 0;
    /// <summary>
    /// Lives left in the current round. PlayerDie takes one, and PlayerDieEffect opens the finish
    /// path when the count is exactly 0 and the continue panel otherwise.
    /// </summary>
    public int PlayerDieTimes = 0;
    /// <summary>
    /// Inspector value copied in Awake, so InitGame can give each new round the same number of
    /// lives.
    /// </summary>
    int _playerDieTimes;

    [Header("Player Switch Button")]
    public RectTransform PlayerRectTransform;
    public Image PlayerImage;
    public Sprite[] PlayerType;
    public Sprite Lock;

    [Header("Main Camera")]
    public GameObject MainCamera;
    public GameObject Flash;

    [Header("Level")]
    public GameObject[] Levels;

    [Header("Enemy")]
    public Enemys[] Enemys;
    public float EnemyIntervalTime;
    public float EnemyMoveSpeed;
    /// <summary>
    /// GenerateEnemy picks a spawn index from 0 to 8, so at least nine points are needed.
    /// </summary>
    public Vector2[] EnmeyWays;

    [Header("UnityAds")]
    [Tooltip("玩家失败的局数时弹出允许弹出广告")]
    public List<int> deadTimes = new List<int>();

    [Header("AdMob")]
    [Tooltip("插页广告播放间隔")]
    public int adMobInterval = 4;

    public bool IAP = false;

    [Header("购买")]
    public string itemName = "特殊角色";
    public string itemDescription = "特殊角色可以获得双倍金币";
    public string price = "0.02";
    /// <summary>
    /// Step applied on each normal coin: the spawn interval falls by it to no less than 0.5, and
    /// the speed rises by it to no more than 5.
    /// </summary>
    public float EnemySpeedUpRatio = 0.01f;

    [Header("Notice")]
    public GameObject Notice;
    public GameObject Tips;
    public float twincleLastTime = 2f;

    /// <summary>
    /// Base travel times at the starting speed, set once in Awake; GenerateEnemy scales them to the
    /// current speed.
    /// </summary>
    float _xMoveDuration;
    float _yMoveDuration;
    /// <summary>
    /// Starting interval and speed, kept so that InitGame can undo the speed-ups of the last round.
    /// </summary>
    float _enemyIntervalTime;
    float _enemyMoveSpeed;
    /// <summary>
    /// Index into both Levels and Enemys for the level that InitGame spawned.
    /// </summary>
    int _levelIndex;
    float _lastTime;

    #endregion;

    #region 选角色参数
    float _gridDistance;

    int _playerIndex;
    public SpriteRenderer _playerSpriteRenderer;   //角色的渲染。关闭渲染后可以隐藏角色。
    public BoxCollider2D _playerBoxCollider2D;     //角色碰撞器，关闭碰撞器后可以隐藏角色。

    /// <summary>
    /// Unlocked heroes keyed by their PlayerType index, each paired with its position among the
    /// unlocked ones and its sprite; SwitchPlayer steps through the positions.
    /// </summary>
    Dictionary<int, KeyValuePair<int, Sprite>> _headPicList;
    #endregion

    #region 游戏流程计分参数
    int _coinNum;
    /// <summary>
    /// A normal pickup lowers this counter, and only when it reaches exactly 0 is a new coin
    /// spawned.
    /// </summary>
    float _coinInSceneNum = 0;
    float _score;
    public float Score
    {
        get { return _score; }
    }
    float _bestScore;
    public float CoinInSceneNum
    {
        get { return _coinInSceneNum; }
        set { _coinInSceneNum = value; }
    }

    /// <summary>
    /// Set on death and cleared when play resumes; while it is true, Update spawns no enemies.
    /// </summary>
    public bool OnPause = false;
    #endregion

    #region 技能相关参数
    public GameObject IcePrefab;
    [Header("技能-冰晶")]
    public float IceExistTime = 1f;
    public float IceShieldExistTime = 2f;
    public int IceShieldTwinkleTime = 3;
    #endregion

    protected override void Awake()
    {
        _playerDieTimes = PlayerDieTimes;

        // World point of the screen's top-right corner. Dividing it by the starting speed gives
        // the base times, so a corner at (3, 5) and a speed of 2 give 1.5 s and 2.5 s.
        Vector2 gameSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        _xMoveDuration = gameSize.x / EnemyMoveSpeed;
        _yMoveDuration = gameSize.y / EnemyMoveSpeed;
        _enemyIntervalTime = EnemyIntervalTime;
        _enemyMoveSpeed = EnemyMoveSpeed;

        // An unset key reads as 0; the value is used directly as an index into PlayerType.
        _playerIndex = PlayerPrefs.GetInt("PlayerIndex");
        PlayerRectTransform.localPosition = new Vector2(0.0f, 11.0f);
        PlayerRectTransform.sizeDelta = new Vector2(200.0f, 200.0f);
        PlayerImage.sprite = PlayerType[_playerIndex];

        Singleton<PlayerSwitch>.Instance.SwitchToPlayer(_playerIndex);
        _headPicList = GetUnLockedHeadPics();
        _gridDistance = Singleton<PlayerController>.Instance.moveDistance;

        // Starts the enemy spawn timer from when the scene loads.
        _lastTime = Time.time;
    }

    private void Start()
    {
        // Hands FinishGame to the ad object as its callBack.
        ISingleton<AdmobAds>.Instance.callBack = FinishGame;

        ISingleton<BmobPays>.Instance.PRICE = price;
        ISingleton<BmobPays>.Instance.NAME = itemName;
        ISingleton<BmobPays>.Instance.DESC = itemDescription;
    }

    private void OnEnable()
    {
        // Re-read on every enable, so a purchase is picked up the next time the object becomes
        // active.
        IAP = ISingleton<BmobPays>.Instance.HasPayed();
    }

    #region 游戏初始化
    /// <summary>
    /// 游戏初始化。游戏开始时、游戏继续时调用。
    /// </summary>
    public void InitGame()
    {
        // Removes the last round's level before a new one is spawned; only the first object found
        // with the Level tag is destroyed.
        Destroy(GameObject.FindGameObjectWithTag("Level"));
        _levelIndex = UnityEngine.Random.Range(0, Levels.Length);
        Instantiate(Levels[_levelIndex]);

        StartCoroutine(TipsShow());

        Singleton<PlayerSwitch>.Instance.SwitchToPlayer(PlayerPrefs.GetInt("PlayerIndex"));
        Singleton<PlayerSwitch>.Instance.StartGaming();
        // Restores the full count of lives for the new round.
        PlayerDieTimes = _playerDieTimes;

        PlayerPrefs.SetFloat("Score", 0);
        _coinNum = PlayerPrefs.GetInt("CoinNum");
        _score = 0;
        PlayerPrefs.SetFloat("Score", _score);
        _bestScore = PlayerPrefs.GetFloat("BestScore");

        // Undoes the speed-ups that the last round's coins applied.
        EnemyIntervalTime = _enemyIntervalTime;
        EnemyMoveSpeed = _enemyMoveSpeed;

        Singleton<UIManager>.Instance.UpdateUIInformations(_coinNum, _score, _bestScore);

        // Puts the first coin of the round on the grid.
        StartCoroutine(RandomGenerateCoin());
    }

    public IEnumerator TipsShow()
    {
        yield return new WaitForSeconds(0.5f);
        Tips.SetActive(true);
    }

    private void Update()
    {
        // Enemies start only after the first coin, because _score stays 0 until then. With an
        // interval of 1.0 and a ratio of 0.01, thirty coins bring the interval down to 0.7 s.
        if (Time.time- _lastTime > EnemyIntervalTime && _score > 0 && !OnPause)
        {
            GenerateEnemy();
            _lastTime = Time.time;
        }
    }
    #endregion

    #region 角色选择相关
    public void UpdateHeadList()
    {
        _headPicList = GetUnLockedHeadPics();
    }

    /// <summary>
    /// 更改角色。
    /// </summary>
    /// <param name="ClickRight">是否点击了向右按钮。 否则点击了向左按钮。</param>
    public void SwitchPlayer(bool ClickRight)
    {
        // The shop and the purchase at Finish save their choice, so the saved one is current. It
        // must be a key of _headPicList, meaning unlocked; otherwise the dictionary lookup throws.
        _playerIndex = PlayerPrefs.GetInt("PlayerIndex");
        int index = GetIndexByPlayerIndex(_playerIndex);
        if(ClickRight)
            index++;
        else
            index--;
        // Wraps at both ends: with three unlocked heroes, going right from position 2 gives 0, and
        // going left from 0 gives 2.
        if (index > _headPicList.Count - 1)
            index = 0;
        if (index < 0)
            index = _headPicList.Count - 1;
        // Maps the new position back to its PlayerType index, which is the dictionary key.
        int playerIndex = GetPlayerIndexByIndex(index);
        PlayerRectTransform.localPosition = new Vector2(0.0f, 11.0f);
        PlayerRectTransform.sizeDelta = new Vector2(200.0f, 200.0f);
        PlayerImage.sprite = _headPicList[playerIndex].Value;
        _playerIndex = playerIndex;
        Singleton<PlayerSwitch>.Instance.SwitchToPlayer(_playerIndex);
        PlayerPrefs.SetInt("PlayerIndex", _playerIndex);
    }

    /// <summary>
    /// 获取已解锁的角色的头像信息。
    /// </summary>
    /// <returns>字典（角色原来的index，<设置面板按钮的索引，头像图片>）。</returns>
    public Dictionary<int, KeyValuePair<int, Sprite>> GetUnLockedHeadPics()
    {
        // Walks PlayerType in order and keeps heroes whose PlayerN key is 1, numbering them from
        // 0. If heroes 0, 2 and 5 are unlocked, the result is 0→0, 2→1 and 5→2.
        Dictionary<int, KeyValuePair<int, Sprite>> tempHeadPicList = new Dictionary<int, KeyValuePair<int, Sprite>>();
        int playerTypeLength = PlayerType.Length;
        int temID = 0;
        for (int i = 0; i < playerTypeLength; i++)
        {
            if (PlayerPrefs.GetInt("Player" + i) == 1)
            {
                tempHeadPicList.Add(i, new KeyValuePair<int, Sprite>(temID, PlayerType[i]));
                temID++;
            }
        }
        return tempHeadPicList;
    }

    /// <summary>
    /// 获取未解锁的角色的头像信息。
    /// </summary>
    /// <returns>字典（角色原来的index，<设置面板按钮的索引，头像图片>）。</returns>
    public Dictionary<int, KeyValuePair<int, Sprite>> GetLockedHeadPics()
    {
        Dictionary<int, KeyValuePair<int, Sprite>> tempHeadPicList = new Dictionary<int, KeyValuePair<int, Sprite>>();
        int playerTypeLength = PlayerType.Length;
        int temID = 0;
        // Starts at 1, so hero 0 never appears as locked; a key holding anything other than 0 or 1
        // leaves the hero out of both lists.
        for (int i = 1; i < playerTypeLength; i++)
        {
            if (PlayerPrefs.GetInt("Player" + i) == 0)
            {
                tempHeadPicList.Add(i, new KeyValuePair<int, Sprite>(temID, PlayerType[i]));
                temID++;
            }
        }
        return tempHeadPicList;
    }

    /// <summary>
    /// 通过角色原来的index获取对应角色index。
    /// </summary>
    /// <param name="playerIndex">角色</param>
    int GetIndexByPlayerIndex(int playerIndex)
    {
        // Throws KeyNotFoundException when playerIndex is not one of the unlocked keys.
        return _headPicList[playerIndex].Key;
    }

    /// <summary>
    /// 通过玩家对应的index获取index
    /// </summary>
    int GetPlayerIndexByIndex(int index)
    {
        // Reverse lookup that scans for the entry at this position; an index outside 0..Count-1
        // yields an empty list, and the [0] throws.
        return (from a in this._headPicList
                where a.Value.Key == index
                select a.Key).ToList()[0];
    }
    #endregion

    #region 怪的生成
    /// <summary>
    /// 生成怪物。
    /// </summary>
    public void GenerateEnemy()
    {
        int EnemyIndex = UnityEngine.Random.Range(0, 9);
        // Awake worked the durations out for the starting speed; they scale to the speed of now.
        float speedUp = _enemyMoveSpeed / EnemyMoveSpeed;
        GameObject Enemy = Instantiate(Enemys[_levelIndex].enemy[UnityEngine.Random.Range(0, Enemys[_levelIndex].enemy.Length)], EnmeyWays[EnemyIndex], Quaternion.identity);
        // A spawn point farther from the x axis than from the y axis moves vertically to its
        // mirrored y, and otherwise horizontally to its mirrored x. For example, (1, 6) turns -90
        // degrees and moves to (1, -6).
        if(Mathf.Abs(Enemy.transform.position.y) > Mathf.Abs(Enemy.transform.position.x))
        {
            if (Enemy.transform.position.y > 0)
                Enemy.transform.localEulerAngles = new Vector3(0, 0, -90);
            else
                Enemy.transform.localEulerAngles = new Vector3(0, 0, 90);
            // SetUpdate(false) keeps the tween on scaled time, so the timeScale of 0 set by
            // PauseGame stops enemies too.
            Enemy.transform.DOMoveY(-Enemy.transform.position.y, _yMoveDuration * speedUp).SetEase(Ease.Linear).SetUpdate(false);
        } 
        else
        {
            // Spawns on the right face left by turning 180 degrees; spawns on the left keep the
            // prefab's rotation.
            if (Enemy.transform.position.x > 0)
                Enemy.transform.localEulerAngles = new Vector3(0, 0, 180);
            Enemy.transform.DOMoveX(-Enemy.transform.position.x, _xMoveDuration * speedUp).SetEase(Ease.Linear).SetUpdate(false);
        }
    }
    #endregion

    #region 金币
    /// <summary>
    /// 随机生成金币。
    /// </summary>
    public IEnumerator RandomGenerateCoin()
    {
        // Waits frame by frame until the player's last move has finished, so the grid numbers
        // below are read after that move.
        while(!Singleton<PlayerBehavoir>.Instance.LastMoveIsFinish())
        {
            yield return null;
        }

        // Draws a cell number from 1 to 10 through Tools.RandomWithOutNum, given the player's and
        // the item's grid numbers.
        int coinNum = Tools.RandomWithOutNum(1, 10, Singleton<ItemManager>.Instance.PlayerGridNum, Singleton<ItemManager>.Instance.ItemGridNum);
        Vector2 coinXY = Singleton<ItemManager>.Instance.NumToGrid(coinNum);
        int coinX = (int)coinXY.x;
        int coinY = (int)coinXY.y;
        // z is fixed at 5 for every coin.
        Vector3 temPos = new Vector3(offset.x + coinX * _gridDistance, offset.y + coinY *_gridDistance, 5);
        Instantiate(Coin, temPos, Quaternion.identity);
        // Records the coin's cell in ItemManager.
        Singleton<ItemManager>.Instance.CoinGridNum = Singleton<ItemManager>.Instance.GridToNum(coinX, coinY);
    }

    /// <summary>
    /// 角色捡起金币后相关操作。
    /// </summary>
    /// <param name="specGoldNum">特殊金币数值。 
    /// 设为0时代表捡起普通金币。</param>
    public void PlayerPickUpCoin(int specGoldNum = 0)
    {
        // The first pickup of a round hides the tip that TipsShow displayed.
        Tips.SetActive(false);
        // A hero bought in the shop pays from the saved coins, so they are the current count.
        _coinNum = PlayerPrefs.GetInt("CoinNum");
        if (specGoldNum == 0)
        {
            // A special role doubles both the score and the coins for a normal coin.
            if(!ISingleton<PlayerStatus>.Instance.IsSpecialRole)
            {
                _score++;
                _coinNum++;
                Singleton<UIManager>.Instance.ShowFloatGold(1);
            }
            else
            {
                _score+=2;
                _coinNum+=2;
                Singleton<UIManager>.Instance.ShowFloatGold(2);
            }
                
            _coinInSceneNum--;
            _bestScore = _score > _bestScore ? _score : _bestScore;

            /*---- 游戏变速 ----*/
            EnemyIntervalTime -= EnemySpeedUpRatio;
            if (EnemyIntervalTime < 0.5f)
                EnemyIntervalTime = 0.5f;
            EnemyMoveSpeed += EnemySpeedUpRatio;
            if (EnemyMoveSpeed > 5.0f)
                EnemyMoveSpeed = 5.0f;

            if (_coinInSceneNum == 0)
                StartCoroutine(RandomGenerateCoin());
        }
        else
        {
            // A special coin adds its value as it is; it applies no speed-up, leaves the coin
            // counter alone and spawns no new coin.
            _score += specGoldNum;
            _coinNum += specGoldNum;
            _bestScore = _score > _bestScore ? _score : _bestScore;
        }
        // The cap is applied after adding, so 998 plus 2 is saved as 999.
        _coinNum = _coinNum > 999 ? 999 : _coinNum;
        // Saves before the UI refresh, so the shop and later reads of CoinNum see the new total.
        UpdateInformations();
        Singleton<UIManager>.Instance.UpdateUIInformations(_coinNum, _score, _bestScore);
    }
    #endregion

    #region 角色死亡后的相关
    /// <summary>
    /// 角色死亡后要进行的操作
    /// </summary>
    public void PlayerDie(bool becauseBoom = false)
    {
        // A shield absorbs the hit and is removed, and the death steps below are skipped.
        if (ISingleton<PlayerStatus>.Instance.IsProtected)
        {
            ISingleton<PlayerStatus>.Instance.RemoveStatus(Buff.Shield);
            return;
        }
        else
        {
            ISingleton<PlayerStatus>.Instance.dieBecauseBoom = becauseBoom;
            PlayerDeadTimes++;
            PlayerDieTimes--;
            // Returns to normal time in case play had been slowed or paused.
            Time.timeScale = 1.0f;
            // Zeroed because the Item-tagged objects are destroyed below; ContinueGame then spawns
            // a new coin.
            _coinInSceneNum = 0;
            // Hides the player by disabling both rendering and collision, so no further hits land
            // during the death sequence.
            _playerSpriteRenderer.enabled = false;
            _playerBoxCollider2D.enabled = false;
            OnPause = true;
            GameObject[] Items = GameObject.FindGameObjectsWithTag("Item");
            for (int i = 0; i < Items.Length; i++)
            {
                Destroy(Items[i]);
            }
            StartCoroutine(PlayerDieEffect());
            Singleton<AudioManager>.Instance.PlaySE("Death");
        }
    }

    /// <summary>
    /// 清除角色的操作记录。
    /// </summary>
    public IEnumerator ClearKeyRecord()
    {
        while (!Singleton<PlayerBehavoir>.Instance.LastMoveIsFinish())
        {
            yield return null;
        }
        Singleton<InputManager>.Instance.ClearKeyRecord();
    }

    public IEnumerator PlayerDieEffect()
    {
        // Shakes the camera for 0.3 s with a strength of 0.5 on x and y and a vibrato of 99, while
        // the flash shows for 0.6 s.
        MainCamera.transform.DOShakePosition(0.3f, new Vector3(0.5f, 0.5f, 0), 99);
        Flash.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        Flash.SetActive(false);
        if (PlayerDieTimes == 0)
        {
            CheckAdMob();
        }
        else
        {
            Singleton<UIManager>.Instance.OpenContinue();
        }
    }

    public void CheckAdMob()
    {
        // Apart from the zero case, the counter cycles: from 1 with an interval of 4, deaths take
        // it to 2, 3, 4 and 5, then it resets to 0.
        if (ISingleton<AdmobAds>.Instance.checkTimes == 0)
        {
            ISingleton<AdmobAds>.Instance.PlayInterstitial();
        }
        else
        {
            ISingleton<AdmobAds>.Instance.checkTimes++;
            if (ISingleton<AdmobAds>.Instance.checkTimes > Singleton<GameManager>.Instance.adMobInterval)
            {
                ISingleton<AdmobAds>.Instance.checkTimes = 0;
            }
        }
        // The finish screen opens here whether or not an ad played.
        FinishGame();
    }
    #endregion

    #region 游戏结束、暂停

    /// <summary>
    /// 游戏开始。
    /// </summary>
    public void StartGame()
    {
        /* 清除场上游戏物体-保证ItemManager数据无误 */
        GameObject[] Items = GameObject.FindGameObjectsWithTag("Item");
        for (int i = 0; i < Items.Length; i++)
        {
            Destroy(Items[i]);
        }

        // Resets the helpers first, so InitGrid runs before the player is moved back and before
        // InitGame spawns the level and the coin.
        ISingleton<PlayerStatus>.Instance.Init();
        ISingleton<MissionManager>.Instance.LoadAndStart();
        Singleton<UIManager>.Instance.OpenHUD();
        Singleton<PlayerSwitch>.Instance.StartGaming();
        Singleton<PlayerController>.Instance.InitGrid();
        
        Player.transform.position = Singleton<PlayerBehavoir>.Instance.InitPosition;        //玩家回到起始位置
        _playerSpriteRenderer.enabled = true;    //玩家显示出来
        _playerBoxCollider2D.enabled = true;
        OnPause = false;
        InitGame();
    }

    /// <summary>
    /// 暂停游戏。
    /// </summary>
    public void PauseGame()
    {
        // A timeScale of 0 also stalls WaitForSeconds and the scaled-time enemy tweens.
        Time.timeScale = 0;
    }

    /// <summary>
    /// 游戏介绍中收到的暂停。
    /// </summary>
    public void UnpauseGame()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// 继续游戏。
    /// </summary>
    public void ContinueGame()
    {
        Singleton<UIManager>.Instance.OpenHUD();
        // A fresh coin is needed because PlayerDie zeroed the coin counter and destroyed the
        // items.
        StartCoroutine(RandomGenerateCoin());
        StartCoroutine(ContinueEffect());
    }

    public IEnumerator ContinueEffect()
    {
        // Plays the effect at the player's position with z 4. OnPause stays true for the 0.5 s
        // wait, so no enemies spawn before the player reappears.
        Instantiate(ContinueEffects, new Vector3(this.Player.transform.position.x,this.Player.transform.position.y,4), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        _playerSpriteRenderer.enabled = true;
        _playerBoxCollider2D.enabled = true;
        OnPause = false;
    }

    /// <summary>
    /// 游戏结束。
    /// </summary>
    public void FinishGame()
    {
        // Hides the continue panel so that only the finish screen is shown.
        Singleton<UIManager>.Instance.Continue.gameObject.SetActive(false);
        Singleton<UIManager>.Instance.OpenFinish();
    }
    #endregion

    #region 游戏信息更新
    public void UpdateInformations()
    {
        // Writes all three values at once; this is the only place in this class that saves them.
        PlayerPrefs.SetFloat("Score", _score);
        PlayerPrefs.SetFloat("BestScore", _bestScore);
        PlayerPrefs.SetInt("CoinNum", _coinNum);
    }
    #endregion

    public void UseCoinToRevive()
    {
        // Reviving costs 100 coins, so 130 leaves 30; with fewer coins, the notice is raised above
        // its siblings and nothing is spent.
        if (_coinNum < 100)
        {
            Notice.SetActive(true);
            Notice.transform.SetAsLastSibling();
        }
        else
        {
            _coinNum -= 100;
            ContinueGame();
            UpdateInformations();
            Singleton<UIManager>.Instance.UpdateUIInformations(_coinNum, _score, _bestScore);
        }
    }

    /// <summary>
    /// Only opens the shop; no coins are spent here.
    /// </summary>
    public void UseCoinToUnlockPlayer()
    {
        Singleton<UIManager>.Instance.OpenShop();
    }

    public void WatchAdsGetCoin()
    {
        // The reward callback is set before the ad is shown. It reads the saved coins and adds 20
        // under the 999 cap, so 990 becomes 999.
        ISingleton<UnityAds>.Instance.unityAdsRewardFinished = new UnityAdsRewardFullPlayed(() =>
        {
            _coinNum = PlayerPrefs.GetInt("CoinNum") + 20;
            _coinNum = _coinNum > 999 ? 999 : _coinNum;
            UpdateInformations();
            Singleton<UIManager>.Instance.UpdateUIInformations(_coinNum, _score, _bestScore);
            Singleton<UIManager>.Instance.finalWatchAdsBtn.gameObject.SetActive(false);
        });
        // When no ad is ready, nothing is shown, and the callback stays set for a later ad.
        if (ISingleton<UnityAds>.Instance.RewardAdsIsReady())
        {
            ISingleton<UnityAds>.Instance.ShowRewardAds();
        }
    }

    public void WatchAdsToRevive()
    {
        // Shows a reward ad only when one is ready; this method sets no reward callback of its
        // own.
        if (ISingleton<UnityAds>.Instance.RewardAdsIsReady())
        {
            ISingleton<UnityAds>.Instance.ShowRewardAds();
        }
    }
}
