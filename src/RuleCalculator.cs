/*
 * Provides static formulas for the army radius, the army center offset and the troop upgrade
 * price.
 */
using UnityEngine;

public class RuleCalculator
{

    private const float MIN_RADIUS = 1;
    public static float CalcArmyRadius(int troopNum)
    {
        // The radius grows with the square root of the troop count: 4 troops give 2*0.5+1.5 = 2.5,
        // and 0 troops give 1.5.
        return Mathf.Clamp(Mathf.Pow(troopNum, 0.5f) * 0.5f + 1.5f, MIN_RADIUS, float.MaxValue);
    }

    public static Vector3 CalcArmyCenterPos(float radius)
    {
        return new Vector3(0, 0, radius - 1);
    }


    public static int CalcUpgradeTroopPrice(int troopIdx, int level)
    {
        // The price is linear: troop index 2 at level 3 costs 2*25+3*9 = 77.
        return troopIdx * 25 + 9 * level;
    }

}
