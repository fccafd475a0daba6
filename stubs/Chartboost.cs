// Stand-in of an ad service: it caches an interstitial per location, says whether one is cached,
// and shows one by printing a line, which uses it up. No ad is ever fetched.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        internal static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location) => cached.Add(location);
        public static bool hasInterstitial(CBLocation location) => cached.Contains(location);

        public static void showInterstitial(CBLocation location)
        {
            if (cached.Remove(location)) Console.WriteLine("Interstitial shown at " + location);
        }
    }
}
