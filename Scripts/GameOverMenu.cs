/*
 * The game-over panel. When enabled, it updates the stored high score, saves coins, shows the
 * run's time and best time, submits the score to the game service and shows an interstitial ad on
 * every second game over. Its buttons share the result to Facebook, reload the current scene or
 * return to scene 0.
 */
using Facebook.Unity;
using Telrolin.Plugins.Ads;
using Telrolin.Plugins.GameServices;
using Telrolin.Plugins.IAP;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class GameOverMenu : CanvasBase
{
    private const int SHARE_BUTTON_ID = 0;
    private const int RESTART_BUTTON_ID = 1;
    private const int MENU_BUTTON_ID = 2;

    public Text scoresValue;
    public Text highScoresValue;

    public GameManager gameManager;

    private string scoreToShare = string.Empty;

    private void OnEnable()
    {
        AdjustMenuBcWidthAndHeight();

        int highScore = PlayerPrefs.GetInt("highscore", 0);
        // The comparison is >=, so a tie also rewrites the stored value. The high score is
        // measured in world ticks, like the timer.
        if (Constants.NumerousConstants.WorldTickCounter >= highScore)
        {
            highScore = Constants.NumerousConstants.WorldTickCounter;
            PlayerPrefs.SetInt("highscore", highScore);
        }

        // Coins collected during the run are saved here, so they carry over to the next run and to
        // the menu.
        PlayerPrefs.SetInt("coinscount", Constants.NumerousConstants.CoinsCounter);

        highScoresValue.text = FallDownUtils.GetInstance().GetNiceTime(highScore);

        // The formatted time is kept in scoreToShare so the share caption can use the same text
        // that is shown.
        scoresValue.text = scoreToShare = FallDownUtils.GetInstance().GetNiceTime(Constants.NumerousConstants.WorldTickCounter);

        GameServiceController.Instance.SubmitScore(Constants.NumerousConstants.WorldTickCounter);

        // Counts game overs. When ads are not removed, the second one resets the count and shows
        // an interstitial, so ads appear on every other game over.
        Constants.NumerousConstants.AdShowRateCount++;

        if (!FallDownUtils.AdsRemoved() && Constants.NumerousConstants.AdShowRateCount == 2)
        {
            Constants.NumerousConstants.AdShowRateCount = 0;
            AdsController.Instance.ShowInterstatialAd();
        }
    }

    void Update()
    {

    }

    public override void ButtonClickAction(int actionId)
    {
        PlayClick();

        switch (actionId)
        {
            case SHARE_BUTTON_ID:
                {

                    string link = "http://studio.example";
                    string linkName = "Checkout my score in FallDown!";
                    // The caption embeds the formatted time of this run.
                    string linkCaption = "I falldowned in " + scoreToShare;
                    string linkDescription = "Let's go! Everybody down!";
                    string picture = "https://images.example/falldownicon.png";

                    FB.ShareLink(
                            new Uri(link),
                            linkName,
                            linkCaption,
                            new Uri(picture),
                            ShareCallback);
                    break;
                }
            case RESTART_BUTTON_ID:
                {
                    // Audio was paused by GameManager.GameOver. timeScale is left at 0 because the
                    // reloaded scene's GameManager.InitManager sets it back to 1.
                    AudioListener.pause = false;
                    SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
                    break;
                }
            case MENU_BUTTON_ID:
                {
                    AudioListener.pause = false;
                    SceneManager.LoadSceneAsync(0);
                    break;
                }
        }
    }

    /// <summary>
    /// A cancelled share and a share with an error are both logged as errors. Otherwise the post id
    /// is logged when present.
    /// </summary>
    private void ShareCallback(IShareResult result)
    {
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!String.IsNullOrEmpty(result.PostId))
        {
            // Print post identifier of the shared content
            Debug.Log(result.PostId);
        }
        else
        {
            // Share succeeded without postID
            Debug.Log("ShareLink success!");
        }
    }
}
