/*
 * The pause panel. It shows the current and best time and hides the banner when enabled. Resume
 * clears the pause through GameManager and restores the banner. Restart and Menu reset timeScale,
 * then reload the current scene or load scene 0.
 */
using Telrolin.Plugins.Ads;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class PauseMenu : CanvasBase
{
    private const int RESUME_BUTTON_ID = 0;
    private const int RESTART_BUTTON_ID = 1;
    private const int MENU_BUTTON_ID = 2;

    public Text scoresValue;
    public Text highScoresValue;

    public GameManager gameManager;

    private void OnEnable()
    {
        AdjustMenuBcWidthAndHeight();

        int highScore = PlayerPrefs.GetInt("highscore", 0);
        // Shows the stored best, which the game-over menu updates only at the end of a run.
        highScoresValue.text = FallDownUtils.GetInstance().GetNiceTime(highScore);

        scoresValue.text = FallDownUtils.GetInstance().GetNiceTime(Constants.NumerousConstants.WorldTickCounter);

        if (!FallDownUtils.AdsRemoved())
        {
            AdsController.Instance.HideBannerAd();
        }
    }

    void Update () {
		
	}

    public override void ButtonClickAction(int actionId)
    {
        // Unpauses audio for every button, including Resume, where the GameIsPaused setter would
        // also do it.
        AudioListener.pause = false;
        switch (actionId)
        {
            case RESUME_BUTTON_ID:
                {
                    gameManager.GameIsPaused = false;
                    if (!FallDownUtils.AdsRemoved())
                    {
                        AdsController.Instance.ShowBannerAd(false);
                    }
                    break;
                }
            case RESTART_BUTTON_ID:
                {
                    // timeScale is reset to 1 before loading a scene, while the pause still holds
                    // it at 0.
                    Time.timeScale = 1;
                    SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
                    break;
                }
            case MENU_BUTTON_ID:
                {
                    Time.timeScale = 1;
                    SceneManager.LoadScene(0);
                    break;
                }
        }
        // The click is played after audio has been unpaused above.
        PlayClick();
    }
}
