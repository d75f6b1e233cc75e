// Builds the objects of the game's two scenes in code, as Unity would load them from the scene
// files, with the inspector values set; art, sounds and animations are blank placeholders with
// plain names.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// World units between cell centres. One move of the player covers this distance, and the enemy
    /// lanes, the walls and GameHost's board all place things by it.
    /// </summary>
    public const float Cell = 1.5f;
    /// <summary>
    /// The number of heroes. It sets the shop slots and hero sprites, and LoadingManager.PlayerNum
    /// gets the highest index, 3.
    /// </summary>
    public const int Heroes = 4;

    public static void Register()
    {
        // Keys are the names passed to Engine.LoadScene and SceneManager.LoadSceneAsync; GameHost
        // starts with "Loading".
        Engine.Scenes["Loading"] = BuildLoading;
        Engine.Scenes["Game"] = BuildGame;
    }

    /// <summary>
    /// Runs while Engine.building is set, so no Awake or OnEnable fires until the builder returns
    /// and LoadScene wakes the active roots. By then every field set here is in place.
    /// </summary>
    static void BuildLoading()
    {
        var canvas = Ui("Canvas", null);
        var loading = new GameObject("LoadingManager").AddComponent<LoadingManager>();
        loading.ProgressSlider = Ui("ProgressSlider", canvas).AddComponent<Slider>();
        loading.Fader = Image(Ui("Fader", canvas), "fader");
        loading.PlayerNum = Heroes - 1;
        new GameObject("bMob").AddComponent<BmobPaysCallBack>();
    }

    static void BuildGame()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // The MainCamera tag is what Camera.main matches.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<ShakeCamera>();
        new GameObject("Recycle");

        var player = new GameObject("Player");
        player.AddComponent<SpriteRenderer>().sprite = Sprite("player");
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Rigidbody2D>();
        var playerAnimator = player.AddComponent<Animator>();
        var controller = player.AddComponent<PlayerController>();
        // moveDistance equals Cell, so each move lands on the next cell centre.
        controller.moveDistance = Cell;
        controller.duration = 0.1f;
        var behaviour = player.AddComponent<PlayerBehavoir>();
        behaviour.checkDistance = 1.2f;
        behaviour.mapSize = 5;
        // PlayerSwitch drives the same Animator the player itself carries.
        player.AddComponent<PlayerSwitch>()._animator = playerAnimator;

        var prefabs = new GameObject("Prefabs");
        // Prefabs is inactive, so nothing under it gets messages, physics or a board letter.
        // Instantiate copies a prefab without a parent, and because the prefab's own activeSelf is
        // true, the copy comes alive.
        prefabs.SetActive(false);
        var coinEffect = Prefab(prefabs, "CoinEffect", "Untagged");
        coinEffect.AddComponent<Animator>();
        coinEffect.AddComponent<CoinEffects>();
        coinEffect.AddComponent<AutoDestory>();
        // A trigger collider. Engine.Physics only reports pairs where one side is a trigger and
        // one side has a Rigidbody2D, which the player has.
        var coin = Prefab(prefabs, "Coin", "Item", trigger: true);
        coin.AddComponent<Coin>().CoinEffects = coinEffect;
        coin.AddComponent<SelfRotate>().rotateSpeed = 90;
        // Solid and on Const.COLLIDER_LAYER, so a Physics2D.Raycast masked to that layer finds
        // jars, boxes, bombs and walls. No trigger message passes between them and the non-trigger
        // player.
        var jar = Prefab(prefabs, "Jar", "Item", layer: Const.COLLIDER_LAYER);
        var jarAnimator = jar.AddComponent<Animator>();
        // Starts disabled; enabling it later starts its normalized time from that moment.
        jarAnimator.enabled = false;
        jar.AddComponent<Jar>().anim = jarAnimator;
        var box = Prefab(prefabs, "Box", "Item", layer: Const.COLLIDER_LAYER);
        box.AddComponent<Animator>();
        box.AddComponent<Box>();
        var boom = Prefab(prefabs, "Boom", "Untagged", trigger: true, size: 1.2f);
        boom.AddComponent<Animator>();
        boom.AddComponent<Boom>();
        boom.AddComponent<AutoDestory>();
        var bomb = Prefab(prefabs, "Bomb", "Item", layer: Const.COLLIDER_LAYER);
        // The bomb prefab points at the Boom prefab. Engine.Clone remaps only references inside
        // the copied tree, so every bomb copy still points at that same Boom prefab.
        bomb.AddComponent<Bomb>().BombEffects = boom;
        var ice = Prefab(prefabs, "Ice", "Item", trigger: true);
        ice.AddComponent<Ice>();
        // No collider, so it neither blocks nor triggers.
        var shield = Prefab(prefabs, "Shield", "Untagged", collider: false);
        var continueEffect = Prefab(prefabs, "ContinueEffect", "Untagged", collider: false);
        continueEffect.AddComponent<Animator>();
        continueEffect.AddComponent<AutoDestory>();
        // Each level is its own set of four walls, and both sit under the inactive Prefabs holder.
        var levels = new[] { Level(prefabs, "Level1"), Level(prefabs, "Level2") };
        var dart = Enemy(prefabs, "Dart");
        var shuriken = Enemy(prefabs, "Shuriken");

        // A root named Canvas; GameHost prints only its direct children as panels.
        var canvas = Ui("Canvas", null);
        // HUD starts active, but because it has an Animator, GameHost hides it until its Open bool
        // is set. Continue and Finish start inactive.
        var hud = Panel("HUD", canvas, true);
        var hudScore = Label("Score", hud, "0");
        var hudBest = Label("BestScore", hud, "0");
        var hudCoin = Label("Coin", hud, "0");
        var sound = Button("Button_Sound", hud, "SoundOn");
        var hudMission = Ui("HudMission", hud);
        Label("Describe", hudMission, "");
        Label("Text", Ui("Reward", hudMission), "");
        Button("Button_Task", hudMission, "task");
        Image(Ui("Image_hint", hudMission), "hint");

        var cont = Panel("Continue", canvas, false);
        Label("Countdown", cont, "").gameObject.AddComponent<Countdown>();
        var revive = Button("Button_Revive", cont, "revive");
        var watchToRevive = Button("Button_WatchAd", cont, "video");
        var decline = Button("Button_No", cont, "no");

        var finish = Panel("Finish", canvas, false);
        var finishScore = Label("Score", finish, "0");
        var finishBest = Label("BestScore", finish, "0");
        var finishCoin = Label("Coin", finish, "0");
        var restart = Button("Button_Restart", finish, "restart");
        var shopButton = Button("Button_Shop", finish, "shop");
        var watchForCoins = Button("Button_WatchAdCoins", finish, "video");
        var missionsButton = Button("Button_Missions", finish, "missions");
        var left = Button("Button_Left", finish, "left");
        var right = Button("Button_Right", finish, "right");
        var playerImage = Image(Ui("PlayerImage", finish), null);

        var missions = Ui("Missions", canvas);
        missions.SetActive(false);
        var grid = Ui("grid", missions);
        // Four rows with the same child names. "tap Button_Receive" therefore picks the last shown
        // one, Task_4's, while "tap Task_2/Button_Receive" picks row 2's.
        for (int i = 1; i <= 4; i++)
        {
            var task = Ui("Task_" + i, grid);
            Label("Describe", task, "");
            Label("Text", Ui("Reward", task), "");
            Button("Button_Receive", task, "unchecked");
        }
        Button("Button_Close", missions, "close");

        var shop = Ui("Shop", canvas);
        shop.SetActive(false);
        // Shop, Missions and UnLock each have a Button_Close; "tap Shop/Button_Close" names this
        // one.
        var closeShop = Button("Button_Close", shop, "close");
        Label("Text", Ui("Coin", shop), "0");
        var slots = new List<Button>();
        for (int i = 0; i < Heroes; i++)
        {
            var slot = Button("Role_" + i, shop, "Hero" + i);
            Image(Ui("Image", slot.gameObject), null);
            Mark(slot.gameObject, "Selected", false);
            Mark(slot.gameObject, "Unlocked", false);
            // Slot 0 starts with Unpaid shown and Paid hidden, and the other slots with Locking
            // shown. Selected and Unlocked start hidden on all four.
            if (i == 0)
            {
                Mark(slot.gameObject, "Unpaid", true);
                Mark(slot.gameObject, "Paid", false);
            }
            else
            {
                Mark(slot.gameObject, "Locking", true);
            }
            slots.Add(slot);
        }

        var unlock = Ui("UnLock", canvas);
        unlock.SetActive(false);
        Image(Ui("ch_02", unlock), null);
        var closeUnlock = Button("Button_Close", unlock, "close");

        var notice = Ui("Notice", canvas);
        Label("Text", notice, "Not enough coins");
        notice.AddComponent<AutoHide>();
        // Deactivated after AutoHide is added. LoadScene's wake-up skips inactive children, so
        // AutoHide wakes only when the notice is first activated.
        notice.SetActive(false);
        var tips = Ui("Tips", canvas);
        Label("Text", tips, "Swipe to move and collect the coins");
        tips.SetActive(false);
        var flash = Ui("Flash", canvas);
        Image(flash, "flash");
        flash.SetActive(false);
        var floatGold = Ui("FloatGold", canvas);
        var floatText = Label("Text", floatGold, "");
        // Only the text's object is hidden; FloatGold itself stays active.
        floatText.gameObject.SetActive(false);

        var gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.Coin = coin;
        gm.offset = new Vector2(0, 0);
        gm.Player = player;
        gm.ContinueEffects = continueEffect;
        gm.PlayerDieTimes = 2;
        // The cast holds because Ui built PlayerImage with a RectTransform.
        gm.PlayerRectTransform = (RectTransform)playerImage.transform;
        gm.PlayerImage = playerImage;
        // Sprites Hero0 to Hero3, the same names the shop slots use.
        gm.PlayerType = Enumerable.Range(0, Heroes).Select(i => Sprite("Hero" + i)).ToArray();
        gm.Lock = Sprite("lock");
        gm.MainCamera = camera;
        gm.Flash = flash;
        gm.Levels = levels;
        gm.Enemys = new[] { new Enemys { enemy = new[] { dart } }, new Enemys { enemy = new[] { shuriken, dart } } };
        gm.EnemyIntervalTime = 3;
        gm.EnemyMoveSpeed = 2;
        // Nine starting points, three beyond each of the left (x -3.5), right (x 3.5) and top (y
        // 4) edges, lined up with the rows and columns at -Cell, 0 and Cell.
        gm.EnmeyWays = new[]
        {
            new Vector2(-3.5f, Cell), new Vector2(-3.5f, 0), new Vector2(-3.5f, -Cell),
            new Vector2(3.5f, Cell), new Vector2(3.5f, 0), new Vector2(3.5f, -Cell),
            new Vector2(-Cell, 4), new Vector2(0, 4), new Vector2(Cell, 4),
        };
        gm.deadTimes = new List<int> { 2, 5, 8 };
        gm.Notice = notice;
        gm.Tips = tips;
        gm._playerSpriteRenderer = player.GetComponent<SpriteRenderer>();
        gm._playerBoxCollider2D = player.GetComponent<BoxCollider2D>();
        gm.IcePrefab = shield;
        gm.IceExistTime = 5;
        gm.IceShieldExistTime = 6;

        var items = new GameObject("ItemManager").AddComponent<ItemManager>();
        items.Coin = coin;
        items.Jar = jar;
        items.Bomb = bomb;
        items.Box = box;
        items.Ice = ice;
        items.jarProbability = 60;
        items.boxProbability = 60;
        items.iceProbability = 60;
        // Four entries each, the last object being null; the weights 40, 20, 20 and 20 sum to 100.
        items.gos = new[] { coin, ice, box, null };
        items.weightList = new List<int> { 40, 20, 20, 20 };

        new GameObject("InputManager").AddComponent<InputManager>();

        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.HUDScore = hudScore;
        ui.HUDBestScore = hudBest;
        ui.HUDCoin = hudCoin;
        ui.FinishScore = finishScore;
        ui.FinishBestScore = finishBest;
        ui.FinishCoin = finishCoin;
        ui.uiMission = missions;
        ui.uiHudMission = hudMission;
        ui.checkedButton = Sprite("checked");
        ui.unCheckButton = Sprite("unchecked");
        // The same Animator serves as both initiallyOpen and HUD.
        ui.initiallyOpen = ui.HUD = hud.GetComponent<Animator>();
        ui.Continue = cont.GetComponent<Animator>();
        ui.Finish = finish.GetComponent<Animator>();
        ui.Shop = shop;
        ui.UnLock = unlock;
        ui.uiText = floatText;
        ui.watchUnityAdsBtn = watchToRevive;
        ui.finalWatchAdsBtn = watchForCoins;

        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.Sound = sound.gameObject;
        audio.SoundOn = Sprite("SoundOn");
        audio.SoundOnPress = Sprite("SoundOnPress");
        audio.SoundOff = Sprite("SoundOff");
        audio.SoundOffPress = Sprite("SoundOffPress");
        audio.AL = camera.GetComponent<AudioListener>();
        // The AudioSource on AudioManager; GameHost prints what it plays as Sound lines.
        audio.audio = audio.gameObject.AddComponent<AudioSource>();
        audio.Death = Clip("Death");
        audio.Bomb = Clip("Bomb");
        audio.Box = Clip("Box");
        audio.Collect = Clip("Collect");
        audio.Jar = Clip("Jar");

        // The buttons' OnClick lists, as the scene wires them.
        restart.onClick.AddListener(gm.StartGame);
        shopButton.onClick.AddListener(gm.UseCoinToUnlockPlayer);
        watchForCoins.onClick.AddListener(gm.WatchAdsGetCoin);
        left.onClick.AddListener(() => gm.SwitchPlayer(false));
        right.onClick.AddListener(() => gm.SwitchPlayer(true));
        sound.onClick.AddListener(audio.SwitchSound);
        missionsButton.onClick.AddListener(ui.OpenDailyTask);
        revive.onClick.AddListener(gm.UseCoinToRevive);
        watchToRevive.onClick.AddListener(gm.WatchAdsToRevive);
        decline.onClick.AddListener(ui.Button_ContinueToFinish);
        closeShop.onClick.AddListener(ui.CloseShop);
        // The foreach variable is fresh on each pass, so every slot's listener passes its own
        // slot.
        foreach (var slot in slots) slot.onClick.AddListener(() => ui.Button_ChooseHero(slot.gameObject));
        closeUnlock.onClick.AddListener(ui.Button_CloseUnlockUI);
    }

    /// <summary>
    /// Assets are named placeholders only; GameHost prints their names.
    /// </summary>
    static Sprite Sprite(string name) => new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Every UI object carries a RectTransform. SetParent keeps the world position, and all UI sits
    /// at the origin, so local positions stay zero.
    /// </summary>
    static GameObject Ui(string name, GameObject parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// The Animator is added before SetActive, so GameHost's Open check applies to the panel.
    /// </summary>
    static GameObject Panel(string name, GameObject canvas, bool active)
    {
        var go = Ui(name, canvas);
        go.AddComponent<Animator>();
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Image(GameObject go, string sprite)
    {
        var image = go.AddComponent<Image>();
        if (sprite != null) image.sprite = Sprite(sprite);
        return image;
    }

    /// <summary>
    /// The Image goes on first, so its sprite name shows inside the button's brackets, e.g.
    /// [Button_Restart:restart].
    /// </summary>
    static Button Button(string name, GameObject parent, string sprite)
    {
        var go = Ui(name, parent);
        Image(go, sprite);
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// The marker's sprite is its name in lower case, so Locking gives locking.
    /// </summary>
    static void Mark(GameObject slot, string name, bool active) => Image(Ui(name, slot), name.ToLowerInvariant()).gameObject.SetActive(active);

    /// <summary>
    /// Parented to the holder, so it stays inactive. Its sprite is the lower-cased name (Coin gives
    /// coin), and its box collider is size by size, 1 by 1 unless given.
    /// </summary>
    static GameObject Prefab(GameObject holder, string name, string tag, int layer = 0, bool trigger = false, float size = 1, bool collider = true)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.SetParent(holder.transform);
        go.AddComponent<SpriteRenderer>().sprite = Sprite(name.ToLowerInvariant());
        if (collider)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = trigger;
            box.size = new Vector2(size, size);
        }
        return go;
    }

    static GameObject Enemy(GameObject holder, string name)
    {
        // Enemies are small triggers, 0.6 units square, with their own Rigidbody2D so that their
        // overlaps are reported.
        var go = Prefab(holder, name, "Untagged", trigger: true, size: 0.6f);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Enemy>();
        return go;
    }

    /// <summary>Walls around the 3x3 board, on the blocking layer.</summary>
    static GameObject Level(GameObject holder, string name)
    {
        var level = new GameObject(name) { tag = "Level" };
        level.transform.SetParent(holder.transform);
        // edge = 1.5 × 1.5 + 0.25 = 2.5 and length = 5.5. Each wall is 0.5 thick, so its inner
        // face lies at 2.25, the outer edge of the outer cells (1.5 + 0.75). The length of 5.5
        // spans the 4.5-unit board with room left at the corners.
        float edge = Cell * 1.5f + 0.25f, length = Cell * 3 + 1;
        foreach (var (x, y, w, h) in new[] { (-edge, 0f, 0.5f, length), (edge, 0f, 0.5f, length), (0f, edge, length, 0.5f), (0f, -edge, length, 0.5f) })
        {
            var wall = new GameObject("Wall") { layer = Const.COLLIDER_LAYER };
            wall.transform.SetParent(level.transform);
            wall.transform.position = new Vector3(x, y, 0);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
            wall.AddComponent<Wall>();
        }
        return level;
    }
}
