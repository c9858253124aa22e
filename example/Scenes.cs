// The start's scenes: builds what the game's two scenes hold (the first scene and "PlayScenes"),
// wired as the editor would have wired them, with prefabs and blank placeholder art.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Scenes
{
    /// <summary>
    /// Given to the CircleCreater of the preload scene as its cubeNumber.
    /// </summary>
    public const int CubeNumber = 78;
    /// <summary>Every object the builders made, by name (the last one made wins).</summary>
    public static readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>();
    /// <summary>
    /// Set by Start; it decides which menu BuildFirstScene builds and which menu and score
    /// Program.Status reads.
    /// </summary>
    public static bool Classic { get; private set; }

    /// <summary>
    /// These are made once per Start by MakeAssets and shared by both scene builders;
    /// BuildPlayScene reads them later, when PlayScenes is loaded.
    /// </summary>
    static Material cubeMat, playerMat, playerTextureMat, gemMat, waterMat, uiMat, fogMat;
    static GameObject cube1, cube2, gem, box;
    static CharacterSource characters;

    /// <summary>Resets the engine, makes the assets and prefabs, builds the first scene and runs its first frame.</summary>
    public static void Start(bool classic, string dataPath, string persistentDataPath)
    {
        Host.Reset(dataPath, persistentDataPath);
        // Named is cleared together with the engine reset, so a name from an earlier Start can
        // never resolve to an old object.
        Named.Clear();
        Classic = classic;
        MakeAssets();
        // The play scene is only registered here. BuildPlayScene runs when the game loads
        // "PlayScenes", and it needs the assets made just above.
        Host.RegisterScene("PlayScenes", BuildPlayScene);
        BuildFirstScene();
        // One step runs the first frame of the first scene.
        Host.Step();
    }

    public static GameObject Obj(string name, Transform parent, params Type[] types) => Place(new GameObject(name), parent, types);

    /// <summary>A UI object: a RectTransform and a CanvasRenderer, plus the given components.</summary>
    public static GameObject UI(string name, Transform parent, params Type[] types) =>
        Place(new GameObject(name, typeof(RectTransform), typeof(CanvasRenderer)), parent, types);

    /// <summary>Puts the object under parent before its components are added, so they wake with their parent.</summary>
    static GameObject Place(GameObject g, Transform parent, Type[] types)
    {
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (var t in types) g.AddComponent(t);
        // The lookup is keyed by object name, so a later object with the same name replaces the
        // earlier entry. The object itself is returned either way.
        return Named[g.name] = g;
    }
    /// <summary>
    /// The shader is looked up as "Custom/" plus the name, and the material takes the same name.
    /// </summary>
    static Material Mat(string name) => new Material(Shader.Find("Custom/" + name)) { name = name };
    static Texture2D Tex() => new Texture2D(64, 64);
    static Sprite Blank(string name)
    {
        // The sprite covers the whole 64 by 64 texture, with its pivot at the centre.
        var s = Sprite.Create(Tex(), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    /// <summary>A root built inactive: its components wake once it is wired and activated.</summary>
    static GameObject Root(string name)
    {
        var g = Obj(name, null);
        // Deactivating at once means components added later do not wake until the builder calls
        // SetActive(true).
        g.SetActive(false);
        return g;
    }

    static GameObject CanvasRoot(string name)
    {
        // This works like Root, but the object also carries a RectTransform, a CanvasRenderer and
        // a Canvas.
        var g = UI(name, null, typeof(Canvas));
        g.SetActive(false);
        return g;
    }

    static void MakeAssets()
    {
        cubeMat = Mat("Cube"); playerMat = Mat("Player"); playerTextureMat = Mat("PlayerTexture");
        gemMat = Mat("Gem"); waterMat = Mat("Water"); uiMat = Mat("UI"); fogMat = Mat("Fog");
        cube1 = Host.MakePrefab("CubeUnit1", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(CubeUnit));
        // The two cube prefabs carry the same components; they are separate prefabs given as
        // cubeUnit1 and cubeUnit2.
        cube2 = Host.MakePrefab("CubeUnit2", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(CubeUnit));
        gem = Host.MakePrefab("Gem", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(GemUnit));
        gem.GetComponent<MeshRenderer>().sharedMaterial = gemMat;
        // The gem's collider is half a unit on each side.
        gem.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
        gem.layer = 2;
        box = Host.MakePrefab("Box", typeof(MeshFilter), typeof(MeshRenderer));
        characters = ScriptableObject.CreateInstance<CharacterSource>();
        // Index i becomes id "CHARACTER_" + i, so "Red" is CHARACTER_3.
        string[] names = { "Frog", "Random", "Liked", "Red", "Blue", "Gold" };
        characters.characters = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var c = Host.MakePrefab(names[i], typeof(RectTransform), typeof(MeshFilter), typeof(MeshRenderer), typeof(ItemCtrl));
            var item = c.GetComponent<ItemCtrl>();
            item.name = names[i];
            item.id = "CHARACTER_" + i;
            var m = Mat("Character" + i);
            // Each character gets its own material with its own blank texture, named "Character" +
            // i.
            m.SetTexture("_MainTex", Tex());
            c.GetComponent<MeshRenderer>().sharedMaterial = m;
            characters.characters[i] = c;
        }
    }

    static void BuildFirstScene()
    {
        // Bootstrap is made active at once and not through Root, so it wakes before the rest of
        // the scene is built.
        Obj("Bootstrap", null, typeof(DontDestroyOnLoadCtrl), typeof(Bootstrap));
        // Audio is built inactive, so MainAudio wakes only after its clips are set.
        var audio = Root("Audio");
        audio.AddComponent<DontDestroyOnLoadCtrl>();
        var clips = new List<AudioClip>();
        // One clip is made per TypeAudio name, in declaration order: 22050 samples at 44100 Hz,
        // which is half a second of mono.
        foreach (string n in Enum.GetNames(typeof(TypeAudio))) clips.Add(AudioClip.Create(n, 22050, 1, 44100, false));
        audio.AddComponent<MainAudio>().clips = clips.ToArray();
        audio.SetActive(true);
        Obj("EventSystem", null, typeof(DontDestroyOnLoadCtrl), typeof(EventSystem));
        BuildPreload();
        // Only one of the two menus is built, as chosen by Classic.
        if (Classic) BuildClassicMenu(); else BuildMainMenu();
    }

    static void BuildPreload()
    {
        // The preload root stays inactive until every reference of PreloadScene is set.
        var root = Root("PreloadScene");
        var preload = root.AddComponent<PreloadScene>();
        var circle = Obj("CircleCreater", root.transform, typeof(MeshMaker), typeof(CircleCreater)).GetComponent<CircleCreater>();
        var meshMaker = circle.GetComponent<MeshMaker>();
        // The mesh maker's cube is 0.1 units on each side.
        meshMaker.cubeMat = cubeMat; meshMaker.x = meshMaker.y = meshMaker.z = 0.1f;
        circle.cubeNumber = CubeNumber; circle.R = 12; circle.cubeMat = cubeMat; circle.meshMaker = meshMaker;
        circle.cubeUnit1 = cube1; circle.cubeUnit2 = cube2;
        var boxes = Obj("BoxSetGet", root.transform, typeof(BoxSetGet)).GetComponent<BoxSetGet>();
        boxes.cubeUnit1 = cube1; boxes.cubeUnit2 = cube2;
        var road = Obj("RoadControler", root.transform, typeof(RoadControler)).GetComponent<RoadControler>();
        road.maxIndex = 56; road.pointCallEnemy = 76; road.distantCallEnemy = 20;
        var onLand = Obj("OnLand", root.transform, typeof(OnLand)).GetComponent<OnLand>();
        // The pool holds ten boxes, with speed from 1 to 3, jump height from 0.5 to 1.5 and jump
        // time from 0.2 to 0.4.
        onLand.boxPrefabs = box; onLand.numberBox = 10; onLand.speedMin = 1; onLand.speedMax = 3;
        onLand.JumpHeightMin = 0.5f; onLand.jumpHeightMax = 1.5f; onLand.JumpTimeMin = 0.2f; onLand.JumpTimeMax = 0.4f;
        var gems = Obj("GemControl", root.transform, typeof(GemControl)).GetComponent<GemControl>();
        gems.gemPrefab = gem; gems.numberGem = 10;
        preload.circleCreaterScript = circle; preload.boxSG = boxes; preload.roadCtr = road; preload.onland = onLand; preload.gemCtr = gems;
        preload.evenCtr = Obj("EvenManager", root.transform, typeof(EvenManager)).GetComponent<EvenManager>();
        // It is activated last, so PreloadScene and its children wake with every field wired.
        root.SetActive(true);
    }

    static void BuildPlayScene()
    {
        var root = Root("PlayScene");
        var cam = Obj("Main Camera", root.transform, typeof(Camera), typeof(CameraController));
        // The "MainCamera" tag lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 12, 30);
        var camera = cam.GetComponent<Camera>();
        // An orthographic size of 9.6 is half the view's height, so the view is 19.2 units tall.
        camera.orthographic = true; camera.orthographicSize = 9.6f;
        var player = Obj("Player", root.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody), typeof(SphereCollider), typeof(PlayerControler));
        // Gravity is off on the runner's body.
        player.GetComponent<Rigidbody>().useGravity = false;
        player.GetComponent<MeshRenderer>().sharedMaterial = playerMat;
        var runner = player.GetComponent<PlayerControler>();
        // The runner's speed of 8 matches playerSpeed given to the camera follower below.
        runner.speed = 8; runner.JumpHeight = 2; runner.JumpTime = 0.5f; runner.scale = 0.6f; runner.jumpMax = 2;
        runner.cubeMat = cubeMat; runner.trailMat = Mat("Trail"); runner.meshRener = player.GetComponent<MeshRenderer>();
        var follow = cam.GetComponent<CameraController>();
        follow.player = player.transform; follow.delayTime = 1; follow.R = 11.5f; follow.playerSpeed = 8; follow.cubeMat = cubeMat;
        var colors = Obj("ColorController", root.transform, typeof(ColorController)).GetComponent<ColorController>();
        // Three colour themes are built from base colours by Theme.
        colors.listColor = new List<ColorData> { Theme(0.55f, 0.8f, 0.9f), Theme(0.95f, 0.75f, 0.6f), Theme(0.7f, 0.9f, 0.65f) };
        colors.mainMat = cubeMat; colors.playerMat = playerMat; colors.playerTextureMat = playerTextureMat;
        colors.frogMat = fogMat; colors.circleMat = Mat("Circle"); colors.vegetableMat = Mat("Vegetable");
        colors.bgMat = Mat("Background"); colors.fogEyeMat = Mat("FogEye"); colors.gemMat = gemMat;
        Obj("PatternMovementController", root.transform, typeof(PatternMovementController));
        // The ripples write into the same water material made in MakeAssets.
        Obj("WaveControl", root.transform, typeof(WaveControl)).GetComponent<WaveControl>().waterMat = waterMat;
        Obj("LoadMap", root.transform, typeof(LoadMap));
        var main = Obj("MainGameObject", root.transform, typeof(MainGameObject)).GetComponent<MainGameObject>();
        main.playerCtr = runner; main.camCtr = follow; main.colorCtr = colors;
        // The play root is activated only after the runner, camera, colours and MainGameObject are
        // linked.
        root.SetActive(true);
    }

    static ColorData Theme(float r, float g, float b)
    {
        // Each shade is the base colour scaled by k. For example, Theme(0.55, 0.8, 0.9) gives
        // DownLeft (0.33, 0.48, 0.54) at k = 0.6, while Player, UpTop and frogEye stay white.
        Func<float, Color> c = k => new Color(r * k, g * k, b * k, 1);
        return new ColorData { Bg = c(1), Player = Color.white, DownLeft = c(0.6f), DownFront = c(0.7f), UpFront = c(0.9f), UpTop = Color.white, UpLeft = c(0.8f),
            FrogTop = c(1), FrogBottom = c(0.5f), frogEye = Color.white, Circle = c(0.95f), Vegetable = c(0.75f) };
    }

    static GameObject Text(string name, Transform parent, string text = "")
    {
        var g = UI(name, parent, typeof(Text));
        g.GetComponent<Text>().text = text;
        return g;
    }

    static GameObject Image(string name, Transform parent, params Type[] types)
    {
        // Image is put first, so components added after it find an Image on the object.
        return UI(name, parent, types.Prepend(typeof(Image)).ToArray());
    }

    static void BuildMainMenu()
    {
        var canvas = CanvasRoot("MainMenu");
        // MainMenuCtrl is added while the canvas is inactive, so it wakes only once all its fields
        // are set below.
        var ctrl = canvas.AddComponent<MainMenuCtrl>();
        var t = canvas.transform;

        var home = UI("Home", t, typeof(MenuHomeCtrl)).GetComponent<MenuHomeCtrl>();
        home.soundOnBtn = Image("SoundOn", home.transform); home.soundOffBtn = Image("SoundOff", home.transform);
        home.title = Image("Title", home.transform); home.tapToPlay = Text("TapToPlay", home.transform, "TAP TO PLAY");
        home.bottomPanel = UI("HomeBottom", home.transform);
        // The six bottom buttons are named with a "Btn" suffix, such as "ShopBtn", and
        // Program.Click finds them through Named.
        foreach (string b in new[] { "Shop", "Rate", "Rank", "Like", "Share", "HowToPlay" }) Image(b + "Btn", home.bottomPanel.transform);

        var over = UI("GameOver", t, typeof(MenuGameOverCtrl)).GetComponent<MenuGameOverCtrl>();
        var ot = over.transform;
        over.bottomPanel = UI("GameOverBottom", ot); over.scoreObj = UI("GameOverScore", ot);
        over.bestScoreObj = UI("BestScore", ot);
        // The best-score banner is a child of the best-score object, so it shows and hides with
        // it.
        var banner = UI("BestBanner", over.bestScoreObj.transform, typeof(BestScoreCtrl)).GetComponent<BestScoreCtrl>();
        banner.iconLeft = Image("BestLeft", banner.transform).GetComponent<RectTransform>();
        banner.iconRight = Image("BestRight", banner.transform).GetComponent<RectTransform>();
        banner.iconBest = Image("BestIcon", banner.transform).GetComponent<RectTransform>();
        banner.text = Text("BestText", banner.transform).GetComponent<RectTransform>();
        over.coinText = UI("GameOverCoin", ot); over.coinCharge = Image("CoinCharge", ot); over.tapToRestart = Text("TapToRestart", ot, "TAP TO RESTART");
        var gift = UI("GiftBox", ot, typeof(GiftBoxCtrl)).GetComponent<GiftBoxCtrl>();
        var gt = gift.transform;
        gift.bgGift = Image("GiftBg", gt, typeof(UISpread)).GetComponent<Image>();
        // With toAlpha 1, the gift background grows without fading. The outline keeps the default
        // toAlpha of 0 and fades out as it grows.
        gift.bgGift.GetComponent<UISpread>().toAlpha = 1;
        gift.giftOutline = Image("GiftOutline", gt, typeof(UISpread)).GetComponent<Image>();
        gift.giftIcon = Image("GiftIcon", gt, typeof(UIShaker)).GetComponent<Image>();
        gift.giftCharacterOpened = Image("GiftCharacterOpened", gt, typeof(ItemCtrl)).GetComponent<Image>();
        gift.giftCharacterRandom = Image("GiftCharacterRandom", gt).GetComponent<Image>();
        gift.giftCoinText = Text("GiftCoin", gt).GetComponent<Text>();
        // The three gift sprites are blank 64 by 64 sprites.
        gift.sGiftIcon = Blank("gift"); gift.sVideoIcon = Blank("video"); gift.sRandomCharacterIcon = Blank("random");
        gift.giftDisable = Image("GiftDisable", gt);
        over.giftBox = gift;

        var shop = UI("Shop", t, typeof(MenuCharacterCtrl)).GetComponent<MenuCharacterCtrl>();
        shop.coinText = Text("ShopCoin", shop.transform).GetComponent<Text>();
        Image("ShopPlayBtn", shop.transform); Image("ShopBackBtn", shop.transform);
        // The shop camera is a child of the canvas; Program.Status leaves it out of the menu list.
        var shopCam = Obj("ShopCamera", t, typeof(Camera), typeof(AlphaColorBackground));
        shopCam.GetComponent<AlphaColorBackground>().mat = Mat("ShopBackground");
        // Scroll is a plain object, not a UI one, and shows the characters made in MakeAssets.
        var scroll = Obj("Scroll", t, typeof(HeroScrollCtrl)).GetComponent<HeroScrollCtrl>();
        scroll.bgColor = shopCam.GetComponent<AlphaColorBackground>();
        scroll.distance = 2; scroll.hippoSource = characters;
        scroll.selectedOutline = Obj("Outline", scroll.transform, typeof(ScrollSelectedOutlineCtrl)).GetComponent<ScrollSelectedOutlineCtrl>();
        scroll.characterName = Text("CharacterName", shop.transform).GetComponent<Text>();
        // The like and play buttons are named so Program.Status can read whether they are active.
        scroll.likeBtn = Image("CharacterLikeBtn", shop.transform); scroll.playBtn = Image("CharacterPlayBtn", shop.transform);
        shop.characterScrollCtrl = scroll;

        var buy = UI("BuyCoin", t, typeof(MenuBuyCoin)).GetComponent<MenuBuyCoin>();
        var bt = buy.transform;
        buy.bgColor = Image("BuyCoinBg", bt); buy.pack1Btn = Image("Pack1", bt); buy.pack2Btn = Image("Pack2", bt); buy.pack3Btn = Image("Pack3", bt);
        buy.bonusRemoveAdsPanel = Image("RemoveAdsBonus", bt); buy.backBtn = Image("BuyCoinBack", bt); buy.coinIcon = Image("BuyCoinIcon", bt);

        var waiting = UI("Waiting", t, typeof(MenuWaitingCtrl)).GetComponent<MenuWaitingCtrl>();
        waiting.waitPanel = Image("WaitPanel", waiting.transform); waiting.waitCircle = Image("WaitCircle", waiting.transform);
        var pause = UI("Pause", t, typeof(MenuPauseCtrl)).GetComponent<MenuPauseCtrl>();
        Image("ResumeBtn", pause.transform);
        // Pause starts hidden, and the tutorial below does too.
        pause.gameObject.SetActive(false);
        var fade = UI("Fade", t, typeof(MenuFadeCtrl)).GetComponent<MenuFadeCtrl>();
        fade.bgColor = Image("FadeBg", fade.transform).GetComponent<Image>();
        var tutorial = UI("Tutorial", t);
        Text("TutorialTop", tutorial.transform, "TAP TO JUMP"); Text("TutorialBottom", tutorial.transform, "TAP TWICE TO JUMP HIGHER");
        tutorial.SetActive(false);
        var score = Text("Score", t, "0");
        var coin = Text("Coin", t, "0");
        coin.AddComponent<UICounter>();
        // The coin icon is a child of the coin text and is given to TextPositionCtrl as its icon.
        coin.AddComponent<TextPositionCtrl>().icon = Image("CoinIcon", coin.transform).GetComponent<RectTransform>();

        ctrl.menuHome = home; ctrl.menuGameOver = over; ctrl.menuCharacter = shop; ctrl.menuBuyCoin = buy;
        ctrl.menuWaiting = waiting; ctrl.menuPause = pause; ctrl.menuFade = fade; ctrl.tutorial = tutorial;
        ctrl.scoreText = score.GetComponent<Text>(); ctrl.coinText = coin.GetComponent<Text>(); ctrl.uiMaterial = uiMat;
        // The canvas is activated after every menu field is set.
        canvas.SetActive(true);
    }

    static void BuildClassicMenu()
    {
        var canvas = CanvasRoot("ClassicMenu");
        // MenuScript is added while the classic canvas is inactive, like MainMenuCtrl in the main
        // menu.
        var menu = canvas.AddComponent<MenuScript>();
        var t = canvas.transform;

        var start = UI("StartGame", t, typeof(StartGameScript)).GetComponent<StartGameScript>();
        var st = start.transform;
        start.nameImage = Image("Name", st); start.playImage = Image("Play", st); start.tapToStartText = Text("TapToStart", st, "TAP TO START");
        start.rate = Image("Rate", st); start.sound = Image("Sound", st); start.share = Image("Share", st);
        start.soundOn = Blank("sound_on"); start.soundOff = Blank("sound_off");
        // soundImage is the Image on the "Sound" object, whose sprite can switch between the two
        // blank sound sprites.
        start.soundImage = start.sound.GetComponent<Image>();

        var inGame = UI("InGame", t, typeof(IngameSctips)).GetComponent<IngameSctips>();
        inGame.scoreText = Text("InGameScore", inGame.transform, "0").GetComponent<Text>();
        inGame.scoreRect = inGame.scoreText.GetComponent<RectTransform>();
        inGame.duration = 0.3f; inGame.normalSize = Vector3.one; inGame.bigSize = Vector3.one * 1.5f;

        var over = UI("ClassicGameOver", t, typeof(GameOverScript)).GetComponent<GameOverScript>();
        var ot = over.transform;
        over.panel = Image("GameOverPanel", ot);
        over.playImage = Image("Restart", over.panel.transform); over.home = Image("HomeBtn", over.panel.transform);
        over.rate = Image("GameOverRate", over.panel.transform); over.share = Image("GameOverShare", over.panel.transform);
        over.bestScoreText = Text("BestScoreText", ot).GetComponent<Text>();
        over.timeAnimation = 0.3f;

        var pause = UI("PauseGame", t, typeof(PauseGame)).GetComponent<PauseGame>();
        Image("PausePlay", pause.transform); Image("PauseHome", pause.transform);
        var fader = Image("Fader", t, typeof(FaderControl)).GetComponent<FaderControl>();
        fader.fadeImage = fader.GetComponent<Image>();
        // The fader's Image starts disabled.
        fader.fadeImage.enabled = false;

        menu.inGame = inGame.gameObject; menu.gameOver = over.gameObject; menu.startGame = start.gameObject; menu.pauseGame = pause.gameObject;
        menu.inGameScript = inGame; menu.gameOverScript = over; menu.startGameScript = start; menu.pauseGameScript = pause;
        menu.faderControl = fader; menu.timeAnimation = 0.3f;
        // It is activated last, after MenuScript has all its objects and scripts.
        canvas.SetActive(true);
    }
}
