// Stand-in for the platform services that PlatformUtil hands on to: ads, the app store, native
// share, analytics, billing and the "elect" banner. No service is reached: each request prints one
// line of what it was asked, a rewarded ad is watched to its end and reported back at once, and
// the store answers a purchase or restore unpaid.
using System;
using UnityEngine;

namespace Platform
{
    public static class NativeServices
    {
        /// <summary>What the store answers; only a test's own call may set it.</summary>
        public static bool Paid;

        public static void ShowInterstitial(string placement) => Console.WriteLine($"interstitial ad: {placement}");

        /// <summary>Reports the watched ad back with the callback name it was asked with.</summary>
        public static void ShowRewarded(string callback, string placement, Action<string> watched)
        {
            Console.WriteLine($"rewarded ad: {placement} watched");
            watched(callback);
        }

        public static void GoAppStore() => Console.WriteLine("app store: opened");

        public static void Share(string text, Texture2D photo) =>
            Console.WriteLine($"share: {text} (photo {photo.width}x{photo.height})");

        public static void LogEvent(string name, string detail) => Console.WriteLine($"analytics: {name} {detail}");

        public static void ShowBanner(int x, int y, int width, int height) =>
            Console.WriteLine($"elect banner: shown at {x},{y} size {width}x{height}");

        public static void CloseBanner() => Console.WriteLine("elect banner: closed");

        /// <summary>A purchase or restore; paid is called only when the store answers paid.</summary>
        public static void Store(string request, string productId, Action<string> paid)
        {
            Console.WriteLine($"store: {request} {productId}: {(Paid ? "paid" : "unpaid")}");
            if (Paid)
            {
                paid(productId);
            }
        }
    }
}
