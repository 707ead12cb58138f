/*
 * The main menu. On start it resets time, audio, frame rate and screen sleep, loads the saved
 * coins, flags cross-promotion once per run and initializes Facebook. While ads are not removed,
 * OnEnable subscribes to the in-app store events and starts the store. The Remove Ads and Restore
 * buttons then buy or restore the first product, and a successful purchase records that ads are
 * removed and hides both buttons. Other buttons open world select, the leaderboard or more apps.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using Telrolin.Plugins.IAP;
using Telrolin.Plugins.ExternalServices;
using Telrolin.Plugins.GameServices;
using UnityEngine.Purchasing;
using Facebook.Unity;

public class MainMenu : CanvasBase
{
    private const int PLAY_BUTTON_ID = 0;
    private const int SCORES_BUTTON_ID = 1;
    private const int MORES_BUTTON_ID = 2;
    private const int REMOVE_ADS_BUTTON_ID = 3;
    private const int RESTORE_BUTTON_ID = 4;

    public GameObject RemoveAdsButton;
    public GameObject RestoreButton;

    public Canvas LevelSelectCanvas;

    private ProductInfo[] products;

    // Use this for initialization
    void Start()
    {
        // A paused or finished game may have left audio paused and timeScale at 0 before returning
        // here.
        AudioListener.pause = false;
        Time.timeScale = 1;

        Application.targetFrameRate = 60;

        Constants.NumerousConstants.CoinsCounter = PlayerPrefs.GetInt("coinscount", 0);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // CrossPromoShown is a static value, so the attribute is sent at most once per app run and
        // only while ads are not removed.
        if (!FallDownUtils.AdsRemoved() && !Constants.NumerousConstants.CrossPromoShown)
        {
            Appboy.AppboyBinding.SetCustomUserAttribute("ShowCrossPromo", true);
            Constants.NumerousConstants.CrossPromoShown = true;
        }

        InitializeFacebook();
    }

    private void InitializeFacebook()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// The Facebook SDK reports when its UI hides the game, and time is frozen until the game is
    /// shown again.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void LoadingIndicator(bool showFlag)
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        if (showFlag)
        {
            Handheld.StartActivityIndicator();
        }
        else
        {
            Handheld.StopActivityIndicator();
        }
    }

    private void OnStoreProductsRecived(ProductInfo[] products)
    {
        this.products = products;
    }

    /// <summary>
    /// Listeners are cancelled before the button is hidden, because CancellInAppPurchasingListeners
    /// only unsubscribes while RemoveAdsButton is active.
    /// </summary>
    private void RefreshViewAfterPurchase()
    {
        LoadingIndicator(false);
        PlayerPrefs.SetInt("adsremoved", 1);
        CancellInAppPurchasingListeners();
        RemoveAdsButton.SetActive(false);
        RestoreButton.transform.localPosition = new Vector2(0.0f, RestoreButton.transform.localPosition.y);
        RestoreButton.SetActive(false);
    }

    /// <summary>
    /// Any completed purchase is treated as removing ads. The purchased flag is not checked.
    /// </summary>
    private void OnPurchaseProduct(Product product, bool purchased)
    {
        RefreshViewAfterPurchase();
    }

    private void OnPurchaseProductFailed(Product product, PurchaseFailureReason reason)
    {
        LoadingIndicator(false);
    }

    /// <summary>
    /// A completed restore only hides the indicator. Ad removal is recorded only through
    /// OnPurchaseProduct.
    /// </summary>
    private void OnRestoreProducts()
    {
        LoadingIndicator(false);
    }

    private void OnRestoreProductsFailed()
    {
        LoadingIndicator(false);
    }

    /// <summary>
    /// Unsubscribes only while RemoveAdsButton is active, which matches OnEnable subscribing only
    /// when ads are not removed.
    /// </summary>
    private void CancellInAppPurchasingListeners()
    {
        if (RemoveAdsButton.activeSelf)
        {
            InAppsController.Instance.OnProductDataRecieved -= OnStoreProductsRecived;
            InAppsController.Instance.OnProductPurchaseComplete -= OnPurchaseProduct;
            InAppsController.Instance.OnProductRestoreComplete -= OnRestoreProducts;
            InAppsController.Instance.OnProductRestoreFailed -= OnRestoreProductsFailed;
            InAppsController.Instance.OnProductPurchaseFailed -= OnPurchaseProductFailed;
        }
    }

    /// <summary>
    /// The Restore button is hidden on every enable, and RemoveAdsButton is moved to x = 0.
    /// </summary>
    void OnEnable()
    {
        RestoreButton.SetActive(false);
        RemoveAdsButton.transform.localPosition = new Vector2(0.0f, RemoveAdsButton.transform.localPosition.y);
        AdjustMenuBcWidthAndHeight();
        if (FallDownUtils.AdsRemoved())
        {
            RemoveAdsButton.SetActive(false);
            RestoreButton.transform.localPosition = new Vector2(0.0f, RestoreButton.transform.localPosition.y);
        }
        else
        {
            InAppsController.Instance.OnProductDataRecieved += OnStoreProductsRecived;
            InAppsController.Instance.OnProductPurchaseComplete += OnPurchaseProduct;
            InAppsController.Instance.OnProductRestoreComplete += OnRestoreProducts;
            InAppsController.Instance.OnProductRestoreFailed += OnRestoreProductsFailed;
            InAppsController.Instance.OnProductPurchaseFailed += OnPurchaseProductFailed;
            InAppsController.Instance.InitializeStore();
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
            case PLAY_BUTTON_ID:
                {
                    // Store listeners are dropped before leaving the menu so purchase callbacks no
                    // longer reach this canvas.
                    CancellInAppPurchasingListeners();
                    this.gameObject.GetComponent<Canvas>().enabled = false;
					LevelSelectCanvas.enabled = true;
                    break;
                }
            case SCORES_BUTTON_ID:
                {
                    GameServiceController.Instance.OpenLeaderboard();
                    break;
                }
            case MORES_BUTTON_ID:
                {
                    ExternalServiceController.Instance.OpenMoreApps();
                    break;
                }
            case REMOVE_ADS_BUTTON_ID:
                {
                    // Requires an initialized store and a received product list. The first product
                    // is the one purchased.
                    if (InAppsController.Instance.StoreIsInitialized && products != null)
                    {
                        LoadingIndicator(true);
                        InAppsController.Instance.PurchaseProduct(products[0].Id);
                    }
                    break;
                }
            case RESTORE_BUTTON_ID:
                {
                    if (InAppsController.Instance.StoreIsInitialized && products != null)
                    {
                        LoadingIndicator(true);
                        InAppsController.Instance.RestoreProducts();
                    }
                    break;
                }
        }
    }
}
