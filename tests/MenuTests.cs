/*
 * Drives the menu scene through the shared GameTest harness. Each test sets PlayerPrefs, screen
 * size or Constants.NumerousConstants values, then advances it with Run command strings such as
 * "frames N" and "send Object Method arg". It then checks UI components found by name, the active
 * scene, saved preferences and lines in Printed. The ButtonClickAction index picks which menu
 * action runs, and several tests reload scene 0 to see state carried between visits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuOpensWithCoinsCrossPromoOnceFacebookAndStore()
    {
        // The coin count is stored before the first frame, so the counter text shows the saved
        // value on load.
        PlayerPrefs.SetInt("coinscount", 7);
        Run("frames 1");
        Assert.Equal("7", Find<Text>("CoinsCounter").text);
        Assert.Contains("Facebook: app activated", Printed);
        Assert.Contains("Store: initialised with 1 products", Printed);

        // Reloading scene 0 in the same run must not report the cross-promo attribute again, so it
        // appears once after two loads.
        SceneManager.LoadScene(0);
        Run("frames 1");
        Assert.Equal(1, Times("Appboy: attribute ShowCrossPromo = True"));
    }

    [Fact]
    public void MenuButtonsOpenScoresMoreAppsLevelSelectAndRestore()
    {
        // Indices 1, 2 and 4 open the leaderboard, the news feed and a purchase restore, as the
        // asserted lines show.
        Run("frames 1", "send MainMenu ButtonClickAction 1", "send MainMenu ButtonClickAction 2", "send MainMenu ButtonClickAction 4");
        Assert.Contains("Social: leaderboard shown", Printed);
        Assert.Contains("Appboy: news feed opened", Printed);
        Assert.Contains("Store: restore found 0 purchases", Printed);
        Assert.True(Find<AudioSource>("Controllers").isPlaying);

        // Index 0 swaps the canvases: LevelSelect enabled, MainMenu disabled.
        Run("send MainMenu ButtonClickAction 0");
        Assert.True(Find<Canvas>("LevelSelect").enabled);
        Assert.False(Find<Canvas>("MainMenu").enabled);
    }

    [Fact]
    public void RemoveAdsFailsUnpaidAndRemovesAdsWhenPaid()
    {
        // UnityPurchasing.Paid is still false here, so the purchase is declined, ads stay on and
        // the button stays active.
        Run("frames 1", "send MainMenu ButtonClickAction 3");
        Assert.Contains("Store: purchase of removeads declined", Printed);
        Assert.False(FallDownUtils.AdsRemoved());
        Assert.True(GameObject.Find("RemoveAdsButton").activeSelf);

        // With Paid set, the same click removes ads and the button is gone, so GameObject.Find
        // returns null.
        UnityPurchasing.Paid = true;
        Run("send MainMenu ButtonClickAction 3");
        Assert.True(FallDownUtils.AdsRemoved());
        Assert.Null(GameObject.Find("RemoveAdsButton"));
    }

    [Fact]
    public void LevelSelectLoadsWorldZeroAndGoesBack()
    {
        // Index 1 on LevelSelect goes back, enabling MainMenu again.
        Run("frames 1", "send MainMenu ButtonClickAction 0", "send LevelSelect ButtonClickAction 1");
        Assert.True(Find<Canvas>("MainMenu").enabled);
        Assert.False(Find<Canvas>("LevelSelect").enabled);

        Run("send Worlds SelectWorld 0");
        Assert.Equal("World0", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LockedWorldUnlocksOnlyWhenCoinsSufficeAndThenLoads()
    {
        Run("frames 1");
        // 29 coins is too few. With 45 coins, 15 remain below, so the charge is 45 - 15 = 30, and
        // 29 < 30 fails.
        Constants.NumerousConstants.CoinsCounter = 29;
        Run("send Worlds SelectWorld 1");
        Assert.Equal(0, PlayerPrefs.GetInt("world_unlocked_1"));
        Assert.NotNull(GameObject.Find("World1Lock"));

        Constants.NumerousConstants.CoinsCounter = 45;
        Run("send Worlds SelectWorld 1");
        Assert.Equal(1, PlayerPrefs.GetInt("world_unlocked_1"));
        Assert.Equal(15, PlayerPrefs.GetInt("coinscount"));
        Assert.Null(GameObject.Find("World1Lock"));
        Assert.Equal(Selectable.Transition.ColorTint, Find<Button>("World1").transition);
        // Unlocking only charges and clears the lock; the scene stays Menu until the world is
        // selected again.
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        Run("send Worlds SelectWorld 1");
        Assert.Equal("World1", SceneManager.GetActiveScene().name);
        // The second selection loads World1 without charging again, so the counter stays 15.
        Assert.Equal(15, Constants.NumerousConstants.CoinsCounter);
    }

    [Fact]
    public void UnlockedWorldShowsUnlockedOnTheNextVisit()
    {
        // The saved unlock flag is read on scene load, so the lock is gone and the button image is
        // drawn with full red.
        PlayerPrefs.SetInt("world_unlocked_1", 1);
        SceneManager.LoadScene(0);
        Assert.Null(GameObject.Find("World1Lock"));
        Assert.Equal(1f, Find<Image>("World1").color.r);
    }

    /// <summary>
    /// The two rows are a 1536x2048 and a 640x960 screen, each expecting its own background size
    /// and camera orthographic size.
    /// </summary>
    [Theory]
    [InlineData(1536, 2048, 734f, 978.07f, 3.76f)]
    [InlineData(640, 960, 692f, 1037.4f, 4.23f)]
    public void IpadAndIphone4GetTheirOwnSizes(int width, int height, float bcWidth, float bcHeight, float cameraSize)
    {
        // The screen size is set before loading scene 0 because the layout is applied on load.
        Screen.width = width;
        Screen.height = height;
        SceneManager.LoadScene(0);
        Run("frames 1");
        Assert.Equal(new Vector2(bcWidth, bcHeight), Find<RectTransform>("MenuBackground").sizeDelta);
        Assert.Equal(cameraSize, Find<Camera>("Main Camera").orthographicSize);
    }

    [Fact]
    public void OtherDevicesKeepTheSceneLayoutWithDoubledDragThresholdAndBannerReadout()
    {
        Run("frames 1");
        // At the harness's default screen size the background keeps a zero sizeDelta and the
        // camera keeps size 5.
        Assert.Equal(new Vector2(0, 0), Find<RectTransform>("MenuBackground").sizeDelta);
        Assert.Equal(5f, Find<Camera>("Main Camera").orthographicSize);
        // The drag threshold is expected at 20, and the Console text reports the banner load
        // state.
        Assert.Equal(20, Find<EventSystem>("EventSystem").pixelDragThreshold);
        Assert.Equal("Ad is loaded = True", Find<Text>("Console").text);
    }

    [Fact]
    public void CoinCounterShiftsLeftAsDigitsGrow()
    {
        // The transform is looked up once and read after each frame. One digit stays at 0, two
        // shift to -15, three to -35 and four to -70.
        Transform counter = GameObject.Find("CoinsCounter").transform;
        int[] coins = { 5, 42, 420, 4200 };
        float[] x = { 0, -15, -35, -70 };
        for (int i = 0; i < coins.Length; i++)
        {
            Constants.NumerousConstants.CoinsCounter = coins[i];
            Run("frames 1");
            Assert.Equal(x[i], counter.localPosition.x);
        }
    }
}
