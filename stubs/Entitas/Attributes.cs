// Stand-in for Entitas.CodeGeneration.Attributes: the markers the components and Contexts carry. Code generation
// does not run here (the generated files are in src/); only PostConstructor is read at run time, by Contexts.
using System;

namespace Entitas.CodeGeneration.Attributes
{
    public class ContextAttribute : Attribute
    {
        public readonly string contextName;

        public ContextAttribute(string contextName)
        {
            this.contextName = contextName;
        }
    }

    public sealed class UniqueAttribute : Attribute
    {
    }

    public enum EventTarget
    {
        Any,
        Self
    }

    public sealed class EventAttribute : Attribute
    {
        public readonly EventTarget eventTarget;

        public EventAttribute(EventTarget eventTarget)
        {
            this.eventTarget = eventTarget;
        }
    }

    public sealed class EntityIndexAttribute : Attribute
    {
    }

    public sealed class PrimaryEntityIndexAttribute : Attribute
    {
    }

    public sealed class DontGenerateAttribute : Attribute
    {
        public readonly bool generateIndex;

        public DontGenerateAttribute(bool generateIndex = true)
        {
            this.generateIndex = generateIndex;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PostConstructorAttribute : Attribute
    {
    }
}
