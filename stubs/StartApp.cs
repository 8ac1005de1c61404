// A plain stand-in for the StartApp ad SDK: no ad network reaches here, so each call prints what
// was asked.
using System;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void init() => Console.WriteLine("StartApp: init");

        public static void showSplash() => Console.WriteLine("StartApp: splash asked for");
    }
}
