/*
 * Holds the listeners that HeroEventSystem calls when Hero is added.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[DontGenerate(false)]
public sealed class HeroListenerComponent : IComponent {
    public List<IHeroListener> value;
}
