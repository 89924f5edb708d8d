// Stand-in for the maker's analytics SDK: its debug hooks (clear the prefs, add money), raised by the host as the SDK's debug panel would.
using System;

public static class _DevToDev
{
    public static event Action OnClearPrefs;
    public static event Action<int> OnAddMoney;

    public static void ClearPrefs()
    {
        if (OnClearPrefs != null)
            OnClearPrefs();
    }

    public static void AddMoney(int amount)
    {
        if (OnAddMoney != null)
            OnAddMoney(amount);
    }
}
