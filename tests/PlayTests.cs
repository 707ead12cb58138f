/*
 * Plays World0 games after Play() and checks the game rules through the shared GameTest harness.
 * Tests advance frames, inject contacts with "hit", "leave" and "trigger" commands, and place
 * bonuses with PickUp. They then read the shared Constants.NumerousConstants values (GameSpeed,
 * ShelvesGenerateTime, CoinsCounter, WorldTickCounter, InvisibleBonusIsOn), shelf and coin state,
 * the ball's audio sources and saved prefs. Timing assertions are given in frames. For example, 70
 * frames show 00:01 and 130 frames show 00:02.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Bonus = BonusObject.BonusObjectType;

public class PlayTests : GameTest
{
    /// <summary>
    /// True once any Coin in the scene has IsEnabled set; used as a RunUntil condition.
    /// </summary>
    private static bool AnyCoinShows() => Object.FindObjectsOfType<Coin>().Any(c => c.IsEnabled);

    /// <summary>
    /// Returns the ball's sources in component order. The tests below show index 0 sounding on
    /// shelf contact, index 1 on a clock pickup and index 2 on a bounder hit.
    /// </summary>
    private static AudioSource[] BallSources() => Find<Transform>("Ball").GetComponents<AudioSource>();

    /// <summary>A bonus of the type rides the first shelf, and the ball touches it.</summary>
    private static void PickUp(Bonus type)
    {
        // The enum's integer value indexes BonusObjects, so the array must be ordered like
        // BonusObjectType.
        Find<Shelf>("Shelf0").InstantiateBonusObject(Object.FindObjectOfType<GameWorld>().BonusObjects[(int)type]);
        // One frame passes so the spawned bonus exists before the "hit bonus" contact reaches it.
        Run("frames 1", "hit bonus");
    }

    [Fact]
    public void PlayCountsTimeRaisesShelvesAndSpeedsUpWithTheBannerOnTop()
    {
        Play();
        Assert.Contains("Heyzap: banner shown at the top", Printed);
        Run("frames 70");
        Assert.Equal("00:01", Find<Text>("Timer").text);
        Assert.Equal(807.5f, GameObject.Find("Timer").transform.localPosition.y, 3);

        Shelf shelf = Find<Shelf>("Shelf0");
        Assert.True(shelf.IsMoving);
        // The first shelf starts above -6 and moving, then settles at exactly -6 within 400
        // frames.
        Assert.True(shelf.transform.position.y > -6f);
        Assert.True(RunUntil(() => !shelf.IsMoving, 400));
        Assert.Equal(-6f, shelf.transform.position.y);

        Assert.True(RunUntil(() => Constants.NumerousConstants.GameSpeed > 2f, 300));
        // The first speed step past 2 lands on 2 * 1.1 = 2.2, while the shelf generation time
        // shrinks from 1 to 1 / 1.1, about 0.909.
        Assert.Equal(2.2f, Constants.NumerousConstants.GameSpeed, 3);
        Assert.Equal(1f / 1.1f, Constants.NumerousConstants.ShelvesGenerateTime, 3);
    }

    [Fact]
    public void SixthTurnGoesToTheGroupWithCoinsOnAllItsShelvesWhenSinglesAreBusy()
    {
        Play();
        Assert.True(RunUntil(AnyCoinShows, 420));
        // Within 420 frames coins show on shelves 5 and 6 together, both shelves are moving, and
        // Coin5 is disabled once Shelf5 stops.
        Assert.Equal(new[] { "Coin5", "Coin6" }, Object.FindObjectsOfType<Coin>().Where(c => c.IsEnabled).Select(c => c.name));
        Assert.True(Find<Shelf>("Shelf5").IsMoving && Find<Shelf>("Shelf6").IsMoving);
        Assert.True(RunUntil(() => !Find<Shelf>("Shelf5").IsMoving, 400));
        Assert.False(Find<Coin>("Coin5").IsEnabled);
    }

    [Fact]
    public void ABonusGoesOnASingleShelfAndUsesUpThatCoinTurn()
    {
        // The bonus step is set before Play so the run starts with it. Raising GameSpeed to 4
        // afterwards brings the bonus within the 420-frame limit.
        Constants.NumerousConstants.GenerateBonusTimeStep = 5.5f;
        Play();
        Constants.NumerousConstants.GameSpeed = 4f;
        Assert.True(RunUntil(() => GameObject.FindGameObjectWithTag("bonus"), 420));
        Assert.False(AnyCoinShows());
        float bonusY = GameObject.FindGameObjectWithTag("bonus").transform.position.y;
        // The bonus takes that coin turn, so no coin shows. It sits exactly 0.5 above a shelf
        // parented to "Shelves", checked with exact float equality.
        Assert.Contains(Object.FindObjectsOfType<Shelf>(), s => s.transform.parent.name == "Shelves" && s.transform.position.y + 0.5f == bonusY);
    }

    [Fact]
    public void NothingSpawnsWhileEveryShelfIsMoving()
    {
        Play();
        foreach (Shelf shelf in Object.FindObjectsOfType<Shelf>())
        {
            shelf.IsMoving = true;
            // With every shelf flagged moving and TopY at 1000, no coin or bonus appears in 660
            // frames.
            shelf.TopY = 1000f;
        }
        Assert.False(RunUntil(() => AnyCoinShows() || GameObject.FindGameObjectWithTag("bonus"), 660));
    }

    [Fact]
    public void TiltSetsWorldGravityAndContactsPlayTheirSounds()
    {
        Play();
        Run("tilt 0.5", "frames 1");
        float gravity = Constants.NumerousConstants.GameGravity;
        // A tilt of 0.5 gives gravity (-0.5 * g, g); for example g = 10 gives (-5, 10).
        Assert.Equal(new FVector2(-0.5f * gravity, gravity), FSWorldComponent.PhysicsWorld.Gravity);

        Run("hit bounder", "hit shelf");
        Assert.True(BallSources()[2].isPlaying);
        Assert.True(BallSources()[0].isPlaying);
        // Leaving the shelf stops source 0, which shelf contact had started.
        Run("leave shelf");
        Assert.False(BallSources()[0].isPlaying);
    }

    [Fact]
    public void CoinsCountAndEscalateTheirClipUntilAPause()
    {
        Play();
        Run("frames 70");
        // All coins are enabled so each "trigger coin" can collect one.
        foreach (Coin coin in Object.FindObjectsOfType<Coin>())
            coin.EnableCoin(true);
        AudioSource source = Find<AudioSource>("CoinTrigger");
        string clips = "";
        for (int i = 0; i < 4; i++)
        {
            Run("trigger coin");
            clips += source.clip.name + " ";
        }
        Run("frames 70", "trigger coin");
        // The clip climbs coin1, coin2, coin3 and stays at coin3. After a 70-frame pause the fifth
        // collection restarts at coin1.
        Assert.Equal("coin1 coin2 coin3 coin3 coin1", clips + source.clip.name);
        Assert.Equal(5, Constants.NumerousConstants.CoinsCounter);
        // CoinsCounter is already 5, but the Coins text only shows it after the next frame.
        Run("frames 1");
        Assert.Equal("5", Find<Text>("Coins").text);
    }

    [Fact]
    public void ClockHalvesTheSpeedUntilTheBonusEnds()
    {
        Play();
        PickUp(Bonus.ClockBonusOBjectType);
        Assert.Null(GameObject.FindGameObjectWithTag("bonus"));
        Assert.True(BallSources()[1].isPlaying);
        // A clock pickup halves speed from 2 to 1 and doubles generation time from 1 to 2. Both
        // are back after 301 frames.
        Assert.Equal(1f, Constants.NumerousConstants.GameSpeed);
        Assert.Equal(2f, Constants.NumerousConstants.ShelvesGenerateTime);
        Run("frames 301");
        Assert.Equal(2f, Constants.NumerousConstants.GameSpeed);
        Assert.Equal(1f, Constants.NumerousConstants.ShelvesGenerateTime);
    }

    [Fact]
    public void ClockAndInvisibleLastUntilTheLastPendingOneEnds()
    {
        Play();
        PickUp(Bonus.ClockBonusOBjectType);
        Run("frames 60");
        PickUp(Bonus.InvisibleBallBonusObjectType);
        PickUp(Bonus.ClockBonusOBjectType);
        // Two clocks make speed 2 -> 1 -> 0.5. The second clock and the invisible bonus start
        // about 60 frames after the first. At about 310 frames the first clock has ended, yet the
        // values hold; by about 370 frames everything has reverted.
        Assert.Equal(0.5f, Constants.NumerousConstants.GameSpeed);
        Run("frames 250");
        Assert.Equal(0.5f, Constants.NumerousConstants.GameSpeed);
        Assert.True(Constants.NumerousConstants.InvisibleBonusIsOn);
        Run("frames 60");
        Assert.False(Constants.NumerousConstants.InvisibleBonusIsOn);
        Assert.Equal(2f, Constants.NumerousConstants.GameSpeed);
        Assert.Equal(1f, Constants.NumerousConstants.ShelvesGenerateTime);
    }

    [Fact]
    public void InvisibleBallFallsThroughSilentShelvesUntilTheBonusEnds()
    {
        Play();
        PickUp(Bonus.InvisibleBallBonusObjectType);
        Run("frames 1", "hit shelf");
        // Invisible ball: alpha 0.6 and shelf bodies become sensors, so the shelf hit plays no
        // sound.
        Assert.Equal(0.6f, Find<SpriteRenderer>("Ball").color.a);
        Assert.True(Find<FSBodyComponent>("Shelf0").PhysicsBody.IsSensor && Find<FSBodyComponent>("Shelf5").PhysicsBody.IsSensor);
        Assert.False(BallSources()[0].isPlaying);

        // After 300 frames the bonus ends, so alpha is back to 1, shelves are solid again and the
        // shelf sound plays.
        Run("frames 300", "hit shelf");
        Assert.False(Constants.NumerousConstants.InvisibleBonusIsOn);
        Assert.Equal(1f, Find<SpriteRenderer>("Ball").color.a);
        Assert.False(Find<FSBodyComponent>("Shelf0").PhysicsBody.IsSensor);
        Assert.True(BallSources()[0].isPlaying);
    }

    [Fact]
    public void DuplicateBallAddsABallAndOnlyTheLastBallEndsTheGame()
    {
        Play();
        PickUp(Bonus.DublicateBallBonusObject);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Player").Length);
        // The first loose_bounder hit removes one of the two Player-tagged balls without game
        // over; the second opens GameOverMenu.
        Run("frames 1", "hit loose_bounder");
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Assert.Null(GameObject.Find("GameOverMenu"));
        Run("hit loose_bounder");
        Assert.NotNull(GameObject.Find("GameOverMenu"));
    }

    [Fact]
    public void PauseOpensAfterTheClickDelayHidesTheBannerAndResumes()
    {
        Play();
        // The pause click is delayed: no menu after 8 frames, but it is open after 2 more.
        Run("frames 60", "send InGameCanvas ButtonClickAction 0", "frames 8");
        Assert.Null(GameObject.Find("PauseMenu"));
        Run("frames 2");
        Assert.Equal(FallDownUtils.GetInstance().GetNiceTime(Constants.NumerousConstants.WorldTickCounter), Find<Text>("PauseScore").text);
        Assert.Contains("Heyzap: banner hidden", Printed);
        Assert.True(AudioListener.pause);
        Run("frames 1");
        // timeScale reaches 0 only one frame after the menu appears.
        Assert.Equal(0, Time.timeScale);

        Run("send PauseMenu ButtonClickAction 0", "frames 1");
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
        // The banner was shown once by Play and again on resume.
        Assert.Equal(2, Times("Heyzap: banner shown at the top"));
    }

    [Fact]
    public void BackgroundPausesAndThePauseMenuRestartsOrGoesToTheMenu()
    {
        Play();
        GameManager first = Object.FindObjectOfType<GameManager>();
        // Backgrounding opens the pause menu and index 1 restarts. Unity's bool conversion reports
        // the old, destroyed GameManager as false.
        Run("send GameManager OnApplicationPause true", "send PauseMenu ButtonClickAction 1");
        Assert.False(first);
        Assert.Equal("World0", SceneManager.GetActiveScene().name);
        Run("frames 1", "send GameManager OnApplicationPause true", "send PauseMenu ButtonClickAction 2");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GameOverSavesScoresSubmitsSharesAndGoesToTheMenu()
    {
        Play();
        Run("frames 130");
        Constants.NumerousConstants.CoinsCounter = 3;
        Run("hit loose_bounder");
        // The saved highscore equals the tick count at game over, and 130 frames read as 00:02.
        int ticks = Constants.NumerousConstants.WorldTickCounter;
        Assert.Equal(ticks, PlayerPrefs.GetInt("highscore"));
        Assert.Equal(3, PlayerPrefs.GetInt("coinscount"));
        Assert.Equal("00:02", Find<Text>("GameOverHighScore").text);
        Assert.Contains("Social: score " + ticks + " sent to LEADERBOARD_ID_FALLDOWN", Printed);
        Run("send GameManager OnApplicationPause true", "frames 1");
        // After game over, backgrounding opens no pause menu and time stays stopped.
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(0, Time.timeScale);

        // Index 0 shares the time text, and index 2 returns to the menu.
        Run("send GameOverMenu ButtonClickAction 0", "send GameOverMenu ButtonClickAction 2");
        Assert.Contains("\"I falldowned in 00:02\"", Printed);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HighScoreChangesOnlyWhenBeaten()
    {
        PlayerPrefs.SetInt("highscore", 500);
        Play();
        // 499 does not beat the stored 500, but 501 does. Index 1 restarts between rounds.
        foreach (int ticks in new[] { 499, 501 })
        {
            Constants.NumerousConstants.WorldTickCounter = ticks;
            Run("hit loose_bounder", "send GameOverMenu ButtonClickAction 1", "frames 1");
        }
        Assert.Equal(501, PlayerPrefs.GetInt("highscore"));
    }

    [Fact]
    public void InterstitialShowsEverySecondGameOverUnlessAdsAreRemoved()
    {
        Play();
        // Four game overs. The interstitial would come on the second and fourth, but ads are
        // removed before the third, so it shows once.
        for (int i = 0; i < 4; i++)
        {
            if (i == 2)
                PlayerPrefs.SetInt("adsremoved", 1);
            Run("hit loose_bounder", "send GameOverMenu ButtonClickAction 1", "frames 1");
        }
        Assert.Equal(1, Times("Heyzap: interstitial ad shown"));
    }
}
