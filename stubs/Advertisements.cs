// Stand-in for Unity Ads, the ad service, which cannot be reached here: nothing is shown. It is ready
// once initialised, and an ad that Show starts lasts a few seconds of game time.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        const float adSeconds = 3;
        internal static bool initialized;
        internal static float end;

        public static void Initialize(string gameId) => initialized = true;

        public static bool IsReady() => initialized;

        public static void Show() => end = Time.time + adSeconds;

        public static bool isShowing => Time.time < end;
    }
}
