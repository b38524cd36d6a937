/*
 * Sends Google Analytics Measurement Protocol hits as form-encoded POSTs. Each public method
 * starts its own thread and returns at once, and that thread calls Track, which builds the
 * parameters, joins them into a body, posts it and discards the response.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace CSharpUtility
{
    public class GoogleAnalyticsAPI
    {
        /// <summary>
        /// ToString on these members supplies the hit type value sent as "t"; the @ lets the
        /// keyword event be used as a name, and ToString yields "event" without it.
        /// </summary>
        private enum HitType
        {
            @event,
            pageview,
        }

        /* Public Methods */

        public static void TrackEvent(string clientID, string category, string action, string label, int? value = null)
        {
            new Thread(() =>
            {
                // A background thread does not keep the process alive, so a hit still being sent
                // when the program exits can be lost.
                Thread.CurrentThread.IsBackground = true;
                Track(clientID, HitType.@event, category, action, label, value);
            }).Start();
        }

        /// <summary>
        /// Sends the same category, action, label and value fields as TrackEvent; only the hit type
        /// differs.
        /// </summary>
        public static void TrackPageview(string clientID, string category, string action, string label, int? value = null)
        {
            new Thread(() =>
            {
                Thread.CurrentThread.IsBackground = true;
                Track(clientID, HitType.pageview, category, action, label, value);
            }).Start();
        }

        /* Private Methods */

        private static void Track(string clientID, HitType type, string category, string action, string label, int? value = null)
        {
            // The empty catch swallows every failure, so no tracking error ever reaches the caller
            // or its thread.
            try
            {
                // Create tracking parameters
                var trackingParams = new Dictionary<string, string>()
                {
                    { "v",   "1" },                   // API Version
                    { "tid", "UA-XXXXXXXXX-X" },      // Tracking Id
                    { "cid", clientID },              // Client Id
                    { "t",   type.ToString() },       // Hit Type
                    { "ec",  category },              // Event Category
                    { "ea",  action },                // Event Action
                    { "el",  label }                  // Event Label
                };

                // The ev key is added only when a value is given, so a hit without a value omits
                // it entirely.
                if (value.HasValue)
                    trackingParams.Add("ev", value.Value.ToString());

                // Build query string from parameters
                var append = new Func<string, KeyValuePair<string, string>, string>((data, next) =>
                    string.Format("{0}&{1}={2}", data, next.Key, Uri.EscapeDataString(next.Value)));
                // Each pair is appended as &key=escaped value onto the growing string, so the body
                // starts with an ampersand; for example, the pair v=1 alone gives "&v=1".
                string postData = string.Empty;
                foreach (var param in trackingParams)
                    postData = append.Invoke(postData, param);

                // Create POST
                WebRequest request = WebRequest.Create("http://www.google-analytics.com/collect");
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = postData.Length;

                // Write POST body
                using (var stream = request.GetRequestStream())
                using (var writer = new System.IO.StreamWriter(stream))
                    writer.Write(postData);

                // POST
                var response = request.GetResponse();
                // The response object is useless for a Measurement Protocol request, because
                // the Measurement Protocol only returns a 200 OK response and no content
                response.Close();
            }
            catch { }
        }
    }
}
