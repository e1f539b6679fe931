// Stand-in of Firebase Analytics: records each logged event with its parameters and prints it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }
    }

    public static class FirebaseAnalytics
    {
        public const string ParameterLevel = "level";
        public const string EventLevelUp = "level_up";

        // Not Firebase's: the events logged so far, for a test to read.
        public static readonly List<KeyValuePair<string, Parameter[]>> Events = new List<KeyValuePair<string, Parameter[]>>();

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Events.Add(new KeyValuePair<string, Parameter[]>(name, parameters));
            Console.WriteLine("Firebase event: " + name + (parameters.Length == 0 ? "" :
                " (" + string.Join(", ", parameters.Select(p => p.Name + "=" + p.Value)) + ")"));
        }
    }
}
