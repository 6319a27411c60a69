/*
 * Entitas component data: a buff config, target id, begin and end times, and a value.
 */
using Bomb.Scripts.configs;
using Entitas;

public class StackableBuffComponent : IComponent
{
    public BuffConfig BuffConfig;
    public uint targetId;
    public float beginTime;
    public float endTime;
    public float value;
}
