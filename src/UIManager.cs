/*
 * Drives the game's uGUI screens: it switches between the HUD, Continue and Finish menus through
 * Animator "Open" flags, and it runs the role shop with coin or payment unlocks, the daily mission
 * panel and a rotating HUD mission banner. Unlock and selection state is stored in PlayerPrefs
 * under "CoinNum", "PlayerIndex" and "Player"+index. Mission data comes from the MissionManager
 * singleton, and completions arrive through its missionCallBack. Coroutines paced by one shared
 * 1.5-second wait rotate or drain the banner. Rewarded-ad callbacks are wired in Start, and
 * CheckRewardBtnStatus re-binds the finished handler each time Continue opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;
using PayType = BmobPaysTypes.PayType;

/// <summary>
/// Callback type for uiDelegate; EndToShowMission subscribes to it while the pre-game mission
/// banner is running and removes itself once called.
/// </summary>
public delegate void UIDelegateInform();

/// <summary>
/// Scene-level singleton; its Awake is overridden below, so setup happens in OnEnable and Start.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    [Header("HUD Informations")]
    public Text HUDScore;
    public Text HUDBestScore;
    public Text HUDCoin;
    [Header("Finish Informations")]
    public Text FinishScore;
    public Text FinishBestScore;
    public Text FinishCoin;

    [Header("Daily Mission")]
    public GameObject uiMission;
    public GameObject uiHudMission;
    public Sprite checkedButton;
    public Sprite unCheckButton;

    [Header("Init Open Menu")]
    public Animator initiallyOpen;
    [Header("Animator")]
    public Animator HUD;
    public Animator Continue;
    public Animator Finish;

    [Header("界面UI")]
    public GameObject Shop;
    public GameObject UnLock;
    public Text uiText;

    public Button watchUnityAdsBtn;
    public Button finalWatchAdsBtn;

    [HideInInspector]
    public UIDelegateInform uiDelegate;

    /// <summary>
    /// Hash of "Open", set in OnEnable; CloseCurrent clears the flag through this id while OpenMenu
    /// sets it by name, and both address the same Animator parameter.
    /// </summary>
    private int menuOpenParameterId;
    /// <summary>
    /// The menu whose Open flag is currently true, or null when none is open; OpenMenu uses it to
    /// skip reopening the same menu.
    /// </summary>
    private Animator menuOpen;
    private GameObject menuPreviouslySelected;
    private const string OpenTransitionName = "Open";
    private const string ClosedStateName = "Closed";
    /// <summary>
    /// Indices into _rolesList, which equal player indices; UIChooseAHero uses the last one to
    /// clear the old "Selected" marker.
    /// </summary>
    private int _lastChoose, _curChoose;
    private Text _uiShopGold;
    /// <summary>
    /// Shop children from the third one onward, so entry i is role i; built lazily the first time
    /// UpdateAllRoleStatus runs.
    /// </summary>
    private List<Transform> _rolesList;
    /// <summary>
    /// Maps unlocked role indices to head data; only the keys are read here, to decide locked
    /// versus unlocked.
    /// </summary>
    private Dictionary<int, KeyValuePair<int, Sprite>> _headPicList = new Dictionary<int, KeyValuePair<int, Sprite>>();
    /// <summary>
    /// _uiHudIsShowing mirrors the banner's active state and decides whether a completion report
    /// starts a new draining coroutine.
    /// </summary>
    private bool _isShopEntr = false,
        _missionUILoaded = false,
        _showMissionBeforeBegin = false,
        _uiHudIsShowing = false;

    private GameObject _uiMission1, _uiMission2, _uiMission3, _uiMission4;
    private Text _desMission1, _desMission2, _desMission3, _desMission4;
    private Text _rewardMission1, _rewardMission2, _rewardMission3, _rewardMission4;
    private Button _btnHudMissionOpen;
    private Button _btnMissionExit, _btnGetReward1, _btnGetReward2, _btnGetReward3, _btnGetReward4;
    private Coroutine _coDel;
    public Vector3 coinPos;
    /// <summary>
    /// One yield instruction shared by both banner coroutines, so each banner entry stays up for
    /// 1.5 seconds.
    /// </summary>
    private WaitForSeconds _waitSec = new WaitForSeconds(1.5f);
    /// <summary>
    /// Completed missions waiting to be shown on the banner; ShowMissionBeCompleted keeps
    /// duplicates out.
    /// </summary>
    private Queue<MissionItem> _missionList = new Queue<MissionItem>();
    /// <summary>
    /// True while the Continue screen may offer a rewarded ad; cleared after a fully watched ad and
    /// set again when Finish opens.
    /// </summary>
    private bool _needShowContinueAd = true;

    /// <summary>
    /// Hides Continue and Finish outright before animating the HUD in, then restarts the mission
    /// banner and the completion subscription.
    /// </summary>
    public void OpenHUD()
    {
        Continue.gameObject.SetActive(false);
        Finish.gameObject.SetActive(false);
        OpenMenu(HUD);
        SetMissionHUD();
    }

    public void OpenContinue()
    {
        OpenMenu(Continue);
    }

    public void OpenFinish()
    {
        OpenMenu(Finish);
    }

    /// <summary>
    /// Pauses first; the mission panel's close button is what unpauses.
    /// </summary>
    public void OpenDailyTask()
    {
        GameManager.Instance.PauseGame();
        OpenMission();
    }

    /// <summary>
    /// Empty override, so nothing from the base singleton's Awake runs for this component.
    /// </summary>
    protected override void Awake() { }

    void Start()
    {
        GameManager.Instance.StartGame();

        // Clearing the delegates before adding handlers keeps handlers from an earlier scene
        // instance from firing twice.
        ResetUnityAdsDelegate();
        ISingleton<UnityAds>.Instance.unityAdsRewardFailed += NotWatchUnityAds;
        ISingleton<UnityAds>.Instance.unityAdsRewardSkipped += SkipUnityAds;
    }

    public void OnEnable()
    {
        // Must be set before any CloseCurrent call, which reads this id.
        menuOpenParameterId = Animator.StringToHash(OpenTransitionName);

        if (initiallyOpen == null)
        {
            return;
        }

        OpenMenu(initiallyOpen);
    }

    /// <summary>
    /// The currently selected UI object is captured before CloseCurrent changes the selection, so
    /// it records what was selected inside the outgoing menu. SetAsLastSibling draws the new menu
    /// above its siblings.
    /// </summary>
    public void OpenMenu(Animator anim)
    {
        if (menuOpen == anim)
            return;

        anim.gameObject.SetActive(true);
        GameObject go = EventSystem.current.currentSelectedGameObject;
        anim.transform.SetAsLastSibling();

        CloseCurrent();

        menuPreviouslySelected = go;
        menuOpen = anim;
        menuOpen.SetBool(OpenTransitionName, true);

        GameObject firstEnabled = FindFirstEnabledSelectable(anim.gameObject);

        // Screen-specific setup depends on the exact GameObject names "Continue" and "Finish"; any
        // other name gets none.
        switch (anim.gameObject.name)
        {
            case "HUD":
                break;
            case "Continue":
                CheckRewardBtnStatus();
                break;
            case "Finish":
                ShowFinishUI();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs whenever Finish opens: it shows the current role, re-allows the continue ad and may
    /// auto-unlock a role, then refreshes the unlocked list and the final ad button.
    /// </summary>
    private void ShowFinishUI()
    {
        GameManager.Instance.PlayerImage.sprite = GameManager.Instance.PlayerType[PlayerPrefs.GetInt("PlayerIndex")];

        _needShowContinueAd = true;

        if (_uiShopGold == null)
        {
            _uiShopGold = Shop.transform.Find("Coin/Text").GetComponent<Text>();
        }

        int curGold = PlayerPrefs.GetInt("CoinNum");

        // With at least 200 coins a random locked role is bought and selected automatically, e.g.
        // 350 coins leaves 150 after ChoseAHero deducts the price.
        if (curGold >= 200)
        {
            List<int> tmpLockPindex = GameManager.Instance.GetLockedHeadPics().Keys.ToList();

            if (tmpLockPindex.Count > 0)
            {
                // The integer Random.Range excludes its upper bound, so the pick stays within
                // 0..Count-1.
                ChoseAHero(tmpLockPindex[Random.Range(0, tmpLockPindex.Count)], false, true);
            }
        }

        _headPicList.Clear();
        _headPicList = null;
        _headPicList = GameManager.Instance.GetUnLockedHeadPics();

        // The final ad button appears only when the death count matches an entry in deadTimes and
        // a rewarded ad is ready.
        finalWatchAdsBtn.gameObject.SetActive(ReachDeadTimes() && ISingleton<UnityAds>.Instance.RewardAdsIsReady());
    }

    /// <summary>
    /// Brings the shop to the front, then refreshes the coin label and every role's lock and
    /// selection markers.
    /// </summary>
    public void OpenShop()
    {
        Shop.SetActive(true);
        Shop.transform.SetAsLastSibling();
        UpdateShopGold();

        UpdateAllRoleStatus();
    }

    public void CloseShop()
    {
        Shop.SetActive(false);
    }

    /// <summary>
    /// Role 0 follows the purchase state: child 3 shows while unpaid, child 4 once paid. Every
    /// other role shows "Locking" or child 2 depending on whether its index is among the unlocked
    /// keys.
    /// </summary>
    public void UpdateAllRoleStatus()
    {
        if (_rolesList == null || _rolesList.Count == 0)
        {
            _rolesList = new List<Transform>();
            // Shop children 0 and 1 are skipped, so with 7 children the list holds children 2..6
            // as roles 0..4.
            for (int i = 2; i < Shop.transform.childCount; i++)
            {
                _rolesList.Add(Shop.transform.GetChild(i));
            }
        }

        int pindex = PlayerPrefs.GetInt("PlayerIndex");

        bool isPay = ISingleton<BmobPays>.Instance.HasPayed();

        _rolesList[0].transform.GetChild(3).gameObject.SetActive(!isPay);
        _rolesList[0].transform.GetChild(4).gameObject.SetActive(isPay);

        _rolesList[0].transform.Find("Selected").gameObject.SetActive(pindex == 0);

        // Both indices start at the saved role, so the first UIChooseAHero clears this role's
        // marker.
        _lastChoose = _curChoose = pindex;

        _headPicList = GameManager.Instance.GetUnLockedHeadPics();
        for (int i = 1, max = _rolesList.Count; i < max; i++)
        {
            _rolesList[i].transform.Find("Selected").gameObject.SetActive(i == pindex);
            _rolesList[i].transform.Find("Locking").gameObject.SetActive(!_headPicList.ContainsKey(i));
            _rolesList[i].transform.GetChild(2).gameObject.SetActive(_headPicList.ContainsKey(i));
        }
    }

    /// <summary>
    /// The button's name must carry the role index after its first underscore, e.g. "X_3" selects
    /// role 3; a non-numeric part makes int.Parse throw.
    /// </summary>
    public void Button_ChooseHero(GameObject target)
    {
        string[] tmpStr = target.transform.name.Split('_');

        int pindex = int.Parse(tmpStr[1]);

        ChoseAHero(pindex, true);
    }

    public void Button_CloseUnlockUI()
    {
        UnLock.SetActive(false);

        if (_isShopEntr)
        {
            Shop.SetActive(true);
        }
    }

    public void Button_ContinueToFinish()
    {
        GameManager.Instance.CheckAdMob();
    }

    /// <summary>
    /// The saved flag decides the path. A value of 1 just selects the role. A value of 0 buys role
    /// 1 or higher for 200 coins, while role 0 starts a payment request instead. Any other value
    /// selects the role.
    /// </summary>
    private void ChoseAHero(int pindex, bool isShopEntr, bool autoUnlock = false)
    {
        _isShopEntr = isShopEntr;

        if (PlayerPrefs.GetInt("Player" + pindex.ToString()) == 1)
        {
            UIChooseAHero(pindex);

            return;
        }

        int islock = PlayerPrefs.GetInt("Player" + pindex.ToString());

        if (islock == 0)
        {
            if (pindex != 0)
            {
                int curCoin = PlayerPrefs.GetInt("CoinNum");

                if (curCoin >= 200)
                {
                    // Example: 250 coins becomes 50, "Player"+index becomes 1, and the HUD, shop
                    // label and head list are refreshed before the unlock popup opens.
                    curCoin -= 200;

                    PlayerPrefs.SetInt("Player" + pindex.ToString(), 1);
                    PlayerPrefs.SetInt("CoinNum", curCoin);

                    UpdateUIInformations(PlayerPrefs.GetInt("CoinNum"), PlayerPrefs.GetFloat("Score"), PlayerPrefs.GetFloat("BestScore"));
                    UpdateShopGold();
                    GameManager.Instance.UpdateHeadList();
                    ShowUnLockUI(pindex);

                    // The role becomes the current one only from the shop or an auto-unlock; any
                    // other caller just unlocks it.
                    if (isShopEntr || autoUnlock)
                    {
                        UIChooseAHero(pindex);
                    }
                }
                else
                {
                    // Too few coins: the notice panel is shown on top and nothing else changes.
                    GameManager.Instance.Notice.SetActive(true);
                    GameManager.Instance.Notice.transform.SetAsLastSibling();
                }
            }
            else
            {
                // Role 0 is not bought with coins; this call neither unlocks nor selects it.
                ISingleton<BmobPays>.Instance.Pays(PayType.AliPay);
            }
        }
        else
        {
            UIChooseAHero(pindex);
        }
    }

    /// <summary>
    /// Refreshes the head list and makes role 0 current.
    /// </summary>
    public void ChangeHeadUI()
    {
        GameManager.Instance.UpdateHeadList();
        UIChooseAHero(0);
    }

    /// <summary>
    /// Persists the choice and updates the player image and character first. Shop markers are
    /// touched only after the shop list has been built, so before the first OpenShop just those
    /// steps run.
    /// </summary>
    private void UIChooseAHero(int pindex)
    {
        PlayerPrefs.SetInt("PlayerIndex", pindex);
        GameManager.Instance.PlayerImage.sprite = GameManager.Instance.PlayerType[pindex];
        PlayerSwitch.Instance.SwitchToPlayer(pindex);

        _lastChoose = _curChoose;
        _curChoose = pindex;

        if (_rolesList == null) return;

        _rolesList[_lastChoose].transform.Find("Selected").gameObject.SetActive(false);

        _rolesList[_curChoose].transform.GetChild(2).gameObject.SetActive(true);
        _rolesList[_curChoose].transform.Find("Selected").gameObject.SetActive(true);
        // Entries without a "Locking" child pass over the null check.
        if (_rolesList[_curChoose].transform.Find("Locking") != null)
        {
            _rolesList[_curChoose].transform.Find("Locking").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Looks up the shop coin label once and caches it.
    /// </summary>
    private void UpdateShopGold()
    {
        if (_uiShopGold == null) _uiShopGold = Shop.transform.Find("Coin/Text").GetComponent<Text>();
        _uiShopGold.text = PlayerPrefs.GetInt("CoinNum").ToString();
    }

    /// <summary>
    /// Hides the shop while the unlock popup is up; Button_CloseUnlockUI reopens it only if the
    /// unlock started from the shop.
    /// </summary>
    public void ShowUnLockUI(int pindex)
    {
        Shop.SetActive(false);

        UnLock.SetActive(true);

        UnLock.transform.SetAsLastSibling();

        UnLock.transform.Find("ch_02").GetComponent<Image>().sprite = GameManager.Instance.PlayerType[pindex];
    }

    /// <summary>
    /// Child lookups happen once and are cached. Each open replaces the close button's listeners,
    /// so at most one close handler ever runs.
    /// </summary>
    private void OpenMission()
    {
        if (!_missionUILoaded)
        {
            _uiMission1 = uiMission.transform.Find("grid/Task_1").gameObject; //Coin
            _uiMission2 = uiMission.transform.Find("grid/Task_2").gameObject; //Jar
            _uiMission3 = uiMission.transform.Find("grid/Task_3").gameObject; //Enemy
            _uiMission4 = uiMission.transform.Find("grid/Task_4").gameObject; //Boom

            _btnMissionExit = uiMission.transform.Find("Button_Close").GetComponent<Button>();
            _btnGetReward1 = _uiMission1.transform.Find("Button_Receive").GetComponent<Button>();
            _btnGetReward2 = _uiMission2.transform.Find("Button_Receive").GetComponent<Button>();
            _btnGetReward3 = _uiMission3.transform.Find("Button_Receive").GetComponent<Button>();
            _btnGetReward4 = _uiMission4.transform.Find("Button_Receive").GetComponent<Button>();


            _rewardMission1 = _uiMission1.transform.Find("Reward").Find("Text").GetComponent<Text>();
            _rewardMission2 = _uiMission2.transform.Find("Reward").Find("Text").GetComponent<Text>();
            _rewardMission3 = _uiMission3.transform.Find("Reward").Find("Text").GetComponent<Text>();
            _rewardMission4 = _uiMission4.transform.Find("Reward").Find("Text").GetComponent<Text>();

            _desMission1 = _uiMission1.transform.Find("Describe").GetComponent<Text>();
            _desMission2 = _uiMission2.transform.Find("Describe").GetComponent<Text>();
            _desMission3 = _uiMission3.transform.Find("Describe").GetComponent<Text>();
            _desMission4 = _uiMission4.transform.Find("Describe").GetComponent<Text>();

            // Always false here, so this sets the flag to true.
            _missionUILoaded = !_missionUILoaded;
        }

        _btnMissionExit.onClick.RemoveAllListeners();
        _btnMissionExit.onClick.AddListener(() => 
        {
            uiMission.SetActive(false);
            GameManager.Instance.UnpauseGame();
        });

        uiMission.SetActive(true);
        uiMission.transform.SetAsLastSibling();

        UpdateMissionUI();
    }

    /// <summary>
    /// Reads four fixed keys; if the current mission dictionary lacks any of them, the indexer
    /// throws KeyNotFoundException.
    /// </summary>
    private void UpdateMissionUI()
    {
        Dictionary<Idenity, MissionItem> curMission = ISingleton<MissionManager>.Instance.CurMissionDict;

        _rewardMission1.text = curMission[Idenity.Coin].reward.ToString();
        _rewardMission2.text = curMission[Idenity.Jar].reward.ToString();
        _rewardMission3.text = curMission[Idenity.Enemy].reward.ToString();
        _rewardMission4.text = curMission[Idenity.Boom].reward.ToString();

        _desMission1.text = curMission[Idenity.Coin].Describe;
        _desMission2.text = curMission[Idenity.Jar].Describe;
        _desMission3.text = curMission[Idenity.Enemy].Describe;
        _desMission4.text = curMission[Idenity.Boom].Describe;
        JudgeEventListener(_btnGetReward1, curMission[Idenity.Coin]);
        JudgeEventListener(_btnGetReward2, curMission[Idenity.Jar]);
        JudgeEventListener(_btnGetReward3, curMission[Idenity.Enemy]);
        JudgeEventListener(_btnGetReward4, curMission[Idenity.Boom]);
    }

    /// <summary>
    /// Removes existing listeners so a refresh never stacks claim handlers, and hides rows whose
    /// reward was taken. A complete mission gets the checked sprite and a claim handler; an
    /// incomplete one gets the unchecked sprite and no handler, so clicking it does nothing.
    /// </summary>
    private void JudgeEventListener(Button btn, MissionItem mi)
    {
        btn.onClick.RemoveAllListeners();

        btn.transform.parent.gameObject.SetActive(!mi.gotReward);

        if (!mi.gotReward)
        {
            if (mi.complete)
            {
                btn.GetComponent<Image>().sprite = checkedButton;

                // The claim handler adds the reward as coins, then disables itself and hides the
                // row. Once every current mission is complete, it advances to the next set and
                // rebuilds the panel, which rebinds all four buttons.
                btn.onClick.AddListener(() => 
                {
                    int reward = mi.GetReward();
                    Debug.LogErrorFormat("领取奖励 {0}", reward);

                    GameManager.Instance.PlayerPickUpCoin(reward);

                    btn.onClick.RemoveAllListeners();

                    btn.transform.parent.gameObject.SetActive(false);

                    UpdateHintPoint();

                    if (ISingleton<MissionManager>.Instance.CurMissionComplete())
                    {
                        ISingleton<MissionManager>.Instance.UpdateCurMissions();
                        UpdateMissionUI();
                    }
                });
            }
            else
            {
                btn.GetComponent<Image>().sprite = unCheckButton;
            }
        }
    }

    /// <summary>
    /// A completion starts the draining coroutine only when the banner is hidden; otherwise it is
    /// only enqueued.
    /// </summary>
    public void ShowMissionBeCompleted(MissionItem mi)
    {
        if (!_missionList.Contains(mi))
        {
            _missionList.Enqueue(mi);
        }
    
        if (!_uiHudIsShowing)
        {
            ShowHudMission(true);
            StartCoroutine(HudMissionCounting());
        }
    }

    /// <summary>
    /// Shows one queued mission per 1.5 seconds, e.g. three entries stay up for about 4.5 seconds
    /// in total, then hides the banner.
    /// </summary>
    IEnumerator HudMissionCounting()
    {
        while (_missionList.Count > 0)
        {
            UpdateHudMission(_missionList.Dequeue());

            yield return _waitSec;
        }

        // The report cycle ends the subscription, so later completions are not reported until
        // SetMissionHUD subscribes again.
        ISingleton<MissionManager>.Instance.missionCallBack -= ShowMissionBeCompleted;
        RemoveHudMissionEventListener();

        ShowHudMission(false);
    }

    /// <summary>
    /// Text children are looked up on every call rather than cached.
    /// </summary>
    private void UpdateHudMission(MissionItem mi)
    {
        uiHudMission.transform.Find("Describe").GetComponent<Text>().text = mi.Describe;
        uiHudMission.transform.Find("Reward/Text").GetComponent<Text>().text = mi.reward.ToString();
    }

    private void AddHudMissionEventListener()
    {
        _btnHudMissionOpen.onClick.AddListener(() => 
        {
            OpenDailyTask();
        });
    }

    private void RemoveHudMissionEventListener()
    {
        _btnHudMissionOpen.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Removing before adding keeps one subscription however often OpenHUD runs.
    /// </summary>
    private void SetMissionHUD()
    {
        _btnHudMissionOpen = uiHudMission.transform.Find("Button_Task").GetComponent<Button>();

        ISingleton<MissionManager>.Instance.missionCallBack -= ShowMissionBeCompleted;
        ISingleton<MissionManager>.Instance.missionCallBack += ShowMissionBeCompleted;

        StartToShowMission();
    }

    /// <summary>
    /// Shows the banner and rotates the current missions until EndToShowMission runs through
    /// uiDelegate.
    /// </summary>
    private void StartToShowMission()
    {
        uiDelegate += EndToShowMission;

        _showMissionBeforeBegin = true;
        ShowHudMission(true);
        StartCoroutine(MissionBeforeBegin());
    }

    private void EndToShowMission()
    {
        // The guard makes a repeated uiDelegate call harmless. Clearing _showMissionBeforeBegin
        // also ends MissionBeforeBegin at its next tick.
        if (!_showMissionBeforeBegin)
            return;

        _showMissionBeforeBegin = false;

        ShowHudMission(false);

        uiDelegate -= EndToShowMission;
    }

    /// <summary>
    /// The mission list is a snapshot taken once, and at least one mission is needed because
    /// curMis[0] is read first. The index wraps, e.g. with 4 missions it runs 0,1,2,3,0.
    /// </summary>
    IEnumerator MissionBeforeBegin()
    {
        int index = 0;

        List<MissionItem> curMis = ISingleton<MissionManager>.Instance.CurMissionDict.Values.ToList();

        while (_showMissionBeforeBegin)
        {
            UpdateHudMission(curMis[index]);

            if (index >= curMis.Count - 1)
            {
                index = 0;
            }
            else
            {
                index++;
            }

            yield return _waitSec;
        }
    }

    /// <summary>
    /// Removing before adding leaves exactly one open-panel listener while shown and none while
    /// hidden.
    /// </summary>
    private void ShowHudMission(bool show)
    {
        _uiHudIsShowing = show;
        uiHudMission.SetActive(show);
        UpdateHintPoint();

        if (show)
        {
            RemoveHudMissionEventListener();
            AddHudMissionEventListener();
        }
        else
        {
            RemoveHudMissionEventListener();
        }
    }

    /// <summary>
    /// The red-dot hint follows MissionManager.HasAvailableMission on every banner show or hide and
    /// after each claim.
    /// </summary>
    private void UpdateHintPoint()
    {
        uiHudMission.transform.Find("Image_hint").gameObject.SetActive(ISingleton<MissionManager>.Instance.HasAvailableMission());
    }

    /// <summary>
    /// The search includes inactive children but keeps only active, interactable ones, returning
    /// the first in hierarchy order or null.
    /// </summary>
    static GameObject FindFirstEnabledSelectable(GameObject gameObject)
    {
        GameObject go = null;
        Selectable[] selectables = gameObject.GetComponentsInChildren<Selectable>(true);
        foreach (Selectable selectable in selectables)
        {
            if (selectable.IsActive() && selectable.IsInteractable())
            {
                go = selectable.gameObject;
                break;
            }
        }
        return go;
    }

    /// <summary>
    /// Clears the Open flag and restores the selection held before this menu opened; a call with no
    /// menu open does nothing.
    /// </summary>
    public void CloseCurrent()
    {
        if (menuOpen == null)
            return;

        menuOpen.SetBool(menuOpenParameterId, false);

        SetSelected(menuPreviouslySelected);

        menuOpen = null;
    }

    /// <summary>
    /// Polls at each frame's end until base layer 0 sits in the "Closed" state outside any
    /// transition, or until Open is set true again. The panel is deactivated only in the first
    /// case.
    /// </summary>
    IEnumerator DisablePanelDelayed(Animator anim)
    {
        bool closedStateReached = false;
        bool wantToClose = true;
        while (!closedStateReached && wantToClose)
        {
            if (!anim.IsInTransition(0))
                closedStateReached = anim.GetCurrentAnimatorStateInfo(0).IsName(ClosedStateName);

            wantToClose = !anim.GetBool(menuOpenParameterId);

            yield return new WaitForEndOfFrame();
        }

        if (wantToClose)
            anim.gameObject.SetActive(false);
    }

    void SetSelected(GameObject go)
    {
        EventSystem.current.SetSelectedGameObject(go);
    }

    /// <summary>
    /// Assigns rather than adds, so this replaces any other finished handler. The handler clears
    /// _needShowContinueAd, which means the continue ad is offered at most once until the Finish
    /// screen sets the flag back to true.
    /// </summary>
    private void CheckRewardBtnStatus()
    {
        // The Continue button shows only when a rewarded ad is ready and none has been fully
        // watched since Finish last opened.
        ISingleton<UnityAds>.Instance.unityAdsRewardFinished = FullyWatchUnityAds;
        watchUnityAdsBtn.gameObject.SetActive(_needShowContinueAd && ISingleton<UnityAds>.Instance.RewardAdsIsReady());
    }

    /// <summary>
    /// True when the death count equals any entry, e.g. deadTimes {3, 6} with 6 deaths.
    /// </summary>
    private bool ReachDeadTimes()
    {
        for (int i = 0; i < GameManager.Instance.deadTimes.Count; i++)
        {
            if (GameManager.Instance.deadTimes[i] == GameManager.Instance.PlayerDeadTimes)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the same values to the HUD and Finish labels using default float formatting, so 12
    /// shows "12" and 12.5 shows "12.5".
    /// </summary>
    public void UpdateUIInformations(float coinNum, float score, float bestScore)
    {
        HUDScore.text = score.ToString();
        HUDBestScore.text = bestScore.ToString();
        HUDCoin.text = coinNum.ToString();

        FinishScore.text = score.ToString();
        FinishBestScore.text = bestScore.ToString();
        FinishCoin.text = coinNum.ToString();
    }

    /// <summary>
    /// Each call restarts the effect: the running tween and the hide coroutine are stopped, so
    /// rapid pickups do not hide the new text early.
    /// </summary>
    public void ShowFloatGold(int goldNum)
    {
        uiText.gameObject.SetActive(true);

        uiText.text = "+" + goldNum.ToString();

        if (_coDel != null)
        {
            uiText.transform.DOKill();
            StopCoroutine(_coDel);
        }

        // The parent is placed 1.25 units above coinPos and the text rises to local Y 30 over one
        // second, then hides after 1.5 seconds.
        uiText.transform.parent.position = coinPos + new Vector3(0f, 1.25f, 0f);
        uiText.transform.localPosition = Vector3.zero;

        uiText.transform.DOLocalMoveY(30f, 1, false);
        _coDel = StartCoroutine(DelayMiss());
    }

    IEnumerator DelayMiss()
    {
        yield return new WaitForSeconds(1.5f);
        uiText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Assigns null rather than removing handlers, so every handler on these three delegates is
    /// dropped.
    /// </summary>
    private void ResetUnityAdsDelegate()
    {
        ISingleton<UnityAds>.Instance.unityAdsRewardFailed = null;
        ISingleton<UnityAds>.Instance.unityAdsRewardFinished = null;
        ISingleton<UnityAds>.Instance.unityAdsRewardSkipped = null;
    }

    private void NotWatchUnityAds()
    {
        Debug.LogWarning("Unity Ads not watch...");
    }

    private void SkipUnityAds()
    {
        Debug.LogWarning("Unity Ads not skipped...");
    }

    /// <summary>
    /// A fully watched ad restarts the game through StartGame and removes the Continue ad offer
    /// until the next Finish screen.
    /// </summary>
    private void FullyWatchUnityAds()
    {
        _needShowContinueAd = false;
        GameManager.Instance.StartGame();
        Debug.LogWarning("Unity Ads Watched!");
    }
}
