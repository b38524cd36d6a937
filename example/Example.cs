/*
 * Switches a mode and the video enhancement setting, sends an event hit only for each switcher
 * whose state really changed, then sends one pageview hit, all under the same client ID.
 */
using System;
using System.Threading;

namespace CSharpUtility
{
    public class Example
    {
        static void Main(string[] args)
        {
            // A fresh Guid per run, so each run reports as a different client.
            var clientID = Guid.NewGuid().ToString();
            var mode = new ModeSwitcher("NORMAL");
            mode.SetTo("MOVIE");
            var videoEnhancement = new VideoEnhancementSwitcher(false);
            videoEnhancement.SetTo(true);

            if (mode.IsChanged)
                GoogleAnalyticsAPI.TrackEvent(clientID, "Mode", "Switch", mode.ToString());
            if (videoEnhancement.IsChanged)
                GoogleAnalyticsAPI.TrackEvent(clientID, "VideoEnhancement", "Switch", videoEnhancement.ToString(), 1);
            GoogleAnalyticsAPI.TrackPageview(clientID, "Example", "Open", "Main");

            Console.WriteLine($"Sent hits for client {clientID}");
            Thread.Sleep(3000);
        }
    }
}
