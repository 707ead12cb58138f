/*
 * A world-select canvas. It resizes its background when enabled, returns to the main menu canvas
 * on Back, and loads a world scene by build index when HorizontalScrollButtonCallback asks.
 */
using Facebook.Unity; 
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectMenu : CanvasBase
{
    private const int BACK_BUTTON_ID = 1;

    public Canvas MainMenuCanvas;

    // Use this for initialization
    void Start ()
    {
    }

    private void OnEnable()
    {
        AdjustMenuBcWidthAndHeight();       
    }

	void Update ()
    {
    }

    public override void ButtonClickAction(int actionId)
    {
        PlayClick();

        switch (actionId)
        {
            case BACK_BUTTON_ID:
                {
                    // Switches canvases by toggling the Canvas component, not the GameObject, so
                    // neither menu's OnEnable runs again.
                    this.GetComponent<Canvas>().enabled = false;
                    MainMenuCanvas.enabled = true;
                    break;
                }
        }
    }

    public void SelectWorld(int worldId)
    {
        SceneManager.LoadScene(worldId);
    }
}
