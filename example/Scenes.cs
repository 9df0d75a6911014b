/*
 * Builds each scene's objects by hand: names, tags, parents, components, prefabs and the links
 * between them. Persistent makes the singletons once. MainMenu and GameScene return holders whose
 * roots list is what Unload destroys. FireRocket and Tap stand in for the gun and a finger.
 * Components whose Awake reads other objects are added after those objects exist, such as GUIText
 * before AnimateGuiText, and the GameController last of all.
 */
using UnityEngine;

/// <summary>
/// The engine's part, which the scene files would give: the GameObjects of the scenes with their
/// tags, the project's components, their prefabs and links. Nothing of the game's own logic is
/// here. The tests build their scenes through it too.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The objects a scene load would remove.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Only the top-level objects; children go with their parent.
        /// </summary>
        public GameObject[] roots;
    }

    public class Menu : Scene
    {
        public MainMenuController controller;
        public Setting setting;
        public Achievements achievements;
        public Footer footer;
        public AudioSource music;
    }

    public class Game : Scene
    {
        public GameController controller;
        public Score score;
        public GameObject player, spawner, guiPlane, layoverPlane, recordingPlane, continuePlane, buyCoinsPlane, gameOverPlane, helpPlane;
        public GameObject dragonPrefab, ufoPrefab;
        public WelrinorButton pauseButton, playButton, continueButton, skipButton, loginButton, shareButton;
    }

    /// <summary>
    /// A null tag leaves the default tag, and a null parent leaves the object at the top of the
    /// hierarchy.
    /// </summary>
    static GameObject Create (string name, string tag = null, GameObject parent = null) {
        GameObject gameObject = new GameObject (name);
        if (tag != null) {
            gameObject.tag = tag;
        }
        if (parent != null) {
            gameObject.transform.parent = parent.transform;
        }
        return gameObject;
    }

    /// <summary>
    /// Each call makes a new object, so every component added this way sits on its own object.
    /// </summary>
    static T Add<T> (string name, string tag = null, GameObject parent = null) where T : Component {
        return Create (name, tag, parent).AddComponent<T> ();
    }

    /// <summary>
    /// The singletons that live across scenes; ApplicationData first, as its Awake loads the texts.
    /// </summary>
    public static void Persistent () {
        Add<GoogleAnalytics> ("GoogleAnalytics");
        Add<ApplicationData> ("ApplicationData", "ApplicationData");
        AdManager adManager = Add<AdManager> ("AdManager");
        // The ad objects are children of AdManager, so they live and die with it.
        adManager.interstitialAd = Create ("InterstitialAd", null, adManager.gameObject);
        adManager.videoAd = Create ("VideoAd", null, adManager.gameObject);
        Add<ChartBoostState> ("ChartBoostState");
        Add<UpsightAdsState> ("UpsightAdsState");
        Add<UnityAdsState> ("UnityAdsState");
        Add<EveryplayState> ("EveryplayState");
        Add<CoinManager> ("CoinManager");
        Add<Toast> ("Toast");
        Add<LocalAnalytics> ("LocalAnalytics");
    }

    /// <summary>
    /// The main menu with its music, the footer and the two overlays, which start closed.
    /// </summary>
    public static Menu MainMenu () {
        Menu menu = new Menu ();
        menu.controller = Add<MainMenuController> ("MainMenu");
        menu.music = Add<AudioSource> ("Music");
        // The ToggleAudio sits beside the music AudioSource and is handed to the Setting overlay
        // as its main-menu sound.
        ToggleAudio toggleAudio = menu.music.gameObject.AddComponent<ToggleAudio> ();

        GameObject settingPlane = Create ("SettingPlane", "LayoverPlane");
        // Deactivated before the Setting is added, so the Setting's Awake and OnEnable wait until
        // the overlay is opened.
        settingPlane.SetActive (false);
        menu.setting = settingPlane.AddComponent<Setting> ();
        menu.setting.mainMenu = menu.controller;
        menu.setting.mainMenuSound = toggleAudio;

        GameObject achievementsPlane = Create ("AchievementsPlane", "LayoverPlane");
        achievementsPlane.SetActive (false);
        menu.achievements = achievementsPlane.AddComponent<Achievements> ();

        GameObject footer = Create ("Footer");
        GameObject footerText = Create ("FooterText", null, footer);
        // Position and scale are in viewport fractions: centred horizontally, 5% up from the
        // bottom, 90% wide and 6% tall.
        footerText.transform.position = new Vector3 (0.5f, 0.05f, 0);
        footerText.transform.localScale = new Vector3 (0.9f, 0.06f, 1);
        // GUIText must be present first, because AnimateGuiText's Awake fetches it as soon as it
        // is added to this active object.
        footerText.AddComponent<GUIText> ();
        footerText.AddComponent<AnimateGuiText> ();
        // The Footer sits on the parent and its text on the child, which is why the caller reads
        // it with GetComponentInChildren.
        menu.footer = footer.AddComponent<Footer> ();

        menu.roots = new GameObject[] { menu.controller.gameObject, menu.music.gameObject, settingPlane, achievementsPlane, footer };
        return menu;
    }

    /// <summary>
    /// Leaves a scene as a scene load would: its objects go, the persistent singletons stay.
    /// </summary>
    public static void Unload (Scene scene) {
        foreach (GameObject root in scene.roots) {
            Object.Destroy (root);
        }
        EngineHost.Frame ();
    }

    /// <summary>
    /// Places a 0.2 by 0.08 button at viewport point (x, y) and stores the method name it calls;
    /// the receiver is filled in by GameScene once the controller exists.
    /// </summary>
    static WelrinorButton Button (string name, string tag, GameObject parent, float x, float y, string methodName) {
        GameObject gameObject = Create (name, tag, parent);
        gameObject.transform.position = new Vector3 (x, y, 0);
        gameObject.transform.localScale = new Vector3 (0.2f, 0.08f, 1);
        // Only the Pause and Play buttons also get an EasyButton.
        if (tag == "Pause" || tag == "Play") {
            gameObject.AddComponent<EasyButton> ();
        }
        WelrinorButton button = gameObject.AddComponent<WelrinorButton> ();
        button.myGuiTexture = gameObject.AddComponent<GUITexture> ();
        button.methodName = methodName;
        return button;
    }

    /// <summary>
    /// The "Enemy" tag is what FirstEnemy and the enemy count search for; every enemy gets a 0.4
    /// collider and the shared explosion.
    /// </summary>
    static GameObject EnemyPrefab<T> (string name, GameObject explosion) where T : Enemy {
        GameObject prefab = EngineHost.Prefab (name);
        prefab.tag = "Enemy";
        prefab.AddComponent<Rigidbody2D> ();
        prefab.AddComponent<CircleCollider2D> ().radius = 0.4f;
        prefab.AddComponent<T> ().explosion = explosion;
        return prefab;
    }

    /// <summary>
    /// The game scene. The controller comes last: its Awake looks up every tagged object.
    /// </summary>
    public static Game GameScene () {
        Game game = new Game ();
        GameObject camera = Create ("MainCamera", "MainCamera");
        // At z -10 the camera sits in front of the scene objects at z 0.
        camera.transform.position = new Vector3 (0, 0, -10);
        camera.AddComponent<Camera> ();

        game.guiPlane = Create ("GUIPlane", "GUIPlane");
        GameObject score = Create ("Score", "Score", game.guiPlane);
        score.transform.position = new Vector3 (0.5f, 0.95f, 0);
        score.AddComponent<GUIText> ();
        game.score = score.AddComponent<Score> ();
        game.pauseButton = Button ("PauseButton", "Pause", game.guiPlane, 0.9f, 0.95f, "OnPause");
        // The login button has no tag.
        game.loginButton = Button ("LoginButton", null, game.guiPlane, 0.1f, 0.95f, "FbLoginWrite");

        game.layoverPlane = Create ("PausePlane", "LayoverPlane");
        game.playButton = Button ("PlayButton", "Play", game.layoverPlane, 0.5f, 0.5f, "OnPlay");
        game.recordingPlane = Create ("RecordingPlane", "RecordingPlane");
        game.continuePlane = Create ("ContinuePlane", "ContinuePlane");
        // Continue and skip are children of the continue plane, so hiding the plane hides both.
        game.continueButton = Button ("ContinueButton", null, game.continuePlane, 0.5f, 0.5f, "Continue");
        game.skipButton = Button ("SkipButton", null, game.continuePlane, 0.5f, 0.3f, "GameOver");
        game.buyCoinsPlane = Add<BuyCoinsPlane> ("BuyCoinsPlane", "BuyCoinsPlane").gameObject;
        game.helpPlane = Add<HelpPlane> ("HelpPlane", "HelpPlane").gameObject;
        game.gameOverPlane = Add<GameOverController> ("GameOverPlane", "GameOver").gameObject;
        game.shareButton = Button ("ShareButton", null, game.gameOverPlane, 0.5f, 0.15f, "FbShareScreenshot");

        GameObject boundary = Create ("Boundary", "Boundary");
        // A 6 by 12 box centred on the origin spans x from -3 to 3 and y from -6 to 6. The spawner
        // at y 6 sits on its top edge, and the player at y -4 sits inside it.
        boundary.AddComponent<BoxCollider2D> ().size = new Vector2 (6, 12);

        game.player = Add<PlayerController> ("Player", "Player").gameObject;
        game.player.transform.position = new Vector3 (0, -4, 0);
        game.player.AddComponent<CircleCollider2D> ().radius = 0.4f;

        // One explosion prefab is shared by both enemy types.
        GameObject explosion = EngineHost.Prefab ("Explosion");
        explosion.AddComponent<Renderer> ();
        explosion.AddComponent<ParticleSystem> ();
        explosion.AddComponent<VFXSorter> ().sortingLayer = "VFX";
        GameObject dragonScore = EngineHost.Prefab ("DragonScore");
        dragonScore.AddComponent<GUIText> ().text = "+50";
        game.dragonPrefab = EnemyPrefab<EnemyDragon> ("Dragon", explosion);
        // The field name is used as declared on EnemyDragon.
        game.dragonPrefab.GetComponent<EnemyDragon> ().scoreGameObjjjjj = dragonScore;
        game.ufoPrefab = EnemyPrefab<EnemyUfo> ("Ufo", explosion);

        game.spawner = Create ("EnemySpawner", "EnemySpawner");
        game.spawner.transform.position = new Vector3 (0, 6, 0);
        EnemySpawner spawner = game.spawner.AddComponent<EnemySpawner> ();
        spawner.enemies = new GameObject[] { game.dragonPrefab, game.ufoPrefab };
        // Weights pair with enemies by index: the ufo gets 2 and the dragon 1.
        spawner.enemyWeight = new int[] { 1, 2 };

        game.controller = Add<GameController> ("GameController");
        game.roots = new GameObject[] { camera, game.guiPlane, game.layoverPlane, game.recordingPlane, game.continuePlane,
            game.buyCoinsPlane, game.helpPlane, game.gameOverPlane, boundary, game.player, game.spawner, game.controller.gameObject };
        // Buttons are created before the controller, so their receiver can only be set here, after
        // it exists.
        foreach (WelrinorButton button in new WelrinorButton[] { game.pauseButton, game.loginButton, game.playButton, game.continueButton, game.skipButton, game.shareButton }) {
            button.reciever = game.controller.gameObject;
        }
        return game;
    }

    /// <summary>
    /// A rocket as the player's gun would fire it: it flies up from the given point.
    /// </summary>
    public static GameObject FireRocket (Vector3 from) {
        // The rocket is not in any scene's roots, so Unload does not remove it.
        GameObject rocket = Create ("Rocket", "Rocket");
        rocket.transform.position = from;
        rocket.AddComponent<CircleCollider2D> ().radius = 0.2f;
        // An upward speed of 15 units per second means it covers the 0.6 gap to its target in 0.04
        // seconds.
        rocket.AddComponent<Rigidbody2D> ().velocity = new Vector2 (0, 15);
        return rocket;
    }

    /// <summary>
    /// A finger that touches the screen at a point in viewport units and lifts off a frame later.
    /// </summary>
    public static void Tap (float x, float y) {
        // Converts viewport units to pixels; for example, (0.5, 0.5) on an 800 by 600 screen gives
        // (400, 300).
        Vector2 position = new Vector2 (x * Screen.width, y * Screen.height);
        Input.SetTouches (new Touch { phase = TouchPhase.Began, position = position });
        EngineHost.Frame ();
        // Began and Ended fall on separate frames, and the final empty call leaves the following
        // frames with no touches.
        Input.SetTouches (new Touch { phase = TouchPhase.Ended, position = position });
        EngineHost.Frame ();
        Input.SetTouches ();
    }

    /// <summary>
    /// Buttons are placed in viewport units, so their position works directly as a tap point.
    /// </summary>
    public static void Tap (WelrinorButton button) {
        Tap (button.transform.position.x, button.transform.position.y);
    }
}
