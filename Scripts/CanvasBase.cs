/*
 * Base class for the game's menu and HUD canvases. Subclasses override InitCanvas to receive their
 * GameManager and ButtonClickAction to handle button presses, which arrive as integer action ids.
 * Their handlers call the shared PlayClick sound and, from OnEnable, AdjustMenuBcWidthAndHeight.
 */
using Telrolin.Plugins.Ads;
using UnityEngine;
using UnityEngine.UI;
using Telrolin.Plugins.GameServices;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using Telrolin.Plugins.IAP;
using Telrolin.Plugins.ExternalServices;

public class CanvasBase : MonoBehaviour
{
    public GameObject MainBc;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void InitCanvas()
    {

    }

    public virtual void InitCanvas(GameManager gameManager)
    {

    }

    public virtual void ButtonClickAction(int actionId)
    {
        
    }

    protected virtual void PlayClick()
    {
        CommonSounds.Instance.PlayClickSound();
    }

    /// <summary>
    /// Does nothing when MainBc is unassigned. On devices other than iPad and iPhone 4, MainBc
    /// keeps the size set in the scene.
    /// </summary>
    protected virtual void AdjustMenuBcWidthAndHeight()
    {
        if (MainBc)
        {
            if (DeviceOptions.IsIpad() || DeviceOptions.IsIphone4())
            {
                // Fixed sizes: an iPad gets 734 by 978.07 and an iPhone 4 gets 692 by 1037.4.
                float mainBCwidth = DeviceOptions.IsIpad() ? 734 : 692;
                float mainBCHeight = DeviceOptions.IsIpad() ? 978.07f : 1037.4f;

                MainBc.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mainBCHeight);
                MainBc.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mainBCwidth);
            }
        }
    }
}
