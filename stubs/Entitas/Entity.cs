// Stand-in for Entitas (entities): components kept by index, every change reported to the owning context,
// which updates its groups, collectors and indices under one lock (the battle systems run on a worker thread).
using System;
using System.Collections.Generic;

namespace Entitas
{
    public interface IComponent
    {
    }

    public interface IEntity
    {
    }

    public interface IAERC
    {
    }

    /// <summary>Reference counting is not needed here: destroyed entities are never reused.</summary>
    public sealed class SafeAERC : IAERC
    {
        /// <summary>
        /// Keeps nothing: the entity is ignored. Entitas's SafeAERC tracks each owner and throws
        /// when one retains twice or releases without having retained.
        /// </summary>
        public SafeAERC(IEntity entity)
        {
        }
    }

    public sealed class ContextInfo
    {
        public readonly string name;
        public readonly string[] componentNames;

        /// <summary>
        /// componentTypes is dropped here, while Entitas's ContextInfo keeps it as a field.
        /// </summary>
        public ContextInfo(string name, string[] componentNames, Type[] componentTypes)
        {
            this.name = name;
            this.componentNames = componentNames;
        }
    }

    public class EntitasException : Exception
    {
        public EntitasException(string message, string hint) : base(message + "\n" + hint)
        {
        }
    }

    interface IEntityOwner
    {
        object sync { get; }
        ContextInfo contextInfo { get; }
        void ComponentChanged(Entity entity, int index, IComponent previous, IComponent component);
        void EntityDestroyed(Entity entity);
    }

    public class Entity : IEntity
    {
        static readonly Stack<IComponent> _emptyPool = new Stack<IComponent>();

        IEntityOwner _owner;
        IComponent[] _components;

        public int creationIndex { get; private set; }
        public bool isEnabled { get; private set; }

        internal void Initialize(IEntityOwner owner, int creationIndex, int totalComponents)
        {
            _owner = owner;
            _components = new IComponent[totalComponents];
            this.creationIndex = creationIndex;
            isEnabled = true;
        }

        /// <summary>Components are not pooled: a new instance every time, and the pool stays empty.</summary>
        public IComponent CreateComponent(int index, Type type)
        {
            return (IComponent)Activator.CreateInstance(type);
        }

        public Stack<IComponent> GetComponentPool(int index)
        {
            return _emptyPool;
        }

        public bool HasComponent(int index)
        {
            return _components[index] != null;
        }

        public IComponent GetComponent(int index)
        {
            var component = _components[index];
            if (component == null)
            {
                throw Fail("does not have " + Name(index));
            }
            return component;
        }

        public void AddComponent(int index, IComponent component)
        {
            lock (_owner.sync)
            {
                CheckEnabled(index);
                if (_components[index] != null)
                {
                    throw Fail("already has " + Name(index));
                }
                _components[index] = component;
                _owner.ComponentChanged(this, index, null, component);
            }
        }

        /// <summary>Adds the component when absent; otherwise swaps it in and reports a replace.</summary>
        public void ReplaceComponent(int index, IComponent component)
        {
            lock (_owner.sync)
            {
                CheckEnabled(index);
                var previous = _components[index];
                _components[index] = component;
                _owner.ComponentChanged(this, index, previous, component);
            }
        }

        public void RemoveComponent(int index)
        {
            lock (_owner.sync)
            {
                CheckEnabled(index);
                var previous = GetComponent(index);
                _components[index] = null;
                _owner.ComponentChanged(this, index, previous, null);
            }
        }

        /// <summary>Removes every component (so groups, collectors and indices see each removal), then disables the entity.</summary>
        public void Destroy()
        {
            lock (_owner.sync)
            {
                CheckEnabled(-1);
                for (var i = 0; i < _components.Length; i++)
                {
                    if (_components[i] != null)
                    {
                        RemoveComponent(i);
                    }
                }
                isEnabled = false;
                _owner.EntityDestroyed(this);
            }
        }

        void CheckEnabled(int index)
        {
            if (!isEnabled)
            {
                throw Fail(index < 0 ? "is already destroyed" : "is destroyed, cannot change " + Name(index));
            }
        }

        string Name(int index)
        {
            return "component " + _owner.contextInfo.componentNames[index];
        }

        EntitasException Fail(string what)
        {
            // Every failure here is a plain EntitasException, where Entitas throws specific
            // subclasses such as EntityAlreadyHasComponentException.
            return new EntitasException(_owner.contextInfo.name + " entity " + creationIndex + " " + what + "!",
                "Check has/is before Add, Get or Remove; use Replace when it may be present.");
        }
    }
}
