// The scenes in build order, made in code with the field values a loaded scene holds: scene 0
// "Menu", then one scene per world. Buttons have no wiring here; they reach their scripts through
// the host's "send" command, as the engine's button events would.
using System;
using System.Linq;
using Telrolin.Plugins.Ads;
using Telrolin.Plugins.Analytics;
using Telrolin.Plugins.ExternalServices;
using Telrolin.Plugins.GameServices;
using Telrolin.Plugins.IAP;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene creation runs inside the engine's Build, so Awake of the scripts made here waits until the
/// whole scene exists; tags, positions and fields set after Make are therefore already in place
/// when FSBodyComponent reads the tag and position in Awake.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Drives the number of World scenes, the world buttons and the unlock costs together.
    /// </summary>
    public const int WorldCount = 2;
    public const string RemoveAdsProductId = "removeads";

    private static bool registered;

    public static void Register()
    {
        // A second call would append a second copy of every scene to the build list.
        if (registered)
            return;
        registered = true;
        SceneManager.AddToBuild("Menu", Menu);
        for (int i = 0; i < WorldCount; i++)
            SceneManager.AddToBuild("World" + i, World);
    }

    private static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // A null parent leaves the object at the root; false keeps the local values instead of
        // converting the world position.
        go.transform.SetParent(parent?.transform, false);
        return go;
    }

    /// <summary>
    /// Returns the same object so it chains after Make.
    /// </summary>
    private static GameObject At(this GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static Text Label(string name, GameObject parent, float x, float y) =>
        Make(name, parent, typeof(Text)).At(x, y).GetComponent<Text>();

    private static void Menu()
    {
        // All controllers share one object, which SingletonController keeps across scenes; when
        // the menu is loaded again, the new copy finds the kept one in Awake and destroys its own
        // object, components and all.
        GameObject controllers = Make("Controllers", null, typeof(AdsController), typeof(AnalyticsController), typeof(ExternalServiceController),
            typeof(GameServiceController), typeof(InAppsController), typeof(AudioSource), typeof(CommonSounds));
        controllers.GetComponent<AdsController>().UseBannerAd = true;
        controllers.GetComponent<AdsController>().UseAwardedVideo = true;
        GameServiceController services = controllers.GetComponent<GameServiceController>();
        // All three platforms use the same leaderboard id.
        services.GoogleLeaderboardId = services.IosLeaderboardId = services.AmazonLeaderBoardId = GPGSIds.leaderboard_falldown_liderboard;
        // The only store product; MainMenu's remove-ads purchase uses this id.
        controllers.GetComponent<InAppsController>().ProductIds = new[] { RemoveAdsProductId };

        GameObject menu = Make("MainMenu", null, typeof(Canvas), typeof(MainMenu));
        GameObject levels = Make("LevelSelect", null, typeof(Canvas), typeof(LevelSelectMenu));
        MainMenu mainMenu = menu.GetComponent<MainMenu>();
        mainMenu.MainBc = Make("MenuBackground", menu, typeof(RectTransform));
        // Positions are local, in canvas units relative to the menu.
        mainMenu.RemoveAdsButton = Make("RemoveAdsButton", menu).At(-150, -400);
        mainMenu.RestoreButton = Make("RestoreButton", menu).At(150, -400);
        mainMenu.LevelSelectCanvas = levels.GetComponent<Canvas>();
        CoinsCounter counter = Make("CoinsCounter", menu, typeof(Text), typeof(CoinsCounter)).At(0, 800).GetComponent<CoinsCounter>();
        counter.CoinsCount = counter.GetComponent<Text>();
        counter.AdjustCount = true;

        // The level select starts hidden behind the main menu.
        levels.GetComponent<Canvas>().enabled = false;
        LevelSelectMenu levelSelect = levels.GetComponent<LevelSelectMenu>();
        levelSelect.MainMenuCanvas = menu.GetComponent<Canvas>();
        levelSelect.MainBc = Make("LevelBackground", levels, typeof(RectTransform));
        GameObject worlds = Make("Worlds", levels, typeof(HorizontalScrollButtonCallback));
        // One cost per world after the first, 30 times its index: with WorldCount 2 this gives {
        // 30 } for World1, and with 3 it would give { 30, 60 }.
        worlds.GetComponent<HorizontalScrollButtonCallback>().UnlockCoinsCount = Enumerable.Range(1, WorldCount - 1).Select(i => 30 * i).ToArray();
        GameObject buttons = Make("WorldButtons", worlds);
        for (int i = 0; i < WorldCount; i++)
        {
            // Buttons sit 300 apart along x: World0 at 0, World1 at 300.
            GameObject button = Make("World" + i, buttons, typeof(Image), typeof(Button)).At(300 * i, 0);
            // World0 is open from the start, so it gets no lock and keeps its default look.
            if (i == 0)
                continue;
            // A locked world gets a lock child named after it, a grey image and no colour
            // transition.
            Make("World" + i + "Lock", button);
            button.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
            button.GetComponent<Button>().transition = Selectable.Transition.None;
        }

        ConsoleTemp console = Make("Console", null, typeof(Text), typeof(ConsoleTemp)).GetComponent<ConsoleTemp>();
        console.console = console.GetComponent<Text>();
        Make("EventSystem", null, typeof(EventSystem), typeof(CustomDragThresold));
        Make("Main Camera", null, typeof(Camera), typeof(CameraLayout));
    }

    private static void World()
    {
        // FSWorldComponent's Awake creates the static physics world that the host's hit and leave
        // commands report contacts to.
        GameObject managerObject = Make("GameManager", null, typeof(FSWorldComponent), typeof(GameManager));
        GameManager manager = managerObject.GetComponent<GameManager>();
        manager.gameWorld = Make("GameWorld", null, typeof(GameWorld)).GetComponent<GameWorld>();
        manager.characterManager = Make("CharacterManager", null, typeof(CharacterManager)).GetComponent<CharacterManager>();

        // One pool parent: five single shelves, then a group of two.
        GameObject pool = Make("ShelvesPool", null);
        // GameWorld draws its shelves from under this parent.
        manager.gameWorld.ShelvesPool = pool;
        GameObject shelves = Make("Shelves", pool);
        // Single shelves at x = -2, -1, 0, 1 and 2.
        for (int i = 0; i < 5; i++)
            MakeShelf(shelves, i, -2f + i);
        GameObject group = Make("ShelfGroup", shelves);
        // The group is tagged so it can be told apart from single shelves.
        group.tag = "shelfparent";
        // The group's two shelves take the next ids, 5 and 6, at x = -1.5 and 1.5.
        MakeShelf(group, 5, -1.5f);
        MakeShelf(group, 6, 1.5f);

        // Prefabs live under an inactive parent: they neither update nor are found.
        GameObject prefabs = Make("Prefabs", null);
        prefabs.SetActive(false);
        // One prefab per BonusObjectType value, in enum order, each named after its value.
        manager.gameWorld.BonusObjects = ((BonusObject.BonusObjectType[])Enum.GetValues(typeof(BonusObject.BonusObjectType))).Select(type =>
        {
            GameObject bonus = Make(type.ToString(), prefabs, typeof(FSBodyComponent), typeof(BonusObject));
            bonus.tag = "bonus";
            bonus.GetComponent<BonusObject>().currentBonusObjectType = type;
            return bonus;
        }).ToArray();

        // The ball: roll, bonus, bump and ball-to-ball sources, and the coin trigger as child 0.
        GameObject ball = Make("Ball", null, typeof(SpriteRenderer), typeof(FSBodyComponent), typeof(FSShapeComponent),
            typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(Character)).At(0, 2);
        ball.tag = "Player";
        // Three coin clips, named coin1 to coin3.
        Make("CoinTrigger", ball, typeof(AudioSource), typeof(CharacterCoinCollider)).GetComponent<CharacterCoinCollider>().CoinClipsArray =
            Enumerable.Range(1, 3).Select(i => new AudioClip { name = "coin" + i }).ToArray();

        // The top bounder sits at y = 7, above the shelves' TopY of 6; the side bounders at x = ±3
        // lie outside the shelf range of -2 to 2.
        Make("LooseBounder", null, typeof(FSBodyComponent)).At(0, 7).tag = "loose_bounder";
        Make("LeftBounder", null, typeof(FSBodyComponent)).At(-3, 0).tag = "bounder";
        Make("RightBounder", null, typeof(FSBodyComponent)).At(3, 0).tag = "bounder";

        // The HUD holds at most three children.
        GameObject hud = Make("InGameCanvas", null, typeof(Canvas), typeof(InGameCanvas));
        manager.inGameCanvas = hud.GetComponent<InGameCanvas>();
        manager.inGameCanvas.timerCounterText = Label("Timer", hud, -200, 900);
        manager.inGameCanvas.coinsCounterText = Label("Coins", hud, 200, 900);
        // The pause button has no script; its action reaches PauseMenu or GameManager through the
        // host's send command.
        Make("PauseButton", hud).At(0, 900);

        GameObject pause = Make("PauseMenu", null, typeof(Canvas), typeof(PauseMenu));
        PauseMenu pauseMenu = pause.GetComponent<PauseMenu>();
        pauseMenu.MainBc = Make("PauseBackground", pause, typeof(RectTransform));
        pauseMenu.scoresValue = Label("PauseScore", pause, 0, 100);
        pauseMenu.highScoresValue = Label("PauseHighScore", pause, 0, -100);
        pauseMenu.gameManager = manager;
        manager.PauseMenuCanvasObject = pause.GetComponent<Canvas>();
        // Deactivated while the scene is built, so the pause menu's scripts are not woken with the
        // rest of the scene.
        pause.SetActive(false);

        GameObject gameOver = Make("GameOverMenu", null, typeof(Canvas), typeof(GameOverMenu));
        GameOverMenu gameOverMenu = gameOver.GetComponent<GameOverMenu>();
        gameOverMenu.MainBc = Make("GameOverBackground", gameOver, typeof(RectTransform));
        gameOverMenu.scoresValue = Label("GameOverScore", gameOver, 0, 100);
        gameOverMenu.highScoresValue = Label("GameOverHighScore", gameOver, 0, -100);
        gameOverMenu.gameManager = manager;
        manager.GameOverMenuCanvasObject = gameOver.GetComponent<Canvas>();
        // The game-over menu likewise starts inactive.
        gameOver.SetActive(false);

        Make("Main Camera", null, typeof(Camera), typeof(CameraLayout));
    }

    /// <summary>A shelf below the screen, with one hidden coin on it.</summary>
    private static void MakeShelf(GameObject parent, int id, float x)
    {
        // The shelf starts at y = -6; Shelf records this body position in Start and returns there
        // after passing TopY.
        GameObject shelf = Make("Shelf" + id, parent, typeof(FSBodyComponent), typeof(Shelf)).At(x, -6);
        shelf.tag = "shelf";
        shelf.GetComponent<Shelf>().ShelfId = id;
        // The coin sits 0.5 above its shelf and moves with it as a child; its tag is what the
        // host's trigger coin command searches for.
        Make("Coin" + id, shelf, typeof(SpriteRenderer), typeof(Collider), typeof(Coin)).At(0, 0.5f).tag = "coin";
    }
}
