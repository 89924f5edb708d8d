/// <summary>
/// Bit flags: each base member is a distinct power of two and the rest are OR-combinations, e.g.
/// ManualOrUpdateOrTimer is 1|2|8 = 11 and All is 127.
/// </summary>
public enum RefreshMask
{
    Manual = 1,
    Update = 2,
    FixedUpdate = 4,
    Timer = 8,
    OnActivate = 16,
    OnDeactivate = 32,
    ActiveStateChanged = 64,
    ManualOrUpdate = Manual|Update,
    ManualOrFixedUpdate = Manual|FixedUpdate,
    Updates = Update|FixedUpdate,
    ManualOrUpdates = Manual|Updates,
    ManualOrTimer = Manual|Timer,
    UpdateOrTimer = Update|Timer,
    ManualOrUpdateOrTimer = Manual|Update|Timer,
    FixedUpdateOrTimer = FixedUpdate|Timer,
    All = Manual|Update|FixedUpdate|Timer|OnActivate|OnDeactivate|ActiveStateChanged
}
