/*
 * Ability kinds with explicit numbers: NONE is 0, then 1 to 3.
 */
namespace Bomb.Scripts.configs { 
public enum AbilityType {
    NONE = 0,
    DianWeiMaxHP = 1, // 垫尾(最大生命极大增加)
    ReflectRangeHit = 2, // 反射射击HIT,带AOE
    FrozenCaster = 3, // 冰冻施法者
};

}
