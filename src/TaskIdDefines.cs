/// <summary>
/// Task ids: single ids 1 to 6, plus a block bounded by DauChestBegin 201 and DauChestMax 203.
/// </summary>
public static class TaskIdDefines {
    public const int LoginToday = 1;
    public const int FinishBattle = 2;
    public const int FirstPrize = 3;
    public const int RecruiteSlaves = 4;
    public const int BreakThrough = 5;
    public const int OpenAnyChest = 6;
    public const int DauChestBegin = 201;
    public const int DauChestMax = 203;
}
