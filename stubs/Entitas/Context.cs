// Stand-in for Entitas (contexts and groups): a context creates entities, keeps one group per distinct matcher
// and its entity indices. One lock per context guards every change and every group read.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Entitas
{
    public interface IContext
    {
        void Reset();
    }

    public interface IContext<TEntity> : IContext where TEntity : Entity
    {
        TEntity CreateEntity();
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
        void AddEntityIndex(IEntityIndex entityIndex);
        IEntityIndex GetEntityIndex(string name);
    }

    public interface IContexts
    {
        IContext[] allContexts { get; }
    }

    public interface IGroup<TEntity> : IEnumerable<TEntity> where TEntity : Entity
    {
        int count { get; }
        TEntity[] GetEntities();
        TEntity GetSingleEntity();
    }

    public class Context<TEntity> : IContext<TEntity>, IEntityOwner where TEntity : Entity
    {
        readonly object _sync = new object();
        readonly int _totalComponents;
        readonly int _startCreationIndex;
        readonly ContextInfo _contextInfo;
        readonly Func<TEntity> _entityFactory;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        readonly Dictionary<IMatcher<TEntity>, Group<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, Group<TEntity>>();
        readonly List<Group<TEntity>>[] _groupsForIndex;
        readonly Dictionary<string, IEntityIndex> _entityIndices = new Dictionary<string, IEntityIndex>();
        int _creationIndex;

        public Context(int totalComponents, int startCreationIndex, ContextInfo contextInfo,
            Func<IEntity, IAERC> aercFactory, Func<TEntity> entityFactory)
        {
            _totalComponents = totalComponents;
            _startCreationIndex = _creationIndex = startCreationIndex;
            _contextInfo = contextInfo;
            _entityFactory = entityFactory;
            _groupsForIndex = new List<Group<TEntity>>[totalComponents];
        }

        object IEntityOwner.sync { get { return _sync; } }
        ContextInfo IEntityOwner.contextInfo { get { return _contextInfo; } }

        public TEntity CreateEntity()
        {
            lock (_sync)
            {
                // Every call builds a fresh entity from the factory and the aercFactory argument
                // goes unused. Entitas instead reuses destroyed entities from a pool.
                var entity = _entityFactory();
                entity.Initialize(this, _creationIndex++, _totalComponents);
                _entities.Add(entity);
                return entity;
            }
        }

        /// <summary>Equal matchers share one group; a new group is filled from the existing entities.</summary>
        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher)
        {
            lock (_sync)
            {
                Group<TEntity> group;
                if (!_groups.TryGetValue(matcher, out group))
                {
                    group = new Group<TEntity>(matcher, _sync);
                    foreach (var entity in _entities)
                    {
                        group.HandleEntity(entity, null);
                    }
                    foreach (var index in matcher.indices)
                    {
                        (_groupsForIndex[index] ?? (_groupsForIndex[index] = new List<Group<TEntity>>())).Add(group);
                    }
                    _groups.Add(matcher, group);
                }
                return group;
            }
        }

        public void AddEntityIndex(IEntityIndex entityIndex)
        {
            // A duplicate name throws the dictionary's ArgumentException here, where Entitas
            // throws its own context exception.
            _entityIndices.Add(entityIndex.name, entityIndex);
        }

        public IEntityIndex GetEntityIndex(string name)
        {
            // An unknown name throws KeyNotFoundException here, where Entitas throws its own
            // context exception.
            return _entityIndices[name];
        }

        /// <summary>Destroys every entity and restarts the creation index.</summary>
        public void Reset()
        {
            lock (_sync)
            {
                foreach (var entity in new List<TEntity>(_entities))
                {
                    entity.Destroy();
                }
                _creationIndex = _startCreationIndex;
            }
        }

        void IEntityOwner.ComponentChanged(Entity entity, int index, IComponent previous, IComponent component)
        {
            var groups = _groupsForIndex[index];
            if (groups == null)
            {
                return;
            }
            foreach (var group in groups)
            {
                if (previous != null && component != null)
                {
                    group.HandleReplace((TEntity)entity, previous, component);
                }
                else
                {
                    group.HandleEntity((TEntity)entity, component ?? previous);
                }
            }
        }

        void IEntityOwner.EntityDestroyed(Entity entity)
        {
            _entities.Remove((TEntity)entity);
        }

        public override string ToString()
        {
            return _contextInfo.name;
        }
    }

    sealed class Group<TEntity> : IGroup<TEntity> where TEntity : Entity
    {
        readonly IMatcher<TEntity> _matcher;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        TEntity[] _entitiesCache;

        internal readonly object sync;
        internal Action<TEntity, IComponent> onEntityAdded;
        internal Action<TEntity, IComponent> onEntityRemoved;

        internal Group(IMatcher<TEntity> matcher, object sync)
        {
            _matcher = matcher;
            this.sync = sync;
        }

        public int count
        {
            get { lock (sync) return _entities.Count; }
        }

        /// <summary>A snapshot: later changes to the group do not touch the returned array.</summary>
        public TEntity[] GetEntities()
        {
            lock (sync)
            {
                if (_entitiesCache == null)
                {
                    _entitiesCache = new TEntity[_entities.Count];
                    _entities.CopyTo(_entitiesCache);
                }
                return _entitiesCache;
            }
        }

        public TEntity GetSingleEntity()
        {
            lock (sync)
            {
                if (_entities.Count > 1)
                {
                    throw new EntitasException("Group " + _matcher + " holds " + _entities.Count + " entities, expected one at most!",
                        "Make sure only one entity matches this group.");
                }
                foreach (var entity in _entities)
                {
                    return entity;
                }
                return null;
            }
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            // This walks a snapshot array, so the group may change during a foreach. Entitas
            // enumerates its live set, where such a change throws.
            return ((IEnumerable<TEntity>)GetEntities()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>After an add or a remove: the entity joins or leaves when the matcher says so.</summary>
        internal void HandleEntity(TEntity entity, IComponent component)
        {
            if (_matcher.Matches(entity))
            {
                if (_entities.Add(entity))
                {
                    _entitiesCache = null;
                    if (onEntityAdded != null)
                    {
                        onEntityAdded(entity, component);
                    }
                }
            }
            else if (_entities.Remove(entity))
            {
                _entitiesCache = null;
                if (onEntityRemoved != null)
                {
                    onEntityRemoved(entity, component);
                }
            }
        }

        /// <summary>A replace keeps the membership and reports the entity as removed (old) then added (new).</summary>
        internal void HandleReplace(TEntity entity, IComponent previous, IComponent component)
        {
            if (_entities.Contains(entity))
            {
                if (onEntityRemoved != null)
                {
                    // Entitas also raises an OnEntityUpdated event after the removed and added
                    // pair; groups in this stub have no such event.
                    onEntityRemoved(entity, previous);
                }
                if (onEntityAdded != null)
                {
                    onEntityAdded(entity, component);
                }
            }
        }
    }
}
