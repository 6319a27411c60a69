/*
 * Gives Input entities typed access to PutSample: reading it, testing for it, and adding,
 * replacing or removing it by its fixed index.
 */
using Entitas;

public sealed class InputEntity : Entity
{
    public PutSampleComponent putSample { get { return (PutSampleComponent)GetComponent(InputComponentsLookup.PutSample); } }
    public bool hasPutSample { get { return HasComponent(InputComponentsLookup.PutSample); } }

    public void AddPutSample(TroopConfig newTroopConfig, int newFaction, UnityEngine.Vector3 newPos)
    {
        var index = InputComponentsLookup.PutSample;
        // CreateComponent may hand back a pooled instance still holding earlier values, so all
        // three fields are assigned before the component is attached.
        var component = (PutSampleComponent)CreateComponent(index, typeof(PutSampleComponent));
        component.TroopConfig = newTroopConfig;
        component.faction = newFaction;
        component.pos = newPos;
        AddComponent(index, component);
    }

    public void ReplacePutSample(TroopConfig newTroopConfig, int newFaction, UnityEngine.Vector3 newPos)
    {
        var index = InputComponentsLookup.PutSample;
        var component = (PutSampleComponent)CreateComponent(index, typeof(PutSampleComponent));
        component.TroopConfig = newTroopConfig;
        component.faction = newFaction;
        component.pos = newPos;
        // ReplaceComponent swaps in the new instance whether or not one was already there, unlike
        // AddComponent, which fails when the component already exists.
        ReplaceComponent(index, component);
    }

    public void RemovePutSample()
    {
        RemoveComponent(InputComponentsLookup.PutSample);
    }
}
