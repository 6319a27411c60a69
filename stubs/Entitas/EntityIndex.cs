// Stand-in for Entitas (entity indices): entities of a group looked up by a key taken from a component,
// kept up to date as the group reports adds and removes (a removal uses the old component's key).
using System;
using System.Collections.Generic;

namespace Entitas
{
    public interface IEntityIndex
    {
        string name { get; }
    }

    public abstract class AbstractEntityIndex<TEntity, TKey> : IEntityIndex where TEntity : Entity
    {
        readonly Func<TEntity, IComponent, TKey> _getKey;
        protected readonly object _sync;

        public string name { get; private set; }

        protected AbstractEntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
        {
            this.name = name;
            _getKey = getKey;
            var g = (Group<TEntity>)group;
            _sync = g.sync;
            foreach (var entity in group.GetEntities())
            {
                Add(entity, getKey(entity, null));
            }
            g.onEntityAdded += (entity, component) => Add(entity, _getKey(entity, component));
            g.onEntityRemoved += (entity, component) => Remove(entity, _getKey(entity, component));
        }

        protected abstract void Add(TEntity entity, TKey key);

        protected abstract void Remove(TEntity entity, TKey key);
    }

    public class EntityIndex<TEntity, TKey> : AbstractEntityIndex<TEntity, TKey> where TEntity : Entity
    {
        readonly Dictionary<TKey, HashSet<TEntity>> _index = new Dictionary<TKey, HashSet<TEntity>>();

        public EntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
            : base(name, group, getKey)
        {
        }

        /// <summary>The live set for the key, never null: it fills as entities get the key later.</summary>
        public HashSet<TEntity> GetEntities(TKey key)
        {
            lock (_sync)
            {
                HashSet<TEntity> entities;
                if (!_index.TryGetValue(key, out entities))
                {
                    entities = new HashSet<TEntity>();
                    _index.Add(key, entities);
                }
                return entities;
            }
        }

        /// <summary>
        /// Entitas also retains the entity when indexing it and releases it on removal; this stub
        /// keeps no reference count.
        /// </summary>
        protected override void Add(TEntity entity, TKey key)
        {
            GetEntities(key).Add(entity);
        }

        protected override void Remove(TEntity entity, TKey key)
        {
            GetEntities(key).Remove(entity);
        }
    }

    public class PrimaryEntityIndex<TEntity, TKey> : AbstractEntityIndex<TEntity, TKey> where TEntity : Entity
    {
        readonly Dictionary<TKey, TEntity> _index = new Dictionary<TKey, TEntity>();

        public PrimaryEntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
            : base(name, group, getKey)
        {
        }

        /// <summary>Null when no entity has the key.</summary>
        public TEntity GetEntity(TKey key)
        {
            lock (_sync)
            {
                TEntity entity;
                _index.TryGetValue(key, out entity);
                return entity;
            }
        }

        protected override void Add(TEntity entity, TKey key)
        {
            if (_index.ContainsKey(key))
            {
                throw new EntitasException("Entity for key '" + key + "' already exists in index '" + name + "'!",
                    "Only one entity for a primary key is allowed.");
            }
            _index.Add(key, entity);
        }

        protected override void Remove(TEntity entity, TKey key)
        {
            _index.Remove(key);
        }
    }
}
