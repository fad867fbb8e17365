using System;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Android.AndroidSide.Called += call => Console.WriteLine("[android] " + call);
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
