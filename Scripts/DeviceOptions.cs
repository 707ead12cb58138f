using UnityEngine;

/// <summary>
/// Tells the devices with their own layout apart by the screen's aspect: iPad 3:4, iPhone 4 2:3.
/// </summary>
public static class DeviceOptions
{
    public static bool IsIpad()
    {
        return AspectIs(3.0f / 4.0f);
    }

    public static bool IsIphone4()
    {
        return AspectIs(2.0f / 3.0f);
    }

    private static bool AspectIs(float aspect)
    {
        float shortSide = Screen.width < Screen.height ? Screen.width : Screen.height;
        float longSide = Screen.width < Screen.height ? Screen.height : Screen.width;
        return Mathf.Abs(shortSide / longSide - aspect) < 0.01f;
    }
}
