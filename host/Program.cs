using System;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Android.AndroidSide.Called += call => Console.WriteLine("[android] " + call);
            // The video details backend is looked for on this machine (VR_API_HOST names another).
            VideoListItem.sApiHost = PanoramicListItem.sApiHost = Environment.GetEnvironmentVariable("VR_API_HOST") ?? "http://127.0.0.1:8080/";
            // So is the search page (VR_SEARCH_ADDRESS names another; the query is appended to it).
            VoiceUtils.mSearchAddress = Environment.GetEnvironmentVariable("VR_SEARCH_ADDRESS") ?? "http://127.0.0.1:8080/s?wd=";
            App.Start();
            App.RunUntilIdle();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                App.Line(line);
            }
        }
    }
}
