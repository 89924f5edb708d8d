// Stand-in for the maker's level-event SDK: the win-level hook. The game sets it; the host's `level win` raises it, as the SDK's debug panel would.
using System;

public static class GamevOverUIController
{
    // A field, not an event: the game assigns it null before adding its handler.
    public static Action OnWinLevel;
}
