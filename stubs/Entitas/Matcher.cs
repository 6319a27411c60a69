// Stand-in for Entitas (matchers): all-of / any-of / none-of component index sets, equal when the sets are equal,
// so that matchers built anew every frame find the same cached group.
using System.Collections.Generic;
using System.Linq;

namespace Entitas
{
    public interface IMatcher<TEntity> where TEntity : Entity
    {
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface INoneOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : Entity
    {
    }

    public interface IAnyOfMatcher<TEntity> : INoneOfMatcher<TEntity> where TEntity : Entity
    {
        INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers);
    }

    public interface IAllOfMatcher<TEntity> : IAnyOfMatcher<TEntity> where TEntity : Entity
    {
    }

    public class Matcher<TEntity> : IAllOfMatcher<TEntity> where TEntity : Entity
    {
        int[] _allOf = new int[0];
        int[] _anyOf = new int[0];
        int[] _noneOf = new int[0];

        /// <summary>
        /// Stored but unused here. Entitas uses these names to print matchers, for example
        /// AllOf(Position), while this stub keeps the default ToString, so messages built from a
        /// matcher show only its type name.
        /// </summary>
        public string[] componentNames { get; set; }

        public int[] indices
        {
            get { return Distinct(_allOf.Concat(_anyOf).Concat(_noneOf)); }
        }

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices)
        {
            return new Matcher<TEntity> { _allOf = Distinct(indices) };
        }

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers)
        {
            return AllOf(Merge(matchers));
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices)
        {
            return new Matcher<TEntity> { _anyOf = Distinct(indices) };
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers)
        {
            return AnyOf(Merge(matchers));
        }

        public INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers)
        {
            _noneOf = Distinct(Merge(matchers));
            return this;
        }

        public bool Matches(TEntity entity)
        {
            return _allOf.All(entity.HasComponent)
                && (_anyOf.Length == 0 || _anyOf.Any(entity.HasComponent))
                && !_noneOf.Any(entity.HasComponent);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Matcher<TEntity>;
            return other != null && _allOf.SequenceEqual(other._allOf) && _anyOf.SequenceEqual(other._anyOf)
                && _noneOf.SequenceEqual(other._noneOf);
        }

        public override int GetHashCode()
        {
            var hash = 17;
            foreach (var i in _allOf) hash = hash * 31 + i;
            hash = hash * 31 + 1000;
            foreach (var i in _anyOf) hash = hash * 31 + i;
            hash = hash * 31 + 2000;
            foreach (var i in _noneOf) hash = hash * 31 + i;
            return hash;
        }

        static int[] Merge(IMatcher<TEntity>[] matchers)
        {
            // This flattens every index of every matcher. Entitas throws a MatcherException when a
            // matcher passed here has more than one index.
            return matchers.SelectMany(m => m.indices).ToArray();
        }

        static int[] Distinct(IEnumerable<int> indices)
        {
            return indices.Distinct().OrderBy(i => i).ToArray();
        }
    }
}
