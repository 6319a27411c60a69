/*
 * Buff kinds and buff targets; each ends with END, one past its last value (6 and 3).
 */
namespace Bomb.Scripts.configs {
public enum BuffTypes {
    NONE = 0,
    WalkSpeedAdjust = 1,
    Shock = 2,
    FireHurt = 3,
    Invincible = 4,
    DamageAdjust = 5,
    END
}

public enum BuffTarget {
    NONE = 0,
    ChosenUnit = 1, // 选定的某个单位
    ArmyWithMaster = 2, // 同主帅的全部士兵
    END
};

}
