/*
 * Scores combat power as attack plus health, floored, using the same formula for heroes and
 * troops.
 */
using UnityEngine;

public static class FightPowerUtils
{
  public static uint CalcFightPower(float attack, float hp)
  {
    // For example, 12.7 attack and 30.6 health gives 43.3, which floors to 43.
    return (uint)Mathf.FloorToInt(attack + hp);
  }

  public static uint CalcHeroFightPower(GameEntity hero)
  {
    return CalcFightPower(hero.attackCaster.HitDamage, hero.health.value);
  }

  public static uint CalcTroopFightPower(GameEntity troop)
  {
    return CalcFightPower(troop.attackCaster.HitDamage, troop.health.value);
  }
}
