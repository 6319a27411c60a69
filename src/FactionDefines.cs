/// <summary>
/// Faction constants; NEUTRAL is -1, so it cannot equal any zero-or-greater faction value.
/// </summary>
public static class FactionDefines {
    public const int NEUTRAL = -1;
}
