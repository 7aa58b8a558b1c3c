/*
 * Holds game-wide tuning values as plain static fields, such as gem odds, sizes, speeds, weapon
 * damage and shop prices. Because none are readonly, any assignment changes the value for every
 * reader at once.
 */
namespace StarSwipe
{
    public static class GlobalDefs
    {
        /// <summary>
        /// Starts at zero. TitleScreen uses it as the height of the difficulty highlight bar, so
        /// that bar has no height until something sets this.
        /// </summary>
        public static float fontHeight;

        public static float VerticalMoveSpeed = 50f;
        public static float AsteroidSizeModifier = .325f;

        //gemerald stuff
        public static float PinkGemFloatCheap = .7f;
        public static float PinkGemFloatNormal = .5f;
        public static float PinkGemFloatWealthy = .3f;
        public static float PinkGemFloatExtreme = .1f;

        /// <summary>
        /// GemeraldCollection picks Pink when its random chance is below the Pink value, Blue when
        /// it is below the Blue value, and Gold otherwise, so each Blue value must be at least its
        /// Pink value. Amount One uses Cheap, Two uses Normal, Three uses Wealthy and Four uses
        /// Extreme. Cheap gives 70% Pink, 23% Blue and 7% Gold; Extreme gives 10%, 40% and 50%.
        /// </summary>
        public static float BlueGemFloatCheap = .93f;
        public static float BlueGemFloatNormal = .85f;
        public static float BlueGemFloatWealthy = .7f;
        public static float BlueGemFloatExtreme = .5f;

        public static float GemSizeModifier = .25f;

        public static int ScreenFallOff = 900;
        public static float AsteroidBlockSpacing = 300;

        public static float PlayerShipSizeModifier = .35f;
        
        public static float ShotSizeModifier = .35f;
        public static float ShotSpeedModifier = 3f;
        public static float ShotSpacingModifier = 1f;
        public static float ShotDamageModifier = 1.0f;

        public static float TimerDecreaseModifier = 1f;
        public static float GemValueModifier = 1f;
        public static float ScoreModifier = 1f;

        public static float AsteroidShieldDamageModifier = 1f;

        public static float bulletDamage = 5.0f;
        public static float bulletPowerCost = .25f;

        public static float laserDamage = 13f;
        public static float laserPowerCost = 1f;

        public static float missileDamage = 40f;
        public static float misilePowerCost = 2.0f;

        public static float AsteroidSpeedModifier = 1f;

        public static bool FullScreen = false;


        public static float HawkPrice = 500000;
        public static float SparrowPrice = 100000;
        public static float KestrelPrice = 1500000;

        public static int RobinMaxWeapons = 2;
        public static int SparrowMaxWeapons = 4;
        public static int HawkMaxWeapons = 6;
        public static int KestrelMaxWeapons = 8;

        public static float GunPrice = 10000;
        public static float LaserPrice = 25000;
        public static float MissilePrice = 50000;
        public static float EngineUpgradePrice = 100000;
        public static float WeaponUpgradePrice = 100000;
        public static float ShieldUpgradePrice = 100000;
    }
}
