// Stand-in for the maker's level-event SDK: the win-level hook. The game sets it and nothing in the stand-in raises it.
using System;

public static class GamevOverUIController
{
    // A field, not an event: the game assigns it null before adding its handler.
    public static Action OnWinLevel;
}
