/*
 * Coordinates one game scene. Initialization resets time and audio, then hands itself to the
 * world, the in-game canvas and the character manager. Starting enables shelf generation and the
 * banner ad. Pausing toggles the pause menu and audio. GameOver freezes time, stops the world and
 * shows the game-over menu.
 */
using Telrolin.Plugins.Ads;
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameManager : Manager
{
    public GameWorld gameWorld;
    public InGameCanvas inGameCanvas;
    public CharacterManager characterManager;

    public Canvas PauseMenuCanvasObject;
    public Canvas GameOverMenuCanvasObject;

    private bool gameIsPaused = false;

    private bool gameOver = false;

    /// <summary>
    /// Setting this shows or hides the pause menu and pauses or resumes all audio. Update then
    /// applies the matching timeScale.
    /// </summary>
    public bool GameIsPaused
    {
        get
        {
            return gameIsPaused;
        }
        set
        {
            gameIsPaused = value;
            PauseMenuCanvasObject.gameObject.SetActive(gameIsPaused);
            AudioListener.pause = gameIsPaused;
        }
    }

    // Use this for initialization
    void Start()
    {
        InitManager();
        StartManager();
    }

    // Update is called once per frame
    void Update()
    {
        // Once gameOver is set, timeScale stays at the 0 set by GameOver instead of being reset to
        // 1 by the pause flag.
        if(!gameOver)
            Time.timeScale = gameIsPaused ? 0 : 1;
    }

    /// <summary>
    /// Resets timeScale and audio because an earlier scene may have left them at 0 or paused. The
    /// children are then initialized before StartManager runs.
    /// </summary>
    public override void InitManager()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
        gameWorld.InitManager();
        inGameCanvas.InitCanvas(this);
        characterManager.InitManager(this);
    }

    public override void StartManager()
    {
        gameWorld.StartManager();
        if (!FallDownUtils.AdsRemoved())
        {
            AdsController.Instance.ShowBannerAd(false);
        }
    }

    /// <summary>
    /// Only reacts when the app is being backgrounded, and never after game over. Returning to the
    /// app leaves the game paused until the player resumes.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && !gameOver)
        {
            GameIsPaused = pauseStatus;
        }
    }

    public override void StopManager()
    {
        gameWorld.StopManager();

    }

    public override void DestroyMnager()
    {
        gameWorld.DestroyMnager();
    }

    /// <summary>
    /// Audio stays paused here. The game-over menu buttons unpause it before loading a scene.
    /// </summary>
    public void GameOver()
    {
        gameOver = true;
        Time.timeScale = 0;
        AudioListener.pause = true;
        gameWorld.StopManager();
        GameOverMenuCanvasObject.gameObject.SetActive(true);
        if (!FallDownUtils.AdsRemoved())
        {
            AdsController.Instance.HideBannerAd();
        }
    }
}
