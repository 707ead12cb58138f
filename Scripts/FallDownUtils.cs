using UnityEngine;

public class FallDownUtils
{
    private const int TicksPerSecond = 60;

    private static FallDownUtils instance;

    public static FallDownUtils GetInstance()
    {
        if (instance == null)
        {
            instance = new FallDownUtils();
        }
        return instance;
    }

    /// <summary>
    /// MainMenu saves "adsremoved" as 1 after the purchase.
    /// </summary>
    public static bool AdsRemoved()
    {
        return PlayerPrefs.GetInt("adsremoved", 0) == 1;
    }

    /// <summary>
    /// Ticks are 1/60 s; shown as minutes and seconds, e.g. 3720 ticks is "01:02".
    /// </summary>
    public string GetNiceTime(int ticks)
    {
        int seconds = ticks / TicksPerSecond;
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
