// Stand-in for the analytics service: nothing is sent, each call prints one line.
using System;

public static class AnalyticsManager
{
    public static void SendView(string view) { Console.WriteLine("analytics: view " + view); }
    public static void ReportEvent(string category, string action, string label)
    {
        Console.WriteLine("analytics: event " + category + " " + action + " " + label);
    }
}
