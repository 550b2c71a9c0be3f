// Stand-in for the app-store rating prompt: there is no store to rate in, so Show answers false.
using System;

public static class RatingManager
{
    public static bool hasRatedThisSession = false;

    public static bool Show()
    {
        Console.WriteLine("rating: Show (no store)");
        return false;
    }
}
