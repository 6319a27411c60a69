/*
 * Holds the listeners that FactionEventSystem calls when Faction is added.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[DontGenerate(false)]
public sealed class FactionListenerComponent : IComponent {
    public List<IFactionListener> value;
}
