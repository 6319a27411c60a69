/*
 * Holds empty test entry points and a helper that creates a shared-context game entity positioned
 * at height zero.
 */
using Entitas;
using UnityEngine;

public class TestCase
{
    public static void RunTest()
    {

    }

    private static GameEntity genTestCreatureVo(float posx, float posz)
    {
        var entity = Contexts.sharedInstance.game.CreateEntity();
        entity.AddPosition(new Vector3(posx, 0, posz));
        return entity;
    }

    public static void RunTestB()
    {

    }

    static void TestVS()
    {
    }
}
