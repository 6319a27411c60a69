/// <summary>
/// String keys whose values equal their constant names, grouped by prefix: Role keys, the game-over
/// reward, rank experience, three shop gold entries, Unlocker keys for five soldier skills and four
/// UI panels, and offline gold.
/// </summary>
public static class CoefIdDefines {
    public const string Role_Glod = "Role_Glod";
    public const string Role_Diamond = "Role_Diamond";
    public const string Role_Strength = "Role_Strength";
    public const string GameOver_Reward = "GameOver_Reward";
    public const string Rank_Exp = "Rank_Exp";
    /// <summary>
    /// Shop_Gold1 to Shop_Gold3 differ only by the trailing digit, in both name and value.
    /// </summary>
    public const string Shop_Gold1 = "Shop_Gold1";
    public const string Shop_Gold2 = "Shop_Gold2";
    public const string Shop_Gold3 = "Shop_Gold3";
    public const string Unlocker_SoldierSkill_1 = "Unlocker_SoldierSkill_1";
    public const string Unlocker_SoldierSkill_2 = "Unlocker_SoldierSkill_2";
    public const string Unlocker_SoldierSkill_3 = "Unlocker_SoldierSkill_3";
    public const string Unlocker_SoldierSkill_4 = "Unlocker_SoldierSkill_4";
    public const string Unlocker_SoldierSkill_5 = "Unlocker_SoldierSkill_5";
    public const string Unlocker_ShopUi = "Unlocker_ShopUi";
    public const string Unlocker_SoldierUi = "Unlocker_SoldierUi";
    public const string Unlocker_SkillUi = "Unlocker_SkillUi";
    public const string Unlocker_HeroUi = "Unlocker_HeroUi";
    public const string Offline_Gold = "Offline_Gold";
}
