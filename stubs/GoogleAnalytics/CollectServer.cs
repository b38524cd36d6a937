// Stand-in for Google's Measurement Protocol collect server: prints each hit posted to /collect and answers 200.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;

namespace CSharpUtility
{
    public class CollectServer
    {
        static void Main(string[] args)
        {
            var port = args.Length > 0 ? args[0] : "8080";
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://*:{port}/");
            listener.Start();
            Console.WriteLine($"Listening on port {port}");
            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                // Only POST to /collect counts as a hit here; GET hits get 404 in this stub,
                // unlike Google's collect endpoint, which accepts both.
                if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/collect")
                {
                    using (var reader = new StreamReader(request.InputStream))
                    {
                        var fields = HttpUtility.ParseQueryString(reader.ReadToEnd());
                        Console.WriteLine(string.Join(", ", fields.AllKeys.Where(key => key != null).Select(key => $"{key}={fields[key]}")));
                    }
                }
                else
                    context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }
    }
}
