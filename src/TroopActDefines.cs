/// <summary>
/// Troop action ids: Idle 0, Walk 1, Attack 2, Die 3.
/// </summary>
public static class TroopActDefines {

    public const int Idle = 0;
    public const int Walk = 1;
    public const int Attack = 2;
    public const int Die = 3;
}
