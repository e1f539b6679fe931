// Stand-in of Unity's engine: Unity Analytics records and prints custom events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        // Not Unity's: the events sent, for the host to read.
        public static readonly List<string> Events = new List<string>();

        public static void CustomEvent(string customEventName)
        {
            Events.Add(customEventName);
            Console.WriteLine("Analytics: " + customEventName);
        }
    }
}
