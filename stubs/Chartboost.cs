// Stand-in for the Chartboost SDK (ChartboostSDK): each call prints what it would do. Not the SDK: just enough for the game's scripts to run here.
namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        private readonly string location;

        private CBLocation(string location) { this.location = location; }

        public static readonly CBLocation Default = new CBLocation("Default");

        public override string ToString() { return location; }
    }

    public static class Chartboost
    {
        public static void cacheInterstitial(CBLocation location) { Log("cached an interstitial", location); }

        public static void showInterstitial(CBLocation location) { Log("showed an interstitial", location); }

        public static void cacheMoreApps(CBLocation location) { Log("cached More Apps", location); }

        public static void showMoreApps(CBLocation location) { Log("showed More Apps", location); }

        private static void Log(string what, CBLocation location)
        {
            UnityEngine.Debug.Log("Chartboost: " + what + " at " + location);
        }
    }
}
