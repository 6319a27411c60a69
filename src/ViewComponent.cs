/*
 * Holds the bound view controller; ClearGameEntity unbinds it before destroying the entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public class ViewComponent : IComponent {
    public IViewController value;
}
