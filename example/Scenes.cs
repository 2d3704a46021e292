/*
 * The editor's part: the game's three scenes, built in code by build index, with every object, field
 * value, prefab and listener that the scripts need. Sprites and clips are blank.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    const int MapCells = 79 * 24;

    /// <summary>
    /// Program.Main calls Register before its first LoadScene, because Engine.Load runs
    /// scenes[index]() when a load is pending, and an index with no builder throws
    /// KeyNotFoundException. Index 0 is the title, 1 the game and 2 the how-to-play page.
    /// </summary>
    public static void Register() {
        Engine.scenes[0] = Title;
        Engine.scenes[1] = Game;
        Engine.scenes[2] = HowToPlay;
    }

    /// <summary>
    /// The canvases pass null for parent, which makes them root objects. The name given here is the
    /// one that Program's click, down, up and drag commands look up with GameObject.Find.
    /// </summary>
    static GameObject UI(string name, Transform parent) {
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.parent = parent;
        return g;
    }

    static Text Label(string name, Transform parent) {
        return UI(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// The listener added here is what Program's "click NAME" runs through onClick.Invoke, and only
    /// while the Button is enabled.
    /// </summary>
    static GameObject Button(string name, Transform parent, UnityAction click) {
        var g = UI(name, parent);
        g.AddComponent<Button>().onClick.AddListener(click);
        return g;
    }

    // Prefabs are kept as inactive objects.
    static GameObject Prefab(string name, bool ui = false) {
        // A UI prefab gets a RectTransform from the start, so a later cast of its transform to
        // RectTransform, as for the damage popup, succeeds.
        var g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // The template is inactive, so Engine.Sync gives it no Awake or OnEnable, and Engine.Each
        // never runs its Update.
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// The box is size by 1 by size, and its centre at y 0.5 makes it span from the object's own
    /// height to one unit above it. For example, the player's box is 0.6 by 1 by 0.6.
    /// </summary>
    static BoxCollider Box(GameObject g, float size, bool trigger = false) {
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(size, 1, size);
        box.center = new Vector3(0, 0.5f, 0);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Build index 0. SelectStage gets a slider and eight StageButtons, named Stage1 to Stage8.
    /// Each button's onClick has StageButton.OnClick added first and SelectStage.OnStageButtonClick
    /// added second.
    /// </summary>
    static void Title() {
        var canvas = UI("Canvas", null);
        var select = canvas.AddComponent<SelectStage>();
        select.mySlider = UI("Slider", canvas.transform).AddComponent<Slider>();
        select.stageButton = new StageButton[8];

        for (int i = 0; i < 8; i++) {
            var g = UI("Stage" + (i + 1), canvas.transform);
            var b = g.AddComponent<StageButton>();
            b.myBt = g.AddComponent<Button>();
            b.myImg = g.AddComponent<Image>();
            b.myText = g.AddComponent<Text>();
            b.myBt.onClick.AddListener(b.OnClick);
            b.myBt.onClick.AddListener(select.OnStageButtonClick);
            select.stageButton[i] = b;
        }

        Button("HowToPlay", canvas.transform, canvas.AddComponent<ShowHowtoplayScene>().ShowHowtoplaySceneFunc);
    }

    /// <summary>
    /// Build index 2. The three blank sprites are the pages that ExplainPage steps through with the
    /// Prev and Next buttons.
    /// </summary>
    static void HowToPlay() {
        var canvas = UI("Canvas", null);
        var page = canvas.AddComponent<ExplainPage>();
        page.tPage = Label("Page", canvas.transform);
        page.showPage = UI("PageImage", canvas.transform).AddComponent<Image>();
        page.imageList = new[] { new Sprite(), new Sprite(), new Sprite() };

        Button("Prev", canvas.transform, page.PrevPage);
        Button("Next", canvas.transform, page.NextPage);
        Button("Back", canvas.transform, page.GoBack);
    }

    // Scripts are added in the order their Start must run: GameCore and the pools before MakingDungeon.
    static void Game() {
        // Engine.Frame calls Start in the order the behaviours were attached, so GameCore, being
        // created first, starts before every other script in this scene.
        var core = new GameObject("GameCore").AddComponent<GameCore>();
        var canvas = UI("Canvas", null).transform;

        var map = new GameObject("MapManager").AddComponent<MapManager>();
        // Only walls get a collider, and floors get none. Program.Screen draws only colliders,
        // marking any without Player, Monster, MyItem, Rock or Stair as '#', so walls show as '#'
        // and floor stays blank.
        map.wallPrefab = Prefab("Wall");
        Box(map.wallPrefab, 1);
        map.floorPrefab = Prefab("Floor");
        // Each list has 79 × 24 = 1896 slots, one for each cell of a 79 by 24 grid.
        map.wallList = new GameObject[MapCells];
        map.floorList = new GameObject[MapCells];

        var rocks = new GameObject("RockManager").AddComponent<RockManager>();
        rocks.rockPrefab = Prefab("Rock");
        rocks.rockPrefab.AddComponent<Animator>();
        Box(rocks.rockPrefab, 1);
        rocks.rockPrefab.AddComponent<Rock>();
        // The pools are 64 rocks, 8 monsters, 8 items, 16 damage popups and 8 HP bars.
        rocks.rockList = new Rock[64];

        var enemies = new GameObject("EnemyManager").AddComponent<EnemyManager>();
        enemies.enemyPrefab = Prefab("Monster");
        var monster = enemies.enemyPrefab.AddComponent<Monster>();
        monster.FR = 5;
        monster.AR = 1.2f;
        monster.MS = 2;
        monster.attackSound = new AudioClip();
        enemies.enemyPrefab.AddComponent<AudioSource>();
        Box(enemies.enemyPrefab, 0.8f);
        var body = new GameObject("Body");
        body.transform.parent = enemies.enemyPrefab.transform;
        body.AddComponent<Animation>();
        enemies.enemyList = new Monster[8];

        var items = new GameObject("ItemManager").AddComponent<ItemManager>();
        items.itemPrefab = Prefab("Item");
        items.itemPrefab.AddComponent<Animator>();
        Box(items.itemPrefab, 0.8f);
        items.itemPrefab.AddComponent<MyItem>();
        items.itemList = new MyItem[8];

        var popups = new GameObject("DamagePopupManager").AddComponent<DamagePopupManager>();
        popups.damagePopupPrefab = Prefab("Damage", true);
        var popup = popups.damagePopupPrefab.AddComponent<DamagePopup>();
        popup.text = popups.damagePopupPrefab.AddComponent<Text>();
        // This cast holds only because Prefab was called with ui set to true.
        popup.rectTransform = (RectTransform)popups.damagePopupPrefab.transform;
        popups.popUps = new GameObject[16];

        var bars = new GameObject("HPBarManager").AddComponent<HPBarManager>();
        bars.hpPopupPrefab = Prefab("HPBar", true);
        var bar = bars.hpPopupPrefab.AddComponent<HPBarPopup>();
        bar.image = UI("HPFill", bars.hpPopupPrefab.transform).AddComponent<Image>();
        bar.hpText = Label("MonsterHP", bars.hpPopupPrefab.transform);
        bars.popUps = new GameObject[8];
        // HP bar copies are meant to go under this HPBars object on the canvas.
        bars.HpBarCanvas = UI("HPBars", canvas).transform;

        // MakingDungeon is added after GameCore and every pool manager, so by the time its Start
        // runs, theirs have all run. Its MonsterNum and ItemNum of 5 are below the 8 slots of the
        // monster and item lists.
        var maker = new GameObject("MakingDungeon").AddComponent<MakingDungeon>();
        maker.mapParent = new GameObject("Map").transform;
        maker.MonsterNum = 5;
        maker.ItemNum = 5;

        var playerObject = new GameObject("Player") { tag = "Player" };
        var player = playerObject.AddComponent<Player>();
        player.MS = 3;
        player.AR = 1.5f;
        player.rushLength = 3;
        player.rushSpeed = 15;
        player.bombEffect = Prefab("BombEffect");
        player.attackSound = new AudioClip();
        player.bombSound = new AudioClip();
        playerObject.AddComponent<Animator>();
        playerObject.AddComponent<Rigidbody>();
        playerObject.AddComponent<AudioSource>();
        Box(playerObject, 0.6f);
        // On death, the player is saved through SaveData and the game is left through
        // GameCore.GoBack. Both are hooked here, not inside Player.
        player.onDeath.AddListener(player.SaveData);
        player.onDeath.AddListener(core.GoBack);
        // MakingDungeon and GameCore hold the same Player object.
        maker.PLAYER = playerObject;
        core.player = player;

        var stairObject = new GameObject("Stair");
        // The stair's box is a trigger, unlike the other boxes in this scene.
        Box(stairObject, 0.8f, true);
        var stair = stairObject.AddComponent<Stair>();
        // One stair event drives both GameCore.NextFloor and MakingDungeon.ChangeMap.
        stair.OnTrigger.AddListener(core.NextFloor);
        stair.OnTrigger.AddListener(maker.ChangeMap);
        maker.STAIR = stairObject;

        var rig = new GameObject("CameraRig");
        rig.AddComponent<FollowCamera>();
        var cam = new GameObject("Main Camera");
        cam.transform.parent = rig.transform;
        // The camera sits 10 units above its rig. Camera.WorldToScreenPoint returns the camera's
        // height above a point as depth, so a point level with the rig gets a depth of 10.
        // Program.Screen centres its map on this camera's x and z.
        cam.transform.localPosition = new Vector3(0, 10, 0);
        core.mainCamera = cam.AddComponent<Camera>();

        var hud = UI("HUD", canvas).AddComponent<StatUI>();
        // These labels and Floor and FPS below print in Program.Screen as "Level: …", "HP: …" and
        // so on, since Screen writes each active Text as name, colon, text.
        hud.levelText = Label("Level", hud.transform);
        hud.hpText = Label("HP", hud.transform);
        hud.expText = Label("EXP", hud.transform);
        hud.hpImage = UI("HPBar", hud.transform).AddComponent<Image>();
        hud.expImage = UI("EXPBar", hud.transform).AddComponent<Image>();
        core.statUI = hud;
        core.floorText = Label("Floor", canvas);
        var fps = Label("FPS", canvas);
        fps.gameObject.AddComponent<FPSDisplay>().text = fps;
        UI("MiniMap", canvas).AddComponent<MiniMap>();

        var stick = UI("JoyStick", canvas);
        // OnDrag measures from this position. For example, "drag JoyStick 200 100" gives a drag of
        // (100, 0), so axis is (1, 0, 0) and power is 100 / 100 = 1. "drag JoyStick 150 100" gives
        // a power of 0.5.
        stick.transform.position = new Vector3(100, 100, 0);
        core.joyStick = stick.AddComponent<VirtualJoyStick>();

        // The order matches the buttons: Skill1 uses HealPotion, Skill2 uses Bomb and Skill3 uses
        // Rush. Clicking a skill's Button calls MySkill.UseSkill, and its TargetSkill event then
        // reaches the Player method.
        UnityAction[] skills = { player.HealPotion, player.Bomb, player.Rush };
        core.skill = new MySkill[3];
        for (int i = 0; i < 3; i++) {
            var g = UI("Skill" + (i + 1), canvas);
            var skill = g.AddComponent<MySkill>();
            skill.maxCoolTime = 3;
            skill.leftNum = 1;
            skill.iconImage = g.AddComponent<Image>();
            skill.StrNum = Label("Skill" + (i + 1) + "Charges", g.transform);
            skill.TargetSkill.AddListener(skills[i]);
            g.AddComponent<Button>().onClick.AddListener(skill.UseSkill);
            core.skill[i] = skill;
        }

        // The how-to-play scene also has a "Back", but only one scene is built at a time, so
        // GameObject.Find meets just one.
        Button("Back", canvas, core.GoBack);

        var window = UI("StatWindow", canvas);
        // Program.Screen walks up from each Text to the nearest HidePopupAniFunc and skips the
        // Text while that object's Animator bool "UP" is false. So Points and the stat texts are
        // listed only while the window is up.
        var hide = window.AddComponent<HidePopupAniFunc>();
        hide.aniController = window.AddComponent<Animator>();
        // OpenStat and CloseStat sit on the canvas, outside the window's subtree.
        Button("OpenStat", canvas, hide.OpenWindow);
        Button("CloseStat", canvas, hide.CloseWindow);
        window.AddComponent<StatWindow>().text = Label("Points", window.transform);

        string[] names = { "HP", "AD", "DEF", "CRT", "CRA", "DRN", "LV" };
        string[] explains = {
            "Most HP.", "Attack damage, least to most.", "Defence, taken off each hit.", "Chance of a critical hit.",
            "Extra damage of a critical hit.", "Share of damage drained as HP.", "Level." };
        var background = window.AddComponent<StatBackground>();
        background.statIconInfo = new StatIconInfo[7];
        for (int i = 0; i < 7; i++) {
            var g = UI("Stat" + names[i], window.transform);
            var info = g.AddComponent<StatIconInfo>();
            info.data = g.AddComponent<Text>();
            info.icon = g.AddComponent<Image>();
            info.statName = names[i];
            info.statExplain = explains[i];
            // Program's "down StatHP" and "up StatHP" commands reach these listeners through the
            // EventTrigger, calling setTouchValue with true and then false.
            var trigger = g.AddComponent<EventTrigger>();
            trigger.pointerDown.AddListener(() => info.setTouchValue(true));
            trigger.pointerUp.AddListener(() => info.setTouchValue(false));
            background.statIconInfo[i] = info;
        }
        background.popUp = UI("StatPopup", window.transform).AddComponent<ExplainStatPopup>();
        background.popUp.lastIndex = -1;
        background.popUp.statTitle = Label("StatTitle", background.popUp.transform);
        background.popUp.extraExplain = Label("StatExplain", background.popUp.transform);

        var upgrade = window.AddComponent<StatUpgrade>();
        for (int i = 0; i < 6; i++) {
            // A C# for loop shares one variable across every pass. Capturing i would leave every
            // lambda holding 6, so each lambda takes its own copy st instead.
            int st = i;
            // Only the first six names get buttons, UpHP to UpDRN, and there is no UpLV.
            Button("Up" + names[i], window.transform, () => upgrade.SetStatUpgrade(st));
        }
    }
}
