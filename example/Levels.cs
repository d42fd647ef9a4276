// The host's part of the game, as the engine would do it from the two scenes: builds level 0 (main menu) and
// level 1 (gameplay) from blank objects with their inspector values, plays the runners' slide state as their
// animator controllers would, and knows what each named button's OnClick does. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the two levels from code and drives them for a test run. Start resets the engine with a
/// seed, installs Build as its level builder and loads level 0; each Frame then plays the runners'
/// slide states before advancing the engine one step. Build empties the shared registries (Buttons,
/// Shown, Texts, slides) and refills them through Menu or Gameplay, so they only ever hold the
/// current level's objects. The caller presses named buttons with Tap, feeds finger moves with
/// Swipe and reads the state back through Describe. Lui, Clarie and Sky are only set once level 1
/// has been built.
/// </summary>
public static class Levels
{
    /// <summary>
    /// X position of Clarie's runner. Piece puts each twin part at the same x, so her lane lines up
    /// with her while Lui runs at x 0.
    /// </summary>
    const float ClarieX = 10f;
    /// <summary>
    /// Maps a button name to the OnClick it stands for. Build empties it, so a name bound only in
    /// the other level is gone and Tap on it throws KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();
    /// <summary>Panels and dialog buttons, by name, shown while active.</summary>
    public static readonly Dictionary<string, GameObject> Shown = new Dictionary<string, GameObject>();
    /// <summary>
    /// Every Label made in the current level, in creation order. Describe prints only those active
    /// in the hierarchy.
    /// </summary>
    public static readonly List<Text> Texts = new List<Text>();
    public static EltevelController Lui;
    public static ClarieController Clarie;
    public static Camera Sky;
    /// <summary>
    /// Number of the level last built, set by Build. Describe adds the runners and the sky only
    /// when it is 1.
    /// </summary>
    public static int Level;
    /// <summary>
    /// Holds each runner's animator, the name of the bool that starts its slide, and the Time.time
    /// until which the slide state is held. Runner adds the entries with until 0.
    /// </summary>
    static readonly Dictionary<Animator, (string slide, float until)> slides = new Dictionary<Animator, (string, float)>();

    /// <summary>A new player's run of the game: it starts at level 0 and shows its first frame.</summary>
    public static void Start(int seed)
    {
        // Reset comes first because it kills every object, clears prefs and reseeds Random before
        // the builder is installed and level 0 is built.
        Engine.Reset(seed);
        Engine.BuildLevel = Build;
        Engine.LoadLevel(0);
        Frame();
    }

    public static void Frame()
    {
        // Iterates over a copy because the body writes slides[s.Key], and writing into a
        // dictionary while enumerating it throws. Running before Engine.Frame, it sees the bools
        // and Time.time as the previous frame left them.
        foreach (KeyValuePair<Animator, (string slide, float until)> s in slides.ToList())
        {
            // While the bool is set, the slide is replayed and its end pushed 0.8 s ahead; once
            // the bool is clear and that time has passed, run is played every frame. Example: a
            // bool last seen true at time 2.0 gives run from the first frame at 2.8 or later.
            // Since until starts at 0, both runners enter run on the first frame.
            if (s.Key.GetBool(s.Value.slide)) { s.Key.Play("running_slide"); slides[s.Key] = (s.Value.slide, Time.time + 0.8f); }
            else if (Time.time >= s.Value.until) s.Key.Play("run");
        }
        Engine.Frame();
    }

    public static void Run(float seconds)
    {
        // Runs one frame per 1/60 s, rounded: Run(1.5) gives 90 frames. It stops early once
        // Application.Quit has been called. Each frame adds timeScale/60 of game time, so any
        // other timeScale covers a different span than seconds.
        for (int i = (int)Math.Round(seconds * 60); i > 0 && !Application.quitRequested; i--) Frame();
    }

    /// <summary>A finger moves 150 px one way on the left or right half of the screen, over UI or not.</summary>
    public static void Swipe(string half, string way, bool overUI = false)
    {
        // The move starts at y 300 in the middle of the chosen half: with the 800 px width, x is
        // 600 for right and 200 for anything else.
        Vector2 from = new Vector2(half == "right" ? Screen.width * 0.75f : Screen.width * 0.25f, 300);
        Vector2 to = from;
        // Any way other than up, down or left counts as right.
        if (way == "up") to.y += 150; else if (way == "down") to.y -= 150; else if (way == "left") to.x -= 150; else to.x += 150;
        // The over-UI flag holds only while the move is delivered and is cleared afterwards, so
        // later frames see the pointer off the UI.
        EventSystem.current.pointerOverUI = overUI;
        Lean.LeanTouch.MoveFinger(from, to);
        EventSystem.current.pointerOverUI = false;
    }

    /// <summary>
    /// The action runs at once, between frames.
    /// </summary>
    public static void Tap(string button) { Buttons[button](); }

    public static string Describe()
    {
        // Invariant culture keeps the decimal point fixed whatever the machine's locale, giving
        // for example [level 1, 2.50 s].
        List<string> lines = new List<string> { string.Format(System.Globalization.CultureInfo.InvariantCulture, "[level {0}, {1:F2} s]", Level, Time.timeSinceLevelLoad) };
        lines.Add("texts: " + string.Join(" | ", Texts.Where(t => t.gameObject.activeInHierarchy).Select(t => t.gameObject.name + " \"" + t.text + "\"")));
        lines.Add("shown: " + string.Join(", ", Shown.Where(p => p.Value.activeInHierarchy).Select(p => p.Key)));
        // openedURL stays set until the next Engine.Reset, so every later call reports it again.
        if (Application.openedURL != null) lines.Add("opened " + Application.openedURL);
        if (Level == 1)
        {
            // A runner counts as down while its animator's die bool is set.
            lines.Add("Lui " + Lui.transform.position + (Lui.GetComponent<Animator>().GetBool("LuiDie") ? " down" : " running")
                + " | Clarie " + Clarie.transform.position + (Clarie.GetComponent<Animator>().GetBool("ClarieDie") ? " down" : " running"));
            lines.Add("sky " + Sky.backgroundColor);
        }
        return string.Join(Environment.NewLine, lines);
    }

    static void Build(int n)
    {
        Level = n;
        // Build runs inside Engine.LoadLevel while loading is set, so components added here are
        // only woken after the build, when LoadLevel wakes every active object. Clearing first
        // drops references to the objects just killed.
        Buttons.Clear(); Shown.Clear(); Texts.Clear(); slides.Clear();
        if (n == 0) Menu(); else Gameplay();
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The position is copied before parenting because Transform keeps world position on
        // reparenting. The child therefore starts at its parent's place and follows it from then
        // on.
        if (parent != null) { go.transform.position = parent.transform.position; go.transform.parent = parent.transform; }
        // During a level build this only flips activeSelf, and no OnEnable or OnDisable is sent.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Only direct children are searched, and First throws InvalidOperationException when no child
    /// has the name.
    /// </summary>
    static GameObject Child(GameObject go, string name) => go.transform.Cast<Transform>().First(t => t.gameObject.name == name).gameObject;

    /// <summary>
    /// Panels start inactive unless asked otherwise. A second panel with the same name replaces the
    /// first in Shown.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, bool active = false)
    {
        GameObject go = Obj(name, parent, active);
        Shown[name] = go;
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        Texts.Add(t);
        return t;
    }

    static void Menu()
    {
        Obj("Initializer").AddComponent<InitializingClas>();
        GameObject canvas = Obj("Canvas");
        GameObject panel = Panel("DialogPanel", canvas);
        DialogHandler dialog = panel.AddComponent<DialogHandler>();
        dialog.dialogText = Label("DialogText", panel);
        // The dialog buttons are created active inside the inactive panel, so they show exactly
        // when the panel does.
        GameObject row = Obj("DialogButtons", panel);
        dialog.buycoinsButn = Panel("BuyCoinsButton", row, true);
        dialog.YesButn = Panel("YesButton", row, true);
        dialog.OkButn = Panel("OkButton", row, true);
        dialog.NoButn = Panel("NoButton", row, true);
        dialog.rateBtn = Panel("RateButton", row, true);
        dialog.ShopMenu = Panel("ShopMenu", canvas);
        dialog.UpgradesMenu = Panel("UpgradesMenu", canvas);
        mainScene main = Obj("MainMenu").AddComponent<mainScene>();
        main.DialogPanel = panel;
        shopControler shop = Obj("Shop").AddComponent<shopControler>();

        FBshare fb = Obj("Facebook").AddComponent<FBshare>();
        fb.shareDILOG = Panel("SharePanel", canvas, true);
        fb.shareError = Panel("ShareErrorPanel", canvas, true);
        GameObject dog = Obj("MenuDog");
        dog.AddComponent<Animator>();
        dog.AddComponent<AudioSource>();
        dog.AddComponent<DogControler>();
        GameObject music = Obj("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<DonotDestroy>();
        Label("FpsLabel", canvas).gameObject.AddComponent<Fps>();
        Label("FrameRateLabel", canvas).gameObject.AddComponent<FPScount>();
        FollowCamera follow = Obj("MenuCamera").AddComponent<FollowCamera>();
        follow.gameObject.AddComponent<Camera>();
        follow.Target = dog.transform;
        follow.MoveSpeed = 5f;
        follow.desiredPos = new Vector3(0, 3, -6);

        // The dialog numbers bound here are 1 for quit, 3 for sign-in and 4 for rate; BuyButtons
        // passes 2.
        Buttons["play"] = main.Play;
        Buttons["quit"] = () => main.ShowDialog(1);
        Buttons["signin"] = () => main.ShowDialog(3);
        Buttons["rate"] = () => main.ShowDialog(4);
        Buttons["upgrades"] = () => dialog.UpgradesMenu.SetActive(true);
        BuyButtons(shop, main.ShowDialog);
        Buttons["yes"] = dialog.YesActions;
        Buttons["no"] = dialog.NoActions;
        Buttons["ok"] = () => panel.SetActive(false);
        Buttons["ratenow"] = dialog.RateUs;
        Buttons["buycoins"] = dialog.BuyCoinsToSHop;
        Buttons["fblogin"] = fb.Call_FBLogin;
        Buttons["fbshare"] = fb.ShareDialog;
        Buttons["fbinvite"] = fb.AppRequest;
        Buttons["fblogout"] = fb.LogOut;
    }

    static void Gameplay()
    {
        LayerMask ground = 1;
        RenderSettings.fogColor = new Color(0.55f, 0.65f, 0.75f, 1f);
        GameObject rig = Obj("CameraRig");
        GameObject cam = Obj("MainCamera", rig);
        Sky = cam.AddComponent<Camera>();
        Sky.backgroundColor = new Color(0.45f, 0.62f, 0.85f, 1f);
        rig.AddComponent<AudioSource>();
        GameObject midPoint = Obj("MidPoint", rig);
        GameObject canvas = Obj("Canvas");

        GameObject lui = Runner("Lui", 0f, "LuiColl", "LuiSlide");
        Lui = lui.AddComponent<EltevelController>();
        Lui.Environments = new[] { Obj("CityEnvironment"), Obj("ParkEnvironment") };
        Lui.bodyMats = new[] { new Material("Red"), new Material("Blue"), new Material("Green") };
        Lui.bodyPlayer = Obj("Body", lui).AddComponent<SkinnedMeshRenderer>();
        Lui.ground = ground;
        Lui.MidPoint = midPoint.transform;
        // Runner created both collector children; Child would throw without them.
        Lui.coinsCollector = Child(lui, "Collector");
        Lui.coinsCollector2 = Child(lui, "Collector2");
        Lui.CoinsParticlSys3 = lui.GetComponent<ParticleSystem>();
        Lui.PlayerSpeedIncrement = 0.01f;
        Lui.AnimationsSpeedIncrement = 0.01f;

        GameObject clarie = Runner("Clarie", ClarieX, "ClaColl", "ClarieSlide");
        Clarie = clarie.AddComponent<ClarieController>();
        GameObject help = Panel("HelpReminder", canvas, true);
        Clarie.HelpReminder = help;
        Clarie.HelpReminderText = Label("HelpText", help);
        Clarie.ground = ground;
        Clarie.MidPoint = midPoint.transform;
        Clarie.Eltevel = lui.transform;
        Clarie.ClarieRunningSpeed = 25f;
        Clarie.coinsCollector = Child(clarie, "Collector");
        Clarie.coinsCollector2 = Child(clarie, "Collector2");
        Clarie.CoinsParticlSys3 = clarie.GetComponent<ParticleSystem>();
        Clarie.PlayerSpeedIncrement = 0.01f;
        Clarie.AnimationsSpeedIncrement = 0.01f;
        Clarie.ExtraPatch = Panel("ExtraPatch", null);
        Clarie.SecondCamera = Panel("InsetCamera", null);
        Clarie.SecondCamera.AddComponent<Camera>();
        Clarie.Dog = Panel("BarkingDog", null);
        Clarie.Dog.AddComponent<Animator>();
        Clarie.Dog.AddComponent<AudioSource>();
        Clarie.Dog.AddComponent<DogControlerScene2>();

        CameraController camera = rig.AddComponent<CameraController>();
        camera.camera = cam;
        camera.dirLight = Obj("Light", rig);
        camera.Rain = Panel("Rain", rig);
        camera.Lui = lui.transform;

        InfiniteCity city = Obj("City").AddComponent<InfiniteCity>();
        city.tracklength = 234f;
        city.childone = Obj("Patch1", city.gameObject);
        city.childtwo = Obj("Patch2", city.gameObject);
        city.ChildThree = Obj("Patch3", city.gameObject);
        // The patches sit one tracklength apart, at 0, 234 and 468 along z.
        city.childtwo.transform.position = new Vector3(0, 0, 234);
        city.ChildThree.transform.position = new Vector3(0, 0, 468);

        // Each prefab is taken out of the scene, so it gets no messages or physics until
        // Instantiate copies it. Coin, potion, magnet and obstacle get a twin in Clarie's lane;
        // the couple does not.
        GameObject coin = Piece<CoinsParenting>("coin", true), potion = Piece<PickupsParenting>("potion", true);
        GameObject magnet = Piece<PickupsParenting>("magnet", true), obstacle = Piece<ObstaclesParenting>("obstacle", true);
        GameObject couple = Piece<ObstaclesParenting>("couple", false);
        couple.AddComponent<coupleController>();
        EltevelObsgenerator spawner = Obj("Spawner").AddComponent<EltevelObsgenerator>();
        spawner.playerTransform = lui.transform;
        spawner.CoinsPrefab = new[] { coin };
        spawner.PickupsPrefab = new[] { potion, magnet };
        spawner.ObstaclesPrefab = new[] { obstacle };
        spawner.CouplePrefab = new[] { couple };
        spawner.zDistance = 150f;
        spawner.minSpread = 20f;
        spawner.maxSpread = 40f;
        GameObject coinsPool = Obj("CoinsPool"), obstaclesPool = Obj("ObstaclesPool");
        // Both pools sit at y -100, z -100, far from the runners' collector boxes, which reach
        // only from y -1 to 3.
        coinsPool.transform.position = obstaclesPool.transform.position = new Vector3(0, -100, -100);
        coinsPool.AddComponent<CoinsGenerator>().CoinsPrefab = new[] { coin, potion, magnet };
        obstaclesPool.AddComponent<ObstaclesGenerator>().ObstaclesPrefab = new[] { obstacle, couple };

        UIHandler ui = Obj("UI", canvas).AddComponent<UIHandler>();
        ui.scoreLeft = Label("ScoreLeft", canvas);
        ui.GoldLeft = Label("GoldLeft", canvas);
        GameObject panel = ui.DialogPanel = Panel("DialogPanel", canvas);
        GamePlayDialog dialog = panel.AddComponent<GamePlayDialog>();
        dialog.dialogText = Label("DialogText", panel);
        // Unlike the menu, these dialog buttons sit directly in the panel, and there is no rate
        // button.
        dialog.buycoinsButn = Panel("BuyCoinsButton", panel, true);
        dialog.YesButn = Panel("YesButton", panel, true);
        dialog.OkButn = Panel("OkButton", panel, true);
        dialog.NoButn = Panel("NoButton", panel, true);
        dialog.ShopMenu = Panel("ShopMenu", canvas);
        dialog.UpgradesMenu = Panel("UpgradesMenu", canvas);
        shopControler shop = Obj("Shop").AddComponent<shopControler>();
        GameObject over = Panel("GameOverPanel", canvas);
        GGameOver gameOver = over.AddComponent<GGameOver>();
        gameOver.Score = Label("FinalScore", over);
        gameOver.Gold = Label("FinalGold", over);
        gameOver.potion = Label("Potions", over);
        gameOver.Brkups = Label("Breakups", over);

        Buttons["luirevive"] = Lui.ReviveAndRun;
        Buttons["luipotion"] = Lui.ResetValuesAndRun;
        Buttons["clarierevive"] = Clarie.ReviveAndRun;
        Buttons["clariepotion"] = Clarie.ResetValuesAndRun;
        Buttons["up"] = Clarie.swipeUp;
        Buttons["down"] = Clarie.swipeDown;
        Buttons["left"] = Clarie.swipeLeft;
        Buttons["right"] = Clarie.swipeRight;
        Buttons["quit"] = () => ui.ShowDialog(1);
        Buttons["upgrades"] = () => dialog.UpgradesMenu.SetActive(true);
        BuyButtons(shop, ui.ShowDialog);
        Buttons["yes"] = dialog.YesActions;
        Buttons["no"] = dialog.NoActions;
        Buttons["ok"] = () => panel.SetActive(false);
        Buttons["buycoins"] = dialog.BuyCoinsToSHop;
        Buttons["gameover"] = () => over.SetActive(true);
    }

    /// <summary>The shop's buy6, buy12 and buy24: each selects its item, then opens the purchase dialog.</summary>
    static void BuyButtons(shopControler shop, Action<int> showDialog)
    {
        // 6 << (item - 1) names the buttons: item 1 gives buy6, 2 gives buy12 and 3 gives buy24.
        for (int item = 1; item <= 3; item++)
        {
            // The copy is needed because a for loop shares one variable across iterations.
            // Capturing item directly would make every lambda see 4.
            int no = item;
            Buttons["buy" + (6 << (item - 1))] = () => { shop.SelectItem(no); showDialog(2); };
        }
    }

    /// <summary>A runner: capsule, rigidbody, animator, four sounds, sparkles and two magnet collectors.</summary>
    static GameObject Runner(string name, float x, string collectorTag, string slideBool)
    {
        GameObject go = Obj(name);
        go.transform.position = new Vector3(x, 0, 0);
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 1, 0);
        go.AddComponent<Rigidbody>();
        // This ties the new animator to its slide bool, with until 0 so that the first Frame plays
        // run.
        slides[go.AddComponent<Animator>()] = (slideBool, 0f);
        for (int i = 0; i < 4; i++) go.AddComponent<AudioSource>();
        go.AddComponent<ParticleSystem>();
        // Each collector is a trigger without its own rigidbody. Its attachedRigidbody is
        // therefore the runner's, so physics skips its pairs with the runner's capsule and also
        // forwards its trigger messages to the runner.
        foreach (string collector in new[] { "Collector", "Collector2" })
        {
            GameObject c = Obj(collector, go);
            c.tag = collectorTag;
            BoxCollider box = c.AddComponent<BoxCollider>();
            box.isTrigger = true;
            // Collector spans 60 along z around the runner. Collector2 is 12 long and centred 6
            // ahead, so it covers z 0 to 12 in front.
            box.size = new Vector3(8, 4, collector == "Collector" ? 60 : 12);
            box.center = new Vector3(0, 1, collector == "Collector" ? 0 : 6);
        }
        return go;
    }

    /// <summary>A track piece in Eltevel's middle lane, with its twin in Clarie's lane.</summary>
    static GameObject Piece<T>(string tag, bool clarieSide) where T : Component, new()
    {
        GameObject piece = Obj(tag);
        Part<T>(piece, tag);
        // The twin is a child of the piece moved to x ClarieX, so it follows the piece wherever
        // the piece is instantiated.
        if (clarieSide) Part<T>(Obj(tag, piece), tag).transform.position = new Vector3(ClarieX, 0, 0);
        return Engine.Prefab(piece);
    }

    static GameObject Part<T>(GameObject go, string tag) where T : Component, new()
    {
        go.tag = tag;
        go.AddComponent<T>();
        BoxCollider trigger = go.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.center = new Vector3(0, 0.5f, 0);
        trigger.size = new Vector3(1.5f, 1, 1);
        // Obstacles add a solid box. Against the runner's capsule, which is not a trigger either,
        // that contact comes as OnCollision messages, while the trigger box gives OnTrigger ones.
        if (tag == "obstacle")
        {
            BoxCollider solid = go.AddComponent<BoxCollider>();
            solid.center = new Vector3(0, 1, 0);
            solid.size = new Vector3(2, 2, 1);
        }
        return go;
    }
}
