namespace Bomb.Scripts.configs {
public enum SkillInfluenceTarget {
    NONE = 0,
    Unit = 1, // influence range is a single unit
    CircleArea = 2, // influence range is in a circle area
    LineArea = 3, // influence range is in a rectangle area
    /// <summary>
    /// END is 4, one past LineArea.
    /// </summary>
    END
}

public enum SkillChooseTarget {
    NONE = 0,
    RandomEnemyTroop = 1,
    SelfCaster = 2,
    EnemyHero = 3,
    LockedTarget = 4,
}

/// <summary>
/// There is no NONE member here; NormalAsTarget at 0 is the default.
/// </summary>
public enum SkillChoosePos {
    NormalAsTarget = 0, // if a bullet, thrown from caster, otherwise relative to enemy
    RandomPosInRadius = 1, // randomly select a pos
    InFront = 2,
}

public enum SkillFriendly {
    Enemy = 0,
    Caster = 1, // a friendly skill
}
}
