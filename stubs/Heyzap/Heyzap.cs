// Stand-in for the Heyzap ad network SDK (an ad service, not rebuilt): a fetched ad is ready at
// once, a show tells the display listener "show", then "hide", or "failed" when none is ready.
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void start(string publisherId, int options) { Debug.Log("Heyzap started"); }

        public static void ShowMediationTestSuite() { Debug.Log("Heyzap test suite shown"); }
    }

    public class HZShowOptions
    {
        public string Tag = "default";
    }

    internal class HZAdUnit
    {
        readonly string kind;
        readonly HashSet<string> ready = new HashSet<string>();
        internal System.Action<string, string> listener = (s, t) => { };

        internal HZAdUnit(string kind) { this.kind = kind; }

        internal void Fetch(string tag) { ready.Add(tag); }

        internal bool IsAvailable(string tag) { return ready.Contains(tag); }

        // A tag with no ad of its own is served the default one, as the network fills any placement.
        internal void Show(string tag)
        {
            string ad = ready.Contains(tag) ? tag : "default";
            if (!ready.Remove(ad))
            {
                listener("failed", tag);
                return;
            }
            Debug.Log("Heyzap " + kind + " shown (" + tag + ")");
            listener("show", tag);
            listener("hide", tag);
        }
    }

    public class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static readonly HZAdUnit unit = new HZAdUnit("interstitial");

        public static void Fetch(string tag = "default") { unit.Fetch(tag); }
        public static bool IsAvailable(string tag = "default") { return unit.IsAvailable(tag); }
        public static void Show() { unit.Show("default"); }
        public static void ShowWithOptions(HZShowOptions options) { unit.Show(options.Tag); }
        public static void SetDisplayListener(AdDisplayListener listener) { unit.listener = (s, t) => listener(s, t); }
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static readonly HZAdUnit unit = new HZAdUnit("incentivized");

        public static void Fetch(string tag = "default") { unit.Fetch(tag); }
        public static bool IsAvailable(string tag = "default") { return unit.IsAvailable(tag); }
        public static void Show() { unit.Show("default"); }
        public static void SetDisplayListener(AdDisplayListener listener) { unit.listener = (s, t) => listener(s, t); }
    }
}
