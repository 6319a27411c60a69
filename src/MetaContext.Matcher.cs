/*
 * Declares the Meta context's attribute, matcher helpers and lookup; the lookup is empty, so Meta
 * entities carry no component slots.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public sealed class MetaMatcher
{
    public static IAllOfMatcher<MetaEntity> AllOf(params int[] indices)
    {
        return Matcher<MetaEntity>.AllOf(indices);
    }

    public static IAllOfMatcher<MetaEntity> AllOf(params IMatcher<MetaEntity>[] matchers)
    {
        return Matcher<MetaEntity>.AllOf(matchers);
    }

    public static IAnyOfMatcher<MetaEntity> AnyOf(params int[] indices)
    {
        return Matcher<MetaEntity>.AnyOf(indices);
    }

    public static IAnyOfMatcher<MetaEntity> AnyOf(params IMatcher<MetaEntity>[] matchers)
    {
        return Matcher<MetaEntity>.AnyOf(matchers);
    }
}

public sealed class MetaAttribute : ContextAttribute
{
    public MetaAttribute() : base("Meta") {}
}

public static class MetaComponentsLookup
{

    /// <summary>
    /// With zero components both arrays stay empty, and no index passed to the matcher helpers
    /// refers to a slot in this context.
    /// </summary>
    public const int TotalComponents = 0;

    public static readonly string[] componentNames = {
    };

    public static readonly System.Type[] componentTypes = {
    };
}
