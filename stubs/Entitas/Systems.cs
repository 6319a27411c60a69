// Stand-in for Entitas (systems): the system interfaces, Systems (children run in Add order, all four phases),
// collectors (entities that entered or changed in a group since the last run) and ReactiveSystem.
using System.Collections.Generic;

namespace Entitas
{
    public interface ISystem
    {
    }

    public interface IInitializeSystem : ISystem
    {
        void Initialize();
    }

    public interface IExecuteSystem : ISystem
    {
        void Execute();
    }

    public interface ICleanupSystem : ISystem
    {
        void Cleanup();
    }

    public interface ITearDownSystem : ISystem
    {
        void TearDown();
    }

    public class Systems : IInitializeSystem, IExecuteSystem, ICleanupSystem, ITearDownSystem
    {
        readonly List<ISystem> _systems = new List<ISystem>();

        public Systems Add(ISystem system)
        {
            _systems.Add(system);
            return this;
        }

        public void Initialize()
        {
            foreach (var system in _systems) (system as IInitializeSystem)?.Initialize();
        }

        public void Execute()
        {
            foreach (var system in _systems) (system as IExecuteSystem)?.Execute();
        }

        public void Cleanup()
        {
            foreach (var system in _systems) (system as ICleanupSystem)?.Cleanup();
        }

        public void TearDown()
        {
            foreach (var system in _systems) (system as ITearDownSystem)?.TearDown();
        }
    }

    public interface ICollector<TEntity> where TEntity : Entity
    {
    }

    /// <summary>Collects every entity its groups report as added; a replace is reported as added too.</summary>
    sealed class Collector<TEntity> : ICollector<TEntity> where TEntity : Entity
    {
        readonly HashSet<TEntity> _collected = new HashSet<TEntity>();
        readonly object _sync;

        internal Collector(object sync, IEnumerable<IGroup<TEntity>> groups)
        {
            _sync = sync;
            foreach (Group<TEntity> group in groups)
            {
                group.onEntityAdded += (entity, component) => _collected.Add(entity);
            }
        }

        /// <summary>Hands out the collected entities and clears the collector.</summary>
        internal void MoveTo(List<TEntity> buffer)
        {
            lock (_sync)
            {
                buffer.AddRange(_collected);
                _collected.Clear();
            }
        }
    }

    public struct TriggerOnEvent<TEntity> where TEntity : Entity
    {
        public readonly IMatcher<TEntity> matcher;

        public TriggerOnEvent(IMatcher<TEntity> matcher)
        {
            this.matcher = matcher;
        }
    }

    public static class CollectorExtension
    {
        /// <summary>
        /// The trigger holds only the matcher; Entitas's TriggerOnEvent also carries a GroupEvent,
        /// and its Removed and AddedOrRemoved triggers have no counterpart here, where collectors
        /// react to additions alone.
        /// </summary>
        public static TriggerOnEvent<TEntity> Added<TEntity>(this IMatcher<TEntity> matcher) where TEntity : Entity
        {
            return new TriggerOnEvent<TEntity>(matcher);
        }

        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher)
            where TEntity : Entity
        {
            return context.CreateCollector(matcher.Added());
        }

        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context, params TriggerOnEvent<TEntity>[] triggers)
            where TEntity : Entity
        {
            var groups = new List<IGroup<TEntity>>();
            foreach (var trigger in triggers)
            {
                groups.Add(context.GetGroup(trigger.matcher));
            }
            return new Collector<TEntity>(((Group<TEntity>)groups[0]).sync, groups);
        }
    }

    public abstract class ReactiveSystem<TEntity> : IExecuteSystem where TEntity : Entity
    {
        readonly Collector<TEntity> _collector;
        readonly List<TEntity> _buffer = new List<TEntity>();

        protected ReactiveSystem(IContext<TEntity> context)
        {
            _collector = (Collector<TEntity>)GetTrigger(context);
        }

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);

        protected abstract bool Filter(TEntity entity);

        protected abstract void Execute(List<TEntity> entities);

        /// <summary>The collector is cleared before Execute(List), so what changes during it is seen next time.</summary>
        public void Execute()
        {
            // Unlike Entitas, entities are not retained while in the buffer, and the buffer is not
            // cleared in a finally block, so if Execute(List) throws they stay in it and are
            // passed again on the next run.
            _collector.MoveTo(_buffer);
            _buffer.RemoveAll(entity => !Filter(entity));
            if (_buffer.Count > 0)
            {
                Execute(_buffer);
            }
            _buffer.Clear();
        }
    }
}
