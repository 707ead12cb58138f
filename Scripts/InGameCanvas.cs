/*
 * The in-game HUD. It shows the run timer and the coin count, and it holds the pause button. The
 * timer advances 60 times per second of game time through InvokeRepeating, which stops while
 * timeScale is 0. When a banner ad is loaded, the HUD children are shifted down from their
 * recorded start positions, and they return there otherwise.
 */
using Telrolin.Plugins.Ads;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class InGameCanvas : CanvasBase
{
    private const int PAUSE_BUTTON_ACTION_ID = 0;

    private GameManager gameManager;

    public Text timerCounterText;
    public Text coinsCounterText;
    private bool adsRemoved = false;
    /// <summary>
    /// Stores start positions for only three children, so the HUD is expected to have at most
    /// three.
    /// </summary>
    private Vector2[] uielementsStartPositions = new Vector2[3];

    // Use this for initialization
    void Start ()
    {
        for(int i = 0; i < transform.childCount;i++)
        {
            uielementsStartPositions[i] = new Vector2(transform.GetChild(i).position.x, transform.GetChild(i).position.y);
        }
        adsRemoved = FallDownUtils.AdsRemoved();
        // InvokeRepeating follows scaled time, so ticks stop when GameOver or the pause menu sets
        // timeScale to 0. Each tick is 1/60 s of play.
        InvokeRepeating("UpdateTimer", 1.0f / 60.0f, 1.0f / 60.0f);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateHudPositionDependingOnAdsShow();
        coinsCounterText.text = Constants.NumerousConstants.CoinsCounter.ToString();
    }

    /// <summary>
    /// Called by GameManager.InitManager. It resets the run timer and loads the saved coin total
    /// that this run adds to.
    /// </summary>
    public override void InitCanvas(GameManager gameManager)
    {
        this.gameManager = gameManager;
        Constants.NumerousConstants.WorldTickCounter = 0;
        Constants.NumerousConstants.CoinsCounter = PlayerPrefs.GetInt("coinscount", 0);
    }

    /// <summary>
    /// Runs every frame. Positions are always computed from the stored start positions, so the
    /// offset never builds up.
    /// </summary>
    private void UpdateHudPositionDependingOnAdsShow()
    {
        if (!adsRemoved)
        {
            if (AdsController.Instance.BannerAdIsLoaded)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    float factor = 1.85f;
                    // The offset is the first banner height times 1.85. For example, a height of
                    // 50 moves every child down 92.5 units.
                    float height = Constants.NumerousConstants.BannerAdHeights[0] * factor;
                    float newHeight1 = DeviceOptions.IsIpad() ? Constants.NumerousConstants.BannerAdHeights[1] : Constants.NumerousConstants.BannerAdHeights[0];
                    newHeight1 = height;
                    transform.GetChild(i).position = new Vector2(transform.GetChild(i).position.x, uielementsStartPositions[i].y - newHeight1);
                }
            }
            else
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).position = new Vector2(transform.GetChild(i).position.x, uielementsStartPositions[i].y);
                }
            }
        }
        else {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).position = new Vector2(transform.GetChild(i).position.x, uielementsStartPositions[i].y);
            }
        }
    }

    /// <summary>
    /// The click sound plays at once, and the pause takes effect 0.15 s later through Invoke.
    /// </summary>
    public override void ButtonClickAction(int actionId)
    {
        // call with an 150 msecond delay a menu to fill view space before pause menu call
        if (actionId == PAUSE_BUTTON_ACTION_ID)
        {
            CommonSounds.Instance.PlayClickSound();
            Invoke("PauseGameAfterTime", 0.15f);
        }
    }

    private void PauseGameAfterTime()
    {
        gameManager.GameIsPaused = true;
    }

    /// <summary>
    /// Skips ticks until InitCanvas has supplied the GameManager, and while the game is paused.
    /// </summary>
    private void UpdateTimer()
    {
        if (gameManager && !gameManager.GameIsPaused)
        {
            Constants.NumerousConstants.WorldTickCounter++;
            timerCounterText.text = FallDownUtils.GetInstance().GetNiceTime(Constants.NumerousConstants.WorldTickCounter);
        }
    }
}
