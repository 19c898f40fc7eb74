// The host's part: builds each scene of the game in code from the game's own components, with the
// names, tags and Inspector fields that the scripts look up. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The position in this array is the scene's index: Start pairs names[i] with builds[i], and
    /// Commands.Show names the loaded level by it, so both arrays must keep this order and length.
    /// </summary>
    public static readonly string[] names = { "StartGame", "Main", "Level", "World2", "FreedomMode", "ChallengeMode", "ZenMode", "Test" };

    /// <summary>Starts the player afresh on the data folder, at the first scene, and plays its first frame.</summary>
    public static void Start(string dataPath)
    {
        // An existing folder is kept as it is; its full path then becomes persistentDataPath,
        // absolute whatever the current directory, and Commands.Show reads PlayerPrefs.txt from
        // it.
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = Path.GetFullPath(dataPath);
        Host.Reset();
        // Builds must line up with names one for one: five entries reuse Board with the scene's
        // own name, so index 1 builds "Main" and index 4 "FreedomMode".
        Action[] builds = { StartGame, () => Board("Main"), () => Board("Level"), () => Board("World2"), () => Board("FreedomMode"), () => Board("ChallengeMode"), () => Board("ZenMode"), Test };
        for (int i = 0; i < names.Length; i++) Host.AddScene(names[i], builds[i]);
        Host.Load(0);
        Host.Frame();
    }

    /// <summary>
    /// Tags default to "Untagged"; a parent is set through transform, so the object sits in the
    /// parent's hierarchy, which child lookups such as GetComponentsInChildren and Commands' button
    /// checks depend on.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    /// <summary>
    /// Only the name is set; it is what Commands.Show prints for a sprite, and Sound's clips are
    /// told apart the same way.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static AudioClip Sound(string name) => new AudioClip { name = name };

    /// <summary>
    /// The text starts empty unless given, and Show skips empty texts until a script fills them.
    /// </summary>
    static Text Label(GameObject parent, string name, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A null sprite is printed by Show as "-".
    /// </summary>
    static Image Picture(GameObject parent, string name, Sprite sprite = null)
    {
        Image image = Obj(name, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// The Animator is what makes Show list the object as a panel once a state is played on it.
    /// </summary>
    static GameObject Panel(GameObject parent, string name)
    {
        GameObject panel = Obj(name, parent);
        panel.AddComponent<Animator>();
        return panel;
    }

    static Button MakeButton(GameObject parent, string name)
    {
        // The button's Image is its own graphic: Show prints its sprite on the button line and
        // lists no image that sits on a button.
        Image image = Picture(parent, name);
        Button button = image.gameObject.AddComponent<Button>();
        button.image = image;
        return button;
    }

    /// <summary>An Image and Button, with three star Images and the label Text beneath.</summary>
    static Button[] LevelButtons(GameObject parent, string world) => Enumerable.Range(1, 15).Select(i =>
    {
        Button button = MakeButton(parent, world + "_" + i);
        for (int star = 1; star <= 3; star++) Picture(button.gameObject, "Star" + star);
        Label(button.gameObject, "Label", i.ToString());
        return button;
    }).ToArray();

    static Slider MakeSlider(GameObject parent, string name, float min, float max, string tag = "Untagged")
    {
        // The tag is the only handle on a slider that no field holds, such as Board's Timer.
        Slider slider = Obj(name, parent, tag).AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        return slider;
    }

    static Toggle MakeToggle(GameObject parent, string name, ToggleGroup group = null)
    {
        Toggle toggle = Obj(name, parent).AddComponent<Toggle>();
        // A null group leaves the toggle on its own.
        toggle.group = group;
        return toggle;
    }

    /// <summary>The main camera on the +z axis, looking back at the origin.</summary>
    static GameObject MainCamera(float distance)
    {
        GameObject camera = Obj("Main Camera", null, "MainCamera");
        camera.transform.position = new Vector3(0, 0, distance);
        // Turning 180 degrees about y swings the camera's forward from +z to -z, toward the
        // origin.
        camera.transform.rotation = Quaternion.Euler(0, 180, 0);
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>
    /// Each int is 0xRRGGBB, split into bytes over 255 with alpha 1: 0xE53935 gives about 0.898,
    /// 0.224 and 0.208.
    /// </summary>
    static Color[] Palette(params int[] rgb) => rgb.Select(c => new Color((c >> 16) / 255f, (c >> 8 & 255) / 255f, (c & 255) / 255f)).ToArray();

    /// <summary>
    /// Five palettes of eight colours each; every call makes new arrays, so a script that changes
    /// one scene's palette leaves the others alone.
    /// </summary>
    static Colors Palettes() => new Colors
    {
        defaultColor = Palette(0xE53935, 0xFB8C00, 0xFDD835, 0x43A047, 0x1E88E5, 0x8E24AA, 0x00ACC1, 0xD81B60),
        dark = Palette(0x37474F, 0x4E342E, 0x1A237E, 0x004D40, 0x880E4F, 0x311B92, 0x33691E, 0xBF360C),
        autumnDream = Palette(0xBF360C, 0xE65100, 0xFF6F00, 0xF9A825, 0x827717, 0x5D4037, 0x8D6E63, 0xA1887F),
        frechCountyside = Palette(0x9FA8DA, 0xCE93D8, 0x80CBC4, 0xC5E1A5, 0xFFF59D, 0xFFCC80, 0xBCAAA4, 0xB0BEC5),
        garden = Palette(0x2E7D32, 0x66BB6A, 0xAED581, 0xF06292, 0xBA68C8, 0xFFEE58, 0x4DB6AC, 0xFF8A65),
    };

    /// <summary>A prefab block: a unit box with its own colour.</summary>
    static GameObject Block(string name, string tag, Color color)
    {
        // Each prefab block is tagged, so Show and tag lookups find its copies, and gets a
        // Renderer for its colour and a BoxCollider.
        GameObject block = Obj(name, null, tag);
        block.AddComponent<Renderer>().material.color = color;
        block.AddComponent<BoxCollider>();
        // What Host.Prefab returns is what the scripts' prefab fields receive.
        return Host.Prefab(block);
    }

    static GameObject Particle(string name)
    {
        GameObject particle = Obj(name);
        particle.AddComponent<ParticleSystem>();
        return Host.Prefab(particle);
    }

    static void StartGame()
    {
        // The keeper comes first: its Start makes the BGM that the menu reads in its own Start.
        GameObject bgm = Obj("BGM", null, "BGM");
        bgm.AddComponent<AudioSource>();
        // The BGM object goes to Host.Prefab, and what that returns is DontDesObj's BGM field.
        Obj("DontDesObj").AddComponent<DontDesObj>().BGM = Host.Prefab(bgm);
        // This camera is not made by MainCamera, so no position or rotation is set on it here.
        Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
        GameObject background = Obj("BackGround");
        background.AddComponent<SpriteRenderer>();
        BackGround backGround = background.AddComponent<BackGround>();
        backGround.defaultSprite = Art("bg0");
        backGround.bgs = new List<Sprite> { Art("bg1"), Art("bg2") };

        GameObject menuCube = Obj("MenuCube");
        menuCube.AddComponent<Renderer>();
        // The parent and its seven children give eight renderers, the count set in cubeSum and the
        // length of every palette.
        for (int i = 1; i < 8; i++) Obj("MenuCube" + i, menuCube).AddComponent<Renderer>();
        InsCubeColor cubeColor = menuCube.AddComponent<InsCubeColor>();
        cubeColor.cubeSum = 8;
        cubeColor.colors = Palettes();

        GameObject canvas = Obj("Canvas");
        UIControl ui = canvas.AddComponent<UIControl>();
        // GameData and LevelAndStar sit on the canvas object itself, alongside UIControl.
        ui.gameData = canvas.AddComponent<GameData>();
        ui.levelAndStar = canvas.AddComponent<LevelAndStar>();
        ui._modeSelect = Panel(canvas, "ModeSelect");
        ui._option = Panel(canvas, "Option");
        ui._tipBox = Panel(canvas, "TipBox");
        ui._level = Panel(canvas, "LevelSelect");
        ui._updateLog = Panel(canvas, "UpdateLog");
        ui._version = Label(canvas, "Version");
        ui.tipBoxText = Label(ui._tipBox, "TipBoxText");
        ui.click = Sound("click");
        ui.button_Music = MakeButton(ui._option, "Music");
        ui.music_On = Art("musicOn");
        ui.music_Off = Art("musicOff");
        // Both worlds' buttons share the one LevelSelect panel; their W1_ and W2_ prefixes keep
        // the names apart.
        ui.world1_Buttons = LevelButtons(ui._level, "W1");
        ui.world2_Buttons = LevelButtons(ui._level, "W2");
        ui.levelLockSprite = Art("levelLock");
        ui.levelOnSprite = Art("levelOn");
        ui.starOn = Art("starOn");
        ui.starOff = Art("starOff");

        OptionControl colorModes = ui._option.AddComponent<OptionControl>();
        colorModes.click = ui.click;
        colorModes.toggleGroup = ui._option.AddComponent<ToggleGroup>();
        // The five toggles share one group and are named in the same order as the palettes in
        // Colors.
        colorModes.toggles = new[] { "Default", "Dark", "AutumnDream", "FrechCountyside", "Garden" }.Select(n => MakeToggle(ui._option, n, colorModes.toggleGroup)).ToList();
    }

    /// <summary>The game board that the tutorial, the levels and the three modes share, then each scene's own part.</summary>
    static void Board(string scene)
    {
        // The board camera sits 4 units out on +z; the test bench uses 8.
        GameObject camera = MainCamera(4);
        // playOnAwake is turned off so this source does not count as playing once awake, since
        // AudioSource's Awake copies the flag into isPlaying.
        camera.AddComponent<AudioSource>().playOnAwake = false;
        MouseSelete mouse = camera.AddComponent<MouseSelete>();
        GameObject canvas = Obj("Canvas");
        mouse.text_tip = Label(canvas, "Tip");
        mouse.noSelete = Color.white;
        mouse.nowSeleteColor = Picture(canvas, "NowSelete");
        mouse.bombParticle = Particle("BombParticle");

        GameObject creator = Obj("CreatCube", null, "CreatObj");
        CreatCube creat = creator.AddComponent<CreatCube>();
        // Plain cubes are white and walls grey; Show prints a block's material colour, so these
        // are what an uncoloured copy shows.
        creat.cubePrefab = Block("Cube", "Cube", Color.white);
        creat.wallCubePrefab = Block("Wall", "Wall", new Color(0.5f, 0.5f, 0.5f));
        GameObject propParticle = Particle("PropParticle");
        // One prop prefab per PropID value in declared order, each half-transparent white and all
        // sharing one particle prefab.
        creat.propPrefab = Enum.GetValues<PropID>().Select(id =>
        {
            GameObject prefab = Block("Prop_" + id, "Prop", new Color(1, 1, 1, 0.5f));
            Prop prop = prefab.AddComponent<Prop>();
            prop.propID = id;
            prop.bombPropParticle = propParticle;
            prop.propMusicEffect = Sound("prop");
            return prefab;
        }).ToList();
        // maxRange starts at 1; ZenMode raises it to 2 below.
        creat.maxRange = 1;
        creat.allColor = Palettes();
        // Range(3, 9) counts nine numbers from 3, so the halos are Halo3 to Halo11.
        creat.halos = Enumerable.Range(3, 9).Select(n => Host.Prefab(Obj("Halo" + n))).ToArray();
        RotateControl rotate = creator.AddComponent<RotateControl>();

        GameObject pause = Obj("Canvas_pause");
        // The score updates before the pause UI that reads it at the end of a round, and so does challenge mode's running total.
        ScoreManager score = pause.AddComponent<ScoreManager>();
        // ChanllengeMode exists only in that scene, added between the score and the UI to keep
        // that order; elsewhere the local stays null.
        ChanllengeMode challenge = scene == "ChallengeMode" ? pause.AddComponent<ChanllengeMode>() : null;
        PauseUI ui = pause.AddComponent<PauseUI>();
        LevelAndStar levelAndStar = pause.AddComponent<LevelAndStar>();
        // The pause object carries its own Animator besides the Pause, GameEnd and LevelSelect
        // panels.
        pause.AddComponent<Animator>();
        pause.AddComponent<AudioSource>().playOnAwake = false;
        ui._pause = Panel(pause, "Pause");
        // The FPS label starts at "FPS 50", and the UI keeps its GameObject, not the Text.
        ui._textFPS = Label(pause, "FPS", "FPS 50").gameObject;
        ui._gameEnd = Panel(pause, "GameEnd");
        ui._level = Panel(pause, "LevelSelect");
        // starOn and starOnSprite hold the same Sprite, which LevelControl's starOn also gets in
        // the level scenes.
        ui.starOn = ui.starOnSprite = Art("starOn");
        ui.starOffSprite = Art("starOff");
        // Three end stars, EndStar1 to EndStar3, all start on the off sprite.
        ui.stars = Enumerable.Range(1, 3).Select(i => Picture(ui._gameEnd, "EndStar" + i, ui.starOffSprite).gameObject).ToArray();
        ui.click = Sound("click");
        // Two groups: camera modes on the Pause panel itself, angles on its child Angles; each
        // goes to the PauseElement with its own pair of toggles.
        ToggleGroup cameraModes = ui._pause.AddComponent<ToggleGroup>(), angles = Obj("Angles", ui._pause).AddComponent<ToggleGroup>();
        // The sound, music, halo and FPS toggles have no group, so each switches on its own.
        ui.pauseElement = new PauseElement
        {
            musicEffectToggle = MakeToggle(ui._pause, "SoundEffect"),
            musicToggle = MakeToggle(ui._pause, "Music"),
            haloToggle = MakeToggle(ui._pause, "Halo"),
            fpsToggle = MakeToggle(ui._pause, "ShowFPS"),
            isFixedModeToggleGroup = cameraModes,
            fixedModeToggle = MakeToggle(ui._pause, "FixedMode", cameraModes),
            freeModeToggle = MakeToggle(ui._pause, "FreeMode", cameraModes),
            fixedAngleToggleGroup = angles,
            fixed90 = MakeToggle(ui._pause, "Fixed90", angles),
            fixed45 = MakeToggle(ui._pause, "Fixed45", angles),
        };
        ui.gameEndTitle = Label(ui._gameEnd, "Title");
        // The clock and the freedom time label sit on the board canvas, not under Canvas_pause.
        ui.clockTimer = Label(canvas, "Clock");
        ui.nowScore = Label(ui._gameEnd, "NowScore");
        ui.highScore = Label(ui._gameEnd, "HighScore");
        ui.freedomSave = Label(canvas, "FreedomTime");
        ui.next = MakeButton(ui._gameEnd, "Next");
        ui.scoreManagerScript = score;
        ui.buttons = LevelButtons(ui._level, "W1");
        ui.buttons_World2 = LevelButtons(ui._level, "W2");
        ui.levelAndStar = levelAndStar;
        ui.levelOnSprite = Art("levelOn");
        ui.levelLockSprite = Art("levelLock");

        // ScoreManager and PauseUI hold each other, and both share the one LevelAndStar.
        score.pauseUI = ui;
        score.text_showScore = Label(canvas, "Score");
        score.text_score = Label(canvas, "ComboScore");
        score.text_describe = Label(canvas, "Describe");
        score.levelAndStar = levelAndStar;
        rotate.fixedModeSlider = MakeSlider(ui._pause, "FixedSpeed", 0, 1);
        rotate.freeModeSlider = MakeSlider(ui._pause, "FreeSpeed", 1, 10);
        rotate.slideEffect = Sound("slide");
        // The Timer slider goes into no field, so its tag is its only handle; FreedomMode has
        // none.
        if (scene != "FreedomMode") MakeSlider(canvas, "Timer", 0, 1, "Timer");

        switch (scene)
        {
            case "Main":
                GameObject teach = Obj("Teach");
                teach.AddComponent<Animator>();
                // The tutorial gets the shared score, UI and LevelAndStar; no other scene has a
                // Teach object.
                LevelControl_Teach tutorial = teach.AddComponent<LevelControl_Teach>();
                tutorial.tip = Label(teach, "TeachTip");
                tutorial.levelAndStar = levelAndStar;
                tutorial.scoreManager = score;
                tutorial.pauseUI = ui;
                break;
            case "Level":
            case "World2":
                int world = scene == "Level" ? 1 : 2;
                // The level controller sits on the pause object and is also stored in the UI's
                // levelControl field.
                LevelControl level = ui.levelControl = pause.AddComponent<LevelControl>();
                level.worldIndex = world;
                level.starOn = ui.starOn;
                level.starOff = ui.starOffSprite;
                level.levelIndex = Label(canvas, "LevelIndex");
                level.levelAndStar = levelAndStar;
                level.scoreManager = score;
                level.pauseUI = ui;
                // In the level scenes the creator, rotation, mouse picking and pause UI all start
                // disabled; FreedomMode below leaves only rotation on.
                creat.enabled = rotate.enabled = mouse.enabled = ui.enabled = false;
                PropTips tips = Obj("PropTips").AddComponent<PropTips>();
                tips.pauseUI = ui;
                tips.levelControl = level;
                tips.tips = Obj("TipsPanel", canvas);
                tips.propImage = Obj("PropImage", tips.tips).AddComponent<RawImage>();
                tips.text_name = Label(tips.tips, "PropName");
                tips.text_explain = Label(tips.tips, "PropExplain");
                tips.text_nowNum = Label(tips.tips, "PropNowNum");
                tips.text_sum = Label(tips.tips, "PropSum");
                // World 1 meets the props one level at a time (info entries in PropID order); world 2 shows them all on its first level.
                int[][] pages = world == 1 ? new[] { new[] { 3, 0, 0 }, new[] { 6, 1, 2 }, new[] { 9, 3, 3 }, new[] { 11, 4, 4 } } : new[] { new[] { 1, 0, -1 } };
                // Each row is a level number, then a start and an end entry: world 1's row {6, 1,
                // 2} gives showLevelIndex 6 and a page covering entries 1 to 2.
                tips.showLevelIndex = pages.Select(p => p[0]).ToList();
                tips.showList = pages.Select(p => new PropTips.ShowList
                {
                    startIndex = p[1],
                    endIndex = p[2],
                    images = Enumerable.Range(0, 5).Select(i => new Texture2D { name = "propImage" + i }).ToList(),
                }).ToList();
                break;
            case "FreedomMode":
                FreedomModeControl freedom = ui.freedomMode = pause.AddComponent<FreedomModeControl>();
                ui.isFreedomMode = true;
                freedom._select = Panel(canvas, "Select");
                freedom.creatObj = creator;
                freedom.pauseui = ui;
                freedom.mouseselect = mouse;
                freedom.click = ui.click;
                // The freedom controller gets the score text twice, as its GameObject and as the
                // Text itself.
                freedom.score = score.text_showScore.gameObject;
                freedom.toggle_time = MakeToggle(freedom._select, "ShowTime");
                freedom.toggle_score = MakeToggle(freedom._select, "ShowScore");
                freedom.showTime = ui.freedomSave;
                freedom.showScore = score.text_showScore;
                creat.enabled = mouse.enabled = ui.enabled = false;
                break;
            case "ChallengeMode":
                ui.chanllengeMode = challenge;
                ui.isChanllengeMode = creat.isChanllengeMode = true;
                challenge.challengeMode = Panel(canvas, "ChallengeIntro");
                // The DontPop toggle under the intro panel is held by no field.
                MakeToggle(challenge.challengeMode, "DontPop");
                challenge.image_timer = Picture(canvas, "ChallengeTimeBar");
                challenge.text_timer = Label(canvas, "ChallengeTime");
                challenge.pauseUI = ui;
                challenge.text_showScore = Label(canvas, "ChallengeScore");
                // Challenge mode gets the same NowScore and HighScore labels as the pause UI's end
                // screen.
                challenge.text_nowScore = ui.nowScore;
                challenge.text_HighScore = ui.highScore;
                challenge.cubeCreate = creat;
                challenge.rotateControl = rotate;
                challenge.mouseSelect = mouse;
                challenge.scoreManger = score;
                break;
            case "ZenMode":
                ZenMode zen = pause.AddComponent<ZenMode>();
                creat.isZenMode = true;
                // Zen mode's creator gets minTime 90 and maxRange 2, overriding the 1 set above.
                creat.minTime = 90;
                creat.maxRange = 2;
                zen.explain = Panel(canvas, "ZenIntro");
                MakeToggle(zen.explain, "DontPop");
                zen.text_timeShow = Label(canvas, "ZenTime");
                zen.text_score = Label(canvas, "ZenScore");
                zen.text_nowScore = ui.nowScore;
                zen.text_highScore = ui.highScore;
                zen.image_timeShow = Picture(canvas, "ZenTimeBar");
                zen.scoreManage = score;
                zen.pauseUI = ui;
                zen.rotateControl = rotate;
                zen.mouseSelect = mouse;
                break;
        }
    }

    /// <summary>The test bench: the 4x4x4 block and the components that no other scene uses.</summary>
    static void Test()
    {
        GameObject camera = MainCamera(8);
        GameObject block = Obj("CubeFour");
        CubeFour cubeFour = block.AddComponent<CubeFour>();
        cubeFour.cubePrefab = Block("Cube", "Cube", Color.white);
        // CubeFour's colours come from the default palette alone.
        cubeFour.colors = Palettes().defaultColor;
        block.AddComponent<RotateControlRot>();
        block.AddComponent<CheckChild>();
        Obj("Halo", block);
        camera.AddComponent<CameraRotate>().rotateCenter = block;
        // A cell in the block's hollow: SetActive hides its core once all six sides are covered.
        GameObject cell = Obj("Cell", block);
        // The cell sits at (0.5, 0.5, 0.5) under the block, and its core, shrunk to half size,
        // carries the only collider in it.
        cell.transform.position = new Vector3(0.5f, 0.5f, 0.5f);
        GameObject core = Obj("Core", cell);
        core.AddComponent<BoxCollider>();
        core.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        cell.AddComponent<SetActive>();
        GameObject turner = Obj("VBug");
        // The VBug group stands 6 units along x.
        turner.transform.position = new Vector3(6, 0, 0);
        Obj("VBugCube", turner).AddComponent<Renderer>();
        turner.AddComponent<RotateControlVBug>();
        GameObject test = Obj("Test");
        test.AddComponent<Test>();
        test.AddComponent<Tremble>().startTremble = true;
    }
}
