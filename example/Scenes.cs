// The game's scenes, built as the engine would load them: each scene's objects with the wiring its
// scripts expect. Engine scenes and art are not part of the scripts; these are their plainest form.
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code when the engine loads it. Register hands Engine one builder per scene
/// name, and each builder creates that scene's root objects and sets the component fields their
/// scripts read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sets two things: the number of level scenes registered ("Level1" to "Level18") and the
    /// length of the level select's button array.
    /// </summary>
    public const int LevelCount = 18;

    public static void Register()
    {
        // The main scene holds only the shared service objects plus its own controller.
        Engine.Register("MainScene", () =>
        {
            Common();
            Obj("MainSceneController").AddComponent<MainSceneController>();
        });
        Engine.Register("SelectLevelScene", SelectLevel);
        for (int n = 1; n <= LevelCount; n++)
        {
            // The loop variable is copied into a fresh local so that each builder captures its own
            // level. A C# for-loop variable is one variable shared by every pass, so capturing n
            // would make every builder see 19 once the loop ends.
            int level = n;
            Engine.Register("Level" + n, () => Level(level));
        }
    }

    /// <summary>
    /// Creates a root object at (x, y) with z = 0. Passing active = false keeps the object in the
    /// scene but hidden. Host.Find can still reach it, because Find puts active objects first only
    /// to break ties between equal names.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name) where T : Component, new() => Obj(name).AddComponent<T>();

    static AudioSource Sound(string name, bool loop = false)
    {
        var sound = Add<AudioSource>(name);
        // Only sounds built with loop = true start by themselves when their object wakes. The flag
        // sets nothing else on the source, and every other sound waits for a script to play it.
        sound.playOnAwake = loop;
        return sound;
    }

    static Image Img(string name, float fill = 1, float width = 0)
    {
        var go = Obj(name);
        // The RectTransform's rect carries the width passed in and a fixed height of 20. The signs
        // built below pass widths of 500, 40 and 60.
        go.AddComponent<RectTransform>().rect = new Rect(0, 0, width, 20);
        var image = go.AddComponent<Image>();
        // Fill defaults to 1, a full image. The stars below pass 0, so they start empty.
        image.fillAmount = fill;
        return image;
    }

    /// <summary>A closed UI panel: its background image.</summary>
    static GameObject Panel(string name)
    {
        var go = Img(name).gameObject;
        // The panel is built inactive, so it stays closed until a script turns it on.
        go.SetActive(false);
        return go;
    }

    static Collider2D Collider(GameObject go, bool trigger = false)
    {
        var collider = go.AddComponent<Collider2D>();
        collider.isTrigger = trigger;
        return collider;
    }

    /// <summary>A power-up button: its image filled by ButtonFiller, and its count.</summary>
    static Button PowerButton(string name)
    {
        var go = Obj(name);
        go.AddComponent<Image>();
        go.AddComponent<ButtonFiller>();
        go.AddComponent<TMP_Text>();
        // The image, filler, count text and button all sit on one object. This is why the level
        // builder can read a button's count back with GetComponent<TMP_Text>.
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// Every scene starts with these objects: a camera pulled back to z = -10, and one object for
    /// each ad, purchase and transition service. The level builder keeps the returned Camera for
    /// the car.
    /// </summary>
    static Camera Common()
    {
        var camera = Obj("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Admob>("Admob");
        Add<AdManager>("AdManager");
        Add<UnityAds>("UnityAds");
        Add<Purchaser>("Purchaser");
        Add<SceneTransitions>("SceneTransitions");
        return camera.AddComponent<Camera>();
    }

    static void SelectLevel()
    {
        Common();
        // One OK sound and one deny sound are shared by every level button.
        AudioSource ok = Sound("OkSound"), deny = Sound("DenySound");
        var data = Add<LevelData>("LevelData");
        data.buttons = new LevelButton[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            // Index i is named one-based: index 0 becomes "Level1Button" and index 17 becomes
            // "Level18Button".
            var button = data.buttons[i] = Add<LevelButton>("Level" + (i + 1) + "Button");
            button.image = button.gameObject.AddComponent<Image>();
            // The three star images go on the button's own object, next to its main image. That
            // object therefore has four Image components, and Host's show command lists a fill for
            // each enabled one.
            button.starsImage = Enumerable.Range(0, 3).Select(k => button.gameObject.AddComponent<Image>()).ToArray();
            button.lockImage = Img("Level" + (i + 1) + "Lock");
            button.okAudio = ok;
            button.denyAudio = deny;
        }

        var select = Add<SelectLevelController>("SelectLevelController");
        // Each panel is built inactive and carries its description Text.
        // SelectLevelController.Start fills those texts with prices.
        select.removeAdPanel = Obj("RemoveAdPanel", active: false);
        select.removeAdDescriptionText = select.removeAdPanel.AddComponent<Text>();
        select.unlockLevelPanel = Obj("UnlockLevelPanel", active: false);
        select.unlockLevelDescriptionText = select.unlockLevelPanel.AddComponent<Text>();
        select.unlockAllLevelPanel = Obj("UnlockAllLevelPanel", active: false);
        select.unlockAllLevelDescriptionText = select.unlockAllLevelPanel.AddComponent<Text>();
        // The two store buttons start visible. The controller's Hide methods switch them off once
        // the purchase is owned.
        select.removeAdButton = Img("RemoveAdButton").gameObject;
        select.unlockAllButton = Img("UnlockAllButton").gameObject;
        select.restorePurchaseTipsText = Add<Text>("RestorePurchaseTips");
    }

    /// <summary>
    /// Every level gets the same layout. The level number reaches only currentLevel.
    /// </summary>
    static void Level(int level)
    {
        Camera camera = Common();
        var explosion = Engine.Prefab("Explosion");
        explosion.AddComponent<ParticleSystem>();
        // SelfExplode and MissileExplode receive this object as eps, and SelfExplode instantiates
        // it where the exploding object stood.
        explosion.AddComponent<ParticleSystemAutoDestroy>();

        var car = Obj("Car");
        // Drag here is 0.2, against 2 for the police. In the stub physics each step scales
        // velocity by 1 / (1 + drag × dt), so the car keeps its speed far longer.
        car.AddComponent<Rigidbody2D>().drag = 0.2f;
        Collider(car);
        var carController = car.AddComponent<CarController>();
        // Both wheel joints sit on the car body itself, and the stub physics drives a body from
        // every WheelJoint2D on its own object. A motor speed of 1000 on one of them gives a drive
        // of -1000 × Deg2Rad × 0.5 ≈ -8.73.
        carController.frontwheel = car.AddComponent<WheelJoint2D>();
        carController.backwheel = car.AddComponent<WheelJoint2D>();
        carController.speedF = 1000;
        carController.speedB = -500;
        carController.torqueF = carController.torqueB = 1000;
        carController.carRotationSpeed = 2;
        carController.arrestedTime = 3;
        carController.mycamera = camera;
        var bar = Obj("ProcessBar");
        carController.processBar = bar.AddComponent<ProcessBar>();
        carController.processBar.content = bar.AddComponent<Image>();
        // Both controllers have the same type, so GetComponent would find only the first; each is
        // kept by reference instead. With mass 1, the speed-up's impulse adds 10 to velocity along
        // the car's own x axis, and its little speed-up (rate 0.2) adds 2.
        carController.speedUpComponent = car.AddComponent<SpeedUpController>();
        carController.speedUpComponent.force = new Vector2(10, 0);
        carController.jumpUpComponent = car.AddComponent<SpeedUpController>();
        carController.jumpUpComponent.force = new Vector2(0, 8);
        var carAudio = car.AddComponent<CarAudio>();
        carAudio.engineSound = Sound("EngineSound", true);
        carAudio.crashSound = Sound("CrashSound");
        carAudio.giftSound = Sound("GiftSound");
        Collider(Obj("FrontWheel", 1)).gameObject.AddComponent<FrontWheelController>();
        Collider(Obj("BackWheel", -1)).gameObject.AddComponent<BackWheelController>();
        Collider(Obj("Ground"));

        var finish = Obj("Finish", 200);
        Collider(finish, true);
        finish.AddComponent<FinalSignal>();

        var game = Add<GameControl>("GameControl");
        game.gamePauseBg = Panel("GamePausePanel");
        game.arrestedBg = Panel("ArrestedPanel");
        game.arrestedBgWithWatchVideoButton = Panel("ArrestedWithVideoPanel");
        game.timeoutBg = Panel("TimeoutPanel");
        game.purchaseBg = Obj("PurchasePanel", active: false);
        game.purchaseTipsText = game.purchaseBg.AddComponent<Text>();
        game.gameWinBg = Obj("GameWinPanel", active: false);
        // The win panel carries two TMP_Text components, so each one is wired directly here.
        game.timeConclusion = game.gameWinBg.AddComponent<TMP_Text>();
        game.scoreConclusion = game.gameWinBg.AddComponent<TMP_Text>();
        game.final = finish;
        game.coinText = Add<Text>("CoinText");
        game.speedUpButton = PowerButton("SpeedUpButton");
        game.upButton = PowerButton("UpButton");
        game.upAmountText = game.upButton.GetComponent<TMP_Text>();
        game.missileButton = PowerButton("MissileButton");
        game.missileAmountText = game.missileButton.GetComponent<TMP_Text>();
        game.countDownText2 = Add<TMP_Text>("CountDownText");
        game.scoreText = Add<TMP_Text>("ScoreText");
        game.routeSign = Img("RouteSign", 1, 500);
        game.taxiSign = Img("TaxiSign", 1, 40);
        game.finalSign = Img("FinalSign", 1, 60);
        game.cvc = Add<CinemachineVirtualCamera>("VirtualCamera");
        game.winAudio = Sound("WinSound");
        game.beepAudio = Sound("BeepSound");
        game.starAudio = Sound("StarSound");
        // The stars start empty. The score thresholds are 1000, 2000 and 3000.
        game.star1Image = Img("Star1", 0);
        game.star2Image = Img("Star2", 0);
        game.star3Image = Img("Star3", 0);
        game.star1Score = 1000;
        game.star2Score = 2000;
        game.star3Score = 3000;
        game.countDown = 30;
        // Stored zero-based: the scene Level3 gives 2. This matches
        // SceneTransitions.TransitToLevel, which adds 1 back to form the name.
        game.currentLevel = level - 1;

        var police = Engine.Prefab("Police");
        police.AddComponent<Rigidbody2D>().drag = 2;
        Collider(police);
        var policeController = police.AddComponent<PoliceController>();
        policeController.frontwheel = police.AddComponent<WheelJoint2D>();
        policeController.backwheel = police.AddComponent<WheelJoint2D>();
        policeController.speedF = 1200;
        policeController.speedB = -1200;
        policeController.torqueF = policeController.torqueB = 1000;
        policeController.sirenSound = police.AddComponent<AudioSource>();
        policeController.sirenSound.playOnAwake = true;
        // The police car explodes through the same explosion object as the obstacle and the
        // missile.
        police.AddComponent<SelfExplode>().eps = explosion;
        Add<PolicePool>("PolicePool").policePrefabs = police;

        var missile = Engine.Prefab("Missile");
        // Gravity scale 0 leaves the missile's vertical speed untouched by the stub physics'
        // gravity step.
        missile.AddComponent<Rigidbody2D>().gravityScale = 0;
        Collider(missile, true);
        missile.AddComponent<MissileExplode>().eps = explosion;
        Add<MissilePool>("MissilePool").missilePrefabs = missile;

        var roads = Add<RoadPool>("RoadPool");
        roads.roadPoolSize = 5;
        // The six prefabs Road0 to Road5 share their index with the two height arrays below.
        roads.roadPrefabs = Enumerable.Range(0, 6).Select(i => Engine.Prefab("Road" + i)).ToArray();
        // Road 1 climbs from 0 to 1 and road 2 goes on up to 2: slopes that may follow each other.
        roads.beginHigh = new[] { 0, 0, 2, 2, 0, 1 };
        // Each index gives one road's start and end height. For example, road 5 runs from 1 down
        // to 0, the reverse of road 1.
        roads.endHigh = new[] { 0, 1, 2, 2, 0, 0 };

        Collider(Obj("MissileGift", 30), true).gameObject.AddComponent<Gift>().giftType = 1;
        Collider(Obj("JumpGift", 60), true).gameObject.AddComponent<Gift>().giftType = 2;
        Collider(Obj("Obstacle", 100)).gameObject.AddComponent<SelfExplode>().eps = explosion;
        Collider(Obj("Water", 120), true).gameObject.AddComponent<BuoyancyEffector2D>();
        var platform = Collider(Obj("MovingPlatform", 80)).gameObject.AddComponent<Move>();
        platform.moveY = 3;
        platform.duringTime = 2;
        var lift = Collider(Obj("LiftPlatform", 90)).gameObject.AddComponent<Move>();
        lift.moveY = 3;
        lift.duringTime = 2;
        // The lift has the same travel as the moving platform, but it is built with startAwake
        // off.
        lift.startAwake = false;
        var ball = Obj("Basketball", 140, 5);
        // A sleeping body makes the stub physics skip its step. The ball therefore stays at (140,
        // 5) until something wakes it, and the trigger at x = 130 is handed the ball for that.
        ball.AddComponent<Rigidbody2D>().Sleep();
        Collider(ball);
        ball.AddComponent<CollisionSound>().audioSource = ball.AddComponent<AudioSource>();
        var wake = Obj("WakeUpTrigger", 130);
        Collider(wake, true);
        wake.AddComponent<WakeUpTrigger>().basketball = ball;
        for (int i = 0; i < 2; i++)
        {
            var background = Obj("Background" + (i + 1), 36.4f * i);
            // Gravity scale 0 keeps the two backgrounds, at x = 0 and x = 36.4, from falling.
            background.AddComponent<Rigidbody2D>().gravityScale = 0;
            background.AddComponent<RepeatingObject>();
        }
    }
}
