/// <summary>
/// Quest type ids; DailyLogin is 2 though listed after DailyChest's 3.
/// </summary>
public static class QuestTypeDefines {
    public const int DailyTask = 1;
    public const int DailyChest = 3;
    public const int DailyLogin = 2;
}
