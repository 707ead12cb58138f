/// <summary>
/// Shared game values. Static fields, not consts: the game changes several of them while it runs.
/// </summary>
public static class Constants
{
    public static class NumerousConstants
    {
        // Units per second that shelves and bonuses rise, and seconds between shelf spawns.
        public static float GameSpeed = 2.0f;
        public static float ShelvesGenerateTime = 1.0f;

        // Every GameSpeedUpTime seconds the speed is multiplied, and the interval divided, by the step.
        public static float GameSpeedUpTime = 10.0f;
        public static float GameSpeedUpTimeStep = 1.1f;

        public static float GenerateBonusTimeStep = 10.0f;
        public static float BonusActionTime = 5.0f;

        // The world is y-up: shelves rise and the ball falls.
        public static float GameGravity = -9.8f;

        public static bool InvisibleBonusIsOn = false;
        public static int CoinsCounter = 0;
        public static int WorldTickCounter = 0;
        public static int AdShowRateCount = 0;
        public static bool CrossPromoShown = false;

        // Phone and tablet banner heights.
        public static float[] BannerAdHeights = { 50.0f, 90.0f };
    }
}
